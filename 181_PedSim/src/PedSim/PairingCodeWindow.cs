using System.Windows.Forms;

namespace PedSim
{
    /// <summary>
    /// Asks the operator for the pairing code the POS shows while it registers for encryption.
    /// </summary>
    public class PairingCodeWindow : Form
    {
        private readonly TextBox tbCode = new TextBox();

        public PairingCodeWindow()
        {
            Text = "Pairing code";
            Width = 260;
            Height = 120;
            StartPosition = FormStartPosition.CenterScreen;
            tbCode.SetBounds(10, 10, 220, 20);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(155, 40, 75, 25);
            Controls.Add(tbCode);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string UserCode
        {
            get { return tbCode.Text; }
        }
    }
}
