namespace Mibemex.DataAccess.Office.PointPreferences
{
    public class clsPointPreferencesData
    {
        public string PercentagesXML { get; set; }

        public static implicit operator clsPointPreferencesData(OfficeServer.PointPreferences orig)
        {
            if (orig is null) return null;
            return new clsPointPreferencesData { PercentagesXML = orig.PercentagesXML };
        }
    }
}
