/*
 * Declares ModifierRemove, a delegate type taking no arguments and returning nothing.
 */
namespace Cydario.End
{
    public delegate void ModifierRemove();
}
