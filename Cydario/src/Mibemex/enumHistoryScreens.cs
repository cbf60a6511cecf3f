namespace Mibemex
{
    /// <summary>
    /// Which history screen a service type uses (clsServiceTypesData.HistoryScreenID).
    /// </summary>
    public enum enumHistoryScreens
    {
        For1HistoryAnd3Exams = 1,
        For2HistoriesAnd1Exam = 2,
        For3HistoriesAnd1Exam = 3
    }
}
