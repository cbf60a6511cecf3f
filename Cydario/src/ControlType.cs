/*
 * Seven control kinds take implicit values zero through six, in declaration order.
 */
namespace Cydario
{
    public enum ControlType
    {
        Patient,
        History,
        Exam,
        Decision,
        End,
        SMART,
        Finish
    }
}
