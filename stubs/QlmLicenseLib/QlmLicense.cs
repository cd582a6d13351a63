// Stand-in for the Soraco Quick License Manager licence object (QlmLicenseLib.QlmLicense): the product
// it describes and the keys handed to it. It grants nothing; LicenseValidator refuses every key.
namespace QlmLicenseLib
{
    public class QlmLicense
    {
        private string m_activationKey;
        private string m_computerKey;

        public string ProductName { get; set; } = "";
        public int ProductID { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }

        public void StoreKeys(string activationKey, string computerKey)
        {
            m_activationKey = activationKey;
            m_computerKey = computerKey;
        }
    }
}
