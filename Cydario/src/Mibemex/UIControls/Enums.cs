namespace Mibemex.UIControls
{
    public class Enums
    {
        /// <summary>
        /// InteliNote point element types (PointsData.ElementTypeID): tp are decision making
        /// points (type 3), bmf points are matched by their OtherGUID.
        /// </summary>
        public enum ElementTypes
        {
            tp = 3,
            bmf = 4
        }
    }
}
