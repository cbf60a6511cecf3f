using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Patient
{
    /// <summary>
    /// Reads and writes the patients of the office database.
    /// </summary>
    public class Patient
    {
        private readonly clsOffice cls_Office = new clsOffice();

        public IEnumerable<clsPatientData> GetPatients(string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Patients.Where(o => o.OfficeID == officeID).ToList().Select(o => (clsPatientData)o).ToList();
            }
        }

        /// <summary>The office's patients revised after the given time (all of them without one).</summary>
        public List<clsPatientData> GetNewPatients(string officeID, DateTime? revisedAfter)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<Patients> rows = ef_Office.Patients.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                return rows.ToList().Select(o => (clsPatientData)o).ToList();
            }
        }

        /// <summary>The patient, or null when the office has none with that ID.</summary>
        public clsPatientData GetPatient(string officeID, string patientID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return (clsPatientData)ef_Office.Patients.FirstOrDefault(o => o.OfficeID == officeID && o.PatientID == patientID);
            }
        }

        /// <summary>The rows with this patient ID in the two offices.</summary>
        public IEnumerable<clsPatientData> GetComparablePatients(string patientID, string sourceOfficeID, string destOfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                return ef_Office.Patients.Where(o => o.PatientID == patientID && (o.OfficeID == sourceOfficeID || o.OfficeID == destOfficeID)).ToList().Select(o => (clsPatientData)o).ToList();
            }
        }

        public void AddPatient(clsPatientData patient)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ef_Office.Patients.Add((Patients)clsPatientData.CopyProperties(patient, new Patients(), ef_Office));
                ef_Office.SaveChanges();
            }
        }

        /// <summary>Writes the patient over its stored row; throws when there is none.</summary>
        public void UpdatePatient(clsPatientData patient)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                Patients row = ef_Office.Patients.First(o => o.OfficeID == patient.OfficeID && o.PatientID == patient.PatientID);
                clsPatientData.CopyProperties(patient, row, ef_Office);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>Adds the patient, or updates it when the office has it already.</summary>
        public void SavePatient(clsPatientData patient)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                Patients row = (Patients)clsPatientData.CopyProperties(patient, null, ef_Office);
                if (ef_Office.Entry(row).State == Microsoft.EntityFrameworkCore.EntityState.Detached)
                {
                    ef_Office.Patients.Add(row);
                }
                ef_Office.SaveChanges();
            }
        }
    
        /// <summary>Archives (or restores) the row, as a new revision.</summary>
        public void SetArchive(string officeID, string id, bool archive)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                Patients row = ef_Office.Patients.First(o => o.OfficeID == officeID && o.PatientID == id);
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
                return new HashSet<string>(ef_Office.Patients.Where(o => o.OfficeID == officeID && o.Archive).Select(o => o.PatientID));
            }
        }
    }
}
