using System;
using System.Linq;

namespace Mibemex.DataAccess.Office.Specialties
{
    /// <summary>
    /// Key of a send conflict already settled: the source and the target record, compared by
    /// value so that the same pair met again (as other objects) finds the earlier decision.
    /// </summary>
    public class conflictCompareTupleSpecialties : Tuple<clsSpecialtiesData, clsSpecialtiesData>
    {
        public conflictCompareTupleSpecialties(clsSpecialtiesData source, clsSpecialtiesData target) : base(source, target)
        {
        }

        public override bool Equals(object obj)
        {
            var other = obj as Tuple<clsSpecialtiesData, clsSpecialtiesData>;
            return !ReferenceEquals(other, null) && SameValues(Item1, other.Item1) && SameValues(Item2, other.Item2);
        }

        public override int GetHashCode()
        {
            return typeof(conflictCompareTupleSpecialties).GetHashCode();
        }

        /// <summary>
        /// Equal when every readable property of a value type or string holds the same value.
        /// </summary>
        private static bool SameValues(clsSpecialtiesData a, clsSpecialtiesData b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return typeof(clsSpecialtiesData).GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)))
                .All(p => Equals(p.GetValue(a), p.GetValue(b)));
        }
    }
}
