/*
 * Builds a byte frame around an XML Action element: a fixed prefix, an 8-character hex length
 * field, the XML body with one Parameter line per entry, and an 8-character hex CRC trailer.
 * Callers fill Parameters, then call GetBytes or ToString. Nothing is cached, so each call
 * rebuilds the frame.
 */
using System;
using System.Collections.Specialized;
using System.Text;

namespace SYROTO.NewPOS.Communication
{
    internal class WorkflowMessage
    {
        const int HEADER_SIZE = 15;
        const int CRC_SIZE = 8;

        // fields
        private string _xmlHeader = WorkflowMessage.XML_DECLARATION + char.Parse("\n");
        private string _workFlowHeader = string.Empty;
        private readonly string HEADER = "<Action type=\"{0}\" name=\"{1}\"/>";
        private char _lineFeed = char.Parse("\n");
        private char _tab = char.Parse("\t");
        private string _footer = "</Action>" + char.Parse("\n");
        private NameValueCollection _parameters = new NameValueCollection();

        public const string XML_DECLARATION = @"<?xml version=""1.0"" encoding=""UTF-8""?>";

        // constructor
        public WorkflowMessage() { }

        public WorkflowMessage(string workflowType)
        {
            // The one-argument form always uses WorkflowType.WORKFLOW as the type attribute. The
            // tag stays self-closing until GetBytes opens it.
            _workFlowHeader = string.Format(HEADER, WorkflowType.WORKFLOW, workflowType) + _lineFeed;
        }

        public WorkflowMessage(string workflowType, WorkflowType type)
        {
            _workFlowHeader = string.Format(HEADER, type, workflowType) + _lineFeed;
        }

        // properties
        public NameValueCollection Parameters
        {
            get { return _parameters; }
        }

        public string WorkflowHeader
        {
            get { return _workFlowHeader; }
            set { _workFlowHeader = value; }
        }

        private string XmlHeader
        {
            get { return _xmlHeader; }
        }

        private string Footer
        {
            get { return _footer; }
        }

        // methods
        public byte[] GetBytes()
        {
            StringBuilder message = new StringBuilder();
            CRC32 crc32 = new CRC32();

            int messageLength = 0;
            int byteLength = 0;

            string mutatedWorkflowHeader = WorkflowHeader;
            // With parameters, every slash is removed, so the Action tag becomes an opening tag
            // that Footer closes; a slash inside the type or name is lost too.
            if (Parameters.Count > 0)
            {
                mutatedWorkflowHeader = WorkflowHeader.Replace("/", "");
            }

            message.Append("284F2C0");
            message.Append(this.XmlHeader);
            message.Append(mutatedWorkflowHeader);
            for (int i = 0; i < Parameters.Count; i++)
            {
                // NameValueCollection.Get joins repeated values of one key with commas, so a
                // duplicate key gives one Parameter line; only the value is XML-escaped.
                message.Append(this._tab + string.Format("<Parameter name=\"{0}\" value=\"{1}\"/>", Parameters.GetKey(i), System.Security.SecurityElement.Escape(Parameters.Get(i))) + _lineFeed);
            }
            // A header that still has a slash is self-closing and needs no footer.
            if (!mutatedWorkflowHeader.Contains("/"))
            {
                message.Append(this.Footer);
            }

            try
            {

                // length = dataPacket length + Header ( 15 Bytes ) + CRC ( 8 Bytes )
                messageLength += Encoding.UTF8.GetBytes(message.ToString()).Length - "284F2C0".Length + HEADER_SIZE + CRC_SIZE;
                // insert message length
                message = message.Insert("284F2C0".Length, Convert.ToString(messageLength, 16).PadRight(8, char.Parse(" ")));

                // fixed length = length of dataPacket + Header ( 15 Bytes ) + CRC ( 8 Bytes )
                byteLength = Encoding.UTF8.GetBytes(message.ToString()).Length + CRC_SIZE;
                // Example: a 100-byte body gives 100+15+8 = 123, written as "7b" padded with
                // spaces to 8 characters, so the frame is 7+8+100+8 = 123 bytes, equal to
                // messageLength.
                byte[] byteCommand = new byte[byteLength];

                Array.Copy(Encoding.UTF8.GetBytes(message.ToString()), 0, byteCommand, 0, Encoding.UTF8.GetBytes(message.ToString()).Length);
                // The CRC covers every byte before the still-zero trailer and is written as
                // lowercase hex, zero-padded to 8 characters, at messageLength - 8.
                Array.Copy(Encoding.UTF8.GetBytes(Convert.ToString(crc32.GetCrc32(byteCommand, byteCommand.Length - CRC_SIZE), 16).PadLeft(CRC_SIZE, char.Parse("0"))), 0, byteCommand, messageLength - CRC_SIZE, CRC_SIZE);

                return byteCommand;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown carrying the header and the text built so far.
                throw new Exception(string.Format("An exception occured prepairing the workflow message: {0}, containing: {1}", mutatedWorkflowHeader, message), ex);
            }
        }

        public override string ToString()
        {
            // Decodes a newly built frame, so the length field and CRC show as text.
            return Encoding.UTF8.GetString(GetBytes());
        }
    }
}
