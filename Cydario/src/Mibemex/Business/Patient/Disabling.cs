/*
 * Declares a handler signature that takes only the sender, with no event arguments.
 */
namespace Mibemex.Business.Patient
{
    public delegate void Disabling(object sender);
}
