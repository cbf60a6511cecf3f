namespace Mibemex.UIControls
{
    /// <summary>
    /// The medical decision making level a screen has just calculated, as shown on the End screen.
    /// </summary>
    public class DescisionEventArg : System.EventArgs
    {
        public string strLevel;
    }
}
