namespace Cydario.End
{
    /// <summary>
    /// The RVU column shown, as stored in the RVUType preference.
    /// </summary>
    public enum enumRVU
    {
        WorkRVU = 1,
        PracticeExpense = 2,
        Malpractice = 3,
        TotalRVU = 4
    }
}
