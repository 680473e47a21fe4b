/*
 * Sends mail through SMTPHandler, without SSL, to a local SmtpServer fixture that all tests share,
 * and checks the raw text the server captures. One test covers recipients, subject, both bodies
 * and attachments; the others check refused input and a port where nothing listens.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using BrareLin.Utils;
using Enterprise.StandIns;
using Enterprise.Tests.Support;
using Xunit;

namespace Enterprise.Tests.Utils
{
    public class MailTests : IClassFixture<SmtpServer>
    {
        private readonly SmtpServer server;

        public MailTests(SmtpServer server)
        {
            this.server = server;
        }

        [Fact]
        public void MessageReachesEveryRecipientWithBodiesAndAttachment()
        {
            var handler = new SMTPHandler("127.0.0.1", server.Port, "user", "pwd", enableSSL: false);
            // The cc argument holds two addresses separated by a semicolon, and each must come out
            // as a recipient of its own.
            handler.SendStmpMailMessage("to@example.org", "from@example.org", "cc1@example.org;cc2@example.org",
                "bcc@example.org", "Quarterly report", "<p>html body</p>", "text body",
                new List<MailAttachment>
                {
                    new MailAttachment("report.txt", Encoding.ASCII.GetBytes("attached content"), "text/plain"),
                    new MailAttachment("empty.txt", new byte[0], "text/plain"),
                    new MailAttachment("data.bin", new byte[] { 1, 2, 3 }),
                });

            string message = server.WaitForMessage();
            // Every address appears in order as an envelope recipient: to, each cc, then bcc.
            Assert.Contains("X-RcptTo: to@example.org, cc1@example.org, cc2@example.org, bcc@example.org", message);
            Assert.Contains("Subject: Quarterly report", message);
            Assert.Contains("text/html", message);
            Assert.Contains("text/plain", message);
            Assert.Contains("report.txt", message);
            // The zero-byte attachment is left out of the message, and the one given no content
            // type is sent as application/octet-stream.
            Assert.DoesNotContain("empty.txt", message);
            Assert.Contains("application/octet-stream", message);
            Assert.Contains("data.bin", message);
            // The attachment's bytes appear Base64-encoded in the message.
            Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("attached content")), message);
        }

        [Fact]
        public void AnEmptyRecipientOrSenderIsRefused()
        {
            var handler = new SMTPHandler("127.0.0.1", server.Port, "user", "pwd", enableSSL: false);

            // An empty recipient or a null sender makes the handler throw an ApplicationException.
            Assert.Throws<ApplicationException>(() => handler.SendStmpMailMessage("", "from@example.org", null, null, "s", "b", null));
            Assert.Throws<ApplicationException>(() => handler.SendStmpMailMessage("to@example.org", null, null, null, "s", "b", null));
        }

        [Fact]
        public void AnUnreachableServerReachesTheCaller()
        {
            // FreePort yields a port with no listener, so the connection fails; the SmtpException
            // reaches the caller as it is and is not turned into an ApplicationException.
            var handler = new SMTPHandler("127.0.0.1", LocalServer.FreePort(), "user", "pwd", enableSSL: false);

            Assert.Throws<SmtpException>(() => handler.SendStmpMailMessage("to@example.org", "from@example.org", null, null, "s", "b", null));
        }
    }
}
