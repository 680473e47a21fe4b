// Starts the local servers that stand in for what cannot be had here, as separate processes on
// 127.0.0.1, for the tests and the example; Azurite stands in for Azure Table and Blob storage.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Enterprise.StandIns
{
    /// <summary>
    /// A stand-in server process on 127.0.0.1, started for a test class and killed after it.
    /// </summary>
    public abstract class LocalServer : IDisposable
    {
        private Process process;

        public static string RepositoryRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "Enterprise.sln")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        protected void Start(string fileName, string arguments, params int[] ports)
        {
            process = Process.Start(new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            foreach (int port in ports)
                WaitForPort(port);
        }

        private void WaitForPort(int port)
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (process.HasExited || DateTime.UtcNow > deadline)
                        throw new InvalidOperationException($"{process.StartInfo.FileName} did not listen on {port}");
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited)
            {
                process.Kill();
                process.WaitForExit(5000);
            }
        }
    }

    /// <summary>
    /// Azurite (stubs/azurite) with in-memory persistence, on free ports; the account is the
    /// emulator's well-known development account.
    /// </summary>
    public class AzuriteServer : LocalServer
    {
        public const string AccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        public Microsoft.WindowsAzure.Storage.CloudStorageAccount Account { get; }

        public AzuriteServer()
        {
            int blobPort = FreePort(), queuePort = FreePort(), tablePort = FreePort();
            string azurite = Path.Combine(RepositoryRoot, "stubs", "azurite", "node_modules", "azurite", "dist", "src", "azurite.js");
            Start("node", $"\"{azurite}\" --inMemoryPersistence --skipApiVersionCheck --silent " +
                $"--blobHost 127.0.0.1 --blobPort {blobPort} --queueHost 127.0.0.1 --queuePort {queuePort} " +
                $"--tableHost 127.0.0.1 --tablePort {tablePort}", blobPort, tablePort);
            Account = Microsoft.WindowsAzure.Storage.CloudStorageAccount.Parse(
                "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=" + AccountKey +
                $";BlobEndpoint=http://127.0.0.1:{blobPort}/devstoreaccount1" +
                $";TableEndpoint=http://127.0.0.1:{tablePort}/devstoreaccount1");
        }
    }
}
