/*
 * Talks to the activation server named by the ActivationServer setting and turns each reply into a
 * SiteResponse that tells the caller what to do next. RequestActivation posts the activation
 * parameters and reads the status, content type and body from the reply. A JSON error becomes a
 * dialog and an action. A JSON activation list is either narrowed to one entry, which triggers a
 * single repeat call to fetch the license, or offered for selection. A gzip or form-encoded body
 * is taken as the license itself. RegisterUser posts registration data and reports success or the
 * server's field errors, and both methods share GetPrintedStatus and BuildDialogInfo for their
 * messages.
 */
using Mibemex;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Downloader;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydario.Licensing
{
    public class SiteAccessor
    {
        /// <summary>
        /// This property runs on every access. Each use builds a new configuration object and reads
        /// the ActivationServer value again, so this class never holds the address itself.
        /// </summary>
        private static string SITE_ADDRESS => new MibemexConfiguration().GetValue("ActivationServer", false, false);
        private const string ACTIVATION_TARGET = "/retrieve";
        private const string REGISTER_TARGET = "/registration";

        /// <summary>
        /// Posts the activation request and maps the reply to a SiteResponse. IsSuccess is set true
        /// only for registration-required, a list to choose from, or a license body. It may write
        /// parameters.ActivationID, so the caller's object changes. isRepeat is true only on the
        /// internal second call, and that call returns before reading any list, so the recursion
        /// never goes deeper than one level.
        /// </summary>
        public static SiteResponse RequestActivation(ActivationParameter parameters, bool isRepeat = false)
        {
            SiteResponse response = new SiteResponse();
            response.IsSuccess = false;

            try
            {
                // The reply is read from the request's headers dictionary, where "status",
                // "content-type" and "body" are looked up as keys. Each missing key leads to its
                // own branch below.
                smallRequest reqRetrieve = new smallRequest(SITE_ADDRESS, ACTIVATION_TARGET, parameters.GetPostParameters());

                string status, type;
                // Starts true, so a reply without a status entry is handled as a failure. Only the
                // exact text "200" clears it.
                bool isFail = true;

                if (reqRetrieve.headers.TryGetValue("status", out status))
                {
                    isFail = (status != "200");
                }

                if (reqRetrieve.headers.TryGetValue("content-type", out type))
                {
                    if (reqRetrieve.headers.TryGetValue("body", out string body))
                    {
                        if (type == "application/json")
                        {
                            // this is an error message
                            if (isFail)
                            {
                                // A non-200 JSON body is read as an error object. Its code picks
                                // the next action, and its message becomes the dialog reason.
                                ErrorJson jsonError = JsonConvert.DeserializeObject<ErrorJson>(body);
                                if (jsonError != null)
                                {
                                    response.ResponseError = jsonError;

                                    switch (jsonError.code)
                                    {
                                        case "2":
                                            //This email address requires registration...
                                            response.IsSuccess = true;
                                            // Code "2" sets IsSuccess true and NextAction
                                            // Register, with an information dialog rather than a
                                            // warning.
                                            response.NextAction = ResponseAction.Register;
                                            response.ResponseDialog = BuildDialogInfo(true, DialogType.Information, null, "User registration is required to activate with this email address.", "Registration required");
                                            break;
                                        case "5":
                                            //Deactivated...
                                            response.NextAction = ResponseAction.Deactivate;
                                            // Code "5" asks for deactivation. Every other code
                                            // falls to a retry, and both cases show the server's
                                            // message.
                                            response.ResponseDialog = BuildDialogInfo(true, DialogType.Warning, reason: jsonError.message);
                                            break;
                                        default:
                                            //Unknown activation error...
                                            response.NextAction = ResponseAction.UserRetry;
                                            response.ResponseDialog = BuildDialogInfo(true, DialogType.Warning, reason: jsonError.message);
                                            break;
                                    }
                                }
                                else
                                {
                                    string msg = "An error occurred with your activation.";
                                    string code;
                                    // When the body yields no error object, the status goes into a
                                    // generic message. A parseable status such as "500" gives
                                    // "Error type: 500" on its own line, other text gives "Error
                                    // code: …", and a null status gives a single space.
                                    if (status == null)
                                        code = " ";
                                    else if (int.TryParse(status, out int num))
                                        code = "\nError type: " + status + "\n";
                                    else
                                        code = "\nError code: " + status + "\n";
                                    msg += code + "Please try again.";

                                    response.NextAction = ResponseAction.UserRetry;
                                    response.ResponseDialog = BuildDialogInfo(true, DialogType.Warning, reason: msg);
                                }
                                return response;
                            }

                            // A JSON success on the second call means the server sent a list again
                            // instead of a license, so the user is asked to retry.
                            if (isRepeat)
                            {
                                // This is after a repeat call, no activation selected...
                                response.NextAction = ResponseAction.UserRetry;
                                response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, reason: "The activation could not be found.");
                                return response;
                            }

                            // A JSON 200 reply on the first call is read as a set of activations,
                            // which GetList flattens into a list.
                            ActivationSetJson jsonActivation = JsonConvert.DeserializeObject<ActivationSetJson>(body);

                            if (jsonActivation != null)
                            {
                                List<ActivationDetails> listActivationDetails = jsonActivation.GetList();

                                // First, we're going to try to see if any of these activations match the SystemID.
                                List<ActivationDetails> filteredList = listActivationDetails.Where(a => a.SystemID == parameters.SystemID).ToList<ActivationDetails>();
                                // Exactly one activation whose SystemID equals this system's is
                                // taken automatically. Several matches go to the selection list
                                // below, and none moves on to the activations with an empty
                                // SystemID.
                                int fcount = filteredList.Count;
                                if (fcount == 1)
                                {
                                    // set the ActivationID
                                    parameters.ActivationID = filteredList.First().ActivationID;
                                    // The second call posts the same parameters with ActivationID
                                    // filled in and isRepeat true, and its result is returned
                                    // unchanged.
                                    return RequestActivation(parameters, true);
                                }
                                else if (fcount == 0)
                                {
                                    // There are no matches on this computer,
                                    // We'll see if any of the activations have empty SystemID
                                    filteredList = listActivationDetails.Where(a => string.IsNullOrEmpty(a.SystemID)).ToList();
                                    // Example: entries with SystemIDs "A", "" and "" and this
                                    // system "B" give no match and two empty ones, so ecount is 2
                                    // and those two are offered for selection.
                                    int ecount = filteredList.Count;
                                    if (ecount == 1)
                                    {
                                        // set the ActivationID
                                        parameters.ActivationID = filteredList.First().ActivationID;
                                        return RequestActivation(parameters, true);
                                    }
                                    else if (ecount == 0)
                                    {
                                        // This is a problem, we need to deactivate at this point
                                        parameters.ActivationID = null;
                                        // With no matching and no empty-SystemID activation,
                                        // ActivationID is cleared on the caller's parameters and
                                        // deactivation is requested, with IsSuccess still false.
                                        response.ResponseDialog = BuildDialogInfo(true, DialogType.Information, reason: "There are no available activations for this system.", title: "No Available Activations");
                                        response.NextAction = ResponseAction.Deactivate;
                                        return response;
                                    }
                                }
                                //show the msgbox/gui for the user selection only if there's more than 1 activation...
                                response.AvailableActivations = filteredList;
                                response.IsSuccess = true;
                                response.NextAction = ResponseAction.SelectActivation;
                            }
                            else
                            {
                                response.NextAction = ResponseAction.UserRetry;
                                response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, reason: "Unable to read license information. Please try again.");
                            }
                        }
                        else if (type == "gzip" || type == "application/x-www-form-urlencoded")
                        {
                            // This is the license
                            response.IsSuccess = true;
                            // Both gzip and form-urlencoded types count as license data. The body
                            // string is passed on unchanged in LicenseData with NextAction
                            // Continue.
                            response.NextAction = ResponseAction.Continue;
                            response.LicenseData = body;
                        }
                        else
                        {
                            response.NextAction = ResponseAction.UserRetry;
                            response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, reason: "Unable to read license information. Please try again.");
                        }
                    }
                    else  // no body...
                    {
                        response.NextAction = ResponseAction.UserRetry;
                        // When there is a content type but no body, a failed status shows the
                        // server-unreachable text plus the status, and a 200 status shows the
                        // unreadable-license text.
                        if (isFail)
                        {
                            string reason = "Unable to access activation server. Please try again.";
                            reason += GetPrintedStatus(status);
                            response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, reason: reason);
                        }
                        else
                        {
                            response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, reason: "Unable to read license information. Please try again.");
                        }
                    }
                }
                else // no content-type...
                {
                    string reason = "Unable to access activation server. Please try again.";
                    // Without a content type, the status is appended only on failure. A 200 reply
                    // still gets the plain server-unreachable message.
                    if (isFail)
                    {
                        reason += GetPrintedStatus(status);
                    }
                    response.NextAction = ResponseAction.UserRetry;
                    response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, reason: reason);
                }

            }
            catch (Exception ex)
            {
                // Any exception, from the request or from JSON reading, becomes a retry. The
                // exception is kept in ResponseException and its message is shown as the dialog
                // reason.
                response.ResponseException = ex;
                response.NextAction = ResponseAction.UserRetry;
                response.ResponseDialog = BuildDialogInfo(true, DialogType.Error, ex: ex);
            }

            return response;
        }

        /// <summary>
        /// Posts registration data and reads the reply by the same header keys as
        /// RequestActivation, with registration titles on every dialog. There is no try/catch, so
        /// exceptions from the request or from JObject.Parse reach the caller. Success gives
        /// NextAction Continue and an information dialog.
        /// </summary>
        public static SiteResponse RegisterUser(RegisterParameters param)
        {
            SiteResponse response = new SiteResponse();
            response.IsSuccess = false;

            // prep the HTTP request for contacting the registration server
            smallRequest request = new smallRequest(SITE_ADDRESS, REGISTER_TARGET, param.PostParam);

            // As in RequestActivation, isFail stays true unless the status entry is exactly "200".
            string status, type;
            bool isFail = true;

            if (request.headers.TryGetValue("status", out status))
            {
                isFail = (status != "200");
            }

            if (request.headers.TryGetValue("content-type", out type))
            {
                if (request.headers.TryGetValue("body", out string body))
                {
                    if (type == "application/json")
                    {
                        if (isFail)
                        {
                            ErrorJson jsonError = JsonConvert.DeserializeObject<ErrorJson>(body);
                            if (jsonError == null)
                            {
                                string code, reason;
                                // A null status fails TryParse and takes the second branch, which
                                // then yields a single space because status is null.
                                if (int.TryParse(status, out int num))
                                    code = (status != null ? "\nError type: " + status + "\n" : " ");
                                else
                                    code = (status != null ? "\nError code: " + status + "\n" : " ");
                                reason = "An error occurred with your registration." + code + "Please try again.";
                                response.ResponseDialog = BuildDialogInfo(false, DialogType.Warning, reason: reason);
                                response.NextAction = ResponseAction.UserRetry;
                            }
                            else
                            {
                                string reason = "An error occurred with your registration: " + jsonError.message + "\nPlease try again.";
                                response.ResponseDialog = BuildDialogInfo(false, DialogType.Warning, reason: reason);
                                response.NextAction = ResponseAction.UserRetry;
                            }
                        }
                        else
                        {
                            bool isSuccess = false;

                            // A 200 JSON body is parsed as an object. A top-level property named
                            // "success" means registration worked, and every other property is
                            // read as field error messages.
                            JObject jsonRegResponse = JObject.Parse(body);
                            List<string> errors = new List<string>();

                            // The loop stops at the first "success" property. Errors gathered from
                            // earlier properties are then ignored, because isSuccess takes
                            // priority.
                            foreach (JToken property in jsonRegResponse.Children())
                            {
                                if (property.Path == "success")
                                {
                                    isSuccess = true;
                                    break;
                                }

                                foreach (JToken subProperty in property.Children())
                                {
                                    // Takes the first string inside each property's value,
                                    // trimmed. Example: {"email":["Email is taken."]} gives "Email
                                    // is taken.", and the next step drops the one trailing period,
                                    // leaving "Email is taken".
                                    string val = subProperty.Values<string>().FirstOrDefault()?.Trim();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (val.EndsWith("."))
                                            val = val.Remove(val.Length - 1, 1);
                                        errors.Add(val);
                                    }
                                }
                            }

                            if (isSuccess)
                            {
                                response.IsSuccess = true;
                                response.NextAction = ResponseAction.Continue;
                                response.ResponseDialog = BuildDialogInfo(false, DialogType.Information, reason: "Mibemex will now retrieve your license.", title: "Registration Successful");
                            }
                            else
                            {
                                string reason;
                                string title = "Registration Error";
                                // A single error is shown as a sentence with its period restored.
                                // Otherwise the errors are joined on tab-indented lines and the
                                // title becomes "Registration Errors". With no errors and no
                                // success, the plural form is shown with an empty list.
                                if (errors.Count == 1)
                                {
                                    reason ="There was an error with your registration.\n" + errors.First() + ".";
                                }
                                else
                                {
                                    reason = "There were errors with your registration:\n\t" + string.Join("\n\t", errors);
                                    title += "s";
                                }
                                response.NextAction = ResponseAction.UserRetry;
                                response.ResponseDialog = BuildDialogInfo(false, DialogType.Warning, reason: reason, title: title);
                            }
                        }
                    }
                    else
                    {
                        // A non-JSON content type counts as a failed registration whatever the
                        // status. The status text is added only when it was not 200.
                        response.NextAction = ResponseAction.UserRetry;
                        if (isFail)
                        {
                            string reason = "Unable to complete registration.";
                            reason += GetPrintedStatus(status);
                            response.ResponseDialog = BuildDialogInfo(false, DialogType.Error, reason: reason);
                        }
                        else
                        {
                            response.ResponseDialog = BuildDialogInfo(false, DialogType.Error, reason: "An error occurred with your registration.\nPlease try again.");
                        }
                    }
                }
                else  // no body...
                {
                    response.NextAction = ResponseAction.UserRetry;
                    if (isFail)
                    {
                        string reason = "Unable to complete registration.";
                        reason += GetPrintedStatus(status);
                        response.ResponseDialog = BuildDialogInfo(false, DialogType.Error, reason: reason);
                    }
                    else
                    {
                        response.ResponseDialog = BuildDialogInfo(false, DialogType.Error, reason: "An error occurred with your registration.\nPlease try again.");
                    }
                }
            }
            else // no content-type...
            {
                // A missing content type is always a failure. The status is appended only when it
                // is not 200.
                string reason = "Unable to complete registration.";
                if (isFail)
                {
                    reason += GetPrintedStatus(status);
                }
                response.NextAction = ResponseAction.UserRetry;
                response.ResponseDialog = BuildDialogInfo(false, DialogType.Error, reason: reason);
            }

            return response;
        }

        /// <summary>
        /// Formats a status to follow an error message after a blank line, and a null status gives
        /// an empty string. If DataConversion.ToInteger returns anything but -1, the number is
        /// shown after "Error Code: ", so a status converting to 404 gives two line breaks then
        /// "Error Code: 404". Otherwise the raw text follows "Error Type: ".
        /// </summary>
        private static string GetPrintedStatus(string status)
        {
            if (status == null) return "";

            string code;
            int num = DataConversion.ToInteger(status);
            if (num != -1)
                code = string.Format("\n\nError Code: {0}", num);
            else
                code = "\n\nError Type: " + status;

            return code;
        }

        /// <summary>
        /// Builds the OK-only dialog used by both request methods. isActivation only picks the
        /// default title, "Activation Error" or "Registration Error", when no title is passed.
        /// </summary>
        private static DialogInfo BuildDialogInfo(
            bool isActivation,
            Mibemex.Dialog.DialogInfo.DialogType dialogType, Exception ex = null,
            string reason = null, string title = null)
        {
            DialogInfo rv = new DialogInfo();
            rv.DlgButtons = DialogButtons.OK;
            rv.DlgType = dialogType;
            if (title == null)
            {
                if (isActivation)
                    rv.DlgTitle = "Activation Error";
                else
                    rv.DlgTitle = "Registration Error";
            }
            else
                rv.DlgTitle = title;

            // Only Error dialogs get the support contact sentence appended to DlgMessage, and a
            // generic lead sentence comes first when there is no reason. This method sets no
            // message for Warning or Information dialogs, whose text is in DlgReason.
            if (dialogType == DialogType.Error)
            {
                if (reason == null)
                    rv.DlgMessage = "An unexpected error has occurred. ";
                rv.DlgMessage += "If this error continues to occur, please contact Mibemex for assistance.\n\nCall 1-800-555-0100 Monday to Friday, 9 AM to 5 PM ET\nor send an email to help@activation.example.";
            }

            // An exception's message takes priority over reason. With neither, DlgReason is an
            // empty string rather than null.
            if (ex != null)
                rv.DlgReason = ex.Message;
            else
                rv.DlgReason = reason ?? "";

            return rv;
        }

    }
}
