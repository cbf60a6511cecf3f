/*
 * Carries an office's provider specialty between the OfficeServer.ProviderSpecialty entity and the
 * rest of the program. The explicit cast reads an entity, CopyTo writes every field back, and
 * Clone makes a shallow working copy.
 */
using System;

namespace Mibemex.DataAccess.Office.Specialties
{
    /// <summary>
    /// A provider specialty of an office, detached from the database.
    /// </summary>
    public class clsSpecialtiesData
    {
        public string SpecialtyID { get; set; }
        public string OfficeID { get; set; }
        public string SpecialtyNumber { get; set; }
        public string Specialty { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// A shallow copy, which is enough here because the fields are strings, an int and a
        /// DateTime.
        /// </summary>
        public clsSpecialtiesData Clone()
        {
            return (clsSpecialtiesData)MemberwiseClone();
        }

        /// <summary>
        /// A null entity yields null; otherwise every field is copied.
        /// </summary>
        public static explicit operator clsSpecialtiesData(OfficeServer.ProviderSpecialty orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsSpecialtiesData
            {
                SpecialtyID = orig.SpecialtyID,
                OfficeID = orig.OfficeID,
                SpecialtyNumber = orig.SpecialtyNumber,
                Specialty = orig.Specialty,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }

        /// <summary>Copies the fields onto the entity and returns it.</summary>
        public OfficeServer.ProviderSpecialty CopyTo(OfficeServer.ProviderSpecialty dest)
        {
            // Overwrites SpecialtyID as well, the key that attending providers reference through
            // their SpecialtyID.
            dest.SpecialtyID = SpecialtyID;
            dest.OfficeID = OfficeID;
            dest.SpecialtyNumber = SpecialtyNumber;
            dest.Specialty = Specialty;
            dest.Revision = Revision;
            dest.RevisionDate = RevisionDate;
            return dest;
        }
    }
}
