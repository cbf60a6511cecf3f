using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.Business.Patient
{
    /// <summary>
    /// The Tag of a node in the patient screen's service type tree.
    /// </summary>
    public class serviceSubservicePoint
    {
        public clsServiceTypesData serviceType;
    }
}
