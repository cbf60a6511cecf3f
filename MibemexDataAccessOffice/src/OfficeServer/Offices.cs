/*
 * Server row for an office, with its related PointPreferences row as a property.
 */
namespace OfficeServer
{
    public class Offices
    {
        public string OfficeID { get; set; }
        public string Name { get; set; }
        public int Revision { get; set; }
        public virtual PointPreferences PointPreferences { get; set; }
    }
}
