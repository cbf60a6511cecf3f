/*
 * Declares ExpandedProvider, an empty class with no members or behaviour.
 */
namespace Mibemex.UIControls
{
    public class ExpandedProvider
    {
    }
}
