using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace NetworkHandler.Security
{
    /// <summary>
    /// A PFX certificate with its private key, given to gRPC as PEM texts. The constructor throws
    /// for a missing file, a wrong password or a PFX without a private key.
    /// </summary>
    public class Certificate
    {
        public X509Certificate2 CertObject { get; private set; }

        public string X509CertificateAsPEM { get; private set; }

        /// <summary>
        /// PKCS#1 PEM of the RSA private key.
        /// </summary>
        public string X509PrivateRSAKey { get; private set; }

        /// <summary>
        /// The host name the certificate is issued to, used as the channel's authority.
        /// </summary>
        public string TargetHostName { get; private set; }

        public Certificate(string certPath, string certPass)
        {
            Pkcs12Store store;
            using (FileStream stream = File.OpenRead(certPath))
            {
                store = new Pkcs12StoreBuilder().Build();
                store.Load(stream, (certPass ?? string.Empty).ToCharArray());
            }

            string alias = store.Aliases.Cast<string>().FirstOrDefault(store.IsKeyEntry);
            if (alias == null)
            {
                throw new ArgumentException($"No private key in certificate {certPath}");
            }

            X509CertificateEntry certEntry = store.GetCertificate(alias);
            CertObject = new X509Certificate2(certEntry.Certificate.GetEncoded());
            X509CertificateAsPEM = ToPem(certEntry.Certificate);
            X509PrivateRSAKey = ToPem(store.GetKey(alias).Key);
            TargetHostName = CertObject.GetNameInfo(X509NameType.DnsName, false);
        }

        private static string ToPem(object obj)
        {
            using (StringWriter writer = new StringWriter())
            {
                PemWriter pemWriter = new PemWriter(writer);
                pemWriter.WriteObject(obj);
                pemWriter.Writer.Flush();
                return writer.ToString();
            }
        }
    }
}
