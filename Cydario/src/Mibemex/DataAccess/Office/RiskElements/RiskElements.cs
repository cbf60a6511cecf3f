/*
 * Reads and saves an office's risk elements, each method in its own context from clsOffice. ToData
 * is the single place where rows become clsRiskElementsData, and every read uses it. Reads filter
 * in the database and call ToList before mapping, so the returned results are complete before the
 * context is disposed. SaveRiskElement updates a row in place or hands a new element to
 * AddRiskElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.RiskElements
{
    /// <summary>
    /// Reads and writes the office's own risk elements.
    /// </summary>
    public class RiskElements
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's risk elements, or with revisedAfter only those revised since then.</summary>
        public IEnumerable<clsRiskElementsData> GetRiskElements(string officeID, DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<OfficeServer.RiskElements> rows = ef_Office.RiskElements.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    // The comparison is strictly later than revisedAfter. Leaving revisedAfter
                    // null returns every row of the office.
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                return rows.ToList().Select(ToData).ToList();
            }
        }

        /// <summary>The risk element, or null when there is none with that ID.</summary>
        public clsRiskElementsData GetRiskElementByID(string riskElementID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Looked up by ID alone, across every office.
                OfficeServer.RiskElements row = ef_Office.RiskElements.FirstOrDefault(o => o.RiskElementID == riskElementID);
                return row == null ? null : ToData(row);
            }
        }

        /// <summary>The office's risk element with that description, or null.</summary>
        public clsRiskElementsData GetRiskElement(string officeID, string riskDescription)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Descriptions are compared exactly. If the office has two elements with the same
                // description, whichever the database returns first is used.
                OfficeServer.RiskElements row = ef_Office.RiskElements.FirstOrDefault(o => o.OfficeID == officeID && o.RiskDescription == riskDescription);
                return row == null ? null : ToData(row);
            }
        }

        public void AddRiskElements(clsRiskElementsData riskElement)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                ef_Office.RiskElements.Add(new OfficeServer.RiskElements
                {
                    RiskElementID = riskElement.RiskElementID,
                    OfficeID = riskElement.OfficeID,
                    RiskDescription = riskElement.RiskDescription,
                    RiskCategoryID = riskElement.RiskCategoryID,
                    RiskLevelID = riskElement.RiskLevelID,
                    Archive = riskElement.Archive,
                    Revision = riskElement.Revision,
                    RevisionDate = riskElement.RevisionDate
                });
                // Every field, Archive included, is taken from the caller as given, including
                // Revision and RevisionDate.
                ef_Office.SaveChanges();
            }
        }

        private static clsRiskElementsData ToData(OfficeServer.RiskElements row)
        {
            return new clsRiskElementsData
            {
                RiskElementID = row.RiskElementID,
                OfficeID = row.OfficeID,
                RiskDescription = row.RiskDescription,
                RiskCategoryID = row.RiskCategoryID,
                RiskLevelID = row.RiskLevelID,
                Archive = row.Archive,
                Revision = row.Revision,
                RevisionDate = row.RevisionDate
            };
        }
    
        /// <summary>Adds the risk element, or updates it when it exists already.</summary>
        public void SaveRiskElement(clsRiskElementsData riskElement)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Matched by RiskElementID only. A found row keeps its own OfficeID and ID, and
                // only the fields below change.
                OfficeServer.RiskElements row = ef_Office.RiskElements.FirstOrDefault(o => o.RiskElementID == riskElement.RiskElementID);
                if (row == null)
                {
                    // AddRiskElements opens a second context of its own and saves there. The
                    // return skips the SaveChanges below, which would have nothing to save in this
                    // case.
                    AddRiskElements(riskElement);
                    return;
                }
                row.RiskDescription = riskElement.RiskDescription;
                row.RiskCategoryID = riskElement.RiskCategoryID;
                row.RiskLevelID = riskElement.RiskLevelID;
                row.Archive = riskElement.Archive;
                // Revision and RevisionDate come from the caller; nothing here increments them.
                row.Revision = riskElement.Revision;
                row.RevisionDate = riskElement.RevisionDate;
                ef_Office.SaveChanges();
            }
        }
}
}
