using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace dorlaVia
{
    /// <summary>
    /// Invoice (e-archive) customer form: one text box per Fatura property, labelled with its
    /// DisplayName and tagged with its name, saved through Fatura.setFatura.
    /// </summary>
    public class frmFatura : Form
    {
        readonly List<TextBox> textBoxes = new List<TextBox>();

        public frmFatura()
        {
            Text = "Fatura";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            TopMost = true;

            Fatura current = new Fatura().getFatura();
            int y = 12;
            foreach (PropertyInfo p in typeof(Fatura).GetProperties())
            {
                DisplayNameAttribute dn = (DisplayNameAttribute)Attribute.GetCustomAttribute(p, typeof(DisplayNameAttribute));
                Label lbl = new Label { Text = dn != null ? dn.DisplayName : p.Name };
                lbl.SetBounds(12, y + 3, 150, 20);
                TextBox txt = new TextBox { Tag = p.Name, Text = (string)p.GetValue(current, null) ?? "", MaxLength = 40 };
                txt.SetBounds(168, y, 260, 24);
                Controls.Add(lbl);
                Controls.Add(txt);
                textBoxes.Add(txt);
                y += 30;
            }

            Button btnSave = new Button { Text = "Kaydet" };
            btnSave.SetBounds(246, y + 6, 88, 32);
            btnSave.Click += (s, e) =>
            {
                if (new Fatura().setFatura(new Fatura(), textBoxes) == Definitions.EC_Success)
                    Close();
            };
            Button btnCancel = new Button { Text = "Çıkış" };
            btnCancel.SetBounds(340, y + 6, 88, 32);
            btnCancel.Click += (s, e) => Close();
            Controls.Add(btnSave);
            Controls.Add(btnCancel);
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            ClientSize = new Size(440, y + 50);
        }
    }
}
