namespace Mibemex.UIControls
{
    /// <summary>
    /// The E/M level a screen has just calculated, as shown on the End screen.
    /// </summary>
    public class EMEventArg : System.EventArgs
    {
    }
}
