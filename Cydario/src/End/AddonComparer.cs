/*
 * Sorts and deduplicates add-on records by Code, except that an add-on whose MinimumInterval is
 * zero sorts after one whose interval is nonzero. Sorting ignores case, while equality and hashing
 * match Code exactly.
 */
using System;
using System.Collections.Generic;

using Mibemex.DataAccess.Provided.Addons;

namespace Cydario.End
{
    internal class AddonComparer : IComparer<clsAddonData>, IEqualityComparer<clsAddonData>
    {
        int IComparer<clsAddonData>.Compare(clsAddonData x, clsAddonData y)
        {
            // Codes equal apart from case compare as equal before any interval check.
            int num = string.Compare(x.Code, y.Code, StringComparison.OrdinalIgnoreCase);
            if (num == 0)
            {
                return 0;
            }

            // Example: "B" with interval 5 and "A" with interval 0 give num > 0, yet Compare
            // returns -1, so B comes first.
            if (string.Equals(x.GroupID, y.GroupID, StringComparison.OrdinalIgnoreCase) && (x.MinimumInterval == 0) == (y.MinimumInterval == 0))
            {
                return num;
            }

            // An add-on with MinimumInterval 0 sorts after one with a nonzero
            // interval; equal intervals fall back to code order.
            if (x.MinimumInterval != y.MinimumInterval)
            {
                if (x.MinimumInterval == 0)
                {
                    return 1;
                }

                if (y.MinimumInterval == 0)
                {
                    return -1;
                }
            }

            // Reached when both intervals are nonzero or both zero, so code order decides.
            return num;
        }

        bool IEqualityComparer<clsAddonData>.Equals(clsAddonData x, clsAddonData y)
        {
            // Case-sensitive, unlike Compare.
            return x.Code == y.Code;
        }

        int IEqualityComparer<clsAddonData>.GetHashCode(clsAddonData obj)
        {
            // A null Code gets the empty string's hash.
            return (obj.Code?.GetHashCode()) ?? string.Empty.GetHashCode();
        }
    }
}
