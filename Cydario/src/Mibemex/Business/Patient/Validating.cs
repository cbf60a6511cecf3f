/*
 * Declares a handler signature passing the sender and a bool named PreviousState.
 */
namespace Mibemex.Business.Patient
{
    public delegate void Validating(object sender, bool PreviousState);
}
