namespace Mibemex.UIControls
{
    /// <summary>
    /// A medical decision making screen (Marshfield, Trailblazer or AMA) as the container drives it.
    /// </summary>
    public interface iDecision
    {
        bool IsClean();

        void CalculateNow();

        void Show();

        void bringStartingTabToFocus();

        byte[] GetDecisionLevels();
    }
}
