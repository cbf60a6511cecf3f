namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public class VisitSummariesObjects
    {
    }
}
