namespace Mibemex.UIControls
{
    /// <summary>
    /// The history level a screen has just calculated, as shown on the End screen.
    /// </summary>
    public class HistoryEventArg : System.EventArgs
    {
        public string strLevel;
    }
}
