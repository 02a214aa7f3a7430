/*
 * Builds one mail message whose sender and recipient are the same fixed address, lets callers set
 * its subject and body and attach files, then sends it over SMTP with SSL and fixed credentials.
 * Each attachment keeps its file stream open until Dispose closes the streams and the message, so
 * Send has to run before Dispose.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.IO;

namespace DrareNo
{
    public class SendMail : IDisposable
    {
        private const string AdminEmail = "admin@mail.example";

        private const string SmtpHost = "smtp.auth.orange-business.com"; 
        private const int SmtpPort = 587;

        private const string SmtpUserName = "<SMTP_USER_NAME>";
        private const string SmtpUserPassword = "<SMTP_PASSWORD>";
        
        private MailAddress from;
        private MailAddress to;
        private MailMessage message;


        public SendMail()
        {
            from = new MailAddress(AdminEmail);
            to = new MailAddress(AdminEmail);
            message = new MailMessage(from, to);
            message.SubjectEncoding = System.Text.Encoding.Default;
            message.BodyEncoding = System.Text.Encoding.Default;

        }

        public void Dispose()
        {
            // Attach opened one FileStream per attachment, and closing each here releases those
            // file handles.
            foreach (var attachment in message.Attachments)
            {
                attachment.ContentStream.Close();
                attachment.ContentStream.Dispose();
                attachment.Dispose();
            }
            message.Dispose();
        }

        public string Subject
        {
            get { return message.Subject; }
            set { message.Subject = value; }
        }

        public string Body
        {
            get { return message.Body; }
            set { message.Body = value; }
        }

        public void Attach(string realPath, string newFileName)
        {
            // The stream must stay open after this method returns because the attachment reads it
            // only when Send runs. A missing file throws here, and nothing is added.
            var fs = new FileStream(realPath, FileMode.Open, FileAccess.Read);
            Attachment attachment = new Attachment(fs, newFileName, GuessMediaType(newFileName));
            message.Attachments.Add(attachment);
        }

        public void Attach(string fileName)
        {
            // Attaches the file under its own name, so "C:\out\report.pdf" becomes "report.pdf".
            Attach(fileName, Path.GetFileName(fileName));
        }


        public ICredentialsByHost Credentials
        {
            get
            {
                NetworkCredential networkCredential = new NetworkCredential(
                    SmtpUserName,
                    SmtpUserPassword);

                return networkCredential;
            }
        }


        public static string GuessMediaType(string fileName)
        {
            // "Report.PDF" gives ".pdf" after lowercasing and maps to application/pdf. Any other
            // extension, or none, falls back to text/plain.
            string extension = Path.GetExtension(fileName);
            extension = extension.ToLower();

            switch (extension)
            {
                case ".pdf": return "application/pdf";
            }

            return "text/plain";
        }

        public void Send()
        {
            SmtpClient smtp = new SmtpClient(
                SmtpHost, 
                SmtpPort);

            smtp.EnableSsl = true;
            smtp.Credentials = Credentials;

            // Any connection, authentication or delivery failure throws from here to the caller.
            smtp.Send(message);
        }
    }
}
