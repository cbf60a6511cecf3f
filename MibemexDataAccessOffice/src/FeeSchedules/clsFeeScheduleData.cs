namespace Mibemex.DataAccess.Office.FeeSchedules
{
    /// <summary>
    /// A fee schedule with its fee table (XML).
    /// </summary>
    public class clsFeeScheduleData : clsFeeScheduleWithoutXMLData
    {    }
}
