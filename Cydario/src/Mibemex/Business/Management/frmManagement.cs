/*
 * Builds a tabbed editor for the office's lists from descriptions held in clsManagementTab. Each
 * description names the data class, key, fields, labels, value lists and the load, save and
 * archive calls its tab uses. BuildPage lays out controls named after the fields. The shared
 * LoadList, ShowItem, SaveItem and ArchiveItem then move values between those controls and the
 * data objects by reflection on property names. Each save, archive or delete is written to the
 * audit trail and raised through onDataChange. A static import reads a CSV file, lets the user map
 * its columns onto a fixed field list, and returns the rows as a DataTable.
 */
using Cydario;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AP = Mibemex.DataAccess.Office.Attending_Provider;
using FS = Mibemex.DataAccess.Office.FeeSchedules;
using MO = Mibemex.DataAccess.Office.Modifiers;
using NM = Mibemex.DataAccess.Office.NoteMacros;
using PA = Mibemex.DataAccess.Office.Patient;
using PY = Mibemex.DataAccess.Office.Payors;
using RE = Mibemex.DataAccess.Office.Residents;
using RK = Mibemex.DataAccess.Office.RiskElements;
using RP = Mibemex.DataAccess.Office.ProvidersRequesting;
using SP = Mibemex.DataAccess.Office.Specialties;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// The Management window: patients, providers, payors, fee schedules, residents, note macros
    /// and risk elements of the office, opened on the tab named by the caller.
    /// </summary>
    public class frmManagement : Form
    {
        public static bool isReloadingRisks;
        public static bool isReloadingPatients;
        public static bool isReloadingAPs;
        public static bool isReloadingRPs;
        public static bool isReloadingFeeSchedules;
        public static bool isReloadingPayors;
        public static bool isReloadingResidents;

        /// <summary>
        /// True when any one of the flags above is set.
        /// </summary>
        public static bool isReloadingAny
        {
            get { return isReloadingRisks || isReloadingPatients || isReloadingAPs || isReloadingRPs || isReloadingFeeSchedules || isReloadingPayors || isReloadingResidents; }
        }

        /// <summary>
        /// Raised after every save, archive or delete, carrying the tab's Area and the action name.
        /// </summary>
        public event DataChangeEvent onDataChange;
#pragma warning disable CS0067 // raised by a lock screen this window does not have
        public event EventHandler onUnlock;
#pragma warning restore CS0067

        private readonly clsOfficesData office;
        private readonly iLoginUser user;
        /// <summary>
        /// Multiline, so the ten tab names wrap into rows instead of scrolling.
        /// </summary>
        private readonly TabControl tabs = new TabControl { Location = new Point(8, 8), Size = new Size(744, 448), Multiline = true };
        /// <summary>
        /// Links each page to its description. Every page method looks its tab up here, so a page
        /// without an entry throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TabPage, clsManagementTab> tabData = new Dictionary<TabPage, clsManagementTab>();

        public frmManagement(string tabName, clsOfficesData office, iLoginUser user, iPatient patient, object visit, object service, iLockable locker, System.Timers.Timer pollTimer, System.Timers.Timer idleTimer, bool isUpdatingVisit)
        {
            this.office = office;
            this.user = user;
            Text = "Management";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 496);
            // DialogResult Cancel together with CancelButton lets both the Close button and Escape
            // end the window.
            Button close = new Button { Text = "Close", Location = new Point(672, 464), Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            Controls.Add(tabs);
            Controls.Add(close);
            CancelButton = close;
            // MakeTabs is lazy, so each description is built as this loop reaches it. The closures
            // it creates live as long as the window.
            foreach (clsManagementTab tab in MakeTabs())
            {
                TabPage page = new TabPage(tab.Name);
                tabData[page] = tab;
                BuildPage(page, tab);
                // The Add to Visit button appears only on the note macros page, and only when a
                // visit is being updated for a known patient.
                if (isUpdatingVisit && patient != null && tab.Area == "Note Macro")
                {
                    Button addToVisit = new Button { Text = "Add to Visit", Location = new Point(455, 326), Size = new Size(270, 26) };
                    addToVisit.Click += (s, e) => AddMacroToVisit(page, patient);
                    page.Controls.Add(addToVisit);
                }
                tabs.TabPages.Add(page);
            }
            // Each selection reloads that page's list and value lists from the data layer, so
            // changes made on another tab show on return.
            tabs.SelectedIndexChanged += (s, e) => LoadList(tabs.SelectedTab);
            // tabName matches a page's full name or the part before a slash, so Specialty opens
            // Specialty/Sub-Specialty. With no match, the first page opens.
            TabPage first = tabs.TabPages.Cast<TabPage>().FirstOrDefault(o => o.Text == tabName || o.Text.StartsWith(tabName + "/")) ?? tabs.TabPages[0];
            tabs.SelectedTab = first;
            // Called directly because selecting the page that is already selected, page 0, raises
            // no SelectedIndexChanged.
            LoadList(first);
        }

        private static IEnumerable<KeyValuePair<object, string>> List(params string[] values)
        {
            // Each value is both the stored key and the shown text, so Male is saved as Male.
            return values.Select(o => new KeyValuePair<object, string>(o, o));
        }

        private static string Name(string last, string first, string id)
        {
            // Gives Last, First #ID, the text person lists show and the audit trail records.
            return last + ", " + first + " #" + id;
        }

        private IEnumerable<KeyValuePair<object, string>> Specialties()
        {
            // The leading null entry lets a field hold no specialty; ShowItem also selects it for
            // an empty string value.
            return new[] { new KeyValuePair<object, string>(null, "") }.Concat(new SP.Specialties().GetSpecialties(office.OfficeID)
                .Select(o => new KeyValuePair<object, string>(o.SpecialtyID, (o.SpecialtyNumber + " " + o.Specialty).Trim())));
        }

        private IEnumerable<KeyValuePair<object, string>> FeeSchedules()
        {
            // Archived fee schedules are left out, so they cannot be picked here.
            return new[] { new KeyValuePair<object, string>(null, "") }.Concat(new FS.FeeSchedules().GetFeeSchedulesWithoutXML(office.OfficeID)
                .Where(o => !o.Archive).Select(o => new KeyValuePair<object, string>(o.FeeScheduleID, o.FeeScheduleName)));
        }

        /// <summary>The tabs the program opens, each with its data class and fields.</summary>
        private IEnumerable<clsManagementTab> MakeTabs()
        {
            string officeID = office.OfficeID;
            // Every person tab starts with last and first name, so with Required 2 both of them
            // must be filled.
            string[] names = { "LastName", "FirstName" };
            string[] nameLabels = { "Last Name", "First Name" };

            // Refilled by each Load and read by IsArchived. The lambdas capture the variable, not
            // the set, so the set Load assigns is the one IsArchived sees. Modifiers and
            // specialties below work the same way.
            HashSet<string> archivedPatients = new HashSet<string>();
            var patients = new PA.Patient();
            clsManagementTab patient = new clsManagementTab
            {
                Name = "Patient", Area = "Patient", TableID = (int)AuditTrail.TableNameParameters.Patient, DataType = typeof(PA.clsPatientData),
                Key = "PatientID", KeyEntered = true, Fields = names.Concat(new[] { "DOB", "Gender" }).ToArray(),
                Labels = nameLabels.Concat(new[] { "DOB (yyyy-mm-dd)", "Gender" }).ToArray(), Required = 2,
                Load = () => { archivedPatients = patients.GetArchivedIDs(officeID); return patients.GetPatients(officeID); },
                Save = o => patients.SavePatient((PA.clsPatientData)o),
                Display = o => { var p = (PA.clsPatientData)o; return Name(p.LastName, p.FirstName, p.PatientID); },
                IsArchived = o => archivedPatients.Contains(((PA.clsPatientData)o).PatientID),
                Archive = (o, a) => patients.SetArchive(officeID, ((PA.clsPatientData)o).PatientID, a)
            };
            patient.Choices["Gender"] = () => List("", "Male", "Female", "Other", "Unknown");
            yield return patient;

            clsManagementTab attending = new clsManagementTab
            {
                Name = "Attending Provider", Area = "Attending Provider", TableID = (int)AuditTrail.TableNameParameters.AttendingProvider, DataType = typeof(AP.clsAttendingProviderData),
                Key = "ProviderID", KeyEntered = true, Fields = names.Concat(new[] { "SpecialtyID", "FeeScheduleID", "ExamTypeID" }).ToArray(),
                Labels = nameLabels.Concat(new[] { "Specialty", "Fee Schedule", "Exam Type" }).ToArray(), Required = 2,
                Load = () => new AP.AttendingProvider().GetAttendingProviders(officeID),
                Save = o => new AP.AttendingProvider().SaveAttendingProvider((AP.clsAttendingProviderData)o),
                Display = o => { var p = (AP.clsAttendingProviderData)o; return Name(p.LastName, p.FirstName, p.ProviderID); }
            };
            // Passed as method groups, so every LoadList queries specialties and fee schedules
            // afresh.
            attending.Choices["SpecialtyID"] = Specialties;
            attending.Choices["FeeScheduleID"] = FeeSchedules;
            yield return attending;

            clsManagementTab requesting = new clsManagementTab
            {
                Name = "Requesting Provider", Area = "Requesting Provider", TableID = (int)AuditTrail.TableNameParameters.ProvidersRequesting, DataType = typeof(RP.clsProvidersRequestingData),
                Key = "ProviderID", KeyEntered = true, Fields = names.Concat(new[] { "SpecialtyID" }).ToArray(),
                Labels = nameLabels.Concat(new[] { "Specialty" }).ToArray(), Required = 2,
                Load = () => new RP.ProvidersRequesting().GetProvidersRequesting(officeID),
                Save = o => new RP.ProvidersRequesting().SaveProvider((RP.clsProvidersRequestingData)o),
                Display = o => { var p = (RP.clsProvidersRequestingData)o; return Name(p.LastName, p.FirstName, p.ProviderID); }
            };
            requesting.Choices["SpecialtyID"] = Specialties;
            yield return requesting;

            yield return new clsManagementTab
            {
                Name = "Resident", Area = "Resident", TableID = (int)AuditTrail.TableNameParameters.Residents, DataType = typeof(RE.clsResidentsData),
                Key = "ResidentID", KeyEntered = true, Fields = names, Labels = nameLabels, Required = 2,
                Load = () => new RE.Residents().GetResidents(officeID),
                Save = o => new RE.Residents().SaveResident((RE.clsResidentsData)o),
                Display = o => { var p = (RE.clsResidentsData)o; return Name(p.LastName, p.FirstName, p.ResidentID); }
            };

            // The fee schedule key is not typed, so SaveItem gives a new one a GUID.
            yield return new clsManagementTab
            {
                Name = "Fee Schedule", Area = "Feeschedule", TableID = (int)AuditTrail.TableNameParameters.FeeSchedules, DataType = typeof(FS.clsFeeScheduleWithoutXMLData),
                Key = "FeeScheduleID", Fields = new[] { "FeeScheduleName" }, Labels = new[] { "Name" }, Required = 1,
                Load = () => new FS.FeeSchedules().GetFeeSchedulesWithoutXML(officeID),
                Save = o => new FS.FeeSchedules().SaveFeeSchedule((FS.clsFeeScheduleWithoutXMLData)o),
                Display = o => ((FS.clsFeeScheduleWithoutXMLData)o).FeeScheduleName
            };

            clsManagementTab payor = new clsManagementTab
            {
                Name = "Payor", Area = "Payor", TableID = (int)AuditTrail.TableNameParameters.Payors, DataType = typeof(PY.clsPayorsData),
                Key = "PayorID", Fields = new[] { "PayorName", "DefaultFeeScheduleID" }, Labels = new[] { "Name", "Default Fee Schedule" }, Required = 1,
                Load = () => new PY.Payors().GetPayors(officeID),
                Save = o => new PY.Payors().SavePayor((PY.clsPayorsData)o),
                Display = o => ((PY.clsPayorsData)o).PayorName
            };
            payor.Choices["DefaultFeeScheduleID"] = FeeSchedules;
            yield return payor;

            // One NoteMacros instance serves load, save and delete for this tab.
            var macros = new NM.NoteMacros();
            yield return new clsManagementTab
            {
                Name = "Note Macros", Area = "Note Macro", TableID = (int)AuditTrail.TableNameParameters.NoteMacros, DataType = typeof(NM.clsNoteMacrosData),
                Key = "NoteMacroID", Fields = new[] { "MacroName", "MacroContents", "MacroTypeID" }, Labels = new[] { "Name", "Text", "Type" }, Required = 2,
                Load = () => macros.GetOfficeNoteMacros(officeID),
                Save = o =>
                {
                    var macro = (NM.clsNoteMacrosData)o;
                    // With revision 1 the macro is added; any higher revision updates it. SaveItem
                    // has already raised the revision by one before this runs.
                    if (macro.Revision == 1) macros.AddNoteMacro(macro); else macros.UpdateNoteMacro(macro);
                },
                Display = o => ((NM.clsNoteMacrosData)o).MacroName,
                Delete = o => macros.DeleteNoteMacro(((NM.clsNoteMacrosData)o).NoteMacroID)
            };

            HashSet<string> archivedModifiers = new HashSet<string>();
            var modifiers = new MO.Modifiers();
            yield return new clsManagementTab
            {
                Name = "Modifiers", Area = "Modifier", TableID = (int)AuditTrail.TableNameParameters.Modifiers, DataType = typeof(MO.clsModifiersData),
                Key = "ModifierID", Fields = new[] { "Modifier", "Description" }, Labels = new[] { "Modifier", "Description" }, Required = 1,
                Load = () => { archivedModifiers = modifiers.GetArchivedIDs(officeID); return modifiers.GetModifiers(officeID); },
                Save = o => modifiers.SaveModifier((MO.clsModifiersData)o),
                Display = o => { var m = (MO.clsModifiersData)o; return m.Modifier + " - " + m.Description; },
                IsArchived = o => archivedModifiers.Contains(((MO.clsModifiersData)o).ModifierID),
                Archive = (o, a) => modifiers.SetArchive(officeID, ((MO.clsModifiersData)o).ModifierID, a)
            };

            HashSet<string> archivedSpecialties = new HashSet<string>();
            var specialties = new SP.Specialties();
            yield return new clsManagementTab
            {
                Name = "Specialty/Sub-Specialty", Area = "Specialty", TableID = (int)AuditTrail.TableNameParameters.Specialties, DataType = typeof(SP.clsSpecialtiesData),
                Key = "SpecialtyID", Fields = new[] { "Specialty", "SpecialtyNumber" }, Labels = new[] { "Specialty", "Number" }, Required = 1,
                Load = () => { archivedSpecialties = specialties.GetArchivedIDs(officeID); return specialties.GetSpecialties(officeID); },
                Save = o => specialties.SaveSpecialty((SP.clsSpecialtiesData)o),
                Display = o => { var s = (SP.clsSpecialtiesData)o; return (s.SpecialtyNumber + " " + s.Specialty).Trim(); },
                IsArchived = o => archivedSpecialties.Contains(((SP.clsSpecialtiesData)o).SpecialtyID),
                Archive = (o, a) => specialties.SetArchive(officeID, ((SP.clsSpecialtiesData)o).SpecialtyID, a)
            };

            yield return new clsManagementTab
            {
                Name = "Risk Elements", Area = "Risk Element", TableID = (int)AuditTrail.TableNameParameters.RiskElements, DataType = typeof(RK.clsRiskElementsData),
                Key = "RiskElementID", Fields = new[] { "RiskDescription", "RiskCategoryID", "RiskLevelID" }, Labels = new[] { "Description", "Category", "Level" }, Required = 1,
                Load = () => new RK.RiskElements().GetRiskElements(officeID),
                Save = o => new RK.RiskElements().SaveRiskElement((RK.clsRiskElementsData)o),
                Display = o => ((RK.clsRiskElementsData)o).RiskDescription
            };
        }

        /// <summary>The list on the left, the key and fields on the right, New/Save/Archive below them.</summary>
        private void BuildPage(TabPage page, clsManagementTab tab)
        {
            // Named list so the other methods can find it in page.Controls by name.
            ListBox list = new ListBox { Name = "list", Location = new Point(8, 8), Size = new Size(300, 380), IntegralHeight = false };
            page.Controls.Add(list);
            // A tab whose key is typed gets the key as its first field, labelled ID. Patient gives
            // PatientID, LastName, FirstName, DOB and Gender.
            string[] fields = (tab.KeyEntered ? new[] { tab.Key } : new string[0]).Concat(tab.Fields).ToArray();
            string[] labels = (tab.KeyEntered ? new[] { "ID" } : new string[0]).Concat(tab.Labels).ToArray();
            int y = 10;
            for (int i = 0; i < fields.Length; i++)
            {
                page.Controls.Add(new Label { Text = labels[i], Location = new Point(320, y + 3), Size = new Size(130, 20) });
                Control box;
                if (tab.Choices.ContainsKey(fields[i]))
                {
                    // The drop-down shows each pair's Value, the text, while the pair itself stays
                    // the item, so its Key is what gets saved.
                    box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Value" };
                }
                else if (fields[i] == "MacroContents")
                {
                    box = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 120 };
                }
                else
                {
                    box = new TextBox();
                }
                // The control is named after the property. This name is how ShowItem and SaveItem
                // pair controls with properties.
                box.Name = fields[i];
                box.Location = new Point(455, y);
                box.Width = 270;
                page.Controls.Add(box);
                // Rows stack by each control's height plus 8, so the 120 px macro text pushes the
                // later fields down.
                y += box.Height + 8;
            }
            Button add = new Button { Text = "New", Location = new Point(455, 360), Size = new Size(80, 26) };
            Button save = new Button { Text = "Save", Location = new Point(545, 360), Size = new Size(80, 26) };
            // Named archive so ShowItem can enable it and change its text.
            Button archive = new Button { Text = tab.Delete != null ? "Delete" : "Archive", Name = "archive", Location = new Point(635, 360), Size = new Size(90, 26) };
            page.Controls.AddRange(new Control[] { add, save, archive });
            list.SelectedIndexChanged += (s, e) => ShowItem(page, list.SelectedItem as clsManagementItem);
            // New clears the selection and the fields, so the next Save creates an item.
            add.Click += (s, e) => { list.SelectedIndex = -1; ShowItem(page, null); };
            save.Click += (s, e) => SaveItem(page);
            archive.Click += (s, e) => ArchiveItem(page);
        }

        /// <summary>Adds the selected note macro to the visit (its name and text to the notes), once.</summary>
        private static void AddMacroToVisit(TabPage page, iPatient patient)
        {
            // Nothing happens unless a macro is selected.
            if (((ListBox)page.Controls["list"]).SelectedItem is clsManagementItem item)
            {
                var macro = (NM.clsNoteMacrosData)item.Data;
                List<NM.clsNoteMacrosData> macros = patient.getNoteMacros();
                // Compared by NoteMacroID, so the same macro is never added twice to a visit.
                if (macros.All(o => o.NoteMacroID != macro.NoteMacroID))
                {
                    patient.AddMacroToVisit(macro.MacroName + " - " + macro.MacroContents + Environment.NewLine);
                    // The patient's macro list is replaced by a new list that ends with this
                    // macro, and is handed back together with the current notes.
                    patient.setNoteMacros(macros.Concat(new[] { macro }).ToList(), patient.getNotes());
                }
            }
        }

        /// <summary>Fills the tab's list with the office's items (archived ones marked) and its value lists.</summary>
        private void LoadList(TabPage page)
        {
            clsManagementTab tab = tabData[page];
            // Value lists are rebuilt first, so ShowItem below finds the current choices.
            foreach (var choice in tab.Choices)
            {
                // Every key in Choices must be one of the tab's fields, so that BuildPage has made
                // a combo box under that name.
                ComboBox box = (ComboBox)page.Controls[choice.Key];
                box.Items.Clear();
                box.Items.AddRange(choice.Value().Cast<object>().ToArray());
            }
            ListBox list = (ListBox)page.Controls["list"];
            list.Items.Clear();
            foreach (object item in tab.Load())
            {
                list.Items.Add(new clsManagementItem(item, tab));
            }
            // Setting Sorted after the adds sorts the whole list by each item's text.
            list.Sorted = true;
            // Clears the fields, leaving the page ready for a new item.
            ShowItem(page, null);
        }

        private void ShowItem(TabPage page, clsManagementItem item)
        {
            clsManagementTab tab = tabData[page];
            // The key is handled last. A tab whose key is not typed has no control for it, and the
            // null check skips it.
            foreach (string field in tab.Fields.Concat(new[] { tab.Key }))
            {
                Control box = page.Controls[field];
                if (box == null) continue;
                // Values are read by property name, so every field name must be a property of
                // DataType.
                object value = item == null ? null : tab.DataType.GetProperty(field).GetValue(item.Data);
                if (box is ComboBox combo)
                {
                    // Selects the pair whose key equals the value; an empty string also selects
                    // the blank entry, whose key is null.
                    combo.SelectedItem = combo.Items.Cast<KeyValuePair<object, string>>().FirstOrDefault(o => Equals(o.Key, value) || (o.Key == null && value as string == ""));
                }
                else
                {
                    box.Text = value?.ToString() ?? "";
                }
            }
            if (tab.KeyEntered)
            {
                // A typed ID can be entered only for a new item; an existing item's ID is locked.
                page.Controls[tab.Key].Enabled = item == null;
            }
            // Nothing can be archived without a selection. Delete tabs keep their Delete text,
            // while the others show Restore or Archive to match the item.
            page.Controls["archive"].Enabled = item != null;
            if (item != null && tab.Delete == null)
            {
                page.Controls["archive"].Text = item.Archived ? "Restore" : "Archive";
            }
        }

        /// <summary>
        /// Saves the shown item (a new one when none is selected) as a new revision, after checking
        /// the required fields, the numbers and a new ID; audits and announces the change.
        /// </summary>
        private void SaveItem(TabPage page)
        {
            clsManagementTab tab = tabData[page];
            ListBox list = (ListBox)page.Controls["list"];
            clsManagementItem selected = list.SelectedItem as clsManagementItem;
            string[] fields = (tab.KeyEntered ? new[] { tab.Key } : new string[0]).Concat(tab.Fields).ToArray();
            string[] labels = (tab.KeyEntered ? new[] { "ID" } : new string[0]).Concat(tab.Labels).ToArray();
            // For Patient, the ID plus Required 2 gives 3, so ID, last name and first name must be
            // filled while DOB and Gender may be empty.
            int required = tab.Required + (tab.KeyEntered ? 1 : 0);
            // A fresh object is built instead of editing selected.Data, so the list item keeps the
            // old values for the change comparison below.
            object item = Activator.CreateInstance(tab.DataType);
            if (selected != null)
            {
                foreach (var property in tab.DataType.GetProperties().Where(o => o.CanWrite))
                {
                    // All writable properties are copied first, so properties without a control
                    // keep their stored values.
                    property.SetValue(item, property.GetValue(selected.Data));
                }
            }
            for (int i = 0; i < fields.Length; i++)
            {
                Control box = page.Controls[fields[i]];
                var property = tab.DataType.GetProperty(fields[i]);
                // A combo gives its pair's key, which may be null; a text box gives its trimmed
                // text.
                object value = box is ComboBox combo ? (combo.SelectedItem is KeyValuePair<object, string> pair ? pair.Key : null) : box.Text.Trim();
                // The required check works on strings, so a combo whose chosen key is null or
                // empty counts as missing.
                if (i < required && string.IsNullOrEmpty(value as string))
                {
                    MessageBox.Show(this, labels[i] + " is required.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    box.Focus();
                    return;
                }
                if (property.PropertyType == typeof(int))
                {
                    // An empty number becomes 0, and 12 gives 12, while 1.5 or abc stops the save
                    // with a message.
                    if (!int.TryParse((string)value == "" ? "0" : (string)value, out int number))
                    {
                        MessageBox.Show(this, labels[i] + " must be a whole number.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        box.Focus();
                        return;
                    }
                    value = number;
                }
                else if (fields[i] == "DOB" && (string)value != "" && !DateTime.TryParseExact((string)value, new[] { "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern }, null, System.Globalization.DateTimeStyles.None, out _))
                {
                    // DOB must be yyyy-mm-dd, such as 1980-02-29, or the current culture's short
                    // date pattern; an empty DOB passes. The typed text is what gets stored.
                    MessageBox.Show(this, labels[i] + " is not a date.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    box.Focus();
                    return;
                }
                property.SetValue(item, value);
            }
            // A typed key comes from the field just copied in. Otherwise a new item gets a
            // 32-character GUID without hyphens, and an edited one gets null, which the code below
            // reads only for new items.
            string id = tab.KeyEntered ? (string)tab.DataType.GetProperty(tab.Key).GetValue(item) : selected == null ? Guid.NewGuid().ToString("N") : null;
            if (selected == null)
            {
                // Only new items are checked for a clashing ID, and only against the list loaded
                // for this page.
                if (list.Items.Cast<clsManagementItem>().Any(o => (string)tab.DataType.GetProperty(tab.Key).GetValue(o.Data) == id))
                {
                    MessageBox.Show(this, "The ID " + id + " is in use already.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                tab.DataType.GetProperty(tab.Key).SetValue(item, id);
                // Every DataType must have writable OfficeID and key properties holding strings,
                // an int Revision and a RevisionDate, as the reflection here assumes.
                tab.DataType.GetProperty("OfficeID").SetValue(item, office.OfficeID);
            }
            var revision = tab.DataType.GetProperty("Revision");
            // A copied item at revision 3 is saved as 4; a new one goes up by one from its class's
            // initial value.
            revision.SetValue(item, (int)revision.GetValue(item) + 1);
            tab.DataType.GetProperty("RevisionDate").SetValue(item, AuditTrail.GetTimeStamp());

            List<string> changes;
            if (selected == null)
            {
                // A new item gets a single audit entry, the tab's name.
                changes = new List<string> { tab.Name };
            }
            else
            {
                // getChanges fills the shared clsManagement.lstChanges, so it must run just before
                // that list is read. With no differences, nothing is saved, audited or announced.
                clsManagement.getChanges(selected.Data, item);
                changes = clsManagement.lstChanges;
                if (changes.Count == 0) return;
            }
            // The order is save, audit, announce, then reload the list. The reload resets the
            // selection, so the saved item is selected again by key.
            tab.Save(item);
            Audit(tab, item, changes, selected == null ? 4 : (int)AuditTrail.OperationTypeParameters.UPDATE);
            Announce(tab, item, selected == null ? "Created" : "Edited");
            LoadList(page);
            list.SelectedItem = list.Items.Cast<clsManagementItem>().FirstOrDefault(o => (string)tab.DataType.GetProperty(tab.Key).GetValue(o.Data) == (string)tab.DataType.GetProperty(tab.Key).GetValue(item));
        }

        /// <summary>Archives or restores (or, for note macros, deletes) the selected item.</summary>
        private void ArchiveItem(TabPage page)
        {
            clsManagementTab tab = tabData[page];
            ListBox list = (ListBox)page.Controls["list"];
            // Nothing happens without a selection.
            if (!(list.SelectedItem is clsManagementItem selected)) return;
            string action;
            if (tab.Delete != null)
            {
                tab.Delete(selected.Data);
                action = "Delete";
            }
            else
            {
                var archive = tab.DataType.GetProperty("Archive");
                var revision = tab.DataType.GetProperty("Revision");
                // The revision and date change on the listed object itself before saving.
                revision.SetValue(selected.Data, (int)revision.GetValue(selected.Data) + 1);
                tab.DataType.GetProperty("RevisionDate").SetValue(selected.Data, AuditTrail.GetTimeStamp());
                // A data class with an Archive property is flipped and saved whole; otherwise the
                // tab's Archive call sets the state by ID.
                if (archive != null)
                {
                    archive.SetValue(selected.Data, !selected.Archived);
                    tab.Save(selected.Data);
                }
                else
                {
                    tab.Archive(selected.Data, !selected.Archived);
                }
                action = selected.Archived ? "Restore" : "Archive";
            }
            Audit(tab, selected.Data, new List<string> { action }, (int)AuditTrail.OperationTypeParameters.UPDATE);
            Announce(tab, selected.Data, action);
            LoadList(page);
        }

        /// <summary>One audit row per change (the changed column, or the action), naming the item.</summary>
        private void Audit(clsManagementTab tab, object item, List<string> changes, int eventClassID)
        {
            // The PrimaryIds XML names the item by key, office, display text and revision date,
            // and every row shares it.
            XDocument ids = new XDocument(new XElement("PrimaryIds", new XElement("table", new XElement("row",
                new XElement("UID", tab.DataType.GetProperty(tab.Key).GetValue(item)),
                new XElement("OfficeID", office.OfficeID),
                new XElement("displayedName", tab.Display(item)),
                new XElement("RevisionDate", tab.DataType.GetProperty("RevisionDate").GetValue(item))))));
            XDocument affected = new XDocument(new XElement("table"));
            AuditTrail auditTrail = new AuditTrail();
            // Affected IDs are gathered only for patient changes, and not for the class ID that
            // SaveItem passes for a new item.
            if (tab.Area == "Patient" && eventClassID != 4)
            {
                auditTrail.getAffectedIDs(item, tab.TableID, ref affected);
            }
            // One row per entry: each changed column for an edit, the tab name for a new item, or
            // the action for archive and delete.
            List<AuditTrailData> rows = changes.Select(o =>
            {
                AuditTrailData row = AuditTrail.CreateAuditTrailRow(o, eventClassID, tab.TableID, 2, ids);
                row.AffectedIDs = affected;
                return row;
            }).ToList();
            // On failure, the exceptions are popped and logged one by one until none remain; no
            // message is shown.
            if (!auditTrail.SaveManagementAuditTrail(rows, user))
            {
                while (auditTrail.Exceptions.Count > 0)
                {
                    frmError.logException(auditTrail.Exceptions.Pop());
                }
            }
        }

        /// <summary>Tells the screens (onDataChange); note macro changes carry the macros themselves.</summary>
        private void Announce(clsManagementTab tab, object item, string action)
        {
            // Note macro listeners receive a one-item list of macros; all others receive the data
            // object itself.
            object sender = tab.Area == "Note Macro" ? new List<NM.clsNoteMacrosData> { (NM.clsNoteMacrosData)item } : item;
            onDataChange?.Invoke(sender, new DataChangeEventArg { Area = tab.Area, Action = action });
        }

        /// <summary>The fields each import fills, as the importing code names its columns.</summary>
        private static readonly Dictionary<string, string[]> importFields = new Dictionary<string, string[]>
        {
            ["AuditPrep"] = new[] { "PatientID", "Patient Last Name", "Patient First Name", "Patient DOB", "Patient Gender", "Patient Status", "Visit Date",
                "Attending ProviderID", "Requesting ProviderID", "PayorID", "Fee Schedule Name", "RVU Place Of Service", "UserID", "Provider EM Code", "Notes" }
        };

        /// <summary>
        /// Reads a CSV file the user picks (its first line names the columns) and lets the user match
        /// the import's fields to the file's columns (same names are matched already). The rows come
        /// back with the matched fields as columns; null when the user cancels either step.
        /// </summary>
        public static DataTable doDataImport(frmMain main, string importType, bool option)
        {
            List<List<string>> lines;
            using (OpenFileDialog open = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*", Title = "Import" })
            {
                // Cancelling the file picker returns null before anything is read.
                if (open.ShowDialog(main) != DialogResult.OK)
                {
                    return null;
                }
                // The whole file is read into memory and parsed at once.
                lines = ReadCsv(System.IO.File.ReadAllText(open.FileName));
            }
            // Only a file with no lines at all stops here; a header without data rows still goes
            // on.
            if (lines.Count == 0)
            {
                MessageBox.Show(main, "The file is empty.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
            string[] fields = importFields[importType];
            List<string> header = lines[0];
            // The dialog grows 28 px per field, so the 15 AuditPrep fields give a client height of
            // 50 + 420 = 470.
            using (Form match = new Form { Text = "Match Import Fields", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(440, 50 + 28 * fields.Length) })
            {
                ComboBox[] boxes = new ComboBox[fields.Length];
                for (int i = 0; i < fields.Length; i++)
                {
                    match.Controls.Add(new Label { Text = fields[i], Location = new Point(12, 15 + 28 * i), Size = new Size(160, 20) });
                    boxes[i] = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 12 + 28 * i), Width = 248 };
                    boxes[i].Items.Add("");
                    boxes[i].Items.AddRange(header.ToArray());
                    // The blank entry is index 0, so a header column at index 2 selects entry 3,
                    // and a field with no match (FindIndex gives -1) selects the blank. Matching
                    // ignores case and spaces around the header name.
                    boxes[i].SelectedIndex = header.FindIndex(o => string.Equals(o.Trim(), fields[i], StringComparison.OrdinalIgnoreCase)) + 1;
                    match.Controls.Add(boxes[i]);
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(260, 18 + 28 * fields.Length), Size = new Size(80, 26) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(348, 18 + 28 * fields.Length), Size = new Size(80, 26) };
                match.Controls.AddRange(new Control[] { ok, cancel });
                match.AcceptButton = ok;
                match.CancelButton = cancel;
                if (match.ShowDialog(main) != DialogResult.OK)
                {
                    return null;
                }
                DataTable table = new DataTable(importType);
                List<int> columns = new List<int>();
                for (int i = 0; i < fields.Length; i++)
                {
                    // Unmatched fields are left out of the table. columns keeps each matched
                    // field's position in the file, in field order.
                    if (boxes[i].SelectedIndex > 0)
                    {
                        table.Columns.Add(fields[i]);
                        columns.Add(boxes[i].SelectedIndex - 1);
                    }
                }
                // The header line is skipped, as are lines whose values are all blank.
                foreach (List<string> line in lines.Skip(1).Where(o => o.Any(v => v.Trim() != "")))
                {
                    // A short line fills its missing columns with empty strings, and values beyond
                    // the matched columns are ignored.
                    table.Rows.Add(columns.Select(c => (object)(c < line.Count ? line[c] : "")).ToArray());
                }
                return table;
            }
        }

        /// <summary>The lines of CSV text, each a list of its values (quoted values may hold commas, "" and line breaks).</summary>
        private static List<List<string>> ReadCsv(string text)
        {
            List<List<string>> lines = new List<List<string>>();
            List<string> line = new List<string>();
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            // True between an opening quote and its closing quote, so commas and line breaks
            // inside are kept in the value. Quotes may also open mid-value: ab"c,d"e reads as
            // abc,de.
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    // A doubled quote inside quotes is one literal quote, so "b,""c""" reads as
                    // b,"c".
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { value.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else value.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { line.Add(value.ToString()); value.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    // CR LF counts as one break, and a lone CR or LF also ends a line. A blank
                    // line therefore gives a line with one empty value.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    line.Add(value.ToString()); value.Clear();
                    lines.Add(line);
                    line = new List<string>();
                }
                else value.Append(c);
            }
            // Text ending without a line break still keeps its last line, while text ending with
            // one adds no empty line.
            if (value.Length > 0 || line.Count > 0)
            {
                line.Add(value.ToString());
                lines.Add(line);
            }
            return lines;
        }
    }
}
