/*
 * Carries an office resident between the OfficeServer.Residents entity and the rest of the
 * program. The explicit cast reads an entity, CopyTo writes every field back, and Clone makes a
 * shallow working copy.
 */
using System;

namespace Mibemex.DataAccess.Office.Residents
{
    /// <summary>
    /// A resident of an office, detached from the database.
    /// </summary>
    public class clsResidentsData
    {
        public string ResidentID { get; set; }
        public string OfficeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// A shallow copy, which is enough here because every field is a string, a bool, an int or
        /// a DateTime.
        /// </summary>
        public clsResidentsData Clone()
        {
            return (clsResidentsData)MemberwiseClone();
        }

        /// <summary>
        /// A null entity yields null; otherwise all fields, including Revision and RevisionDate,
        /// are copied.
        /// </summary>
        public static explicit operator clsResidentsData(OfficeServer.Residents orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsResidentsData
            {
                ResidentID = orig.ResidentID,
                OfficeID = orig.OfficeID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                Archive = orig.Archive,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }

        /// <summary>Copies the fields onto the entity and returns it.</summary>
        public OfficeServer.Residents CopyTo(OfficeServer.Residents dest)
        {
            // Overwrites both key fields too, so copying onto a tracked entity with different IDs
            // changes its key values.
            dest.ResidentID = ResidentID;
            dest.OfficeID = OfficeID;
            dest.FirstName = FirstName;
            dest.LastName = LastName;
            dest.Archive = Archive;
            dest.Revision = Revision;
            dest.RevisionDate = RevisionDate;
            return dest;
        }
    }
}
