/*
 * Round-trips billed-frequency lists and saved report options through the office database, each
 * test inside an OfficeDatabase scope that is disposed when the test ends. Both tests add records,
 * update one, read it back, list by office and delete, and they check the stored fields at each
 * step. The Collection attribute puts the class in a named xUnit collection, so xUnit runs it one
 * test at a time with the other classes of that collection.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Office.BilledFrequency;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.DataAccess.Office.User;
using Xunit;

namespace Cydario.Tests.DataAccess
{
    [Collection("Office database")]
    public class OfficeDataAccessTests
    {
        /// <summary>
        /// A minimal iLoginUser whose only varying value is UserID. GetReportOptions below receives
        /// it to pick that user's options; the other members return fixed values.
        /// </summary>
        class User : iLoginUser
        {
            public string UserID { get; set; }
            public string UserName => UserID;
            public string UserDisplay => UserID;
            public bool IsMibemexUser => true;
            public Dictionary<string, clsOfficesData> OfficeLookup { get; } = new Dictionary<string, clsOfficesData>();
            public bool HasPermission(string permissionID) => false;
            public void ReplaceUserOffices(iLoginUser user) { }
        }

        [Fact]
        public void BilledFrequencyListsAreAddedUpdatedListedAndDeleted()
        {
            using (new OfficeDatabase())
            {
                var bf = new BilledFrequency();
                var item = new clsBilledFrequencyData { OfficeID = "O1", ProviderID = "P1", SpecialityID = "S1", BilledFrequencyListName = "Cardiology", BilledFrequencyData = new byte[] { 1, 2, 3 } };
                string id = bf.AddBilledFrequency(item);
                // Two more lists are added, one for O1 and one for O2. O1 then has two lists in
                // all, so the count below can tell the offices apart.
                bf.AddBilledFrequencies(new[] { new clsBilledFrequencyData { OfficeID = "O1" }, new clsBilledFrequencyData { OfficeID = "O2" } });
                item.BilledFrequencyListName = "Cardiology 2024";
                bf.UpdateBilledFrequency(item);
                var saved = bf.GetBilledFrequency(id);
                Assert.Equal(("Cardiology 2024", "P1", "S1"), (saved.BilledFrequencyListName, saved.ProviderID, saved.SpecialityID));
                Assert.Equal(new byte[] { 1, 2, 3 }, saved.BilledFrequencyData);
                // Two lists: Cardiology and the blank one from AddBilledFrequencies; the O2 list
                // is not counted.
                Assert.Equal(2, bf.GetBilledFreqencies("O1").Count());
                bf.DeleteBilledFrequency(id);
                Assert.Null(bf.GetBilledFrequency(id));
                // An office with no lists gives null, not an empty sequence.
                Assert.Null(bf.GetBilledFreqencies("O3"));
            }
        }

        [Fact]
        public void SavedReportOptionsAreAddedUpdatedListedAndDeleted()
        {
            using (new OfficeDatabase())
            {
                var ro = new ReportOptions();
                var options = new clsReportOptionsData { UserID = "U1", OfficeID = "O1", ReportOptionsName = "Monthly", Status = "New", VisitSummaryXML = "<Options><Summary><Items><ListViewItem>Patient</ListViewItem></Items></Summary></Options>" };
                // A is given twice, but the AttendingIDs check below expects it stored once, in
                // first-seen order.
                options.SetAttending(new List<string> { "A", "B", "A" });
                ro.AddReportOption(options);
                ro.AddReportOption(new clsReportOptionsData { UserID = "U2", OfficeID = "O1" });
                options.ReportOptionsName = "Quarterly";
                ro.UpdateReportOption(options);
                var saved = ro.GetReportOption(options.ReportOptionsID);
                // ReportTypeName reads back as Summary, the element under Options in
                // VisitSummaryXML, and ReportColumns as the ListViewItem texts.
                Assert.Equal(("Quarterly", "New", "Summary"), (saved.ReportOptionsName, saved.Status, saved.ReportTypeName));
                Assert.Equal(new[] { "A", "B" }, saved.AttendingIDs);
                Assert.Equal(new[] { "Patient" }, saved.ReportColumns);
                // U2 also has an option in O1, but only U1's is listed, so the listing filters by
                // both user and office.
                Assert.Equal(options.ReportOptionsID, ro.GetReportOptions(new User { UserID = "U1" }, "O1").Single().ReportOptionsID);
                ro.DeleteReportOption(options);
                Assert.Null(ro.GetReportOption(options.ReportOptionsID));
            }
        }
    }
}
