namespace Mibemex.DataAccess.Office.Pages
{
    /// <summary>
    /// The scanned image of a document page.
    /// </summary>
    public class clsImagesData
    {
        public string ImageID { get; set; }
        public byte[] Image { get; set; }
    }
}
