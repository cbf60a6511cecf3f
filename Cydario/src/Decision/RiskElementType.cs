/*
 * Assembly-internal enum; User equals zero, so a default value reads as User.
 */
namespace Cydario.Decision
{
    internal enum RiskElementType
    {
        User = 0,
        Provided = 1
    }
}
