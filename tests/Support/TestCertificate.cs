using System;
using System.Diagnostics;
using System.IO;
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
            Run(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 7 -subj /CN=localhost -addext subjectAltName=IP:127.0.0.1,DNS:localhost");
            Run(dir, "pkcs12 -export -out cert.pfx -inkey key.pem -in cert.pem -passout pass:test -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            return Path.Combine(dir, "cert.pfx");
        });

        public static string Folder => Path.GetDirectoryName(PfxFile.Value);

        public static X509Certificate2 Create()
        {
            return new X509Certificate2(File.ReadAllBytes(PfxFile.Value), "test", X509KeyStorageFlags.Exportable);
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
