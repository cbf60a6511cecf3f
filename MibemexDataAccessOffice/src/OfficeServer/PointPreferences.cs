/*
 * Server row holding an office's point percentages as XML text.
 */
namespace OfficeServer
{
    public class PointPreferences
    {
        public string OfficeID { get; set; }
        public string PercentagesXML { get; set; }
    }
}
