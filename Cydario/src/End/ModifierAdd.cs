/*
 * Declares ModifierAdd, a delegate type taking no arguments and returning nothing.
 */
namespace Cydario.End
{
    public delegate void ModifierAdd();
}
