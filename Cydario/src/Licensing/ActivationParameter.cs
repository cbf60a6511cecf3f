/*
 * Builds the form fields for an activation request, adding only the values that are set.
 */
using System.Collections.Specialized;

namespace Cydario.Licensing
{
    public class ActivationParameter
    {
        public string SystemID;
        public string Email;
        public string Type;
        public int? ActivationID;

        public NameValueCollection GetPostParameters()
        {
            NameValueCollection parameters = new NameValueCollection();
            // Null or empty strings are left out rather than sent as empty fields, so an instance
            // with nothing set yields an empty collection.
            if (!string.IsNullOrEmpty(SystemID))
            {
                parameters.Add("system_id", SystemID);
            }
            if (!string.IsNullOrEmpty(Email))
            {
                parameters.Add("email", Email);
            }
            if (!string.IsNullOrEmpty(Type))
            {
                parameters.Add("type", Type);
            }
            if (ActivationID.HasValue)
            {
                // The nullable ID is sent as decimal text, so 42 becomes "42".
                parameters.Add("activation_id", ActivationID.Value.ToString());
            }
            return parameters;
        }
    }
}
