/*
 * Carries an office payor between the OfficeServer.Payors entity and the rest of the program. The
 * explicit cast builds it from an entity, and CopyTo writes it back onto one. Clone makes a
 * shallow copy for editing, and the == operator tells whether the user-visible payor data differs.
 */
using System;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.DataAccess.Office.Payors
{
    /// <summary>
    /// A payor of an office, detached from the database.
    /// </summary>
    public class clsPayorsData
    {
        public string PayorID { get; set; }
        public string OfficeID { get; set; }
        public string PayorName { get; set; }
        public string DefaultFeeScheduleID { get; set; }
        public clsFeeScheduleWithoutXMLData DefaultFeeSchedule { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares the same DefaultFeeSchedule object.
        /// </summary>
        public clsPayorsData Clone()
        {
            return (clsPayorsData)MemberwiseClone();
        }

        /// <summary>
        /// Copies only the scalar fields and leaves DefaultFeeSchedule null; a null entity yields
        /// null.
        /// </summary>
        public static explicit operator clsPayorsData(OfficeServer.Payors orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsPayorsData
            {
                PayorID = orig.PayorID,
                OfficeID = orig.OfficeID,
                PayorName = orig.PayorName,
                DefaultFeeScheduleID = orig.DefaultFeeScheduleID,
                Archive = orig.Archive,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }

        /// <summary>Copies the fields onto the entity and returns it.</summary>
        public OfficeServer.Payors CopyTo(OfficeServer.Payors dest)
        {
            // DefaultFeeSchedule is not written back; only DefaultFeeScheduleID reaches the
            // entity.
            dest.PayorID = PayorID;
            dest.OfficeID = OfficeID;
            dest.PayorName = PayorName;
            dest.DefaultFeeScheduleID = DefaultFeeScheduleID;
            dest.Archive = Archive;
            dest.Revision = Revision;
            dest.RevisionDate = RevisionDate;
            return dest;
        }

        /// <summary>Same payor data (name, default fee schedule, archive flag).</summary>
        public static bool operator ==(clsPayorsData first, clsPayorsData second)
        {
            // Two nulls are equal, and null never equals a payor.
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return ReferenceEquals(first, null) && ReferenceEquals(second, null);
            }
            // PayorID, OfficeID, Revision and RevisionDate are not compared. Two payors with
            // different IDs but the same name, schedule and archive flag are therefore equal.
            return first.PayorName == second.PayorName && first.DefaultFeeScheduleID == second.DefaultFeeScheduleID && first.Archive == second.Archive;
        }

        public static bool operator !=(clsPayorsData first, clsPayorsData second)
        {
            return !(first == second);
        }
    }
}
