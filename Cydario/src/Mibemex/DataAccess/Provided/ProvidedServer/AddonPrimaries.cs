/*
 * Links one add-on code to one primary code. The pair is the key, and getAddons groups the links
 * into AddonFor.
 */
namespace Mibemex.DataAccess.Provided.ProvidedServer
{
    public class AddonPrimaries
    {
        public string AddonCode { get; set; }
        public string PrimaryCode { get; set; }
    }
}
