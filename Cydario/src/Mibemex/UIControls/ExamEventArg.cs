namespace Mibemex.UIControls
{
    /// <summary>
    /// The exam level a screen has just calculated, as shown on the End screen.
    /// </summary>
    public class ExamEventArg : System.EventArgs
    {
        public string strLevel;
    }
}
