// Stand-in for the Soraco Quick License Manager client (QLM.LicenseValidator over QlmLicenseLib).
// It always refuses: no key is valid and nothing is ever activated or in evaluation.
using QlmLicenseLib;

namespace QLM
{
    public class LicenseValidator
    {
        private readonly QlmLicense m_license = new QlmLicense();

        public QlmLicense QlmLicenseObject
        {
            get { return m_license; }
        }

        public bool IsEvaluation
        {
            get { return false; }
        }

        public int EvaluationRemainingDays
        {
            get { return 0; }
        }

        /// <summary>
        /// Refuses every key: returns false with the reason in errorMsg.
        /// </summary>
        public bool ValidateLicense(string activationKey, string computerKey, string computerName, ref bool isMajorVersionExpired, ref string errorMsg)
        {
            isMajorVersionExpired = false;
            errorMsg = string.IsNullOrEmpty(activationKey)
                ? "No license key was found on this computer."
                : "The license key " + activationKey + " is not valid.";
            return false;
        }
    }
}
