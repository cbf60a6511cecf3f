/*
 * Provides two reads of the provided code tables: the E/M codes sorted by code, and their required
 * levels in table order. Each method opens its own context and copies the rows into data objects
 * before the context is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.CPTCodes
{
    /// <summary>
    /// Reads the E/M codes of the provided code sets.
    /// </summary>
    public class CPTCodes
    {
        public List<clsCPTCodeData> GetCPTCodes()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // A code can appear once per service type and begin date, so the list may hold
                // several dated rows for one code.
                return ef_Provided.CPTCodes.OrderBy(o => o.Code).ToList().Select(o => new clsCPTCodeData
                {
                    Code = o.Code,
                    Description = o.Description,
                    ServiceTypeID = o.ServiceTypeID,
                    Established = o.Established,
                    New = o.New,
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate
                }).ToList();
            }
        }
    
        public List<clsCPTCodeLevelsData> GetCPTCodeLevels()
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                // No ordering is applied, so the rows come in whatever order the database returns
                // them.
                return ef_Provided.CPTCodeLevels.ToList().Select(o => new clsCPTCodeLevelsData
                {
                    Code = o.Code,
                    ServiceTypeID = o.ServiceTypeID,
                    HistoryLevel = o.HistoryLevel,
                    ExamLevel = o.ExamLevel,
                    DecisionLevel = o.DecisionLevel,
                    Minutes = o.Minutes,
                    BeginDate = o.BeginDate,
                    EndDate = o.EndDate
                }).ToList();
            }
        }
    }
}
