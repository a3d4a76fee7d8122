namespace UpgraderPlus
{
    partial class FormUpgrader
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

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
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(392, 24);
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
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // upgradeSelectionToolStripMenuItem
            // 
            this.upgradeSelectionToolStripMenuItem.Name = "upgradeSelectionToolStripMenuItem";
            this.upgradeSelectionToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.upgradeSelectionToolStripMenuItem.Text = "Upgrade Selections";
            this.upgradeSelectionToolStripMenuItem.Click += new System.EventHandler(this.UpgradeSelectionToolStripMenuItem_Click);
            // 
            // restoreSoftwareToolStripMenuItem
            // 
            this.restoreSoftwareToolStripMenuItem.Name = "restoreSoftwareToolStripMenuItem";
            this.restoreSoftwareToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.restoreSoftwareToolStripMenuItem.Text = "Restore Software";
            this.restoreSoftwareToolStripMenuItem.Click += new System.EventHandler(this.RestoreSoftwareToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(172, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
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
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // configureModemInterfaceToolStripMenuItem
            // 
            this.configureModemInterfaceToolStripMenuItem.Name = "configureModemInterfaceToolStripMenuItem";
            this.configureModemInterfaceToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.configureModemInterfaceToolStripMenuItem.Text = "Configure Modem Interface";
            this.configureModemInterfaceToolStripMenuItem.Click += new System.EventHandler(this.ConfigureModemInterfaceToolStripMenuItem_Click);
            // 
            // getSoftwareVersionToolStripMenuItem
            // 
            this.getSoftwareVersionToolStripMenuItem.Name = "getSoftwareVersionToolStripMenuItem";
            this.getSoftwareVersionToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.getSoftwareVersionToolStripMenuItem.Text = "Get Software Version";
            this.getSoftwareVersionToolStripMenuItem.Click += new System.EventHandler(this.GetSoftwareVersionToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(218, 6);
            // 
            // resetModemToolStripMenuItem
            // 
            this.resetModemToolStripMenuItem.Name = "resetModemToolStripMenuItem";
            this.resetModemToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.resetModemToolStripMenuItem.Text = "Reset Modem";
            this.resetModemToolStripMenuItem.Click += new System.EventHandler(this.ResetModemToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUpgraderToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutUpgraderToolStripMenuItem
            // 
            this.aboutUpgraderToolStripMenuItem.Name = "aboutUpgraderToolStripMenuItem";
            this.aboutUpgraderToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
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
            this.panelIP.Location = new System.Drawing.Point(0, 27);
            this.panelIP.Name = "panelIP";
            this.panelIP.Size = new System.Drawing.Size(392, 95);
            this.panelIP.TabIndex = 1;
            // 
            // lblIPTitle
            // 
            this.lblIPTitle.AutoSize = true;
            this.lblIPTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIPTitle.Location = new System.Drawing.Point(242, 44);
            this.lblIPTitle.Name = "lblIPTitle";
            this.lblIPTitle.Size = new System.Drawing.Size(72, 13);
            this.lblIPTitle.TabIndex = 12;
            this.lblIPTitle.Text = "IP Address:";
            // 
            // connectionLED
            // 
            this.connectionLED.BackColor = System.Drawing.Color.Red;
            this.connectionLED.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.connectionLED.Location = new System.Drawing.Point(339, 56);
            this.connectionLED.Name = "connectionLED";
            this.connectionLED.Size = new System.Drawing.Size(19, 20);
            this.connectionLED.TabIndex = 11;
            this.connectionLED.Visible = false;
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIPAddress.ForeColor = System.Drawing.Color.Black;
            this.lblIPAddress.Location = new System.Drawing.Point(242, 62);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(88, 13);
            this.lblIPAddress.TabIndex = 4;
            this.lblIPAddress.Text = "192.168.128.100";
            // 
            // productLogo
            // 
            this.productLogo.Image = ((System.Drawing.Image)(resources.GetObject("productLogo.Image")));
            this.productLogo.Location = new System.Drawing.Point(18, 42);
            this.productLogo.Name = "productLogo";
            this.productLogo.Size = new System.Drawing.Size(193, 38);
            this.productLogo.TabIndex = 0;
            this.productLogo.TabStop = false;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(87)))), ((int)(((byte)(158)))));
            this.panelTitle.Controls.Add(this.lblTitle);
            this.panelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(87)))), ((int)(((byte)(158)))));
            this.panelTitle.Location = new System.Drawing.Point(1, 1);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(389, 25);
            this.panelTitle.TabIndex = 2;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(87)))), ((int)(((byte)(158)))));
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblTitle.Location = new System.Drawing.Point(11, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(136, 22);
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
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(16, 128);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(234, 80);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Component1";
            // 
            // lbl1Curr
            // 
            this.lbl1Curr.AutoSize = true;
            this.lbl1Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl1Curr.Location = new System.Drawing.Point(115, 21);
            this.lbl1Curr.Name = "lbl1Curr";
            this.lbl1Curr.Size = new System.Drawing.Size(79, 13);
            this.lbl1Curr.TabIndex = 3;
            this.lbl1Curr.Text = "Current Version";
            // 
            // lbl1New
            // 
            this.lbl1New.AutoSize = true;
            this.lbl1New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl1New.Location = new System.Drawing.Point(8, 21);
            this.lbl1New.Name = "lbl1New";
            this.lbl1New.Size = new System.Drawing.Size(67, 13);
            this.lbl1New.TabIndex = 2;
            this.lbl1New.Text = "New Version";
            // 
            // tb1Curr
            // 
            this.tb1Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb1Curr.Location = new System.Drawing.Point(116, 45);
            this.tb1Curr.Name = "tb1Curr";
            this.tb1Curr.ReadOnly = true;
            this.tb1Curr.Size = new System.Drawing.Size(112, 20);
            this.tb1Curr.TabIndex = 1;
            this.tb1Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb1New
            // 
            this.tb1New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb1New.Location = new System.Drawing.Point(6, 45);
            this.tb1New.Name = "tb1New";
            this.tb1New.ReadOnly = true;
            this.tb1New.Size = new System.Drawing.Size(102, 20);
            this.tb1New.TabIndex = 0;
            this.tb1New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(277, 307);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 23);
            this.btnRestore.TabIndex = 0;
            this.btnRestore.Text = "Restore";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.BtnRestore_Click);
            // 
            // progressBarUpg
            // 
            this.progressBarUpg.Location = new System.Drawing.Point(0, 385);
            this.progressBarUpg.Name = "progressBarUpg";
            this.progressBarUpg.Size = new System.Drawing.Size(394, 18);
            this.progressBarUpg.TabIndex = 6;
            this.progressBarUpg.Value = 25;
            this.progressBarUpg.Visible = false;
            // 
            // lblUpgradeStatus
            // 
            this.lblUpgradeStatus.AutoSize = true;
            this.lblUpgradeStatus.Location = new System.Drawing.Point(8, 9);
            this.lblUpgradeStatus.Name = "lblUpgradeStatus";
            this.lblUpgradeStatus.Size = new System.Drawing.Size(37, 13);
            this.lblUpgradeStatus.TabIndex = 7;
            this.lblUpgradeStatus.Text = "Status";
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(277, 334);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(90, 46);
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
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.groupBox2.Location = new System.Drawing.Point(16, 214);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(234, 80);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Component2";
            this.groupBox2.Visible = false;
            // 
            // lbl2Curr
            // 
            this.lbl2Curr.AutoSize = true;
            this.lbl2Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl2Curr.Location = new System.Drawing.Point(115, 21);
            this.lbl2Curr.Name = "lbl2Curr";
            this.lbl2Curr.Size = new System.Drawing.Size(79, 13);
            this.lbl2Curr.TabIndex = 3;
            this.lbl2Curr.Text = "Current Version";
            // 
            // lbl2New
            // 
            this.lbl2New.AutoSize = true;
            this.lbl2New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl2New.Location = new System.Drawing.Point(8, 21);
            this.lbl2New.Name = "lbl2New";
            this.lbl2New.Size = new System.Drawing.Size(67, 13);
            this.lbl2New.TabIndex = 2;
            this.lbl2New.Text = "New Version";
            // 
            // tb2Curr
            // 
            this.tb2Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb2Curr.Location = new System.Drawing.Point(116, 45);
            this.tb2Curr.Name = "tb2Curr";
            this.tb2Curr.ReadOnly = true;
            this.tb2Curr.Size = new System.Drawing.Size(112, 20);
            this.tb2Curr.TabIndex = 1;
            this.tb2Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb2New
            // 
            this.tb2New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb2New.Location = new System.Drawing.Point(6, 45);
            this.tb2New.Name = "tb2New";
            this.tb2New.ReadOnly = true;
            this.tb2New.Size = new System.Drawing.Size(102, 20);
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
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(16, 300);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(234, 80);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Component3";
            this.groupBox3.Visible = false;
            // 
            // lbl3Curr
            // 
            this.lbl3Curr.AutoSize = true;
            this.lbl3Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl3Curr.Location = new System.Drawing.Point(115, 21);
            this.lbl3Curr.Name = "lbl3Curr";
            this.lbl3Curr.Size = new System.Drawing.Size(79, 13);
            this.lbl3Curr.TabIndex = 3;
            this.lbl3Curr.Text = "Current Version";
            // 
            // lbl3New
            // 
            this.lbl3New.AutoSize = true;
            this.lbl3New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl3New.Location = new System.Drawing.Point(8, 21);
            this.lbl3New.Name = "lbl3New";
            this.lbl3New.Size = new System.Drawing.Size(67, 13);
            this.lbl3New.TabIndex = 2;
            this.lbl3New.Text = "New Version";
            // 
            // tb3Curr
            // 
            this.tb3Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb3Curr.Location = new System.Drawing.Point(116, 45);
            this.tb3Curr.Name = "tb3Curr";
            this.tb3Curr.ReadOnly = true;
            this.tb3Curr.Size = new System.Drawing.Size(112, 20);
            this.tb3Curr.TabIndex = 1;
            this.tb3Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb3New
            // 
            this.tb3New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb3New.Location = new System.Drawing.Point(6, 45);
            this.tb3New.Name = "tb3New";
            this.tb3New.ReadOnly = true;
            this.tb3New.Size = new System.Drawing.Size(102, 20);
            this.tb3New.TabIndex = 0;
            this.tb3New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // panelStatus
            // 
            this.panelStatus.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panelStatus.Controls.Add(this.lblUpgradeStatus);
            this.panelStatus.Location = new System.Drawing.Point(2, 417);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(387, 30);
            this.panelStatus.TabIndex = 13;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lbl4Curr);
            this.groupBox4.Controls.Add(this.lbl4New);
            this.groupBox4.Controls.Add(this.tb4Curr);
            this.groupBox4.Controls.Add(this.tb4New);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(256, 128);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(124, 166);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Component4";
            this.groupBox4.Visible = false;
            // 
            // lbl4Curr
            // 
            this.lbl4Curr.AutoSize = true;
            this.lbl4Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl4Curr.Location = new System.Drawing.Point(25, 91);
            this.lbl4Curr.Name = "lbl4Curr";
            this.lbl4Curr.Size = new System.Drawing.Size(79, 13);
            this.lbl4Curr.TabIndex = 3;
            this.lbl4Curr.Text = "Current Version";
            // 
            // lbl4New
            // 
            this.lbl4New.AutoSize = true;
            this.lbl4New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl4New.Location = new System.Drawing.Point(27, 38);
            this.lbl4New.Name = "lbl4New";
            this.lbl4New.Size = new System.Drawing.Size(67, 13);
            this.lbl4New.TabIndex = 2;
            this.lbl4New.Text = "New Version";
            // 
            // tb4Curr
            // 
            this.tb4Curr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb4Curr.Location = new System.Drawing.Point(6, 117);
            this.tb4Curr.Name = "tb4Curr";
            this.tb4Curr.ReadOnly = true;
            this.tb4Curr.Size = new System.Drawing.Size(112, 20);
            this.tb4Curr.TabIndex = 1;
            this.tb4Curr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb4New
            // 
            this.tb4New.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tb4New.Location = new System.Drawing.Point(7, 63);
            this.tb4New.Name = "tb4New";
            this.tb4New.ReadOnly = true;
            this.tb4New.Size = new System.Drawing.Size(112, 20);
            this.tb4New.TabIndex = 0;
            this.tb4New.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // FormUpgrader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 449);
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

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Panel panelIP;
        private System.Windows.Forms.PictureBox productLogo;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label lblTitle;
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
        private System.Windows.Forms.Panel connectionLED;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lbl4Curr;
        private System.Windows.Forms.Label lbl4New;
        private System.Windows.Forms.TextBox tb4Curr;
        private System.Windows.Forms.TextBox tb4New;
        private System.Windows.Forms.Label lblIPTitle;
    }
}
