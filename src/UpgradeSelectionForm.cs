/*
 * Asks which components to upgrade: one check box per component of the terminal's configuration,
 * enabled only where the platform allows that upgrade now. GetValues gives the checked names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UpgraderPlus
{
    /// <summary>
    /// Builds one check box per entry of configuration.dictionaryUpgradableComponents, in the order
    /// the dictionary enumerates them.
    /// </summary>
    public class UpgradeSelectionForm : Form
    {
        /// <summary>
        /// Kept in creation order, so GetValues returns the ticked names in that same order, and
        /// returns an empty list when nothing is ticked.
        /// </summary>
        private List<CheckBox> listCheckBoxComponents = new List<CheckBox>();

        public UpgradeSelectionForm(UIConfiguration configuration)
        {
            this.Text = "Upgrade Selection";
            int top = 12;
            foreach (KeyValuePair<string, bool> pair in configuration.dictionaryUpgradableComponents)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.Text = pair.Key;
                // A false value still shows the component, but the box is greyed out and the user
                // cannot tick it.
                checkBox.Enabled = pair.Value;
                checkBox.Location = new System.Drawing.Point(20, top);
                this.listCheckBoxComponents.Add(checkBox);
                this.Controls.Add(checkBox);
                // Boxes sit 26 pixels apart from y=12. With three components they are at 12, 38
                // and 64, top ends at 90, and the buttons go at 98.
                top += 26;
            }
            Utility.AddOkCancelButtons(this, top + 8);
        }

        public List<string> GetValues()
        {
            List<string> names = new List<string>();
            foreach (CheckBox checkBox in this.listCheckBoxComponents)
            {
                if (checkBox.Checked)
                {
                    names.Add(checkBox.Text);
                }
            }
            return names;
        }
    }

    public class RestoreSelectionForm : UpgradeSelectionForm
    {
        public RestoreSelectionForm(UIConfiguration configuration) : base(configuration)
        {
            // Replaces the title that the base constructor set. Tests find this dialog by "Restore
            // Selection" and the base dialog by "Upgrade Selection".
            this.Text = "Restore Selection";
        }
    }
}
