namespace Mibemex
{
    /// <summary>
    /// Closes the splash screen once the login window is ready to show.
    /// </summary>
    public delegate void CloseSplash();
}
