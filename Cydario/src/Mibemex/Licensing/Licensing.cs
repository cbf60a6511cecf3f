/*
 * Holds one licence and the trial dates for this machine and answers whether each product may run.
 * A licence arrives as text from the registry, a file or a string. LoadLicenseString parses its
 * Name=Value lines and keeps them only when the signature over the other lines verifies. The
 * coverage checks then combine the deactivation flag, the machine identity and each product's
 * expiry date, recording the reasons in activationErrors when asked. SaveLicenseToRegistry and
 * CopyLicenseToFile write only a licence that was accepted, so a licence must be loaded before
 * saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Mibemex.DataAccess.Registry;

namespace Mibemex.Licensing
{
    /// <summary>
    /// The licence and the trial dates, kept in the registry. A licence is lines "Name=Value"
    /// (SystemID, ProductID, MibemexExpiration, EditorExpiration, IntelicurveExpiration,
    /// UnlimitedDistribution) closed by "Signature=" with an RSA/SHA-256 signature of the other
    /// lines; it loads only when that signature verifies against the vendor's public key below.
    /// </summary>
    public class Licensing
    {
        /// <summary>
        /// One reason a check failed: priorityLevel 2 marks a product missing from the licence, and
        /// 1 marks every other failure.
        /// </summary>
        public struct activationError
        {
            public int priorityLevel;
            public string message;
        }

        private const string KEY = @"Software\Mibemex\Licensing";
        /// <summary>
        /// The RSA modulus in Base64; it is paired with the exponent bytes 1, 0, 1 when a signature
        /// is checked.
        /// </summary>
        private const string PUBLIC_KEY = "rA3FbxR/QzOfdQLKJLQV/ogXlaLwZkk1n2IKDhO/qLB+eNHw1Y/CQQHTNlIwhXq7dqHrcI7EK+SlRG8P4JuCYAJVK+SF7BlyLYNVJppC7jj5vmom1YR2yhJnv7wjFliRlKtIFUtxYGXCRYsiU9eYLiRE5mCrIeSylpOCyyZARZQ25jkE762897g4thNuj9qCYuaCgciIj6edqLgM/NNbjUDJNFGi2RWM5EQqQfzR/Vnnq9xTJ9HD+hdYEsjElVJ0hEcun/jqerQPpxLUTsgeilQGMw1s8I8Y2LHDOwbeIFcPiiVeYnWmDhiIVA0MQeqCdMC3vwB6OWasMyX7CekYFw==";

        /// <summary>
        /// Failures accumulate across loads and checks until CreateLicenseDatabase clears them.
        /// </summary>
        public List<activationError> activationErrors = new List<activationError>();

        /// <summary>
        /// Null until a licence verifies. Keys compare without regard to case, so any casing of a
        /// field name finds the field.
        /// </summary>
        private Dictionary<string, string> license;
        /// <summary>
        /// The accepted licence as normalised text (trimmed, non-empty lines with the signature
        /// last); this is what gets saved and copied.
        /// </summary>
        private string licenseText;
        /// <summary>
        /// Deactivation flag. ExpireLicenses sets it, it is read from the registry, and a
        /// successful save clears it. While it is set, no product is covered.
        /// </summary>
        private bool expired;
        /// <summary>
        /// Trial dates as stored strings; null means no trial has been recorded for that product.
        /// </summary>
        private string mibemexEvaluation, editorEvaluation, intelicurveEvaluation;

        public string EmailAddress { get; set; }
        public bool EmailDeactivated { get; set; }
        public bool IsUsingEmail { get; set; }
        public bool WasUnlimitedDistribution { private get; set; }

        public string SystemID => Field("SystemID");
        /// <summary>
        /// The comparison is case-sensitive: only the exact value True counts, so true or TRUE in
        /// the licence leaves this false.
        /// </summary>
        public bool unlimitedDistribution => Field("UnlimitedDistribution") == "True";

        private string Field(string name)
        {
            // Every field getter returns null when no licence is loaded or the field is absent.
            return license != null && license.TryGetValue(name, out string value) ? value : null;
        }

        /// <summary>
        /// The identity of this machine: 20 hex digits from its machine id (or name).
        /// </summary>
        public string GetCPUID()
        {
            // Uses the trimmed contents of /etc/machine-id when that file exists, otherwise the
            // machine name. The result changes whenever that source changes.
            string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 gives 32 bytes, which become 64 uppercase hex digits once the dashes are
                // removed. The first 20 digits are kept, and SystemID must match them exactly,
                // case included.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(id))).Replace("-", "").Substring(0, 20);
            }
        }

        public string GetMibemexProductID() => Field("ProductID");
        public string getMibemexExpiration() => Field("MibemexExpiration");
        public string getIntelicurveExpiration() => Field("IntelicurveExpiration");

        /// <summary>
        /// Forgets the loaded licence and the recorded errors; the deactivation flag, the email
        /// settings and the trial dates are kept.
        /// </summary>
        public void CreateLicenseDatabase()
        {
            license = null;
            licenseText = null;
            activationErrors.Clear();
        }

        public void LoadLicenseFromRegistry()
        {
            // A stored licence is verified again as it loads; if verification fails, license stays
            // null and an error is added.
            string stored = Registry.GetKeyValue(KEY, "License");
            if (!string.IsNullOrEmpty(stored))
            {
                LoadLicenseString(stored);
            }
            // Each flag counts as set only when stored as the exact text True, which is how
            // bool.ToString writes it on save.
            expired = Registry.GetKeyValue(KEY, "Expired") == "True";
            EmailAddress = Registry.GetKeyValue(KEY, "EmailAddress");
            EmailDeactivated = Registry.GetKeyValue(KEY, "EmailDeactivated") == "True";
            IsUsingEmail = Registry.GetKeyValue(KEY, "IsUsingEmail") == "True";
            mibemexEvaluation = Registry.GetKeyValue(KEY, "MibemexEvaluation");
            editorEvaluation = Registry.GetKeyValue(KEY, "EditorEvaluation");
            intelicurveEvaluation = Registry.GetKeyValue(KEY, "IntelicurveEvaluation");
        }

        /// <summary>
        /// Writes only an accepted licence, and writing it also clears the deactivation flag both
        /// in the registry and in memory. With no licence loaded it returns false and writes
        /// nothing.
        /// </summary>
        public bool SaveLicenseToRegistry()
        {
            if (license == null)
            {
                return false;
            }
            Registry.SetKeyValue(KEY, "License", licenseText);
            Registry.SetKeyValue(KEY, "Expired", "False");
            // A null EmailAddress is stored as an empty string, so it reads back as empty, not as
            // null.
            Registry.SetKeyValue(KEY, "EmailAddress", EmailAddress);
            Registry.SetKeyValue(KEY, "EmailDeactivated", EmailDeactivated.ToString());
            Registry.SetKeyValue(KEY, "IsUsingEmail", IsUsingEmail.ToString());
            expired = false;
            return true;
        }

        /// <summary>
        /// Writes only the trial dates that are set; a date set back to null leaves the stored one
        /// unchanged.
        /// </summary>
        public void SaveEvaluationToRegistry()
        {
            if (mibemexEvaluation != null) Registry.SetKeyValue(KEY, "MibemexEvaluation", mibemexEvaluation);
            if (editorEvaluation != null) Registry.SetKeyValue(KEY, "EditorEvaluation", editorEvaluation);
            if (intelicurveEvaluation != null) Registry.SetKeyValue(KEY, "IntelicurveEvaluation", intelicurveEvaluation);
        }

        public bool CopyLicenseToFile()
        {
            if (license == null)
            {
                return false;
            }
            // Overwrites any existing key file in the program directory with the normalised
            // licence text.
            File.WriteAllText(Path.Combine(MibemexVariables.MibemexDirectory, "Mibemex.tsikey"), licenseText);
            return true;
        }

        public bool LoadLicenseFile(string path)
        {
            return LoadLicenseString(File.ReadAllLines(path));
        }

        public bool LoadLicenseString(string raw)
        {
            // Carriage returns are removed first, so text with CRLF or LF line endings parses the
            // same way.
            return LoadLicenseString(raw.Replace("\r", "").Split('\n'));
        }

        public bool LoadLicenseString(string[] lines)
        {
            license = null;
            licenseText = null;
            // A later line with the same name, in any casing, overwrites an earlier one.
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var signed = new List<string>();
            // Lines are trimmed and blank ones are dropped before both parsing and signing, so
            // indentation and empty lines do not change what is verified.
            foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int split = line.IndexOf('=');
                // Only the first = splits the line, so values may contain =. A line that starts
                // with = or has none is not a field, but it is still part of the signed text.
                if (split > 0)
                {
                    fields[line.Substring(0, split)] = line.Substring(split + 1);
                }
                // Every line except a Signature line is signed, in its original order. With
                // several Signature lines, the last one's value is used.
                if (!line.StartsWith("Signature=", StringComparison.OrdinalIgnoreCase))
                {
                    signed.Add(line);
                }
            }

            // The signed content is the kept lines joined by \n with no trailing newline; for
            // lines A=1 and B=2 that is A=1\nB=2. On failure, license stays null because it was
            // cleared above.
            if (!fields.TryGetValue("Signature", out string signature) || !SignatureVerifies(string.Join("\n", signed), signature))
            {
                activationErrors.Add(new activationError { priorityLevel = 1, message = "The license could not be verified." });
                return false;
            }
            license = fields;
            // Rebuilds the text with the signature line last, so a saved licence reloads to the
            // same signed content.
            licenseText = string.Join("\n", signed) + "\nSignature=" + signature;
            return true;
        }

        private static bool SignatureVerifies(string content, string signature)
        {
            try
            {
                using (RSA rsa = RSA.Create())
                {
                    // The signature is Base64 of a PKCS#1 v1.5 RSA signature over the UTF-8 bytes
                    // of the content, hashed with SHA-256.
                    rsa.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String(PUBLIC_KEY), Exponent = new byte[] { 1, 0, 1 } });
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(content), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                }
            }
            catch (Exception)
            {
                // Bad Base64 or a failed key import counts as an unverified signature instead of
                // raising an error.
                return false;
            }
        }

        /// <summary>
        /// True when the loaded licence is in force for this machine and includes the product
        /// until a date not yet passed; otherwise, with report, the reason goes to activationErrors.
        /// </summary>
        private bool LicenseCovers(string product, string expiration, bool report)
        {
            if (license == null)
            {
                return false;
            }
            string problem = null;
            int priority = 1;
            // Checks run in order and stop at the first failure: deactivation, then machine, then
            // a missing date, then a past date.
            if (expired)
            {
                problem = "The license has been deactivated.";
            }
            else if (!unlimitedDistribution && SystemID != GetCPUID())
            {
                // A licence with UnlimitedDistribution set to True skips the machine check.
                problem = "This license is not for this machine.";
            }
            else if (!DateTime.TryParse(expiration, out DateTime date))
            {
                problem = "The license does not include " + product + ".";
                // DateTime.TryParse uses the current culture. An absent field reaches it as null
                // and fails, so it is reported as the product not being included.
                priority = 2;
            }
            else if (date < DateTime.Today)
            {
                // The licence runs through its expiry day: an expiry equal to today passes, and
                // one day earlier fails.
                problem = "The " + product + " license has expired.";
            }
            if (problem != null && report)
            {
                activationErrors.Add(new activationError { priorityLevel = priority, message = problem });
            }
            return problem == null;
        }

        /// <summary>
        /// The Verify methods record the reason for a failure in activationErrors, while the
        /// Is...Active methods run the same check silently.
        /// </summary>
        public bool VerifyMibemexInformation() => LicenseCovers("Mibemex", getMibemexExpiration(), true);
        public bool IsMibemexActive() => LicenseCovers("Mibemex", getMibemexExpiration(), false);
        public bool IsEditorActive() => LicenseCovers("InteliNote", Field("EditorExpiration"), false);
        public bool VerifyIntelicurveInformation() => LicenseCovers("InteliCurve", getIntelicurveExpiration(), true);

        public bool VerifyEditorInformation(bool showMessage, Form parent)
        {
            // Records the reason like the other Verify methods and can also show a warning over
            // the given parent.
            bool active = LicenseCovers("InteliNote", Field("EditorExpiration"), true);
            if (!active && showMessage)
            {
                MessageBox.Show(parent, "InteliNote is not activated.", "InteliNote Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return active;
        }

        /// <summary>
        /// Deactivates every product and saves that to the registry at once; only a later
        /// successful SaveLicenseToRegistry clears it.
        /// </summary>
        public void ExpireLicenses()
        {
            expired = true;
            Registry.SetKeyValue(KEY, "Expired", "True");
        }

        /// <summary>
        /// These accessors only read or replace the in-memory trial dates; SaveEvaluationToRegistry
        /// must run for the changes to be stored.
        /// </summary>
        public bool MibemexEvaluationExists() => mibemexEvaluation != null;
        public string GetMibemexEvaluation() => mibemexEvaluation;
        public string getRemainingEvaluation() => mibemexEvaluation;
        public void SetMibemexEvaluation(string date) => mibemexEvaluation = date;

        public bool EditorEvaluationExists() => editorEvaluation != null;
        public string GetEditorEvaluation() => editorEvaluation;
        public void SetEditorEvaluation(string date) => editorEvaluation = date;

        public bool IntelicurveEvaluationExists() => intelicurveEvaluation != null;
        public string GetIntelicurveEvaluation() => intelicurveEvaluation;
        public void SetIntelicurveEvaluation(string date) => intelicurveEvaluation = date;
    }
}
