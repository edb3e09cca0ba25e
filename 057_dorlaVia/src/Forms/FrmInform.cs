using System;
using System.Drawing;
using System.Windows.Forms;

namespace dorlaVia
{
    /// <summary>
    /// Modal message box of the adapter. For a card payment (isCreditCardMessage) it also shows
    /// the amount and lets the cashier confirm (EC_Success) or cancel with Exit (EC_Error).
    /// </summary>
    public class FrmInform : Form
    {
        readonly Label lblMessage = new Label();
        readonly Label lblTender = new Label();
        readonly Button btnOk = new Button();
        readonly Button btnExit = new Button();

        public string TenderText { get; set; }
        public int TenderValue { get; set; }
        public bool isCreditCardMessage { get; set; }
        public int nret = Definitions.EC_Error;

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public FrmInform(string message, MessageTypes type)
        {
            Text = type.ToString();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 180);
            TopMost = true;

            lblMessage.SetBounds(12, 12, 396, 80);
            lblMessage.Text = message;
            lblTender.SetBounds(12, 96, 396, 24);
            btnOk.SetBounds(226, 136, 88, 32);
            btnOk.Text = "Tamam";
            btnOk.Click += (s, e) => { nret = Definitions.EC_Success; Close(); };
            btnExit.SetBounds(320, 136, 88, 32);
            btnExit.Text = "Çıkış";
            btnExit.Click += (s, e) => { nret = Definitions.EC_Error; Close(); };
            Controls.AddRange(new Control[] { lblMessage, lblTender, btnOk, btnExit });
            AcceptButton = btnOk;
            CancelButton = btnExit;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lblTender.Visible = btnExit.Visible = isCreditCardMessage;
            if (isCreditCardMessage)
                lblTender.Text = string.Format("{0}: {1:0.00}", TenderText, TenderValue / 100.0);
        }
    }
}
