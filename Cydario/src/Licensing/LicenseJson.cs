/*
 * Maps license records from JSON. LicenseJson carries one license's type and dates, and
 * LicensePivot pairs an activation ID with a license ID.
 */
using Newtonsoft.Json;
using System;

namespace Cydario.Licensing
{
    [JsonObject]
    public class LicenseJson
    {
        [JsonProperty("id")]
        public int LicenseID { get; set; }
        [JsonProperty("company_id")]
        public int CompanyID { get; set; }
        /// <summary>
        /// ActivationJson.GetDetails compares this value without regard to case and ignores any
        /// value outside its known list.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("expiration")]
        public DateTime ExpirationDate { get; set; }
        [JsonProperty("created_at")]
        public DateTime DateCreated { get; set; }
        [JsonProperty("updated_at")]
        public DateTime DateUpdated { get; set; }
    }

    [JsonObject]
    public class LicensePivot
    {
        [JsonProperty("activation_id")]
        public int ActivationID { get; set; }
        [JsonProperty("license_id")]
        public int LicenseID { get; set; }
    }
}
