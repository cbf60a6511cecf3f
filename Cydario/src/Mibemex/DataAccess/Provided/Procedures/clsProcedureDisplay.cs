using System;

namespace Mibemex.DataAccess.Provided.Procedures
{
    /// <summary>
    /// A procedure code as offered in lists: code-first or description-first text.
    /// </summary>
    public class clsProcedureDisplay
    {
        public clsProceduresData Data { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        public string Code => Data.Code;
        public string CodeFirstDefault => Data.CodeFirstDisplay;
        public string CodeFirstUpper => CodeFirstDefault.ToUpper();
        public string DescriptionFirstDefault => Data.DescriptionFirstDisplay;
        public string DescriptionFirstUpper => DescriptionFirstDefault.ToUpper();
    }
}
