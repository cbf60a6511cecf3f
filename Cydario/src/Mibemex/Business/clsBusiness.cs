/*
 * Copies one office's records between the main office database and a standalone SQLite file, in
 * either direction, using Entity Framework Core metadata rather than code written per table.
 * Export runs a fixed list of queries scoped to the office and adds a copy of each row to a
 * freshly created SQLite context. Merge reads every entity set in the file and sorts rows into new
 * ones and ones that differ from the database. It lets the user settle the differences in
 * frmSyncConflictInterface, then adds the new rows with any remapped keys. Both directions go
 * through Copy, which pairs entity types between the two models by CLR type name, and both report
 * failures through one error dialog.
 */
using Cydario;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using OfficeServer;
using OfficeServerSqlite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.Business
{
    /// <summary>
    /// Tools > Export Office (the office copied to a SQLite file) and Merge Office (such a file
    /// merged back into the office database).
    /// </summary>
    public class clsBusiness
    {
        private const string FILTER = "Mibemex Office (*.sqlite)|*.sqlite|All files (*.*)|*.*";

        private frmMain frm_Main;

        /// <summary>
        /// Path chosen by the most recent export.
        /// </summary>
        public string exportFile;
        /// <summary>
        /// Temp copy read by the most recent merge, not the file the user picked.
        /// </summary>
        public string importFile;

        public clsBusiness(frmMain main)
        {
            frm_Main = main;
        }

        /// <summary>
        /// Writes the office (its preferences, lists, visits, audit rows and the users and documents
        /// its visits name) to a new SQLite file the user chooses. False when cancelled or failed.
        /// </summary>
        public bool CopyOfficeToSQLite(clsOfficesData office, iLoginUser user)
        {
            // Suggests the office name as the file name.
            using (SaveFileDialog sfd = new SaveFileDialog { Title = "Export Office", Filter = FILTER, FileName = office.Name + ".sqlite", RestoreDirectory = true })
            {
                if (sfd.ShowDialog(frm_Main) != DialogResult.OK)
                {
                    return false;
                }
                exportFile = sfd.FileName;
            }
            try
            {
                // Deleting first makes EnsureCreated build the schema in a new file, since it
                // leaves an existing database as it is.
                File.Delete(exportFile);
                using (efOffice from = new clsOffice().GetEntity(false))
                using (efOfficeSqlite to = new efOfficeSqlite(exportFile))
                {
                    to.Database.EnsureCreated();
                    // Sets are copied in list order, and ToList reads each whole set before its
                    // rows are added.
                    foreach (IEnumerable<object> rows in OfficeRows(from, office.OfficeID))
                    {
                        foreach (object row in rows.ToList())
                        {
                            // With no key map, every value is kept, generated keys included, so
                            // the file holds the database's own IDs.
                            Copy(from.Entry(row), to, null);
                        }
                    }
                    // One save for everything: if copying fails, none of the rows are saved,
                    // though the created file remains.
                    to.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowError("Export Error", ex);
                return false;
            }
        }

        /// <summary>The rows of the office, each set read with its shadow keys.</summary>
        private static IEnumerable<IQueryable<object>> OfficeRows(efOffice db, string id)
        {
            // visits and visitIDs stay queries and are composed into the later queries as
            // subqueries.
            var visits = db.VisitMaster.Where(o => o.OfficeID == id);
            var visitIDs = visits.Select(o => o.VisitID);
            // Beyond rows owned by the office, specialties include those of its attending
            // providers. Fee schedules include those its final visits use, and users and documents
            // are those its visits reference. Fee schedule data is taken for schedules whose
            // OfficeID is the office.
            return new IQueryable<object>[]
            {
                db.Offices.Where(o => o.OfficeID == id),
                db.Set<PointPreferences>().Where(o => o.OfficeID == id),
                db.OfficePreferences.Where(o => o.OfficeID == id),
                db.Specialties.Where(o => o.OfficeID == id || db.ProvidersAttending.Any(p => p.OfficeID == id && p.SpecialtyID == o.SpecialtyID)),
                db.ProvidersAttending.Where(o => o.OfficeID == id),
                db.ProvidersRequesting.Where(o => o.OfficeID == id),
                db.Residents.Where(o => o.OfficeID == id),
                db.Patients.Where(o => o.OfficeID == id),
                db.Payors.Where(o => o.OfficeID == id),
                db.FeeSchedules.Where(o => o.OfficeID == id || db.Set<VisitFinal>().Any(v => visitIDs.Contains(v.VisitID) && v.FeeScheduleID == o.FeeScheduleID)),
                db.FeeSchedulesData.Where(o => db.FeeSchedules.Any(f => f.OfficeID == id && f.FeeScheduleID == o.FeeScheduleID)),
                db.Modifiers.Where(o => o.OfficeID == id),
                db.RiskElements.Where(o => o.OfficeID == id),
                db.NoteMacros.Where(o => o.OfficeID == id),
                db.BilledFrequency.Where(o => o.OfficeID == id),
                db.ReportOptions.Where(o => o.OfficeID == id),
                db.VisitAuditPrep.Where(o => o.OfficeID == id),
                db.AuditTrails.Where(o => o.OfficeID == id),
                db.Users.Where(o => visits.Any(v => v.UserID == o.UserID)),
                db.Set<Documents>().Where(o => visits.Any(v => v.AuditedDocumentID == o.DocumentID)),
                visits,
                db.Set<VisitFinal>().Where(o => visitIDs.Contains(o.VisitID)),
                db.VisitCMSDecision.Where(o => visitIDs.Contains(o.VisitID)),
                db.VisitAMADecision.Where(o => visitIDs.Contains(o.VisitID)),
                db.VisitTrailblazerDecision.Where(o => visitIDs.Contains(o.VisitID)),
                db.Set<VisitProcedures>().Where(o => visitIDs.Contains(o.VisitID)),
                db.Set<VisitDiagnosis>().Where(o => visitIDs.Contains(o.VisitID)),
                db.Set<VisitNoteMacros>().Where(o => visitIDs.Contains(o.VisitID))
            };
        }

        /// <summary>
        /// Merges an exported office file the user chooses (read from a copy, importFile) into the
        /// office database: a new office is added whole; for an office already there, new records
        /// are added and records that differ are shown in frmSyncConflictInterface, to keep, replace
        /// or add under another ID. False when cancelled or failed.
        /// </summary>
        public bool SyncOfficeToServer(clsOfficesData office, iLoginUser user)
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Title = "Merge Office", Filter = FILTER, RestoreDirectory = true })
            {
                if (ofd.ShowDialog(frm_Main) != DialogResult.OK)
                {
                    return false;
                }
                // The chosen file is copied to a uniquely named temp file, and only that copy is
                // opened by the context.
                importFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sqlite");
                File.Copy(ofd.FileName, importFile);
            }
            try
            {
                using (efOfficeSqlite from = new efOfficeSqlite(importFile))
                using (efOffice to = new clsOffice().GetEntity(false))
                {
                    var rows = new List<EntityEntry>();
                    // Invokes DbContext's generic Set method for each CLR type in the file's
                    // model, loading every row of every table.
                    foreach (IEntityType type in from.Model.GetEntityTypes())
                    {
                        var set = (IQueryable<object>)typeof(DbContext).GetMethod("Set").MakeGenericMethod(type.ClrType).Invoke(from, null);
                        rows.AddRange(set.ToList().Select(o => from.Entry(o)));
                    }
                    var added = new List<EntityEntry>();
                    var conflicts = new List<frmSyncConflictInterface.conflict>();
                    var loaded = new Dictionary<IEntityType, List<object>>();
                    foreach (EntityEntry row in rows)
                    {
                        IEntityType type = TypeIn(to, row);
                        IKey key = type.FindPrimaryKey();
                        object existing;
                        // A database-generated key cannot identify a record across two databases,
                        // so these rows are matched on their other values instead.
                        if (key.Properties.Any(p => p.ValueGenerated != ValueGenerated.Never))
                        {
                            // Generated keys differ between databases: the same record is one with the same values.
                            if (!loaded.ContainsKey(type))
                            {
                                // Each database table is loaded once, on the first row of its
                                // type, and reused from loaded after that.
                                loaded[type] = ((IQueryable<object>)typeof(DbContext).GetMethod("Set").MakeGenericMethod(type.ClrType).Invoke(to, null)).ToList();
                            }
                            // Only an exact match of all non-key values counts as already present.
                            // Such a row is dropped; otherwise it is added. These types never
                            // raise a conflict.
                            existing = loaded[type].FirstOrDefault(o => Same(to.Entry(o), row, key));
                            if (existing == null)
                            {
                                added.Add(row);
                            }
                            continue;
                        }
                        // Looks the record up by the row's key values, in key order.
                        existing = to.Find(type.ClrType, key.Properties.Select(p => row.Property(p.Name).CurrentValue).ToArray());
                        if (existing == null)
                        {
                            added.Add(row);
                        }
                        else if (!Same(to.Entry(existing), row, null))
                        {
                            conflicts.Add(new frmSyncConflictInterface.conflict
                            {
                                columns = new[] { "ID", "Record" }.Concat(row.Metadata.GetProperties().Where(p => !p.IsPrimaryKey()).Select(p => p.Name)).Concat(new[] { "Data", "Display" }).ToArray(),
                                target = Values(to.Entry(existing)),
                                source = Values(row)
                            });
                        }
                    }

                    // Maps the Name of a row's original key to the key it takes under its new ID,
                    // for Copy to rewrite the row and its references.
                    var newKeys = new Dictionary<string, object[]>();
                    if (conflicts.Count > 0)
                    {
                        // Pairs each database record's shown ID with its name, the first and last
                        // elements of Values.
                        var existingItems = conflicts.Select(c => Tuple.Create(Convert.ToString(c.target[0]), (string)c.target[c.target.Length - 1])).ToList();
                        using (frmSyncConflictInterface dialog = new frmSyncConflictInterface(existingItems, conflicts, false, false, true))
                        {
                            // Anything but OK abandons the whole merge: SaveChanges is not
                            // reached, so nothing is added or updated.
                            if (dialog.ShowDialog(frm_Main) != DialogResult.OK)
                            {
                                return false;
                            }
                            foreach (frmSyncConflictInterface.dataInfo update in dialog.dataToUpdateOnServer)
                            {
                                EntityEntry row = (EntityEntry)update.data;
                                // Overwrites every non-key value of the tracked database record
                                // with the file's values; the single save below writes them.
                                EntityEntry target = to.Entry(to.Find(TypeIn(to, row).ClrType, KeyOf(row, null)));
                                foreach (IProperty p in target.Metadata.GetProperties().Where(p => !p.IsPrimaryKey()))
                                {
                                    target.Property(p.Name).CurrentValue = row.Property(p.Name).CurrentValue;
                                }
                            }
                            // Only additions given a new ID are taken; other rows from this list
                            // are left out.
                            foreach (frmSyncConflictInterface.dataInfo add in dialog.dataToAddToServer.Where(o => o.newID != null))
                            {
                                // The new ID replaces the last key value; an existing ID means that record.
                                EntityEntry row = (EntityEntry)add.data;
                                object[] newKey = KeyOf(row, add.newID);
                                // For example, key ("A1", "P7") with new ID "P9" becomes ("A1",
                                // "P9"), and the original key's Name maps to it.
                                newKeys[Name(row.Metadata, KeyOf(row, null))] = newKey;
                                // When the new key already exists, the row is not added, but the
                                // mapping stays, so references follow it to that existing record.
                                if (to.Find(TypeIn(to, row).ClrType, newKey) == null)
                                {
                                    added.Add(row);
                                }
                            }
                        }
                    }
                    foreach (EntityEntry row in added)
                    {
                        Copy(row, to, newKeys);
                    }
                    // All additions and updates go to the database in this one save.
                    to.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                ShowError("Merge Error", ex);
                return false;
            }
        }

        /// <summary>
        /// Pairs types by CLR name only, because the two contexts carry separate models. First
        /// throws when the target has no type of that name.
        /// </summary>
        private static IEntityType TypeIn(DbContext db, EntityEntry row) =>
            db.Model.GetEntityTypes().First(t => t.ClrType.Name == row.Metadata.ClrType.Name);

        /// <summary>The row's key values; with newID, its last value replaced by newID.</summary>
        private static object[] KeyOf(EntityEntry row, string newID)
        {
            // Values are taken in the primary key's property order.
            object[] key = row.Metadata.FindPrimaryKey().Properties.Select(p => row.Property(p.Name).CurrentValue).ToArray();
            if (newID != null)
            {
                key[key.Length - 1] = newID;
            }
            return key;
        }

        private static string Name(IEntityType type, IEnumerable<object> key) => type.ClrType.Name + ":" + string.Join("\u001f", key);

        /// <summary>Whether the two rows hold the same values (apart from the key's, when given).</summary>
        private static bool Same(EntityEntry target, EntityEntry source, IKey except) =>
            target.Metadata.GetProperties().Where(p => except == null || !except.Properties.Contains(p))
                .All(p => StructuralComparisons.StructuralEqualityComparer.Equals(target.Property(p.Name).CurrentValue, source.Property(p.Name).CurrentValue));

        /// <summary>A row as the conflict window shows it: ID, record type, other values, the row, its name.</summary>
        private static object[] Values(EntityEntry row)
        {
            object[] key = KeyOf(row, null);
            // The key's last value serves as the shown ID, which is also the value a new ID
            // replaces.
            return new[] { key.Last(), row.Metadata.ClrType.Name }
                .Concat(row.Metadata.GetProperties().Where(p => !p.IsPrimaryKey()).Select(p => row.Property(p.Name).CurrentValue))
                .Concat(new object[] { row, Name(row.Metadata, key) }).ToArray();
        }

        /// <summary>
        /// Adds a copy of the row (every value, shadow keys included) to the other database; with
        /// newKeys, a key or reference to a record kept under a new ID takes that ID, and a
        /// generated key is left for the database to give.
        /// </summary>
        private static void Copy(EntityEntry row, DbContext to, Dictionary<string, object[]> newKeys)
        {
            IEntityType type = TypeIn(to, row);
            // Creates an empty instance through the type's parameterless constructor and starts
            // tracking it.
            EntityEntry copy = to.Entry(Activator.CreateInstance(type.ClrType));
            // Copies every property value by name, shadow properties included.
            copy.CurrentValues.SetValues(row.CurrentValues);
            if (newKeys != null)
            {
                // Generated keys are reset to their type's default (0 for an int), so the database
                // assigns a fresh value on insert.
                foreach (IProperty p in type.FindPrimaryKey().Properties.Where(p => p.ValueGenerated != ValueGenerated.Never))
                {
                    copy.Property(p.Name).CurrentValue = Activator.CreateInstance(p.ClrType);
                }
                // The appended null stands for the row's own primary key, so one loop remaps both
                // the key and every foreign key.
                foreach (IForeignKey fk in type.GetForeignKeys().Concat(new[] { (IForeignKey)null }))
                {
                    var properties = fk == null ? type.FindPrimaryKey().Properties : fk.Properties;
                    // A foreign key is named by its principal type and its values, matching the
                    // Name recorded for that principal's original key.
                    string name = Name(fk == null ? type : fk.PrincipalEntityType, properties.Select(p => row.Property(p.Name).CurrentValue));
                    if (newKeys.TryGetValue(name, out object[] newKey))
                    {
                        for (int i = 0; i < properties.Count; i++)
                        {
                            copy.Property(properties[i].Name).CurrentValue = newKey[i];
                        }
                    }
                }
            }
            // Marking the copy Added makes the caller's SaveChanges insert it.
            copy.State = EntityState.Added;
        }

        /// <summary>
        /// Shows the exception's message as the reason, with the exception itself attached to the
        /// error form.
        /// </summary>
        private void ShowError(string title, Exception ex)
        {
            DialogInfo di = new DialogInfo();
            di.DlgType = DialogType.Error;
            di.DlgButtons = DialogButtons.OK;
            di.DlgTitle = title;
            di.DlgReason = ex.Message;
            di.DlgMessage = "If the error persists, please restart Mibemex.";
            using (frmError errorForm = new frmError(di))
            {
                errorForm.e = ex;
                errorForm.ShowDialog(frm_Main);
            }
        }
    }
}
