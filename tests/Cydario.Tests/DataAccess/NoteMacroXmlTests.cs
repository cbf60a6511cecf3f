/*
 * Checks that makeXML turns a note-macro list into a table element with one row per macro, with
 * the name and contents each wrapped in CDATA.
 */
using System.Collections.Generic;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.VisitSummaries;
using Xunit;

namespace Cydario.Tests.DataAccess
{
    public class NoteMacroXmlTests
    {
        [Fact]
        public void MakeXmlWritesOneRowPerMacro()
        {
            var macros = new List<clsNoteMacrosData> { new clsNoteMacrosData { NoteMacroID = "m1", MacroTypeID = 2, MacroName = "Labs & X-ray", MacroContents = "<b>" } };
            // In the expected string, the ampersand in the name is escaped even inside CDATA,
            // while the angle bracket in the contents is kept raw.
            Assert.Equal("<table><row><NoteMacroID>m1</NoteMacroID><macroType>2</macroType><macroName><![CDATA[Labs &amp; X-ray]]></macroName>"
                + "<macroContents><![CDATA[<b>]]></macroContents></row></table>", clsVisitSummaries.makeXML(macros));
        }
    }
}
