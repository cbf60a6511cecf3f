namespace Cydario.Decision
{
    // THE ORDER OF THESE ENTRIES SHOULD MATCH WHAT COMES FROM THE DATABASE, not alphabetic
    public enum DecisionType
    {
        /// <summary>
        /// Numbering differs from DecisionPreferenceValue, so AMA is 3 here but 2 there; never cast
        /// one enum to the other.
        /// </summary>
        Marshfield = 1,
        TrailBlazer = 2,
        AMA = 3,
        NotSet = 0
    };

    // Event handler for DecisionType change
    public delegate void DecisionTypeChangeEventHandler(DecisionTypeChangeEventArgs e);
}
