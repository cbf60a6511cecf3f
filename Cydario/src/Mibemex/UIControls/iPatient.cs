using System.Collections.Generic;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.UIControls
{
    /// <summary>
    /// A screen that holds a patient and visit (the Patient screen or Audit Prep), for the
    /// documentation editor and the management forms it opens.
    /// </summary>
    public interface iPatient
    {
        clsVisitMasterData Visit { get; set; }

        clsServiceTypesData Service { get; set; }

        void AddMacroToVisit(string textToAdd);

        string getNotes();

        List<clsNoteMacrosData> getNoteMacros();

        void setNoteMacros(List<clsNoteMacrosData> macros, string noteText);
    }
}
