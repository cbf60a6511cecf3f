namespace Mibemex.DataAccess.Downloader
{
    /// <summary>
    /// Error answer of the activation server.
    /// </summary>
    public class ErrorJson
    {
        public string code;
        public string message;
    }
}
