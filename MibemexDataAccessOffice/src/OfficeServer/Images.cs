/*
 * Server row holding one image's bytes under the ID that Pages.ImageID matches.
 */
namespace OfficeServer
{
    public class Images
    {
        public string ImageID { get; set; }
        public byte[] Image { get; set; }
    }
}
