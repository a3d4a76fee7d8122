/*
 * Main window that mirrors a terminal platform's state into the controls and forwards user
 * commands back to it. On Shown it reads the configuration once, which decides how many of the
 * four component group boxes appear and how the form shrinks, and then draws the first UI state.
 * After that, a timer polls the platform every 100 ms and RefreshUI copies each returned state
 * into labels, text boxes, buttons, menus and the progress bar, marshalling to the UI thread
 * through Invoke. Each refresh also sets isUpgrading, which the closing handler reads to refuse
 * closing. Buttons and menu items open selection dialogs or call the platform's Handle methods
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Timers;

namespace UpgraderPlus
{
    public partial class FormUpgrader : Form
    {
        /// <summary>
        /// Supplies both the configuration and the polled UI state, and receives every user
        /// command; created once in the constructor and never replaced.
        /// </summary>
        private TerminalPlatform terminal;

        private CircularPanel panelLED;
        /// <summary>
        /// Current-version boxes; list index 0 to 3 is component 1 to 4, the same order as
        /// listTextBoxLoc and listGroupBoxComponents.
        /// </summary>
        private List<TextBox> listTextBoxTerm;
        private List<TextBox> listTextBoxLoc;
        private List<GroupBox> listGroupBoxComponents;
        /// <summary>
        /// Written by UpgradingBox and UpgradingNone on every refresh and read by the closing
        /// handler, so it always reflects the most recent polled state.
        /// </summary>
        private bool isUpgrading;

        /// <summary>
        /// Elapsed of a System.Timers.Timer runs on a thread-pool thread, which is why the update
        /// methods reach controls through Invoke.
        /// </summary>
        private System.Timers.Timer tmrFetchUI;
        private string defaultIP;

        /// <summary>
        /// Kept so later refreshes can read numComponents when they range-check box numbers and
        /// loop over boxes.
        /// </summary>
        private UIConfiguration terminalConfiguration;

        public FormUpgrader()
        {
            InitializeComponent();
            isUpgrading = false;
            // The Add order fixes the index-to-component mapping that UpdateUI, SetBoxContent and
            // the highlight methods rely on.
            listTextBoxTerm = new List<TextBox>();
            listTextBoxTerm.Add(tb1Curr);
            listTextBoxTerm.Add(tb2Curr);
            listTextBoxTerm.Add(tb3Curr);
            listTextBoxTerm.Add(tb4Curr);

            listTextBoxLoc = new List<TextBox>();
            listTextBoxLoc.Add(tb1New);
            listTextBoxLoc.Add(tb2New);
            listTextBoxLoc.Add(tb3New);
            listTextBoxLoc.Add(tb4New);

            listGroupBoxComponents = new List<GroupBox>();
            listGroupBoxComponents.Add(groupBox1);
            listGroupBoxComponents.Add(groupBox2);
            listGroupBoxComponents.Add(groupBox3);
            listGroupBoxComponents.Add(groupBox4);

            AddCircularPanel();


            tmrFetchUI = new System.Timers.Timer();
            tmrFetchUI.AutoReset = true;
            tmrFetchUI.Interval = 100;
            // Only wired here; polling starts in Form_Upgrader_Shown after the first refresh has
            // run.
            tmrFetchUI.Elapsed += new ElapsedEventHandler(this.FetchUIState);

            this.terminal = new BGANPlatform();
        }

        #region FORM_EVENTS
        private void Form_Upgrader_Shown(object sender, EventArgs e)
        {
            try
            {
                // Configuration must be applied before the first state, because the refresh
                // methods use terminalConfiguration.numComponents set in UpdateUI.
                UpdateUI(terminal.GetConfiguration());
                RefreshUI(terminal.GetUIState());
            }
            catch
            {
                // Any failure while loading configuration or the first state ends up here; the
                // form is hidden first so only the error box shows.
                this.Visible = false;
                MessageBox.Show("No configuration found! Application will exit. ",
                    "Upgrader+", MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                Utility.ExitApplication();
            }
            tmrFetchUI.Start();
        }

        private void Form_Upgrader_Closing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled exactly when the last refresh reported an upgrade in progress.
            e.Cancel = this.isUpgrading;
            if (!this.isUpgrading)
            {
                // Stopping the timer keeps further refreshes from calling Invoke on controls of a
                // form that is closing.
                tmrFetchUI.Stop();
            }
            else
            {
                MessageBox.Show("Upgrade in Progress... Application cannot be closed! ",
                terminal.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion FORM_EVENTS

        #region UPDATE_UI_EVENTS
        private void UpdateUI(UIConfiguration config)
        {
            try
            {
                // A missing logo file only logs to the console; the rest of the configuration is
                // still applied.
                this.Icon = Properties.Resources.icon_inmarsat;
                this.productLogo.Image = Image.FromFile(config.pathLogo);
            }
            catch
            {
                Console.WriteLine("Icon or Image not found");
            }

            this.lblTitle.Text = config.title;
            this.lblIPAddress.Text = config.defaultIP;
            this.defaultIP = config.defaultIP;
            this.terminalConfiguration = config;

            // Fill Components Name Here
            List<string>names = new List<string>();
            // Keys are taken in dictionary enumeration order, and the i-th key names the i-th
            // group box.
            foreach (var component in config.dictionaryUpgradableComponents)
            {
                names.Add(component.Key);         
            }
            // numComponents must not exceed the number of keys or four, otherwise names or
            // listGroupBoxComponents is indexed out of range.
            for (int i = 0; i < terminalConfiguration.numComponents; i++)
            {
                listGroupBoxComponents[i].Enabled = true;
                listGroupBoxComponents[i].Visible = true;
                listGroupBoxComponents[i].Text = names[i] + " Info";
            }

            // The shrink steps stack: two components remove one group-box height, one component
            // removes two. With the designer heights of 80, two components move the progress bar
            // from 385 to 305 and the status panel from 417 to 337.
            if (terminalConfiguration.numComponents <= 2)
            {
                this.Height -= groupBox3.Height;
                this.progressBarUpg.Top -= groupBox3.Height;
                this.panelStatus.Top -= groupBox3.Height;
                this.btnRestore.Top = groupBox2.Top + groupBox2.Padding.Top + groupBox2.Margin.Top;
                // Bottom-aligns Upgrade with group box 2: its bottom is 294 and the button is 46
                // high, so Top becomes 248.
                this.btnUpgrade.Top = groupBox2.Bottom - btnUpgrade.Height;
                this.lblUpgradeStatus.Visible = true;
            }
            // Runs after the block above, so a single component moves the progress bar to 225 and
            // puts Upgrade at 208 - 46 = 162, level with the bottom of group box 1.
            if (terminalConfiguration.numComponents <= 1)
            {
                this.Height -= groupBox2.Height;
                this.progressBarUpg.Top -= groupBox2.Height;
                this.panelStatus.Top -= groupBox2.Height;
                this.btnRestore.Top = groupBox1.Top + groupBox1.Padding.Top + groupBox1.Margin.Top;
                this.btnUpgrade.Top = groupBox1.Bottom - btnUpgrade.Height;
            }
        }

        /// <summary>
        /// Called once on the UI thread from Shown and then from the timer thread. Invoke runs its
        /// delegate directly in the first case and marshals it in the second.
        /// </summary>
        private void RefreshUI(StateUI state)
        {
            SetStatus(state.GetStatus());
            UpdateConnection(state.GetConnectionStatus());
            SetIPAddress(state.GetIP());

            UpdateTextboxes(state.GetListTextboxVersions());
            UpdateButtons(state.GetButtonItemsState());
            // The only place isUpgrading changes: a box is highlighted while the state reports
            // upgrading, and all highlights are cleared otherwise.
            if (state.GetUpgradingStatus())
            {
                UpgradingBox(state.GetUpgradingBox());
            }
            else
            {
                UpgradingNone();
            }

            UpdateProgressBar(state.GetProgressBarState());
            UpdateMenu(state.GetMenuItemsState());
            UpdateTitle(state.GetTitle());
        }

        /// <summary>
        /// Each tick fetches a new state object from the platform and redraws every control from
        /// it.
        /// </summary>
        private void FetchUIState(object sender, EventArgs e)
        {
            StateUI currentState = terminal.GetUIState();
            RefreshUI(currentState);
        }

        private void UpdateTextboxes(List<GroupBoxVersionState> allBoxes)
        {
            // List position i maps to BoxNumber i + 1. For example, three entries fill boxes 1 to
            // 3, and any entry past numComponents is dropped by SetBoxContent.
            for (int i = 0; i < allBoxes.Count; i++)
            {
                BoxNumber id = (BoxNumber)(i + 1);
                SetBoxContent(id, BoxsContent.CURRENT_VERSION, allBoxes[i].currVersion);
                SetBoxContent(id, BoxsContent.NEW_VERSION, allBoxes[i].newVersion);
            }
        }
        

        private void UpdateButtons(ButtonItemsState allButtons)
        {
            // Each Invoke blocks the timer thread until the UI thread has applied the change.
            this.btnRestore.Invoke((MethodInvoker)(() =>
            {
                this.btnRestore.Enabled = allButtons.isRestoreEnabled;
                this.btnRestore.Refresh();
            }));

            this.btnUpgrade.Invoke((MethodInvoker)(() =>
            {
                this.btnUpgrade.Enabled = allButtons.isUpgradeEnabled;
                this.btnUpgrade.Refresh();
            }));
        }

        private void UpdateConnection(bool isConnected)
        {
            if (isConnected)
            {
                this.LED1Connected();
            }
            else
            {
                this.LED1Disconnected();
            }
        }

        private void UpdateMenu(MenuItemsState allMenus)
        {
            // Menu items are not controls and have no Invoke, so the call goes through the
            // ToolStrip that currently hosts the item.
            this.toolsToolStripMenuItem.GetCurrentParent().Invoke((MethodInvoker)(() =>
            {
                this.getSoftwareVersionToolStripMenuItem.Enabled = allMenus.isGetSWVersionEnabled;
                this.configureModemInterfaceToolStripMenuItem.Enabled = allMenus.isConfigureModemEnabled;
                this.resetModemToolStripMenuItem.Enabled = allMenus.isResetModemEnabled;
                this.exitToolStripMenuItem.Enabled = allMenus.isExitEnabled;
            }));

            this.fileToolStripMenuItem.GetCurrentParent().Invoke((MethodInvoker)(() =>
            {
                this.upgradeSelectionToolStripMenuItem.Enabled = allMenus.isUpgradeEnabled;
                this.restoreSoftwareToolStripMenuItem.Enabled = allMenus.isRestoreEnabled;
            }));
        }

        private void UpdateProgressBar(ProgressBarState currProgress)
        {
            this.progressBarUpg.Invoke((MethodInvoker)(() =>
            {
                // ProgressBar.Value throws if the value lies outside Minimum to Maximum, which are
                // 0 to 100 here because the designer leaves them at their defaults.
                this.progressBarUpg.Value = currProgress.value;
                this.progressBarUpg.Visible = currProgress.isVisible;
            }));
        }

        private void UpdateTitle(string title)
        {
            this.Text = title;
        }

        /// <summary>
        /// box is 1-based and is turned into a 0-based list index below. Numbers above
        /// numComponents are ignored, so box 4 does nothing when only three components are
        /// configured.
        /// </summary>
        private void SetBoxContent(BoxNumber box, BoxsContent whichOne, string newString)
        {
            int boxNumber = (int)box;
            if ( boxNumber < 0 || boxNumber > terminalConfiguration.numComponents )
            {
                return;
            }

            // Anything other than CURRENT_VERSION is written to the new-version box.
            if (whichOne == BoxsContent.CURRENT_VERSION)
            {
                listTextBoxTerm[boxNumber - 1].Invoke((MethodInvoker)(() =>
                {
                    this.listTextBoxTerm[boxNumber - 1].Text = newString;
                    this.listTextBoxTerm[boxNumber - 1].Refresh();
                }));
            }
            else
            {
                this.listTextBoxLoc[boxNumber - 1].Invoke((MethodInvoker)(() =>
               {
                   this.listTextBoxLoc[boxNumber - 1].Text = newString;
                   this.listTextBoxLoc[boxNumber - 1].Refresh();
               }));
            }
        }

        private void UpgradingBox(BoxNumber box)
        {
            // The flag is set before the range check, so an out-of-range box number still counts
            // as upgrading for the closing handler.
            isUpgrading = true;
            int boxNumber = (int)box;
            if (boxNumber < 0 || boxNumber > terminalConfiguration.numComponents)
            {
                return;
            }

            // All boxes are recoloured in one Invoke: the pair for boxNumber is green and every
            // other shown pair goes back to ButtonFace. For example, box 2 highlights index 1.
            this.Invoke((MethodInvoker)(() =>
            {
                for (int i = 0; i < terminalConfiguration.numComponents; i++)
                {
                    if (i == boxNumber - 1)
                    {
                        this.listTextBoxLoc[i].BackColor = System.Drawing.Color.LawnGreen;
                        this.listTextBoxTerm[i].BackColor = System.Drawing.Color.LawnGreen;
                    }
                    else
                    {
                        this.listTextBoxLoc[i].BackColor = System.Drawing.SystemColors.ButtonFace;
                        this.listTextBoxTerm[i].BackColor = System.Drawing.SystemColors.ButtonFace;
                    }
                }
            }));
        }

        private void UpgradingNone()
        {
            isUpgrading = false;
            // Only the first numComponents pairs are reset, since the hidden group boxes are never
            // coloured.
            this.Invoke((MethodInvoker)(() =>
            {
                for (int i = 0; i < terminalConfiguration.numComponents; i++)
                {
                    this.listTextBoxLoc[i].BackColor = System.Drawing.SystemColors.ButtonFace;
                    this.listTextBoxTerm[i].BackColor = System.Drawing.SystemColors.ButtonFace;
                }
            }));
        }

        private void LED1Disconnected()
        {
            this.connectionLED.BackColor = Color.Red;
            this.panelLED.BackColor = Color.Red;
        }

        private void LED1Connected()
        {
            this.connectionLED.BackColor = Color.LawnGreen;
            this.panelLED.BackColor = Color.LawnGreen;
        }

        private void SetStatus(string msg)
        {
            lblUpgradeStatus.Invoke((MethodInvoker)(() =>
            {
                this.lblUpgradeStatus.Text = msg;
                this.lblUpgradeStatus.Refresh();
            }));
        }

        private void SetIPAddress(string newIP)
        {
            lblIPAddress.Invoke((MethodInvoker)(() =>
            {
                this.lblIPAddress.Text = newIP;
                this.lblIPAddress.Refresh();
            }));
        }
        #endregion UPDATE_UI_EVENTS

        #region BUTTON_MENU_CLICKED
        /// <summary>
        /// The dialog is built from a fresh configuration, and the platform is called only when the
        /// user confirms with OK.
        /// </summary>
        private void BtnUpgrade_Click(object sender, EventArgs e)
        {
            UpgradeSelectionForm dialog = new UpgradeSelectionForm(terminal.GetConfiguration());
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                List<string> filesToDownload = dialog.GetValues();
                terminal.HandleUpgradeButtonClicked(filesToDownload);
            }
        }

        private void BtnRestore_Click(object sender, EventArgs e)
        {
            RestoreSelectionForm dialog = new RestoreSelectionForm(terminal.GetConfiguration());
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                List<string> filesToDownload = dialog.GetValues();
                terminal.HandleRestoreButtonClicked(filesToDownload);
            }
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utility.ExitApplication();
        }

        private void ConfigureModemInterfaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            terminal.HandleUpdateIpMenuClicked();
        }

        private void AboutUpgraderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            terminal.HandleAboutMenuClicked(this.AssemblyVersion);
        }

        private void ResetModemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            terminal.HandleResetTerminalMenuClicked();
        }

        /// <summary>
        /// The menu entries reuse the button handlers, so both paths open the same dialog and call
        /// the same platform method.
        /// </summary>
        private void UpgradeSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BtnUpgrade_Click(sender, e);
        }

        private void RestoreSoftwareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BtnRestore_Click(sender, e);
        }

        private void GetSoftwareVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            terminal.HandleGetVersionMenuClicked();
        }
        #endregion BUTTON_MENU_CLICKED

        /// <summary>
        /// Builds the round status indicator that the connection methods colour red or green
        /// alongside the hidden square connectionLED.
        /// </summary>
        private void AddCircularPanel()
        {
            this.panelLED = new CircularPanel();
            this.SuspendLayout();
            // 
            // panel_led
            // 
            this.panelLED.BackColor = Color.Red;
            // connectionLED sits inside panelIP, so its coordinates are relative to that panel.
            // Placing this form-level control at them, 339 and 76, lands it over panelIP, and
            // BringToFront keeps it drawn above that panel.
            this.panelLED.Location = new System.Drawing.Point(this.connectionLED.Location.X, this.connectionLED.Bottom);
            this.panelLED.Name = "circularPanel1";
            this.panelLED.Size = new System.Drawing.Size(36, 36);
            this.panelLED.TabIndex = 0;
            this.Controls.Add(this.panelLED);
            this.panelLED.BringToFront();
            this.ResumeLayout(false);
        }
            
        #region Assembly Attribute Accessors
        public string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Passed to the About handler and formatted by Version.ToString as dot-separated numbers.
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        #endregion Assembly Attribute Accessors
    }
}
