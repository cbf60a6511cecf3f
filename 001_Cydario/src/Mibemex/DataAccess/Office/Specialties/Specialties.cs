using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Specialties
{
    /// <summary>
    /// Reads and writes the provider specialties of the office database.
    /// </summary>
    public class Specialties
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The specialty, or null when there is none with that ID.</summary>
        public clsSpecialtiesData GetSpecialty(string specialtyID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return (clsSpecialtiesData)ef_Office.Specialties.FirstOrDefault(o => o.SpecialtyID == specialtyID);
            }
        }

        public IEnumerable<clsSpecialtiesData> GetSpecialties(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Specialties.Where(o => o.OfficeID == officeID).ToList().Select(o => (clsSpecialtiesData)o).ToList();
            }
        }

        /// <summary>The two specialties with these IDs (a sending and a receiving office's).</summary>
        public IEnumerable<clsSpecialtiesData> GetComparableSpecialties(string sourceSpecialtyID, string destSpecialtyID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Specialties.Where(o => o.SpecialtyID == sourceSpecialtyID || o.SpecialtyID == destSpecialtyID).ToList().Select(o => (clsSpecialtiesData)o).ToList();
            }
        }

        /// <summary>Adds the specialty, or updates it when it exists already.</summary>
        public void SaveSpecialty(clsSpecialtiesData specialty)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ProviderSpecialty row = ef_Office.Specialties.FirstOrDefault(o => o.SpecialtyID == specialty.SpecialtyID);
                if (row == null)
                {
                    ef_Office.Specialties.Add(specialty.CopyTo(new ProviderSpecialty()));
                }
                else
                {
                    specialty.CopyTo(row);
                }
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Matches the sending office's specialties to the receiving office's: for each sending
        /// specialty ID, "receivingID+status" (status 1 identical, 3 to add, else a conflict).
        /// </summary>
        public Dictionary<string, string> CompareOfficeSpecialties(string sendingOfficeID, string receivingOfficeID)
        {
            throw new NotImplementedException("Send visits");
        }

        /// <summary>The receiving office's copy of the specialty, added when it has none; returns its ID.</summary>
        public string AddGetSpecialty(string receivingOfficeID, string specialtyID)
        {
            throw new NotImplementedException("Send visits");
        }
    
        /// <summary>Archives (or restores) the row, as a new revision.</summary>
        public void SetArchive(string officeID, string id, bool archive)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ProviderSpecialty row = ef_Office.Specialties.First(o => o.OfficeID == officeID && o.SpecialtyID == id);
                row.Archive = archive;
                row.Revision++;
                row.RevisionDate = Audit_Trail.AuditTrail.GetTimeStamp();
                ef_Office.SaveChanges();
            }
        }

        /// <summary>The IDs of the office's archived rows.</summary>
        public HashSet<string> GetArchivedIDs(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return new HashSet<string>(ef_Office.Specialties.Where(o => o.OfficeID == officeID && o.Archive).Select(o => o.SpecialtyID));
            }
        }
    }
}
