namespace Cydario.Exam
{
    public enum Types
    {
        //Update the IndexToTypeEnum() function if you change the order of this enumeration
        ExamType = 0,
        /// <summary>
        /// Values double as indexes, so IndexToTypeEnum breaks if these are reordered or
        /// renumbered.
        /// </summary>
        ExamSystemArea = 1,
        ExamElement = 2
    };
}
