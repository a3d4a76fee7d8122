/*
 * Lets the user pick one entry of a list (a backed-up release to restore, or a software file to
 * install); the first entry starts selected and GetValue gives the chosen one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UpgraderPlus
{
    public class RestoreForm : Form
    {
        private ListBox listBoxValues = new ListBox();

        public RestoreForm(string title, List<string> values)
        {
            this.Text = title;
            this.listBoxValues.Location = new System.Drawing.Point(12, 12);
            this.listBoxValues.Size = new System.Drawing.Size(360, 120);
            this.listBoxValues.Items.AddRange(values.ToArray());
            if (values.Count > 0)
            {
                this.listBoxValues.SelectedIndex = 0;
            }
            this.Controls.Add(this.listBoxValues);
            Utility.AddOkCancelButtons(this, 140);
        }

        public string GetValue()
        {
            return (string)this.listBoxValues.SelectedItem;
        }
    }

    public class BinSelectionForm : RestoreForm
    {
        public BinSelectionForm(List<string> files) : base("Select the software file to install", files)
        {
        }
    }
}
