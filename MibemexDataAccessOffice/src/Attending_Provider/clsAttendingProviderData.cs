/*
 * Holds a detached copy of an attending provider row and converts it to and from the
 * ProvidersAttending entity. The explicit casts and CopyTo move only scalar fields and IDs, so the
 * Specialty and FeeSchedule objects are never filled or read by them. The == operator compares a
 * detached copy against an entity on a chosen subset of fields.
 */
using System;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Specialties;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Attending_Provider
{
    /// <summary>
    /// An attending provider of an office, detached from the database.
    /// </summary>
    public class clsAttendingProviderData
    {
        public string ProviderID { get; set; }
        public string OfficeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SpecialtyID { get; set; }
        /// <summary>
        /// Neither conversion in this class sets this or FeeSchedule, so after a cast from the
        /// entity they stay null until assigned elsewhere.
        /// </summary>
        public clsSpecialtiesData Specialty { get; set; }
        public string FeeScheduleID { get; set; }
        public clsFeeScheduleWithoutXMLData FeeSchedule { get; set; }
        public int ExamTypeID { get; set; }
        public bool Archive { get; set; }
        public DateTime ReauditDate { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same Specialty and FeeSchedule
        /// objects as the original, while strings and value fields can be changed independently.
        /// </summary>
        public clsAttendingProviderData Clone()
        {
            return (clsAttendingProviderData)MemberwiseClone();
        }

        public static explicit operator clsAttendingProviderData(ProvidersAttending orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsAttendingProviderData
            {
                ProviderID = orig.ProviderID,
                OfficeID = orig.OfficeID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                SpecialtyID = orig.SpecialtyID,
                FeeScheduleID = orig.FeeScheduleID,
                ExamTypeID = orig.ExamTypeID,
                Archive = orig.Archive,
                ReauditDate = orig.ReauditDate,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }

        public static explicit operator ProvidersAttending(clsAttendingProviderData orig)
        {
            if (orig == null)
            {
                return null;
            }
            // Reuses CopyTo so the list of copied fields lives in one place for both directions.
            return orig.CopyTo(new ProvidersAttending());
        }

        /// <summary>Copies the provider's fields onto the entity and returns it.</summary>
        public ProvidersAttending CopyTo(ProvidersAttending dest)
        {
            // Writes over every scalar field of dest, which must not be null, and returns the same
            // instance so it can be used inline.
            dest.ProviderID = ProviderID;
            dest.OfficeID = OfficeID;
            dest.FirstName = FirstName;
            dest.LastName = LastName;
            dest.SpecialtyID = SpecialtyID;
            dest.FeeScheduleID = FeeScheduleID;
            dest.ExamTypeID = ExamTypeID;
            dest.Archive = Archive;
            dest.ReauditDate = ReauditDate;
            dest.Revision = Revision;
            dest.RevisionDate = RevisionDate;
            return dest;
        }

        /// <summary>Same provider data (ID, names, specialty, fee schedule, exam type, archive flag).</summary>
        public static bool operator ==(clsAttendingProviderData first, ProvidersAttending second)
        {
            // Two nulls are equal; exactly one null is unequal.
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return ReferenceEquals(first, null) && ReferenceEquals(second, null);
            }
            // OfficeID, ReauditDate, Revision and RevisionDate are not compared, so a copy
            // differing from the entity only in those fields still counts as equal.
            return first.ProviderID == second.ProviderID && first.FirstName == second.FirstName && first.LastName == second.LastName
                && first.SpecialtyID == second.SpecialtyID && first.FeeScheduleID == second.FeeScheduleID
                && first.ExamTypeID == second.ExamTypeID && first.Archive == second.Archive;
        }

        public static bool operator !=(clsAttendingProviderData first, ProvidersAttending second)
        {
            // Plain negation, so the null rules of == carry over unchanged.
            return !(first == second);
        }
    }
}
