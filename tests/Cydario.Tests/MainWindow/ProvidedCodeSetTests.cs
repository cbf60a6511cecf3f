/*
 * Checks that a throwaway Provided database built from the shipped data file gives the screens the
 * reference codes they read, and that office preferences load, reload and raise a change
 * notification. Each test holds its database in a using block, so the database is dropped even
 * when an assertion fails. The preference test uses OfficeDatabase instead and sets a new random
 * OfficeID before LoadSettings, so no stored preference row can already belong to that office.
 */
using System;
using System.Linq;
using Cydario.Preferences;
using Cydario.Tests.DataAccess;
using Mibemex;
using Mibemex.DataAccess.Office.OfficePreferences;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Provided.RiskElements;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Xunit;

namespace Cydario.Tests.MainWindow
{
    public class ProvidedCodeSetTests
    {
        [Fact]
        public void TheDataFileGivesTheCodeSetsTheScreensRead()
        {
            using (new ProvidedDatabase())
            {
                Assert.Contains(new RiskElements().GetRiskElements(), r => r.ElementID == 3);
                Assert.Contains(new Addons().getAddons(), a => a.Code == "99417" && a.AddonFor.Contains("99215"));
                // The patient screen needs the split/shared (23) and teaching physician (41) tabs.
                Assert.Subset(clsQuestionTypes.QuestionTypes.Select(q => q.QuestionTypeID).ToHashSet(), new[] { 19, 23, 28, 40, 41 }.ToHashSet());

                // Single throws if service type 3020 is missing or appears twice, so this line
                // also checks that the key is unique.
                var awv = new ServiceTypes().GetServiceTypes().Single(s => s.ServiceTypeID == 3020);
                Assert.Equal(3, awv.HistoryScreenID);
                Assert.True(awv.isChildOf(3000));
            }
        }

        [Fact]
        public void QuestionsFollowTheDateAndWhetherTheTypeIsAllowed()
        {
            using (new ProvidedDatabase())
            {
                var service = new clsServiceTypesData { ServiceTypeID = 10002, ParentID = 1000 };
                var asked = clsOtherQuestions.GetOtherQuestionsByTypeDescending(41, new DateTime(2024, 5, 1), service, true, false);
                Assert.Equal(new[] { 4, 3, 2, 1 }, asked.Select(q => q.Number));
                // A type the service does not allow gives none, unless the service is a documentation
                // problem: then only the questions marked for it.
                Assert.Empty(clsOtherQuestions.GetOtherQuestionsByTypeDescending(41, new DateTime(2024, 5, 1), service, false, false));
                // With the type not allowed and the last flag set, only question 3 of type 41
                // comes back, so it is the only one of the four that carries that mark in the data
                // file.
                Assert.Equal(new[] { 3 }, clsOtherQuestions.GetOtherQuestionsByTypeDescending(41, new DateTime(2024, 5, 1), service, false, true).Select(q => q.Number));
                Assert.DoesNotContain(clsOtherQuestions.GetOtherQuestionsByDate(new DateTime(2024, 5, 1)), q => q.QuestionTypeId == 19);
            }
        }

        [Fact]
        public void ANewOfficeGetsThePreferencesTheWindowIndexesAndAChangeIsRaised()
        {
            using (new OfficeDatabase())
            {
                MibemexVariables.SetData("OfficeID", Guid.NewGuid().ToString("N"));
                var preferences = frmPreferences.LoadSettings(null);
                Assert.Equal("600", preferences.OfficePreferenceLookup["ClientTimeout"].PreferenceValue);
                // The keys are sorted before the comparison, so the check does not depend on
                // dictionary order; exactly these five names must be present.
                Assert.Equal(new[] { "AllowPasswordChange", "ClientTimeout", "PollingInterval", "RequireReason", "ServerTimeout" }, preferences.OfficePreferenceLookup.Keys.OrderBy(k => k));

                string raised = null;
                // Only the last PropertyName is kept, so the check below sees the final
                // notification of the reload.
                preferences.PropertyChanged += (s, e) => raised = e.PropertyName;
                // The stored value is changed through the entity context and not through the
                // window, so only ReloadOfficePreferences can bring "45" into preferences.
                using (var ef = new Mibemex.DataAccess.Office.clsOffice().GetEntity(false))
                {
                    ef.OfficePreferences.Single(o => o.OfficeID == MibemexVariables.GetData<string>("OfficeID") && o.PreferenceName == "PollingInterval").PreferenceValue = "45";
                    ef.SaveChanges();
                }
                frmPreferences.ReloadOfficePreferences(preferences);
                // The property path names the one changed preference, not the whole collection.
                Assert.Equal("Preferences.OfficePreferences.PollingInterval.PreferenceValue", raised);
                Assert.Equal("45", new OfficePreferences().GetOfficePreference("PollingInterval").PreferenceValue);
            }
        }
    }
}
