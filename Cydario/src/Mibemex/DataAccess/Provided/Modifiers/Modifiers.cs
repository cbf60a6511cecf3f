using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ProvidedServer;

namespace Mibemex.DataAccess.Provided.Modifiers
{
    /// <summary>
    /// Reads the procedure modifiers of the provided code sets.
    /// </summary>
    public class Modifiers
    {
        /// <summary>The modifiers in effect on a date, in order.</summary>
        public List<string> GetModifiers(DateTime date)
        {
            using (efProvided ef_Provided = new clsProvided().GetEntity())
            {
                return ef_Provided.Modifiers.Where(o => o.BeginDate <= date && o.EndDate >= date).OrderBy(o => o.Modifier).Select(o => o.Modifier).ToList();
            }
        }
    }
}
