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
            List<clsSpecialtiesData> sending = GetSpecialties(sendingOfficeID).ToList();
            List<clsSpecialtiesData> receiving = GetSpecialties(receivingOfficeID).ToList();
            var result = new Dictionary<string, string>();
            foreach (clsSpecialtiesData specialty in sending)
            {
                clsSpecialtiesData match = receiving.FirstOrDefault(o => o.SpecialtyNumber == specialty.SpecialtyNumber);
                if (match == null)
                    result[specialty.SpecialtyID] = "+3";
                else
                    result[specialty.SpecialtyID] = match.SpecialtyID + (match.Specialty == specialty.Specialty ? "+1" : "+2");
            }
            return result;
        }

        /// <summary>The receiving office's copy of the specialty, added when it has none; returns its ID.</summary>
        public string AddGetSpecialty(string receivingOfficeID, string specialtyID)
        {
            clsSpecialtiesData specialty = GetSpecialty(specialtyID);
            clsSpecialtiesData existing = GetSpecialties(receivingOfficeID).FirstOrDefault(o => o.SpecialtyNumber == specialty.SpecialtyNumber && o.Specialty == specialty.Specialty);
            if (existing != null)
                return existing.SpecialtyID;
            specialty.SpecialtyID = Guid.NewGuid().ToString("N");
            specialty.OfficeID = receivingOfficeID;
            specialty.Revision = 1;
            specialty.RevisionDate = Audit_Trail.AuditTrail.GetTimeStamp();
            SaveSpecialty(specialty);
            return specialty.SpecialtyID;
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
