using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Enterprise.StandIns;

namespace Enterprise.Tests.Support
{
    /// <summary>
    /// Debian's aiosmtpd on a free port, keeping each message it receives in a maildir.
    /// </summary>
    public class SmtpServer : LocalServer
    {
        public int Port { get; } = FreePort();

        public string MailDir { get; } = Path.Combine(Path.GetTempPath(), "maildir-" + Guid.NewGuid().ToString("N"));

        public SmtpServer()
        {
            Start("/usr/bin/python3", $"-m aiosmtpd -n -l 127.0.0.1:{Port} -c aiosmtpd.handlers.Mailbox \"{MailDir}\"", Port);
        }

        /// <summary>
        /// Waits up to 30 seconds for a delivered message and returns its raw text.
        /// </summary>
        public string WaitForMessage()
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            string newDir = Path.Combine(MailDir, "new");
            while (DateTime.UtcNow < deadline)
            {
                if (Directory.Exists(newDir))
                {
                    foreach (var file in Directory.GetFiles(newDir))
                        return File.ReadAllText(file);
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("no message arrived");
        }
    }
}
