/*
 * Carries an office's requesting provider between the OfficeServer.ProvidersRequesting entity and
 * the rest of the program. It has explicit casts both ways, and CopyTo does the field copying for
 * the entity-bound direction. Clone makes a shallow copy. The == operator compares a data object
 * directly with an entity to see whether the stored provider differs.
 */
using System;

namespace Mibemex.DataAccess.Office.ProvidersRequesting
{
    /// <summary>
    /// A requesting provider of an office, detached from the database.
    /// </summary>
    public class clsProvidersRequestingData
    {
        public string ProviderID { get; set; }
        public string OfficeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SpecialtyID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// A shallow copy, which is enough here because every field is a string, a value type or a
        /// DateTime.
        /// </summary>
        public clsProvidersRequestingData Clone()
        {
            return (clsProvidersRequestingData)MemberwiseClone();
        }

        /// <summary>
        /// A null entity yields null; otherwise every field is copied.
        /// </summary>
        public static explicit operator clsProvidersRequestingData(OfficeServer.ProvidersRequesting orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsProvidersRequestingData
            {
                ProviderID = orig.ProviderID,
                OfficeID = orig.OfficeID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                SpecialtyID = orig.SpecialtyID,
                Archive = orig.Archive,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }

        /// <summary>
        /// Builds a fresh entity through CopyTo, so both conversion paths copy the same fields.
        /// </summary>
        public static explicit operator OfficeServer.ProvidersRequesting(clsProvidersRequestingData orig)
        {
            if (orig == null)
            {
                return null;
            }
            return orig.CopyTo(new OfficeServer.ProvidersRequesting());
        }

        /// <summary>Copies the provider's fields onto the entity and returns it.</summary>
        public OfficeServer.ProvidersRequesting CopyTo(OfficeServer.ProvidersRequesting dest)
        {
            // Overwrites every key and data field, including OfficeID, Revision and RevisionDate,
            // on the given entity.
            dest.ProviderID = ProviderID;
            dest.OfficeID = OfficeID;
            dest.FirstName = FirstName;
            dest.LastName = LastName;
            dest.SpecialtyID = SpecialtyID;
            dest.Archive = Archive;
            dest.Revision = Revision;
            dest.RevisionDate = RevisionDate;
            return dest;
        }

        /// <summary>Same provider data (ID, names, specialty, archive flag).</summary>
        public static bool operator ==(clsProvidersRequestingData first, OfficeServer.ProvidersRequesting second)
        {
            // Two nulls are equal, and null never equals an existing provider.
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return ReferenceEquals(first, null) && ReferenceEquals(second, null);
            }
            // OfficeID, Revision and RevisionDate are ignored. For example, a data object and an
            // entity that differ only in Revision (3 versus 4) still compare equal.
            return first.ProviderID == second.ProviderID && first.FirstName == second.FirstName && first.LastName == second.LastName
                && first.SpecialtyID == second.SpecialtyID && first.Archive == second.Archive;
        }

        public static bool operator !=(clsProvidersRequestingData first, OfficeServer.ProvidersRequesting second)
        {
            return !(first == second);
        }
    }
}
