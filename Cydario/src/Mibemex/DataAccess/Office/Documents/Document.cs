/*
 * Maps a document between its office database rows (document, pages, images, points) and the
 * clsDocumentsData object tree. Reading takes a context from GetEntity(true) and builds the tree
 * with pages in page-number order, each page with its image and its own points. Writes take a
 * context from GetEntity(false). Adding inserts a bare document row, and updating first deletes
 * the stored pages, images and points; both then let Write copy the document's values and insert
 * the pages anew, so an update replaces the whole page set. Deleting removes the pages with their
 * children and then the document row.
 */
using System.Linq;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Pages;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Documents
{
    /// <summary>
    /// Reads and writes audited documents with their pages and points.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Each call gets a fresh context from this and disposes it before returning.
        /// </summary>
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The document with its pages, or null; with an office, only that office's.</summary>
        public clsDocumentsData getDocument(string documentID, string officeID = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // A null officeID skips the office filter; with an officeID, a document belonging
                // to another office gives null.
                OfficeServer.Documents row = ef_Office.Set<OfficeServer.Documents>().FirstOrDefault(o => o.DocumentID == documentID && (officeID == null || o.OfficeID == officeID));
                if (row == null)
                {
                    return null;
                }
                // The document's points are loaded once and split per page below, while each image
                // is queried separately.
                var points = ef_Office.Set<OfficeServer.Points>().Where(o => o.DocumentID == documentID).ToList();
                // Pages are materialized before the projection, so each image lookup runs as its
                // own query on the same open context; a page with no matching image gets Image
                // null.
                return new clsDocumentsData
                {
                    DocumentID = row.DocumentID, DocumentSecondaryID = row.DocumentSecondaryID, DocumentParentID = row.DocumentParentID, DocumentName = row.DocumentName,
                    OfficeID = row.OfficeID, VisitID = row.VisitID, Revision = row.Revision, RevisionDate = row.RevisionDate,
                    Pages = ef_Office.Set<OfficeServer.Pages>().Where(o => o.DocumentID == documentID).OrderBy(o => o.PageNumber).ToList().Select(o => new clsPagesData
                    {
                        DocumentID = o.DocumentID, PageID = o.PageID, ImageID = o.ImageID, PageNumber = o.PageNumber,
                        Image = ef_Office.Set<OfficeServer.Images>().Where(i => i.ImageID == o.ImageID).Select(i => new clsImagesData { ImageID = i.ImageID, Image = i.Image }).FirstOrDefault(),
                        Points = points.Where(p => p.PageID == o.PageID).Select(p => new clsPointsData
                        {
                            DocumentID = p.DocumentID, PageID = p.PageID, PointID = p.PointID, ElementTypeID = p.ElementTypeID, ElementCategoryID = p.ElementCategoryID,
                            ElementID = p.ElementID, Ordinal = p.Ordinal, OtherGUID = p.OtherGUID
                        }).ToList()
                    }).ToList()
                };
            }
        }

        public void AddDocument(clsDocumentsData document)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Only the key is set here; Write finds this row in the Local set, where it is
                // tracked but not yet saved, and fills in the rest.
                ef_Office.Add(new OfficeServer.Documents { DocumentID = document.DocumentID });
                Write(ef_Office, document);
            }
        }

        /// <summary>
        /// The document row must exist already, because the First call in Write throws when it does
        /// not.
        /// </summary>
        public void UpdateDocument(clsDocumentsData document)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // The old pages, images and points are deleted and saved before Write, so the same
                // page and point IDs can be inserted again.
                RemovePages(ef_Office, document.DocumentID);
                Write(ef_Office, document);
            }
        }

        /// <summary>Deletes the audited document with its pages and points.</summary>
        public void DeleteAuditedDocument(string documentID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // RemovePages has already saved the removal of the children, so only the document
                // row remains to delete.
                RemovePages(ef_Office, documentID);
                ef_Office.RemoveRange(ef_Office.Set<OfficeServer.Documents>().Where(o => o.DocumentID == documentID));
                ef_Office.SaveChanges();
            }
        }

        private static void RemovePages(efOffice ef_Office, string documentID)
        {
            // The image IDs are taken from the pages before they are removed, since those IDs are
            // the only link to the images.
            var pages = ef_Office.Set<OfficeServer.Pages>().Where(o => o.DocumentID == documentID).ToList();
            var imageIDs = pages.Select(o => o.ImageID).ToList();
            // Points are removed by document ID, which also catches points whose page is no longer
            // listed.
            ef_Office.RemoveRange(ef_Office.Set<OfficeServer.Points>().Where(o => o.DocumentID == documentID));
            ef_Office.RemoveRange(ef_Office.Set<OfficeServer.Images>().Where(o => imageIDs.Contains(o.ImageID)));
            ef_Office.RemoveRange(pages);
            ef_Office.SaveChanges();
        }

        /// <summary>Writes the document's own values and adds its pages, images and points.</summary>
        private static void Write(efOffice ef_Office, clsDocumentsData document)
        {
            // Local is checked first, so a row added by AddDocument but not yet saved is found;
            // otherwise the saved row is loaded, and First throws when there is none.
            OfficeServer.Documents row = ef_Office.Set<OfficeServer.Documents>().Local.FirstOrDefault(o => o.DocumentID == document.DocumentID)
                ?? ef_Office.Set<OfficeServer.Documents>().First(o => o.DocumentID == document.DocumentID);
            row.DocumentSecondaryID = document.DocumentSecondaryID;
            row.DocumentParentID = document.DocumentParentID;
            row.DocumentName = document.DocumentName;
            row.OfficeID = document.OfficeID;
            row.VisitID = document.VisitID;
            row.Revision = document.Revision;
            row.RevisionDate = document.RevisionDate;
            // Null Pages or Points count as empty, so a document without pages gets only its own
            // values written.
            foreach (clsPagesData page in document.Pages ?? new System.Collections.Generic.List<clsPagesData>())
            {
                // The page's ImageID is used when it is set and the attached image's ID otherwise;
                // when both are null, the page has no image ID.
                ef_Office.Add(new OfficeServer.Pages { PageID = page.PageID, DocumentID = document.DocumentID, ImageID = page.ImageID ?? page.Image?.ImageID, PageNumber = page.PageNumber });
                if (page.Image != null)
                {
                    // An image row is inserted only when an image object is attached to the page.
                    ef_Office.Add(new OfficeServer.Images { ImageID = page.Image.ImageID, Image = page.Image.Image });
                }
                foreach (clsPointsData point in page.Points ?? new System.Collections.Generic.List<clsPointsData>())
                {
                    ef_Office.Add(new OfficeServer.Points
                    {
                        PointID = point.PointID, DocumentID = document.DocumentID, PageID = page.PageID, ElementTypeID = point.ElementTypeID,
                        ElementCategoryID = point.ElementCategoryID, ElementID = point.ElementID, Ordinal = point.Ordinal, OtherGUID = point.OtherGUID
                    });
                }
            }
            // A single save stores the document's values together with all the new rows.
            ef_Office.SaveChanges();
        }
    }
}
