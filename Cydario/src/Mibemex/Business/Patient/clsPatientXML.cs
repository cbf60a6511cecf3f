using Cydario.Patient;
using Mibemex.DataAccess.Provided.ServiceTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.Business.Patient
{
    /// <summary>
    /// Helper of the patient screen: keeps its controls and builds its service type tree.
    /// </summary>
    public class clsPatientXML
    {
        private readonly ctrlPatient patientScreen;
        private Control.ControlCollection controls;

        public clsPatientXML(ctrlPatient patientScreen)
        {
            this.patientScreen = patientScreen;
        }

        public void SetControls(Control.ControlCollection controls)
        {
            this.controls = controls;
        }

        /// <summary>
        /// Builds the nodes of the service types of one level under parent (-1 for the top level)
        /// that are valid in serviceYear; each node's Tag is a serviceSubservicePoint and each node
        /// is entered in nodes by service type ID.
        /// </summary>
        public static TreeNode[] LoadServiceTypes(TreeView serviceTypeTree, int level, int parent, bool orderAlphabetically, int serviceYear, Dictionary<int, TreeNode> nodes)
        {
            IEnumerable<clsServiceTypesData> services = MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes") ?? new clsServiceTypesData[0];
            services = services.Where(o => o.ServiceLevel == level && o.ParentID == parent && o.BeginDate.Year <= serviceYear && o.EndDate.Year >= serviceYear);
            services = orderAlphabetically ? services.OrderBy(o => o.ServiceType) : services.OrderBy(o => o.ServiceTypeID);
            return services.Select(service =>
            {
                var node = new TreeNode(service.ServiceType) { Tag = new serviceSubservicePoint { serviceType = service } };
                nodes[service.ServiceTypeID] = node;
                node.Nodes.AddRange(LoadServiceTypes(serviceTypeTree, level + 1, service.ServiceTypeID, orderAlphabetically, serviceYear, nodes));
                return node;
            }).ToArray();
        }
    }
}
