namespace BrareLin.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Mail;
    using System.Net.Mime;

    /// <summary>
    /// Provides SMTP mail service
    /// </summary>
    public class SMTPHandler
    {
        /// <summary>
        /// Gets or sets the SMTP_ Server.
        /// </summary>
        /// <value>The SMTP_ Server.</value>
        public string SMTP_Server { get; set; }
        /// <summary>
        /// Gets or sets the SMTP_ Port.
        /// </summary>
        /// <value>The SMTP_ Port.</value>
        public int SMTP_Port { get; set; }
        /// <summary>
        /// Gets or sets the SMTP_ User.
        /// </summary>
        /// <value>The SMTP_ User.</value>
        public string SMTP_User { get; set; }
        /// <summary>
        /// Gets or sets the SMTP_ PWD.
        /// </summary>
        /// <value>The SMTP_ PWD.</value>
        public string SMTP_Pwd { get; set; }
        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public NetworkCredential Credentials { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [enable SSL].
        /// </summary>
        /// <value><c>true</c> if [enable SSL]; otherwise, <c>false</c>.</value>
        public bool EnableSSL { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="SMTPHandler" /> class.
        /// </summary>
        /// <param name="smtpServer">The SMTP server.</param>
        /// <param name="smtpPort">The SMTP port.</param>
        /// <param name="smtpUser">The SMTP user.</param>
        /// <param name="smtpPwd">The SMTP password.</param>
        /// <param name="enableSSL">if set to <c>true</c> [enable SSL].</param>
        public SMTPHandler(string smtpServer, int smtpPort, string smtpUser, string smtpPwd, bool enableSSL = true)
        {
            this.SMTP_Server = smtpServer;
            this.SMTP_Port = smtpPort;
            this.SMTP_User = smtpUser;
            this.SMTP_Pwd = smtpPwd;
            this.EnableSSL = enableSSL;

            this.Credentials = new NetworkCredential(this.SMTP_User, this.SMTP_Pwd, string.Empty);
        }


        /// <summary>
        /// Sends the stmp mail message.
        /// </summary>
        /// <param name="mailTo">The mail to.</param>
        /// <param name="mailFrom">The mail from.</param>
        /// <param name="mailCC">The mail cc.</param>
        /// <param name="mailBCC">The mail BCC.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="emailBodyHtml">The email body HTML.</param>
        /// <param name="emailBodyText">Text of the email body.</param>
        /// <param name="attachments">The attachments.</param>
        /// <exception cref="System.ApplicationException">
        /// MailTo address cannot be empty
        /// or
        /// MailFrom address cannot be empty
        /// </exception>
        public void SendStmpMailMessage(string mailTo, string mailFrom, string mailCC, string mailBCC, string subject, string emailBodyHtml, string emailBodyText, IList<MailAttachment> attachments = null)
        {
            if (string.IsNullOrEmpty(mailTo))
            {
                throw new ApplicationException("mailTo address cannot be empty");
            }
            if (string.IsNullOrEmpty(mailFrom))
            {
                throw new ApplicationException("mailFrom address cannot be empty");
            }

            // Built only after both checks pass, so a missing sender or recipient never leaves a
            // half-built message behind.
            var mailMessage = new MailMessage();

            mailMessage.To.Add(mailTo.Replace(';', ','));
            mailMessage.From = new MailAddress(mailFrom);

            if (!string.IsNullOrEmpty(mailCC))
            {
                foreach (var cc in mailCC.Replace(',', ';').Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    mailMessage.CC.Add(new MailAddress(cc));
                }
            }
            if (!string.IsNullOrEmpty(mailBCC))
            {
                foreach (var bcc in mailBCC.Replace(',', ';').Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    mailMessage.Bcc.Add(new MailAddress(bcc));
                }
            }

            mailMessage.Subject = subject;

            // Each non-empty body becomes its own alternate view and the message Body is left
            // unset; with both given the client picks the format, and with neither the mail has no
            // body.
            if (!string.IsNullOrEmpty(emailBodyHtml))
            {
                mailMessage.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(emailBodyHtml, null, "text/html"));
            }
            if (!string.IsNullOrEmpty(emailBodyText))
            {
                mailMessage.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(emailBodyText, null, "text/plain"));
            }

            if (attachments != null)
            {
                //attachements
                foreach (var attachment in attachments)
                {
                    // Null or zero-length content is skipped, so an empty attachment is never
                    // sent.
                    if (attachment.Content != null && attachment.Content.Length > 0)
                    {
                        MemoryStream stream = new MemoryStream();
                        stream.Write(attachment.Content, 0, attachment.Content.Length);
                        stream.Flush();
                        // The stream must be rewound after the write, or the attachment would read
                        // from the end and come out empty.
                        stream.Position = 0;

                        ContentType contentType = new ContentType();
                        contentType.MediaType = attachment.MediaType ?? MediaTypeNames.Application.Octet;
                        contentType.Name = attachment.Name;

                        // The stream is not disposed here, since the attachment reads it only when
                        // the message is sent; it is released when the message is disposed after
                        // the send.
                        Attachment newAttachment = new Attachment(stream, contentType);
                        mailMessage.Attachments.Add(newAttachment);
                    }
                }
            }

            var smtpClient = new SmtpClient(this.SMTP_Server, this.SMTP_Port)
            {
                Credentials = this.Credentials,
                EnableSsl = this.EnableSSL
            };
            // The method returns once the server has taken the message, so an unreachable server or
            // a refused login or recipient reaches the caller as an SmtpException. Client and
            // message are disposed after the send either way.
            using (smtpClient)
            using (mailMessage)
            {
                smtpClient.Send(mailMessage);
            }
        }

    }
}
