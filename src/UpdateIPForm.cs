/*
 * Edits the terminal's IP address: starts with the current one and can go back to the default.
 * GetValue gives the text entered.
 */
using System;
using System.Windows.Forms;

namespace UpgraderPlus
{
    public class UpdateIPForm : Form
    {
        private TextBox textBoxIP = new TextBox();

        public UpdateIPForm(string currentIP, string defaultIP)
        {
            this.Text = "Configure Modem Interface";
            this.textBoxIP.Location = new System.Drawing.Point(12, 12);
            this.textBoxIP.Width = 150;
            this.textBoxIP.Text = currentIP;
            Button btnDefault = new Button();
            btnDefault.Text = "Default";
            btnDefault.Location = new System.Drawing.Point(170, 10);
            btnDefault.Click += (sender, e) => this.textBoxIP.Text = defaultIP;
            this.Controls.Add(this.textBoxIP);
            this.Controls.Add(btnDefault);
            Utility.AddOkCancelButtons(this, 48);
        }

        public string GetValue()
        {
            return this.textBoxIP.Text;
        }
    }
}
