/*
 * Declares a static utility class that has no members.
 */
namespace Mibemex.ClinicalDecisionSupport
{
    public static class clsClinicalDecisionSupportUtility
    {
    }
}
