/*
 * Maps one activation record and its attached licenses from JSON, and reduces it to an
 * ActivationDetails. GetDetails walks the licenses in order and folds each recognised license type
 * into a product name, add-on flags and expiry dates. ActivationSetJson calls GetDetails once for
 * each activation.
 */
using Newtonsoft.Json;
using System;

namespace Cydario.Licensing
{
    [JsonObject]
    public class ActivationJson
    {
        [JsonProperty("id")]
        public int ID { get; set; }
        [JsonProperty("system_id")]
        public string SystemID { get; set; }
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("created_at")]
        public DateTime DateCreated { get; set; }
        [JsonProperty("updated_at")]
        public DateTime DateUpdated { get; set; }
        [JsonProperty("pivot")]
        public ActivationPivot ActivationPivot { get; set; }
        [JsonProperty("licenses")]
        public LicenseJson[] Licenses { get; set; }

        public ActivationDetails GetDetails() 
        {
            var deets = new ActivationDetails();
            deets.ActivationID = this.ID;
            deets.SystemID = this.SystemID;
            // Licenses are applied in array order, so a later base license overwrites the product
            // and expiry set by an earlier one. License types not listed in the switch are
            // ignored.
            foreach (var license in Licenses) 
            {
                // Matching ignores case, so "PRO" and "pro" both give product "Pro". For example,
                // licenses ["pro", "intelinote"] give product Pro, HasNote true with that
                // license's date, HasCurve false and a null InteliCurve date.
                switch (license.Type.ToLower())
                {
                    case "solo":
                        deets.MibemexExpiration = license.ExpirationDate;
                        deets.MibemexProduct = "Solo";
                        break;
                    case "pro":
                        deets.MibemexExpiration = license.ExpirationDate;
                        deets.MibemexProduct = "Pro";
                        break;
                    case "path":
                        deets.MibemexExpiration = license.ExpirationDate;
                        deets.MibemexProduct = "P.A.T.H.";
                        break;                    
                    // Enterprise turns on both add-ons and gives them its own expiry date. A later
                    // add-on license in the array still replaces that add-on's date.
                    case "enterprise":
                        deets.MibemexExpiration = license.ExpirationDate;
                        deets.MibemexProduct = "Enterprise";
                        deets.HasCurve = true;
                        deets.HasNote = true;
                        deets.InteliCurveExpiration = license.ExpirationDate;
                        deets.InteliNoteExpiration = license.ExpirationDate;
                        break;
                    case "intelinote":
                        deets.InteliNoteExpiration = license.ExpirationDate;
                        deets.HasNote = true;
                        break;
                    case "intelicurve":
                        deets.InteliCurveExpiration = license.ExpirationDate;
                        deets.HasCurve = true;
                        break;
                }
            }
            return deets;
        }
    }

    /// <summary>
    /// Membership data for the activation. GetDetails does not read it.
    /// </summary>
    [JsonObject]
    public class ActivationPivot 
    {
        [JsonProperty("user_email")]
        public string UserEmail { get; set; }
        [JsonProperty("activation_id")]
        public int ActivationID { get; set; }
        [JsonProperty("activated")]
        public bool Activated { get; set; }

    }
}
