/*
 * Holds the activations array from a JSON response and turns it into an ActivationDetails list,
 * one entry per activation in the same order, through each activation's GetDetails.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Cydario.Licensing
{
    [JsonObject]
    public class ActivationSetJson
    {
        [JsonProperty("activations")]
        public ActivationJson[] Activations { get; set; }

        public List<ActivationDetails> GetList()
        {
            var returnList = new List<ActivationDetails>();
            foreach (var activation in Activations)
            {
                returnList.Add(activation.GetDetails());
            }
            return returnList;
        }
    }
}
