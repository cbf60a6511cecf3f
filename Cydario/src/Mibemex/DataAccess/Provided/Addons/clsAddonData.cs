using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.Addons
{
    /// <summary>
    /// An add-on code and the primary codes it may be billed with.
    /// </summary>
    public class clsAddonData
    {
        public clsAddonData()
        {
        }

        public clsAddonData(clsAddonData other)
        {
            Code = other.Code;
            Description = other.Description;
            GroupID = other.GroupID;
            MinimumInterval = other.MinimumInterval;
            MaximumMultiplier = other.MaximumMultiplier;
            AddonFor = new List<string>(other.AddonFor);
            BeginDate = other.BeginDate;
            EndDate = other.EndDate;
        }

        public string Code { get; set; }

        /// <summary>The code: Mono shows an item's text before the combo's DisplayMember is set.</summary>
        public override string ToString() => Code ?? "";

        public string Description { get; set; }
        public string GroupID { get; set; }
        public int MinimumInterval { get; set; }
        public int MaximumMultiplier { get; set; }
        public List<string> AddonFor { get; set; } = new List<string>();
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
