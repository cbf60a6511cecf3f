namespace Mibemex.DataAccess.Office.Pages
{
    /// <summary>
    /// Reads and writes the pages of audited documents.
    /// </summary>
    public class clsPages
    {
    }
}
