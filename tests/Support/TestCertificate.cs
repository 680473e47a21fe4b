using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Enterprise.Tests.Support
{
    /// <summary>
    /// A self-signed certificate with its private key, made at run time by openssl (Mono has no
    /// CertificateRequest); the PKCS#12 file uses the SHA1/3DES protection Mono reads.
    /// </summary>
    public static class TestCertificate
    {
        private static readonly Lazy<string> PfxFile = new Lazy<string>(() =>
        {
            string dir = Path.Combine(Path.GetTempPath(), "cert-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string pfx = Path.Combine(dir, "cert.pfx");
            // Mono pads each private part of the key to its full length; a part that is a byte
            // shorter then starts with a zero, is no longer valid DER for its TLS server, and every
            // handshake is dropped (about one key in a hundred). Such a key is made again.
            RSAParameters key;
            do
            {
                Run(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 7 -subj /CN=localhost -addext subjectAltName=IP:127.0.0.1,DNS:localhost");
                Run(dir, "pkcs12 -export -out cert.pfx -inkey key.pem -in cert.pem -passout pass:test -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                key = ((RSA)new X509Certificate2(File.ReadAllBytes(pfx), "test", X509KeyStorageFlags.Exportable).PrivateKey).ExportParameters(true);
            } while (key.D[0] == 0 || key.DP[0] == 0 || key.DQ[0] == 0 || key.InverseQ[0] == 0);
            return pfx;
        });

        public static string Folder => Path.GetDirectoryName(PfxFile.Value);

        public static X509Certificate2 Create()
        {
            return new X509Certificate2(File.ReadAllBytes(PfxFile.Value), "test", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Serves https on the port with this certificate: Mono's HttpListener takes the
        /// certificate and its private key from port.cer and port.pvk in its httplistener folder.
        /// The process trusts the certificate for its own https calls.
        /// </summary>
        public static void BindHttps(int port)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            Directory.CreateDirectory(dir);
            Run(Folder, "x509 -in cert.pem -outform DER -out \"" + Path.Combine(dir, port + ".cer") + "\"");
            Run(Folder, "rsa -in key.pem -outform PVK -pvk-none -out \"" + Path.Combine(dir, port + ".pvk") + "\"");
            var thumbprint = Create().Thumbprint;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                errors == System.Net.Security.SslPolicyErrors.None || new X509Certificate2(certificate).Thumbprint == thumbprint;
        }

        public static void Run(string dir, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo("openssl", arguments)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardError = true,
            }))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("openssl " + arguments + ": " + error);
            }
        }
    }
}
