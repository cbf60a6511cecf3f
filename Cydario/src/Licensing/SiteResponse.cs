/*
 * Result holder filled by SiteAccessor. NextAction says what to do next, alongside a
 * ResponseDialog, AvailableActivations to choose from or LicenseData, and ActivationID starts at
 * -1.
 */
using Mibemex.DataAccess.Downloader;
using Mibemex.Dialog.DialogInfo;
using System;
using System.Collections.Generic;

namespace Cydario.Licensing
{
    /// <summary>
    /// Data structure for info from site
    /// </summary>
    public class SiteResponse
    {
        public DialogInfo ResponseDialog;
        public Exception ResponseException;
        public bool IsSuccess;
        public ResponseAction NextAction;
        public int ActivationID = -1;
        public List<ActivationDetails> AvailableActivations;
        public string LicenseData;

        public ErrorJson ResponseError;
    }
}
