/*
 * Drives the main service window: it builds the component panels once from the terminal
 * configuration, then keeps every control in step with a state snapshot polled from the terminal
 * object. The poll runs on a timer thread every 100 ms, so most updates are marshalled to the UI
 * thread with Invoke. Button and menu clicks open selection dialogs or go straight to the
 * terminal's handlers, and the next poll shows the result. Component slots are numbered 1 to 4 in
 * the state objects and 0 to 3 in the control lists. Closing is refused while the polled state
 * reports an upgrade.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using UpgraderPlus.Properties;
using System.Timers;

namespace UpgraderPlus
{
    public class FormUpgrader : Form
    {
        /// <summary>
        /// All configuration, state and user actions go through this one platform object; the form
        /// itself never talks to the terminal directly.
        /// </summary>
        TerminalPlatform terminal;

        #region objects
        /// <summary>
        /// Round indicator drawn over the designer's square connectionLED; both are recoloured
        /// together by the LED methods.
        /// </summary>
        private CircularPanel panelLED = null;
        /// <summary>
        /// Current-version text boxes indexed by component slot minus one, so slot 1 maps to index
        /// 0; the list holds four entries, which caps numComponents at four.
        /// </summary>
        private List<TextBox> listTextBoxTerm = null;
        /// <summary>
        /// New-version text boxes, indexed the same way as listTextBoxTerm.
        /// </summary>
        private List<TextBox> listTextBoxLoc = null;
        /// <summary>
        /// Group boxes in the same slot order; UpdateUI shows and titles the first numComponents of
        /// them.
        /// </summary>
        private List<GroupBox> listGroupBoxComponents = null;
        /// <summary>
        /// Mirrors the polled upgrading flag and is read by the closing handler to decide whether
        /// the window may close.
        /// </summary>
        private bool isUpgrading;
        /// <summary>
        /// Fires on a thread-pool thread, not the UI thread, which is why the update methods use
        /// Invoke.
        /// </summary>
        private System.Timers.Timer tmrFetchUI;
        /// <summary> Held by the poll that runs, so that polls do not overlap. </summary>
        private readonly object fetchLock = new object();
        #endregion

        /// <summary>
        /// Copied from the configuration in UpdateUI; the IP label itself is later overwritten by
        /// each poll.
        /// </summary>
        private string defaultIP;
        /// <summary>
        /// Kept so later updates can bound slot numbers and loops by numComponents; it stays null
        /// until UpdateUI runs.
        /// </summary>
        private UIConfiguration terminalConfiguration;

        /**
         *  @brief Constructor for Form Upgrader
         */
        public FormUpgrader()
        {
            // initialize form components
            InitializeComponent();
            // Starts false; the first RefreshUI sets it from the terminal's state.
            this.isUpgrading = false;

            this.listTextBoxTerm = new List<TextBox>();
            this.listTextBoxTerm.Add(tb1Curr);
            this.listTextBoxTerm.Add(tb2Curr);
            this.listTextBoxTerm.Add(tb3Curr);
            this.listTextBoxTerm.Add(tb4Curr);
            this.listTextBoxLoc = new List<TextBox>();
            this.listTextBoxLoc.Add(tb1New);
            this.listTextBoxLoc.Add(tb2New);
            this.listTextBoxLoc.Add(tb3New);
            this.listTextBoxLoc.Add(tb4New);
            this.listGroupBoxComponents = new List<GroupBox>();
            this.listGroupBoxComponents.Add(groupBox1);
            this.listGroupBoxComponents.Add(groupBox2);
            this.listGroupBoxComponents.Add(groupBox3);
            this.listGroupBoxComponents.Add(groupBox4);
            // Must come after InitializeComponent, because the panel is placed relative to
            // connectionLED.
            AddCircularPanel();


            this.tmrFetchUI = new System.Timers.Timer();
            this.tmrFetchUI.AutoReset = true;
            this.tmrFetchUI.Interval = 100;
            // AutoReset with a 100 ms interval means a new poll can start while a slow one is
            // still blocked in Invoke; FetchUIState skips it.
            this.tmrFetchUI.Elapsed += FetchUIState;


            // The only concrete platform used; swapping in another TerminalPlatform changes the
            // terminal behind every handler.
            this.terminal = new BGANPlatform();
            
        }

        /**
         *  @brief Actions to perform when form opens
         */
        private void Form_Upgrader_Shown(object sender, EventArgs e)
        {
            // Any exception here, from reading the configuration, building the layout or the first
            // refresh, is treated as a missing configuration and ends the application.
            try
            {
                UpdateUI(terminal.GetConfiguration());
                RefreshUI(terminal.GetUIState());
            }
            catch
            {
                // Hides the half-built window so only the error box is seen before exit.
                this.Visible = false;
                MessageBox.Show("No configuration found! Application will exit. ", "Upgrader+",
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                Utility.ExitApplication();
            }

            // Polling starts only after the layout is built, so FetchUIState never runs before
            // terminalConfiguration is set.
            this.tmrFetchUI.Start();
        }

        /**
         *  @brief Event specific to handle the form closing
         *  @param sender [object] Form which is specified for form_closing
         *  @param e [FormClosingEventArgs] Event override for when the form closes
         */
        private void Form_Upgrader_Closing(object sender, FormClosingEventArgs e)
        {
            // Cancel the Closing event from closing the form.
            e.Cancel = isUpgrading;
            // The timer is stopped only when closing goes ahead, so polling continues while the
            // upgrade message is shown.
            if(!this.isUpgrading)
            {
                this.tmrFetchUI.Stop();
            }
            else
            {
                // show that upgrader is in progress
                MessageBox.Show("Upgrade in Progress... Application cannot be closed! ", terminal.GetPlatformName(),
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Runs once, from Form_Upgrader_Shown. It applies the branding, names the component boxes,
        /// and shrinks the window for fewer components.
        /// </summary>
        private void UpdateUI(UIConfiguration config)
        {
            /****** set images and title text into the Upgrader+ *******/
            try
            {
                // Icon and logo share one try, so a failure loading the icon also skips the logo;
                // the title and IP below are set in either case.
                this.Icon = Resources.icon_inmarsat;
                this.productLogo.Image = Image.FromFile(config.pathLogo);
            }
            catch
            {
                Console.WriteLine("Icon or Image not found" );
            }

            this.lblTitle.Text = config.title;

            this.lblIPAddress.Text = config.defaultIP;
            this.defaultIP = config.defaultIP;

            this.terminalConfiguration = config;

            // Keys are taken in dictionary enumeration order, and the i-th key names the i-th
            // group box, so the dictionary needs at least numComponents entries.
            var names = new List<string>();
            foreach ( KeyValuePair<string,bool> pair in config.dictionaryUpgradableComponents)
            {
                names.Add(pair.Key);
            }

            for (int i = 0; i < this.terminalConfiguration.numComponents; i++)
            {
                this.listGroupBoxComponents[i].Enabled = true;
                this.listGroupBoxComponents[i].Visible = true;
                this.listGroupBoxComponents[i].Text = names[i] + " Info";
            }



            // for every compoment less than max adjust the inaccessible components
            if ( terminalConfiguration.numComponents <= 2)
            {
                Height = Height - groupBox3.Height;
                progressBarUpg.Top = progressBarUpg.Top - groupBox3.Height;
                panelStatus.Top = panelStatus.Top - groupBox3.Height;

                this.btnRestore.Top =  this.groupBox2.Top + this.groupBox2.Padding.Top + this.groupBox2.Margin.Top;
                this.btnUpgrade.Top = this.groupBox2.Bottom - this.btnUpgrade.Height;

                this.lblUpgradeStatus.Visible = true;

            }


            // for every compoment less than max adjust the inaccessible components
            if (terminalConfiguration.numComponents <= 1)
            {
                Height = Height - groupBox2.Height;
                progressBarUpg.Top = progressBarUpg.Top - groupBox2.Height;
                panelStatus.Top = panelStatus.Top - groupBox2.Height;

                this.btnRestore.Top = this.groupBox1.Top + this.groupBox1.Padding.Top + this.groupBox1.Margin.Top;
                this.btnUpgrade.Top = this.groupBox1.Bottom - this.btnUpgrade.Height;
            }
        }

        /// <summary>
        /// Applies one StateUI snapshot to every control. It is called on the UI thread from Shown
        /// and on the timer thread from FetchUIState.
        /// </summary>
        private void RefreshUI(StateUI state)
        {
            SetStatus(state.GetStatus());

            UpdateConnection(state.GetConnectionStatus());

            SetIPAddress(state.GetIP());

            UpdateTextboxes(state.GetListTextboxVersions());

            UpdateButtons(state.GetButtonItemsState());

            // The upgrading flag decides between highlighting one slot and clearing all
            // highlights, and it also sets isUpgrading for the closing check.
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
        /// Timer callback: takes a fresh snapshot and applies it; it runs off the UI thread.
        /// </summary>
        private void FetchUIState(System.Object source, EventArgs e)
        {
            if (!System.Threading.Monitor.TryEnter(this.fetchLock))
            {
                return;
            }
            try
            {
                StateUI state = terminal.GetUIState();
                RefreshUI(state);
            }
            finally
            {
                System.Threading.Monitor.Exit(this.fetchLock);
            }
        }

        private void UpdateTextboxes(List<GroupBoxVersionState> allBoxes)
        {
            // List position i becomes slot i + 1. SetBoxContent drops slots above numComponents,
            // so with two components, entries three and four of a four-entry list are ignored.
            for (int i = 0; i < allBoxes.Count; i++)
            {
                BoxNumber whichBox = (BoxNumber)(i + 1);
                SetBoxContent(whichBox, BoxsContent.CURRENT_VERSION, allBoxes[i].currVersion);
                SetBoxContent(whichBox, BoxsContent.NEW_VERSION, allBoxes[i].newVersion);
            }

        }

        private void UpdateButtons(ButtonItemsState allButtons)
        {
            // Invoke runs the change on the button's UI thread and blocks the calling timer thread
            // until it finishes.
            this.btnRestore.Invoke((MethodInvoker)delegate {
                this.btnRestore.Enabled = allButtons.isRestoreEnabled;
                this.btnRestore.Refresh();
            });

            this.btnUpgrade.Invoke((MethodInvoker)delegate {
                this.btnUpgrade.Enabled = allButtons.isUpgradeEnabled;
                this.btnUpgrade.Refresh();
            });
            
        }

        private void UpdateConnection(bool isConnected)
        {
            if (isConnected)
            {
                LED1Connected();
            }
            else
            {
                LED1Disconnected();
            }
        }

        private void UpdateMenu(MenuItemsState allMenus)
        {
            // The top-level items' parent strip is used as the Invoke target, because
            // ToolStripMenuItem is not a Control.
            this.toolsToolStripMenuItem.GetCurrentParent().Invoke((MethodInvoker)delegate {
                this.getSoftwareVersionToolStripMenuItem.Enabled = allMenus.isGetSWVersionEnabled;
                this.configureModemInterfaceToolStripMenuItem.Enabled = allMenus.isConfigureModemEnabled;
                this.resetModemToolStripMenuItem.Enabled = allMenus.isResetModemEnabled;
                this.exitToolStripMenuItem.Enabled = allMenus.isExitEnabled;
            });

            this.fileToolStripMenuItem.GetCurrentParent().Invoke((MethodInvoker)delegate {
                this.upgradeSelectionToolStripMenuItem.Enabled = allMenus.isUpgradeEnabled;
                this.restoreSoftwareToolStripMenuItem.Enabled = allMenus.isRestoreEnabled;
            });

        }

        private void UpdateProgressBar(ProgressBarState currProgress)
        {
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum
            // (0..100 by default), so the state must keep its value in that range. The form is the
            // Invoke target: the bar starts hidden, and under Mono an Invoke on it could wait forever.
            this.Invoke((MethodInvoker)delegate {
                this.progressBarUpg.Value = currProgress.value;
                this.progressBarUpg.Visible = currProgress.isVisible;
            });
        }

        private void UpdateTitle(String title)
        {
            this.Invoke((MethodInvoker)delegate {
                this.Text = title;
            });
        }

        private void SetBoxContent(BoxNumber box, BoxsContent whichOne, string newString)
        {
            // Slots above numComponents return early, so hidden group boxes never receive text.
            int boxNumber = (int)box;
            if (boxNumber < 0 || boxNumber > this.terminalConfiguration.numComponents)
            {
                return;
            }

            if (whichOne == BoxsContent.CURRENT_VERSION)
            {
                this.listTextBoxTerm[boxNumber -1].Invoke((MethodInvoker)delegate {
                    this.listTextBoxTerm[boxNumber - 1].Text = newString;
                    this.listTextBoxTerm[boxNumber - 1].Refresh();
                });
            }
            else
            {
                this.listTextBoxLoc[boxNumber -1].Invoke((MethodInvoker)delegate {
                    this.listTextBoxLoc[boxNumber - 1].Text = newString;
                    this.listTextBoxLoc[boxNumber - 1].Refresh();
                });
            }
        }

        private void UpgradingBox(BoxNumber box)
        {
            // The flag is set before the range check, so a slot number beyond numComponents still
            // counts as upgrading and blocks closing, but highlights nothing.
            this.isUpgrading = true;

            int boxNumber = (int)box;
            if (boxNumber < 0 || boxNumber > this.terminalConfiguration.numComponents)
            {
                return;
            }

            // Exactly one slot is marked: for slot 2, index 1 turns LawnGreen in both text boxes,
            // and every other configured slot is reset to ButtonFace.
            this.Invoke((MethodInvoker)delegate {
                for(int i = 0; i < this.terminalConfiguration.numComponents; ++i)
                {
                    if ( i == (boxNumber - 1))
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
            });
        }

        /// <summary>
        /// Clears the upgrading flag and returns all configured slots to ButtonFace; it runs on
        /// every poll that reports no upgrade.
        /// </summary>
        private void UpgradingNone()
        {
            this.isUpgrading = false;
            this.Invoke((MethodInvoker)delegate {
                for (int i = 0; i < this.terminalConfiguration.numComponents; ++i)
                {
                    this.listTextBoxLoc[i].BackColor = System.Drawing.SystemColors.ButtonFace;
                    this.listTextBoxTerm[i].BackColor = System.Drawing.SystemColors.ButtonFace;
                }
            });
        }

        private void LED1Disconnected()
        {
            this.Invoke((MethodInvoker)delegate {
                this.connectionLED.BackColor = System.Drawing.Color.Red;
                this.panelLED.BackColor = System.Drawing.Color.Red;
            });
        }

        private void LED1Connected()
        {
            this.Invoke((MethodInvoker)delegate {
                this.connectionLED.BackColor = System.Drawing.Color.LawnGreen;
                this.panelLED.BackColor = System.Drawing.Color.LawnGreen;
            });
        }

        private void SetStatus(string msg)
        {
            this.lblUpgradeStatus.Invoke((MethodInvoker)delegate {
                this.lblUpgradeStatus.Text = msg;
                this.lblUpgradeStatus.Refresh();
            });
        }

        private void SetIPAddress(string newIP)
        {
            this.lblIPAddress.Invoke((MethodInvoker)delegate {
                this.lblIPAddress.Text = newIP;
                this.lblIPAddress.Refresh();
            });
        }

        /// <summary>
        /// Shows a modal file selection dialog built from a fresh configuration; only an OK result
        /// sends the chosen files to the terminal.
        /// </summary>
        private void BtnUpgrade_Click(object sender, EventArgs e)
        {
            UpgradeSelectionForm fileList = new UpgradeSelectionForm(terminal.GetConfiguration());
            fileList.TopMost = true;

            if (fileList.ShowDialog() == DialogResult.OK)
            {
                List<string> selectedFiles = fileList.GetValues();

                terminal.HandleUpgradeButtonClicked(selectedFiles);
            }
            fileList.Dispose();

        }

        /// <summary>
        /// Same pattern as the upgrade button: the chosen values go to the terminal only when the
        /// dialog returns OK.
        /// </summary>
        private void BtnRestore_Click(object sender, EventArgs e)
        {
            RestoreSelectionForm dialog = new RestoreSelectionForm(terminal.GetConfiguration());

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                List<string> valuesReceived = dialog.GetValues();

                terminal.HandleRestoreButtonClicked(valuesReceived);
            }
            dialog.Dispose();
            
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
            // The executing assembly's version string is passed to the terminal's About handler.
            terminal.HandleAboutMenuClicked(this.AssemblyVersion);
        }

        private void ResetModemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            terminal.HandleResetTerminalMenuClicked();
        }

        private void UpgradeSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu entry reuses the button handler, so the menu and the button always open the
            // same dialog.
            this.BtnUpgrade_Click(sender, e);
        }

        private void RestoreSoftwareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shares BtnRestore_Click, so the restore menu entry and button behave the same.
            this.BtnRestore_Click(sender, e);
        }

        private void GetSoftwareVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            terminal.HandleGetVersionMenuClicked();
        }

        /** 
         *  @brief function to add a circular panel aligned with the device connection LED
         */
        private void AddCircularPanel()
        {
            // 
            // circularPanel1
            // 
            this.panelLED = new CircularPanel();
            // SuspendLayout and ResumeLayout bracket the additions so the form lays out only once,
            // after the panel is fully set up.
            this.SuspendLayout();
            this.panelLED.BackColor = System.Drawing.Color.Red;
            // The panel is added to the form rather than to panelIP, and brought to front so it
            // draws above panelIP. Its location is taken from connectionLED's position and bottom
            // edge.
            this.panelLED.Location = new System.Drawing.Point(this.connectionLED.Location.X, this.connectionLED.Bottom);
            this.panelLED.Name = "circularPanel1";
            this.panelLED.Size = new System.Drawing.Size(36, 36);
            this.panelLED.TabIndex = 0;
            this.Controls.Add(this.panelLED);
            this.panelLED.BringToFront();
            this.ResumeLayout(false);
        }

        #region Assembly Attribute Accessors

        /// <summary>
        /// Returns the first AssemblyTitle attribute if it is non-empty; otherwise it falls back to
        /// the assembly's file name without extension.
        /// </summary>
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
        /// Reads the version from the assembly name; this is the value shown through the About
        /// handler.
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Returns the first AssemblyProduct attribute, or an empty string when there is none.
        /// </summary>
        public string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }
                // Select the first one
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        #endregion

        /// <summary>
        /// Returns the first AssemblyCopyright attribute, or an empty string when there is none.
        /// </summary>
        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                {
                    return "";
                }
                // Select the first one
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal (disposing true) releases the designer container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer's starting state matters to the code above. Only groupBox1 is visible and
        /// enabled, groupBox2 to 4 stay hidden until UpdateUI shows them, the square LED and the
        /// progress bar are hidden. The FormClosing and Shown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpgrader));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upgradeSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreSoftwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureModemInterfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getSoftwareVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.resetModemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutUpgraderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelIP = new System.Windows.Forms.Panel();
            this.lblIPTitle = new System.Windows.Forms.Label();
            this.connectionLED = new System.Windows.Forms.Panel();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.productLogo = new System.Windows.Forms.PictureBox();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbl1Curr = new System.Windows.Forms.Label();
            this.lbl1New = new System.Windows.Forms.Label();
            this.tb1Curr = new System.Windows.Forms.TextBox();
            this.tb1New = new System.Windows.Forms.TextBox();
            this.btnRestore = new System.Windows.Forms.Button();
            this.progressBarUpg = new System.Windows.Forms.ProgressBar();
            this.lblUpgradeStatus = new System.Windows.Forms.Label();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbl2Curr = new System.Windows.Forms.Label();
            this.lbl2New = new System.Windows.Forms.Label();
            this.tb2Curr = new System.Windows.Forms.TextBox();
            this.tb2New = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbl3Curr = new System.Windows.Forms.Label();
            this.lbl3New = new System.Windows.Forms.Label();
            this.tb3Curr = new System.Windows.Forms.TextBox();
            this.tb3New = new System.Windows.Forms.TextBox();
            this.backgroundWorkerFTP = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerTelnet = new System.ComponentModel.BackgroundWorker();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lbl4Curr = new System.Windows.Forms.Label();
            this.lbl4New = new System.Windows.Forms.Label();
            this.tb4Curr = new System.Windows.Forms.TextBox();
            this.tb4New = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            this.panelIP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.productLogo)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(523, 28);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upgradeSelectionToolStripMenuItem,
            this.restoreSoftwareToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(46, 24);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // upgradeSelectionToolStripMenuItem
            // 
            this.upgradeSelectionToolStripMenuItem.Name = "upgradeSelectionToolStripMenuItem";
            this.upgradeSelectionToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.upgradeSelectionToolStripMenuItem.Text = "Upgrade Selections";
            this.upgradeSelectionToolStripMenuItem.Click += new System.EventHandler(this.UpgradeSelectionToolStripMenuItem_Click);
            // 
            // restoreSoftwareToolStripMenuItem
            // 
            this.restoreSoftwareToolStripMenuItem.Name = "restoreSoftwareToolStripMenuItem";
            this.restoreSoftwareToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.restoreSoftwareToolStripMenuItem.Text = "Restore Software";
            this.restoreSoftwareToolStripMenuItem.Click += new System.EventHandler(this.RestoreSoftwareToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(218, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(221, 26);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configureModemInterfaceToolStripMenuItem,
            this.getSoftwareVersionToolStripMenuItem,
            this.toolStripSeparator2,
            this.resetModemToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(58, 24);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // configureModemInterfaceToolStripMenuItem
            // 
            this.configureModemInterfaceToolStripMenuItem.Name = "configureModemInterfaceToolStripMenuItem";
            this.configureModemInterfaceToolStripMenuItem.Size = new System.Drawing.Size(291, 26);
            this.configureModemInterfaceToolStripMenuItem.Text = "Configure Modem Interface";
            this.configureModemInterfaceToolStripMenuItem.Click += new System.EventHandler(this.ConfigureModemInterfaceToolStripMenuItem_Click);
            // 
            // getSoftwareVersionToolStripMenuItem
            // 
            this.getSoftwareVersionToolStripMenuItem.Name = "getSoftwareVersionToolStripMenuItem";
            this.getSoftwareVersionToolStripMenuItem.Size = new System.Drawing.Size(291, 26);
            this.getSoftwareVersionToolStripMenuItem.Text = "Get Software Version";
            this.getSoftwareVersionToolStripMenuItem.Click += new System.EventHandler(this.GetSoftwareVersionToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(288, 6);
            // 
            // resetModemToolStripMenuItem
            // 
            this.resetModemToolStripMenuItem.Name = "resetModemToolStripMenuItem";
            this.resetModemToolStripMenuItem.Size = new System.Drawing.Size(291, 26);
            this.resetModemToolStripMenuItem.Text = "Reset Modem";
            this.resetModemToolStripMenuItem.Click += new System.EventHandler(this.ResetModemToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUpgraderToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(55, 24);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutUpgraderToolStripMenuItem
            // 
            this.aboutUpgraderToolStripMenuItem.Name = "aboutUpgraderToolStripMenuItem";
            this.aboutUpgraderToolStripMenuItem.Size = new System.Drawing.Size(200, 26);
            this.aboutUpgraderToolStripMenuItem.Text = "About Upgrader";
            this.aboutUpgraderToolStripMenuItem.Click += new System.EventHandler(this.AboutUpgraderToolStripMenuItem_Click);
            // 
            // panelIP
            // 
            this.panelIP.BackColor = System.Drawing.Color.White;
            this.panelIP.Controls.Add(this.lblIPTitle);
            this.panelIP.Controls.Add(this.connectionLED);
            this.panelIP.Controls.Add(this.lblIPAddress);
            this.panelIP.Controls.Add(this.productLogo);
            this.panelIP.Controls.Add(this.panelTitle);
            this.panelIP.Location = new System.Drawing.Point(0, 33);
            this.panelIP.Margin = new System.Windows.Forms.Padding(4);
            this.panelIP.Name = "panelIP";
            this.panelIP.Size = new System.Drawing.Size(523, 117);
            this.panelIP.TabIndex = 1;
            // 
            // lblIPTitle
            // 
            this.lblIPTitle.AutoSize = true;
            this.lblIPTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblIPTitle.Location = new System.Drawing.Point(323, 54);
            this.lblIPTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIPTitle.Name = "lblIPTitle";
            this.lblIPTitle.Size = new System.Drawing.Size(91, 17);
            this.lblIPTitle.TabIndex = 12;
            this.lblIPTitle.Text = "IP Address:";
            // 
            // connectionLED
            // 
            this.connectionLED.BackColor = System.Drawing.Color.Red;
            this.connectionLED.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.connectionLED.Location = new System.Drawing.Point(452, 69);
            this.connectionLED.Margin = new System.Windows.Forms.Padding(4);
            this.connectionLED.Name = "connectionLED";
            this.connectionLED.Size = new System.Drawing.Size(24, 24);
            this.connectionLED.TabIndex = 11;
            this.connectionLED.Visible = false;
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblIPAddress.ForeColor = System.Drawing.Color.Black;
            this.lblIPAddress.Location = new System.Drawing.Point(323, 76);
            this.lblIPAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(116, 17);
            this.lblIPAddress.TabIndex = 4;
            this.lblIPAddress.Text = "192.168.128.100";
            // 
            // productLogo
            // 
            this.productLogo.Image = ((System.Drawing.Image)(resources.GetObject("productLogo.Image")));
            this.productLogo.Location = new System.Drawing.Point(24, 52);
            this.productLogo.Margin = new System.Windows.Forms.Padding(4);
            this.productLogo.Name = "productLogo";
            this.productLogo.Size = new System.Drawing.Size(257, 47);
            this.productLogo.TabIndex = 0;
            this.productLogo.TabStop = false;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.FromArgb(22, 87, 158);
            this.panelTitle.Controls.Add(this.lblTitle);
            this.panelTitle.ForeColor = System.Drawing.Color.FromArgb(22, 87, 158);
            this.panelTitle.Location = new System.Drawing.Point(1, 1);
            this.panelTitle.Margin = new System.Windows.Forms.Padding(4);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(519, 31);
            this.panelTitle.TabIndex = 2;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(22, 87, 158);
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblTitle.Location = new System.Drawing.Point(15, 2);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(164, 26);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Product Name";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbl1Curr);
            this.groupBox1.Controls.Add(this.lbl1New);
            this.groupBox1.Controls.Add(this.tb1Curr);
            this.groupBox1.Controls.Add(this.tb1New);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.groupBox1.Location = new System.Drawing.Point(21, 158);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(312, 98);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Component1";
            // 
            // lbl1Curr
            // 
            this.lbl1Curr.AutoSize = true;
            this.lbl1Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl1Curr.Location = new System.Drawing.Point(153, 26);
            this.lbl1Curr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl1Curr.Name = "lbl1Curr";
            this.lbl1Curr.Size = new System.Drawing.Size(107, 17);
            this.lbl1Curr.TabIndex = 3;
            this.lbl1Curr.Text = "Current Version";
            // 
            // lbl1New
            // 
            this.lbl1New.AutoSize = true;
            this.lbl1New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl1New.Location = new System.Drawing.Point(11, 26);
            this.lbl1New.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl1New.Name = "lbl1New";
            this.lbl1New.Size = new System.Drawing.Size(87, 17);
            this.lbl1New.TabIndex = 2;
            this.lbl1New.Text = "New Version";
            // 
            // tb1Curr
            // 
            this.tb1Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb1Curr.Location = new System.Drawing.Point(155, 55);
            this.tb1Curr.Margin = new System.Windows.Forms.Padding(4);
            this.tb1Curr.Name = "tb1Curr";
            this.tb1Curr.ReadOnly = true;
            this.tb1Curr.Size = new System.Drawing.Size(148, 23);
            this.tb1Curr.TabIndex = 1;
            this.tb1Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb1New
            // 
            this.tb1New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb1New.Location = new System.Drawing.Point(8, 55);
            this.tb1New.Margin = new System.Windows.Forms.Padding(4);
            this.tb1New.Name = "tb1New";
            this.tb1New.ReadOnly = true;
            this.tb1New.Size = new System.Drawing.Size(135, 23);
            this.tb1New.TabIndex = 0;
            this.tb1New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(369, 378);
            this.btnRestore.Margin = new System.Windows.Forms.Padding(4);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(120, 28);
            this.btnRestore.TabIndex = 0;
            this.btnRestore.Text = "Restore";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.BtnRestore_Click);
            // 
            // progressBarUpg
            // 
            this.progressBarUpg.Location = new System.Drawing.Point(0, 474);
            this.progressBarUpg.Margin = new System.Windows.Forms.Padding(4);
            this.progressBarUpg.Name = "progressBarUpg";
            this.progressBarUpg.Size = new System.Drawing.Size(525, 22);
            this.progressBarUpg.TabIndex = 6;
            this.progressBarUpg.Value = 25;
            this.progressBarUpg.Visible = false;
            // 
            // lblUpgradeStatus
            // 
            this.lblUpgradeStatus.AutoSize = true;
            this.lblUpgradeStatus.Location = new System.Drawing.Point(11, 11);
            this.lblUpgradeStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUpgradeStatus.Name = "lblUpgradeStatus";
            this.lblUpgradeStatus.Size = new System.Drawing.Size(48, 17);
            this.lblUpgradeStatus.TabIndex = 7;
            this.lblUpgradeStatus.Text = "Status";
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(369, 411);
            this.btnUpgrade.Margin = new System.Windows.Forms.Padding(4);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(120, 57);
            this.btnUpgrade.TabIndex = 8;
            this.btnUpgrade.Text = "Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.BtnUpgrade_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbl2Curr);
            this.groupBox2.Controls.Add(this.lbl2New);
            this.groupBox2.Controls.Add(this.tb2Curr);
            this.groupBox2.Controls.Add(this.tb2New);
            this.groupBox2.Enabled = false;
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.groupBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.groupBox2.Location = new System.Drawing.Point(21, 263);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(312, 98);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Component2";
            this.groupBox2.Visible = false;
            // 
            // lbl2Curr
            // 
            this.lbl2Curr.AutoSize = true;
            this.lbl2Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl2Curr.Location = new System.Drawing.Point(153, 26);
            this.lbl2Curr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl2Curr.Name = "lbl2Curr";
            this.lbl2Curr.Size = new System.Drawing.Size(107, 17);
            this.lbl2Curr.TabIndex = 3;
            this.lbl2Curr.Text = "Current Version";
            // 
            // lbl2New
            // 
            this.lbl2New.AutoSize = true;
            this.lbl2New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl2New.Location = new System.Drawing.Point(11, 26);
            this.lbl2New.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl2New.Name = "lbl2New";
            this.lbl2New.Size = new System.Drawing.Size(87, 17);
            this.lbl2New.TabIndex = 2;
            this.lbl2New.Text = "New Version";
            // 
            // tb2Curr
            // 
            this.tb2Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb2Curr.Location = new System.Drawing.Point(155, 55);
            this.tb2Curr.Margin = new System.Windows.Forms.Padding(4);
            this.tb2Curr.Name = "tb2Curr";
            this.tb2Curr.ReadOnly = true;
            this.tb2Curr.Size = new System.Drawing.Size(148, 23);
            this.tb2Curr.TabIndex = 1;
            this.tb2Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb2New
            // 
            this.tb2New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb2New.Location = new System.Drawing.Point(8, 55);
            this.tb2New.Margin = new System.Windows.Forms.Padding(4);
            this.tb2New.Name = "tb2New";
            this.tb2New.ReadOnly = true;
            this.tb2New.Size = new System.Drawing.Size(135, 23);
            this.tb2New.TabIndex = 0;
            this.tb2New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lbl3Curr);
            this.groupBox3.Controls.Add(this.lbl3New);
            this.groupBox3.Controls.Add(this.tb3Curr);
            this.groupBox3.Controls.Add(this.tb3New);
            this.groupBox3.Enabled = false;
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.groupBox3.Location = new System.Drawing.Point(21, 369);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(312, 98);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Component3";
            this.groupBox3.Visible = false;
            // 
            // lbl3Curr
            // 
            this.lbl3Curr.AutoSize = true;
            this.lbl3Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl3Curr.Location = new System.Drawing.Point(153, 26);
            this.lbl3Curr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3Curr.Name = "lbl3Curr";
            this.lbl3Curr.Size = new System.Drawing.Size(107, 17);
            this.lbl3Curr.TabIndex = 3;
            this.lbl3Curr.Text = "Current Version";
            // 
            // lbl3New
            // 
            this.lbl3New.AutoSize = true;
            this.lbl3New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl3New.Location = new System.Drawing.Point(11, 26);
            this.lbl3New.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3New.Name = "lbl3New";
            this.lbl3New.Size = new System.Drawing.Size(87, 17);
            this.lbl3New.TabIndex = 2;
            this.lbl3New.Text = "New Version";
            // 
            // tb3Curr
            // 
            this.tb3Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb3Curr.Location = new System.Drawing.Point(155, 55);
            this.tb3Curr.Margin = new System.Windows.Forms.Padding(4);
            this.tb3Curr.Name = "tb3Curr";
            this.tb3Curr.ReadOnly = true;
            this.tb3Curr.Size = new System.Drawing.Size(148, 23);
            this.tb3Curr.TabIndex = 1;
            this.tb3Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb3New
            // 
            this.tb3New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb3New.Location = new System.Drawing.Point(8, 55);
            this.tb3New.Margin = new System.Windows.Forms.Padding(4);
            this.tb3New.Name = "tb3New";
            this.tb3New.ReadOnly = true;
            this.tb3New.Size = new System.Drawing.Size(135, 23);
            this.tb3New.TabIndex = 0;
            this.tb3New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panelStatus
            // 
            this.panelStatus.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panelStatus.Controls.Add(this.lblUpgradeStatus);
            this.panelStatus.Location = new System.Drawing.Point(3, 513);
            this.panelStatus.Margin = new System.Windows.Forms.Padding(4);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(516, 37);
            this.panelStatus.TabIndex = 13;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lbl4Curr);
            this.groupBox4.Controls.Add(this.lbl4New);
            this.groupBox4.Controls.Add(this.tb4Curr);
            this.groupBox4.Controls.Add(this.tb4New);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.groupBox4.Location = new System.Drawing.Point(341, 158);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox4.Size = new System.Drawing.Size(165, 204);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Component4";
            this.groupBox4.Visible = false;
            // 
            // lbl4Curr
            // 
            this.lbl4Curr.AutoSize = true;
            this.lbl4Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl4Curr.Location = new System.Drawing.Point(33, 112);
            this.lbl4Curr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl4Curr.Name = "lbl4Curr";
            this.lbl4Curr.Size = new System.Drawing.Size(107, 17);
            this.lbl4Curr.TabIndex = 3;
            this.lbl4Curr.Text = "Current Version";
            // 
            // lbl4New
            // 
            this.lbl4New.AutoSize = true;
            this.lbl4New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lbl4New.Location = new System.Drawing.Point(36, 47);
            this.lbl4New.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl4New.Name = "lbl4New";
            this.lbl4New.Size = new System.Drawing.Size(87, 17);
            this.lbl4New.TabIndex = 2;
            this.lbl4New.Text = "New Version";
            // 
            // tb4Curr
            // 
            this.tb4Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb4Curr.Location = new System.Drawing.Point(8, 144);
            this.tb4Curr.Margin = new System.Windows.Forms.Padding(4);
            this.tb4Curr.Name = "tb4Curr";
            this.tb4Curr.ReadOnly = true;
            this.tb4Curr.Size = new System.Drawing.Size(148, 23);
            this.tb4Curr.TabIndex = 1;
            this.tb4Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb4New
            // 
            this.tb4New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tb4New.Location = new System.Drawing.Point(9, 78);
            this.tb4New.Margin = new System.Windows.Forms.Padding(4);
            this.tb4New.Name = "tb4New";
            this.tb4New.ReadOnly = true;
            this.tb4New.Size = new System.Drawing.Size(148, 23);
            this.tb4New.TabIndex = 0;
            this.tb4New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // FormUpgrader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 553);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnUpgrade);
            this.Controls.Add(this.progressBarUpg);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panelIP);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "FormUpgrader";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Upgrader+";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Upgrader_Closing);
            this.Shown += new System.EventHandler(this.Form_Upgrader_Shown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panelIP.ResumeLayout(false);
            this.panelIP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.productLogo)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Panel panelIP;
        private System.Windows.Forms.PictureBox productLogo;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label lblTitle;
        /// <summary>
        /// The only component box visible and enabled at design time, so a one-component terminal
        /// needs no change of visibility.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbl1Curr;
        private System.Windows.Forms.Label lbl1New;
        private System.Windows.Forms.TextBox tb1Curr;
        private System.Windows.Forms.TextBox tb1New;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.ProgressBar progressBarUpg;
        private System.Windows.Forms.Label lblUpgradeStatus;
        private System.Windows.Forms.Button btnUpgrade;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.ToolStripMenuItem upgradeSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreSoftwareToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configureModemInterfaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getSoftwareVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem resetModemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutUpgraderToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbl2Curr;
        private System.Windows.Forms.Label lbl2New;
        private System.Windows.Forms.TextBox tb2Curr;
        private System.Windows.Forms.TextBox tb2New;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lbl3Curr;
        private System.Windows.Forms.Label lbl3New;
        private System.Windows.Forms.TextBox tb3Curr;
        private System.Windows.Forms.TextBox tb3New;
        private System.ComponentModel.BackgroundWorker backgroundWorkerFTP;
        private System.ComponentModel.BackgroundWorker backgroundWorkerTelnet;
        /// <summary>
        /// Kept hidden in the designer, but UpdateConnection still recolours it, and
        /// AddCircularPanel uses its position to place panelLED.
        /// </summary>
        private System.Windows.Forms.Panel connectionLED;
        private System.Windows.Forms.Panel panelStatus;
        /// <summary>
        /// Laid out as a tall box in the right-hand column, unlike the three stacked boxes on the
        /// left.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lbl4Curr;
        private System.Windows.Forms.Label lbl4New;
        private System.Windows.Forms.TextBox tb4Curr;
        private System.Windows.Forms.TextBox tb4New;
        private System.Windows.Forms.Label lblIPTitle;

        #endregion
    }
}
