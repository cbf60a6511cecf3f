/*
 * Declares a public class in the history namespace that has no members, state or behavior.
 */
namespace Cydario.History
{
    public class clsHistory
    {
    }
}
