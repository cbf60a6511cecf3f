namespace Cydario.Decision
{
    // THE ORDER OF THESE ENTRIES SHOULD MATCH WHAT COMES FROM THE DATABASE, not alphabetic
    public enum DecisionPreferenceValue
    {
        /// <summary>
        /// Values start at one and are stored numbers, so renumbering or reordering breaks existing
        /// preference rows.
        /// </summary>
        Recommended = 1,
        AMA = 2,
        Marshfield = 3,
        Choose = 0
    }
}
