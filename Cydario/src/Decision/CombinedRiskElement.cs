/*
 * Holds one risk element's five values with value equality: Equals, both operators and GetHashCode
 * all rest on the same five-field comparison. Clone makes a field-by-field copy.
 */
using System;
using System.Collections.Generic;

namespace Cydario.Decision
{
    public class CombinedRiskElement
    {
        public string ElementID { get; set; }
        public int CategoryID { get; set; }
        public int LevelID { get; set; }
        public string Description { get; set; }
        public DateTime RevisionDate { get; set; }

        /// <summary>
        /// Negates == so both operators always agree.
        /// </summary>
        public static bool operator !=(CombinedRiskElement first, CombinedRiskElement second)
        {
            return !(first == second);
        }

        public static bool operator ==(CombinedRiskElement first, CombinedRiskElement second)
        {

            bool output = true;
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // Two nulls were caught by the reference check above, so reaching here means exactly
            // one side is null.
            if (ReferenceEquals(first, null))
            {
                return false;
            }

            if (ReferenceEquals(second, null))
            {
                return false;
            }


            // String == compares text by value and DateTime == compares ticks, so separate
            // instances with equal content count as equal.
            return output
                && first.ElementID == second.ElementID
                && first.CategoryID == second.CategoryID
                && first.LevelID == second.LevelID
                && first.Description == second.Description
                && first.RevisionDate == second.RevisionDate;
        }

        public CombinedRiskElement Clone()
        {
            return new CombinedRiskElement()
            {
                ElementID = this.ElementID,
                CategoryID = this.CategoryID,
                LevelID = this.LevelID,
                Description = this.Description,
                RevisionDate = this.RevisionDate
            };
        }

        public override bool Equals(object obj)
        {
            CombinedRiskElement p = obj as CombinedRiskElement;

            // A null or non-matching argument leaves p null, and this overloaded == resolves it
            // through the reference checks without touching any field.
            if (p == null)
            {
                return false;
            }

            return p == this;
        }

        public override int GetHashCode()
        {
            // Mixes the same five fields that == compares, so equal instances hash alike; the
            // default comparer hashes null strings to 0.
            return (((((unchecked(581730019 * -1521134295)
                + EqualityComparer<string>.Default.GetHashCode(ElementID)) * -1521134295
                + this.CategoryID.GetHashCode()) * -1521134295
                + this.LevelID.GetHashCode()) * -1521134295
                + EqualityComparer<string>.Default.GetHashCode(Description)) * -1521134295
                + this.RevisionDate.GetHashCode());

        }

    }
}
