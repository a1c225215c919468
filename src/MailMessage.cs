/*
 * A plain mail message holder with recipients, subject, body, body encoding and an attachment
 * list. It has no logic; every property reads and writes its own field.
 */
namespace Pocket_Seller
{
    public class MailMessage
    {
        // privates
        private string to;
        private string from;
        private string body;
        private string subject;
        private string cc;
        private string bcc;
        private System.Text.Encoding bodyEncoding;
        /// <summary>
        /// This is the only field set by the constructor, so the other fields stay null until they
        /// are assigned.
        /// </summary>
        private System.Collections.IList attachments;

        // constructor
        public MailMessage()
        {
            // init attachments
            this.attachments = new System.Collections.ArrayList();
        }

        // properties
        public string To
        {
            get { return this.to; }
            set { this.to = value; }
        }
        public string From
        {
            get { return this.from; }
            set { this.from = value; }
        }
        public string Body
        {
            get { return this.body; }
            set { this.body = value; }
        }
        public string Subject
        {
            get { return this.subject; }
            set { this.subject = value; }
        }
        public string Cc
        {
            get { return this.cc; }
            set { this.cc = value; }
        }
        public string Bcc
        {
            get { return this.bcc; }
            set { this.bcc = value; }
        }
        public System.Text.Encoding BodyEncoding
        {
            get { return this.bodyEncoding; }
            set { this.bodyEncoding = value; }
        }
        public System.Collections.IList Attachments
        {
            // There is no setter. Callers add items to the ArrayList created in the constructor
            // instead of replacing it.
            get { return this.attachments; }
        }
    }
}
