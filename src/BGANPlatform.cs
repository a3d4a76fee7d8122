/*
 * Drives upgrades of a BGAN terminal's application software and PIC firmware from a Windows Forms
 * host. It talks to the terminal over four links: ZING command sockets, FTP, Telnet, and a plain
 * connection test. The constructor builds the UI configuration, sets flags, creates the four
 * senders, reads the local bganx_ and pic_ images, arms one-shot timers and prepares the UI, then
 * sends a ZING version request. Replies, timeouts and errors come back through the overridden
 * Handle* dispatchers, which route by CommunicationType to ZING, FTP, Telnet or test handlers.
 * Those handlers read and update shared fields such as enmZINGCommand, enmFTPCommand,
 * upgPrepState, currUpgradeState and the pending flags, which decide each next step. The software
 * and PIC components run their own upgrade sequences, and Handle_UpgradeState chains a pending PIC
 * upgrade after a finished binary upgrade.
 */
namespace UpgraderPlus
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using System.IO;
    using System.Text;
    using System.Drawing;
    using System.Net.Sockets;

    /// <summary>
    /// BGAN terminal specific implementation, inherits from TerminalPlatform.
    /// </summary>
    public class BGANPlatform : TerminalPlatform
    {
        /// <summary> Lannenex </summary>
        public const string COMPANY = "Lannenex";
        /// <summary> Software </summary>
        public const string SOFTWARE = "Software";
        /// <summary> PIC </summary>
        public const string PIC = "PIC";
        /// <summary> ADU </summary>
        public const string ADU = "ADU";

        /// <summary> BGAN Upgrader </summary>
        public const string TERMINAL_TITLE = "BGAN Upgrader";

        /// <summary> BGAN Upgrader </summary>
        public const string TERMINAL_PLATFORM_NAME = "BGAN Upgrader";

        /// <summary> 192.168.128.100 </summary>
        public const string TERMINAL_DEFAULT_IP = "192.168.128.100";

        /// <summary> ip_plus_logo.jpg </summary>
        public const string TERMINAL_LOGO_NAME = "ip_plus_logo.jpg";

        /// <summary> bganx_ </summary>
        public const string BINARY_PREFIX = "bganx_";

        /// <summary> bganx_*.bin </summary>
        public const string BINARY_PATTERN = "bganx_*.bin";

        /// <summary> /bganx.bin </summary>
        public const string BINARY_PREFIX_RAW = "/bganx.bin";

        /// <summary> bganx_*.hif </summary>
        public const string HIF_PATTERN = "bganx_*.hif";

        /// <summary> bganx_* </summary>
        public const string FILE_PATTERN = "bganx_*";

        /// <summary> 2 </summary>
        public const string TERMINAL_MAJOR_VERSION_NUMBER = "2";

        /// <summary> "bganuser" </summary>
        public const string USERNAME = "bganuser";

        /// <summary> Terminal FTP password </summary>
        public const string PASSWORD = "YOUR_PASSWORD";

        /// <summary> "Username:" </summary>
        public const string USERNAME_PROMPT = "Username:";

        /// <summary> "[BSP 2C]" </summary>
        public const string VXWORKS_BSP2C = "[BSP 2C]";

        /// <summary> "[BSP 2A]" </summary>
        public const string VXWORKS_BSP2A = "[BSP 2A]";

        /// <summary> "Username:" </summary>
        public const string BSP_USERNAME_PROMPT = "Username:";

        /// <summary> "Password:" </summary>
        public const string PASSWORD_PROMPT = "Password:";

        /// <summary> "pic.s19" </summary>
        public const string PIC_BINARY_NAME = "pic.s19";

        /// <summary> "/tffs0/pic.s19" </summary>
        public const string TARGET_PIC_BIN = "/tffs0/pic.s19";

        /// <summary> Factory Mode Toggling file. </summary>
        public const string FACTORY_MODE_FILE_NAME = "factory.txt";

        /// <summary> PIC Upgrade Binary file pattern. </summary>
        public const string PIC_FILE_NAME = "pic_*.s19";

        /// <summary>
        /// Backup Image file.
        /// </summary>
        public const string BACKUP_IMAGE = "uimage.txt";

        /// <summary> "UNAVAILABLE" </summary>
        public const string UNAVAILABLE = "UNAVAILABLE";

        /// <summary> "UNKNOWN" </summary>
        public const string UNKNOWN = "UNKNOWN";

        /// <summary> "Check Connection Msg" </summary>
        public const string CHECK_CONNECTION_MSG =
            "Cannot connect to terminal. \r\n" +
            "- Make sure terminal is Powered up.\r\n" +
            "- Check all cable connections.\r\n" +
            "- Select the menu: 'Tools -> Get Software Version' to check terminal connectivity.\r\n" +
            "- Continue if connectivity is alright.\r\n";

        /// <summary> "Reset Modem and Continue" </summary>
        public const string RESET_MODEM_AND_UPGRADER =
            "Power down and power up the terminal.\r\n" +
            "Select the menu: 'Tools -> Get Software Version' to check terminal connectivity.\r\n" +
            "Close and restart Upgrader.  if error repeats.";

        /// <summary> "Check connection and Reset Modem and Restart Upgrader" </summary>
        public const string CHECK_CONNECTION_AND_RESET =
            "Check all cable connections.\r\n" +
            "Please check and configure the correct terminal's IP address 'Tools -> Configure Modem Interface\r\n" +
            "Power down and power up the terminal.\r\n" +
            "Select the menu: 'Tools -> Get Software Version' to check terminal connectivity.\r\n" +
            "Close and restart Upgrader.  if error repeats.";

        /// <summary> "PIC Upgrade warning" </summary>
        public const string PIC_UPGRADE_WARNING = "WARNING: " +
            "\n- Make sure the terminal has DC-power cord connected. " +
            "\r\n- Make sure the Battery is NOT connected.  " +
            "\r\n- Please Close all active Telnet connections to terminal. " +
            "\r\n\r\nNote: " +
            "\n - The unit may display 'No Software' momentarily during the PIC Upgrade process. " +
            "\r\n - The Terminal DOES NOT automatically restart after PIC Upgrade. " + "\r\n";

        /// <summary> NEW PIC Upgrade Warning </summary>
        public const string NEW_PIC_UPGRADE_WARNING =
            "WARNING: " +
            "\r\n- Make sure the terminal has DC-power cord connected. " +
            "\r\n- Please Close all active Telnet connections to terminal. " +
            "\r\n\r\nNote: The unit may display 'No Software' momentarily during the PIC Upgrade process. " +
            "\r\nThe user needs to manually Power-up the Unit following the PIC Upgrade when prompted. ";

        /// <summary> PIC Upgrade power-up message </summary>
        public const string PIC_UPGRADE_POWER_UP_MSG =
            "- Power-up the terminal manually by pressing the Power-button. " +
            "\r\n- Wait until the the unit is Powered up. " +
            "\r\n- Click 'OK' to continue when the unit is up. " + "\r\n";

        /// <summary> PIC Upgrade failure message </summary>
        public const string PIC_UPGRADE_PRE_BATTERY_CHECK_MSG =
            "PIC Upgrade failed.  " +
            "\r\n\r\nReasons for failure:  " +
            "\r\n     - Battery detected. " +
            "\r\nRemove the Battery and retry the PIC Upgrade. ";

     #region Private members, used only in this Platform

        /// <summary> Name of the Current executable file </summary>
        public string strCurrentExecutable;

        /// <summary> True if a valid download image file is in the "image.txt" </summary>
        public bool blnHasImageFile;

        /// <summary> Local image or done file that is uploaded to the terminal </summary>
        public string strImageFile;

        /// <summary> path to the new software date </summary>
        string strNewSoftwareDate;

        /// <summary> ZING use enum variable </summary>
        public ZINGCommands enmZINGCommand;

        /// <summary> FTP use enum variable </summary>
        public FTPCommands enmFTPCommand;
        
        /// <summary> Binary File IP Address to direct the upgrade </summary>
        public string strIPAddress;

        /// <summary> Set to true if GPS-Test-Data command failed </summary>
        public bool blnGPSBypassModeCmdFailed;

        /// <summary> Earlier iteration of fitting BootROM check </summary>
        public bool firstbootromcheck;

        /// <summary> Terminal Octets </summary>
        public string strTermOct1;

        /// <summary> Terminal Octets </summary>
        public string strTermOct2;

        /// <summary> Terminal 3rd Octet </summary>
        public string strTermSubnet;

        /// <summary> Terminal IP </summary>
        public string strTermIP;

        /// <summary> Set to true when GPSBypassModeResponse received </summary>
        public bool blnGPSBypassModeRspRecvd;

        /// <summary> FTP Timeout occurred if 'true' </summary>
        public bool blnFTPTimeout;

        /// <summary> Connection to Terminal is Up if 'true' </summary>
        public bool blnIsOkToFTP;

        /// <summary> Set upon Update Failure. </summary>
        public bool blnUpdateFailed;

        /// <summary> Is this release going to iMX6 or iMX7 - "true" means Yes. </summary>
        public bool blniMXrelease;

        /// <summary> <c>true</c> if Terminal is in Boot-ROM mode</summary>
        public bool blnBootRomMode;

        /// <summary> <c>true</c> if Terminal is in Factory-Upgrade mode</summary>
        public bool blnFactoryUpgradeMode;

        /// <summary> <c>true</c> if Terminal is in Factory-Programming mode</summary>
        public bool blnOldBootRom;

        /// <summary> Normally <c>false</c>. <c>true</c> during connection down</summary>
        public bool blnConnectionDown;

        /// <summary> deletions are pending </summary>
        public bool blnDeletionsPending;

        /// <summary> "true" if FTP init is complete. </summary>
        public bool blnFtpInitComplete;

        /// <summary> <c>true</c> if Upgrader started after fresh Installation.</summary>
        public bool blnVeryFirstRun;

        /// <summary> <c>true</c> if Retrying version fetch operation.</summary>
        public bool blnRetryVersionFetch;

        /// <summary> <c>true</c> if Retrying version fetch operation post-upgrade.</summary>
        public bool blnIsPostUpgradeVerFetch;

        /// <summary> <c>true</c> if Restore operation is in progress.</summary>
        public bool blnIsRestoreInProgress;

        /// <summary> PIC binary file name. </summary>
        public string[] strPicFile;

        /// <summary> 
        /// PIC binary file name true if PIC s19 file is available in the current directory 
        /// </summary>
        public bool blnPicBinaryAvailable;

        /// <summary> 
        /// PIC Upgrade state 
        /// </summary>
        public EnumPicUpgradeState picUpgradeState;

        /// <summary> 
        /// Software Upgrade Prep State 
        /// </summary>
        public EnumUpgradePrepState upgPrepState;

        /// <summary> 
        /// Software Upgrade State 
        /// </summary>
        public EnumUpgradeState currUpgradeState;

        /// <summary> 
        /// iMX SW Upgrade State 
        /// </summary>
        public EnumiMXUpgradeState iMXUpgradeState;

        /// <summary> 
        /// post Reset Version Pull required 
        /// </summary>
        public bool postResetVerReq;

        /// <summary> 
        /// post Reset Version Pull re-attempt count 
        /// </summary>
        public int postResetRetryCount;

        #region TIMER VARIABLES

        /// <summary>
        /// WLAN Status Poll Timer 
        /// </summary>
        public System.Timers.Timer tmrWlanStatusPoll;

        /// <summary>
        /// WLAN Status Poll count 
        /// </summary>
        public long wlanStatusPollCount;
        
        /// <summary>
        /// Stand alone Version Fetch Timer 
        /// </summary>
        public System.Timers.Timer tmrVersionFetch;

        /// <summary>
        /// Initialization FTP Check Timer 
        /// </summary>
        public System.Timers.Timer tmrInitFtpCheck;

        /// <summary>
        /// Reset Delay Timer 
        /// </summary>
        public System.Timers.Timer tmrResetDelay;

        /// <summary>
        /// Five second delay Timer 
        /// </summary>
        public System.Timers.Timer tmrFiveSecDelay;

        #endregion

        #endregion

        /// <summary>
        /// Handle for the software component
        /// </summary>
        private UpgradableBGANSoftware software;

        /// <summary>
        /// Handle for the PIC
        /// </summary>
        private UpgradableBGANPIC pic;

        // Logging level for verbose logging.
        private EnumLogLevel enmMaxLogLevel;

        /// <summary> Is this the 1st try. </summary>
        private int first_time = 1;

        /// <summary>True if a binary file is upgrading</summary>
        bool blnBinUpgradePending;

        /// <summary>True if the PIC is upgrading</summary>
        bool blnPicUpgradePending;
        
        /// <summary>if flag is set, upon PIC Timeout, retry</summary>
        private bool blnRetryPicUpgrade;

        /// <summary>Toggles between the first attempt and the retry of a Zing response</summary>
        bool blnRetryResponse;
        
        /// <summary> Haltstack additional response wait retries </summary>
        public int intHaltZingResponseRetries;

        /// <summary> Default Octet 1 </summary>
        public string DEFAULT_OCTET_1 = "192";

        /// <summary> Default Octet 2 </summary>
        public string DEFAULT_OCTET_2 = "168";

        /// <summary> Default Octet 3 </summary>
        public string DEFAULT_OCTET_3 = "128";

        /// <summary> Default Octet 4 </summary>
        public string DEFAULT_OCTET_4 = "100";

        // Image pointer filename
        /// <summary> image.txt. </summary>
        public string imagePointerFileName;

        // Binary Update directory
        /// <summary> bin. </summary>
        public string imageDirectoryName;

        /// <summary> Binary File Prefix. </summary>
        public string binFilePrefix;

        /// <summary> .bin </summary>
        public string binFilePattern;

        /// <summary> .hif </summary>
        public string hifFilePattern;

        /// <summary>Level of Backward BOOT-ROM Compatibility</summary>
        public int intBinBootCompatLevel;

        // <summary>Level of Backward BOOT-ROM Compatibility</summary>
        public int intUtBootRomLevel;
        
        /// <summary> 
        /// Indicator is Manual Version Fetch is being performed 
        /// </summary>
        public bool blnIsManualVersionFetch;

#region location of UI
        /// <summary> Zing Sender Handler </summary>
        public ZingSender sckzing;
        
        /// <summary> Ftp Sender Handler </summary>
        public FtpSender ftp;

        /// <summary> Telnet Sender Handler </summary>
        public TelnetSender telnet;



        /// <summary> Connection Test Handler </summary>
        public ConnectionTest sckTest;

        /// <summary>Zing Response Wait Timer</summary>
        public System.Timers.Timer tmrResponseWait;
#endregion

        /// <summary>
        /// Constructor initializes both sub-systems
        /// Index 0: Software
        /// Index 1: PIC
        /// </summary>
        public BGANPlatform()
        {
            // Constructor
            string configTitle = BGANPlatform.TERMINAL_TITLE;           // Name of the terminal upgrader
            string platformName = BGANPlatform.TERMINAL_PLATFORM_NAME;  // Name of the terminal upgrader
            // The UPGRADER_TERMINAL_IP environment variable overrides the built-in default address
            // when it is defined. The ?? operator falls back to TERMINAL_DEFAULT_IP only when
            // GetEnvironmentVariable returns null, which happens when the variable does not exist.
            string defaultIP = Environment.GetEnvironmentVariable("UPGRADER_TERMINAL_IP") ?? BGANPlatform.TERMINAL_DEFAULT_IP; // Default IP address of the terminal
            // strHomeDirectory comes from the base class. Trailing backslashes are trimmed before
            // one separator is added, so a home of 'C:\app\' or 'C:\app' both give
            // 'C:\app\ip_plus_logo.jpg' on Windows.
            string imagePath = this.strHomeDirectory.TrimEnd('\\') + Path.DirectorySeparatorChar + BGANPlatform.TERMINAL_LOGO_NAME;  // Path to the logo

            // Add 2 components into the  list
            List<string> upgradableComponents = new List<string>();
            // The insertion order fixes the component index: Software is 0 and PIC is 1. The UI
            // follows the same split, with BOX1 for the software versions and BOX2 for the PIC
            // versions. The list count (2) also sizes StateUI below.
            upgradableComponents.Add(BGANPlatform.SOFTWARE);
            upgradableComponents.Add(BGANPlatform.PIC);

            // Create the configuration object for easy manipulation from main app
            this.configuration = new UIConfiguration(configTitle, platformName, defaultIP, imagePath, upgradableComponents);

            // Assign platform name and IP address based on configuration
            this.platformName = configuration.platformName;
            // The address is read back from the configuration rather than taken from defaultIP
            // directly. The senders created in InitializeSockets therefore connect to whatever
            // UIConfiguration holds.
            this.strIPAddress = configuration.defaultIP;

            // Initialize the GUI State
            this.currStateUI = new StateUI(upgradableComponents.Count);
            // StateUI gets one slot per upgradable component and starts showing the same address
            // the senders will use.
            this.currStateUI.SetIPAddress(this.strIPAddress);

            // The order of these calls matters. InitializeValues needs currStateUI and
            // strIPAddress from above. InitializeSockets uses the trimmed address. InitializeFiles
            // uses the bin and hif patterns set in InitializeValues and calls
            // software.SetNewVersion, so InitializeComponents must come first. InitializeUI calls
            // pic.SetNewVersion through UI_CheckLocalPICFirmware.
            this.InitializeValues();
            this.InitializeSockets();
            this.InitializeComponents();
            this.InitializeFiles();
            this.InitializeTimers();
            this.InitializeUI();
            if (this.blnUpdateFailed)
            {
                this.LogMessage(EnumLogLevel.INFO, "Previous Update failure.");
            }
            //set mouse back to normal button
            this.SetMouseCursor(CursorType.CT_NORMAL);
            // UpgradingNone clears any box-upgrading highlight. EnableUserControls then restores
            // the normal cursor, re-enables buttons through EnableButtons and lights the connected
            // LED, all before any version has been fetched.
            currStateUI.UpgradingNone(); // to ward off a minor bug in UI .
            this.EnableUserControls();

            // Put the software version to WEXE on startup
            this.currStateUI.SetStatus("Retrieving terminal software version. ");
            // "0_0_0_0" is the value used throughout this class for "version not known".
            // UpgradePrep checks for it to decide whether a new version request must be sent
            // before an upgrade.
            this.software.SetCurrVersion("0_0_0_0");
            this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
            // GetCurrentSoftwareVersion only starts the ZING connection. The version arrives later
            // in HandleZingDataArrival, so the "successfully retrieved" status on the next line is
            // shown before the reply exists, and the handler overwrites it anyway.
            this.GetCurrentSoftwareVersion();
            this.currStateUI.SetStatus("Software version successfully retrieved. ");
        }

        /// <summary>
        /// Puts every per-session flag, counter and name back to its starting value.
        /// blnRetryPicUpgrade starts true so the first PIC FTP timeout gets one automatic retry.
        /// firstbootromcheck starts true so only the first BOOTROM version reply opens the binary
        /// selection dialog.
        /// </summary>
        private void InitializeValues()
        {
            this.blnRetryResponse = false;
            this.blnBinUpgradePending = false;
            this.blnPicUpgradePending = false;
            this.firstbootromcheck = true;
            this.blniMXrelease = false;
            this.blnRetryPicUpgrade = true;

            // Both components start as selectable. EnableButtons, UI_CheckLocalPICFirmware,
            // UI_DisablePICFunctionality and SetVersion later narrow these flags, based on local
            // files and on the boot level the terminal reports.
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = true;
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.SOFTWARE] = true;
            // This level is handed to Logging.InitializeLogging in InitializeFiles as the maximum
            // level that gets written.
            this.enmMaxLogLevel = EnumLogLevel.DETAIL;
            this.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
            this.blnGPSBypassModeCmdFailed = false;
            this.blnFTPTimeout = false;
            this.blnHasImageFile = false;
            this.blnBootRomMode = false;
            this.blnOldBootRom = false;
            this.blnConnectionDown = false;
            this.blnFtpInitComplete = false;
            this.blnVeryFirstRun = false;
            this.blnIsPostUpgradeVerFetch = false;
            this.blnIsRestoreInProgress = false;
            this.intHaltZingResponseRetries = 0;
            this.postResetVerReq = false;
            this.postResetRetryCount = 0;
            this.wlanStatusPollCount = 0;
            this.blnIsManualVersionFetch = false;

            this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);

            // Initialize Image pointer filename
            this.imagePointerFileName = "image.txt";
            // Both names are assigned the same values again on every version reply in
            // HandleZingDataArrival, so a change made only here does not last past the first
            // reply.
            this.imageDirectoryName = "bin";

            this.strCurrentExecutable = string.Empty;
            // A binary level of -1 is below the terminal level of 0. EnableButtons computes
            // Software as -1 >= 0, which is false, so Software stays unselectable until SetVersion
            // reads a real level from the matching image file.
            this.intBinBootCompatLevel = -1;
            this.intUtBootRomLevel = 0;

            // Initialize IP Variables
            this.strIPAddress = this.strIPAddress.Trim();
            // strTermSubnet and strTermIP hold the third and fourth octets of the terminal
            // address. HandleVersionReqTimeout compares them with DEFAULT_OCTET_3 and
            // DEFAULT_OCTET_4 to add a note when a post-upgrade fetch fails on a non-default
            // address.
            this.strTermSubnet = this.DEFAULT_OCTET_3;
            this.strTermIP = this.DEFAULT_OCTET_4;

            // Handle binary and .hif file upgrades.
            this.binFilePrefix = BGANPlatform.BINARY_PREFIX;
            this.binFilePattern = BGANPlatform.BINARY_PATTERN;
            this.hifFilePattern = BGANPlatform.HIF_PATTERN;
        }

        /// <summary>
        /// Both components are built with this platform instance. Later calls such as
        /// software.UpgradePrep, software.Upgrade, pic.UpgradePrep and pic.Upgrade run their own
        /// sequences from here.
        /// </summary>
        private void InitializeComponents()
        {
            this.software = new UpgradableBGANSoftware(this);
            this.pic = new UpgradableBGANPIC(this);
        }

        /// <summary>
        /// Counts the bganx_*.bin and bganx_*.hif files in the home directory to fill the
        /// new-version field of BOX1. Exactly one file gives its own version, none warns and exits,
        /// and several show "PENDING" until SetVersion or HandleBinSelection chooses one. The
        /// method also starts logging and creates the backup folder on the very first run.
        /// </summary>
        private void InitializeFiles()
        {
            int totalFiles = 0;

            // An empty home directory means the program is not installed. The else branch warns
            // and calls Utility.ExitApplication.
            if (!this.strHomeDirectory.Equals(string.Empty))
            {
                string[] files = Directory.GetFiles(this.strHomeDirectory, this.binFilePattern);
                string[] hiffiles = Directory.GetFiles(this.strHomeDirectory, this.hifFilePattern);
                // The merged array holds the .bin names first, then the .hif names, each group in
                // the order Directory.GetFiles returned it.
                totalFiles = files.Length + hiffiles.Length;
                string[] bothFiles = new string[totalFiles];
                files.CopyTo(bothFiles, 0);
                hiffiles.CopyTo(bothFiles, files.Length);

                string strTargetVersion = "all_2206";

                // STR_BACKUP_FOLDER_NAME is appended with no separator. Unlike the logo path,
                // which trims and re-adds one, this relies on strHomeDirectory already ending with
                // a separator.
                this.strBackupDirectory = this.strHomeDirectory + BGANPlatform.STR_BACKUP_FOLDER_NAME;

                // Log files are placed under the home directory, named after platformName and
                // capped at the DETAIL level set in InitializeValues.
                Logging.InitializeLogging(this.strHomeDirectory, this.platformName, this.enmMaxLogLevel);

                // Search for the file first
                if (totalFiles == 1)
                {
                    string newVersionFile = bothFiles[0];

                    DateTime lastModified = System.IO.File.GetLastWriteTime(newVersionFile);
                    // The write date of the image is kept as text in yyyy-MM-dd form and shown
                    // next to the version in the About dialog.
                    this.strNewSoftwareDate = lastModified.ToString("yyyy-MM-dd");

                    int start = newVersionFile.IndexOf(BGANPlatform.BINARY_PREFIX);
                    start = start + BGANPlatform.BINARY_PREFIX.Length;

                    int end;
                    if (newVersionFile.EndsWith(".hif"))
                    {
                        end = newVersionFile.IndexOf(".hif");

                    }
                    else
                    {
                        end = newVersionFile.IndexOf(".bin");
                    }

                    // The component keeps the underscore form, which SetVersion later compares
                    // with the terminal's version. Only the displayed text swaps underscores for
                    // dots.
                    string strResult = newVersionFile.Substring(start, end - start);
                    this.software.SetNewVersion(strResult);
                    strTargetVersion = Utility.SearchAndReplace(strResult, "_", ".");
                }
                else if (totalFiles < 1)
                {
                    // Reached when neither pattern matches. The message is shown and then
                    // Utility.ExitApplication is called.
                    MessageBox.Show("Unable to find the binary file " + this.strHomeDirectory + "bganx_*." + Environment.NewLine +
                        "Please make sure there is only one binary file in the directory.",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                    Utility.ExitApplication();
                }
                else
                {
                    // With two or more images the target cannot be chosen yet. SetVersion picks
                    // one by release series once the terminal reports its version, or
                    // HandleBinSelection asks the user.
                    strTargetVersion = "PENDING";
                }

                // BOX1 now shows one of three things: the single image's dotted version, "PENDING"
                // for several images, or the initial "all_2206" text when the no-file branch
                // returns.
                this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.NEW_VERSION, strTargetVersion);

                // A missing backup folder marks the very first run. The folder is created empty,
                // so Restore starts disabled, and blnVeryFirstRun later triggers the one-time FTP
                // round-trip test after the first version reply.
                if (!Directory.Exists(this.strBackupDirectory))
                {
                    this.LogMessage(EnumLogLevel.INFO, "Very First Run. Created Backup folder.");
                    this.blnVeryFirstRun = true;
                    Directory.CreateDirectory(this.strBackupDirectory);
                    this.currStateUI.disableRestoreButton();
                }
                else
                {
                    // On later runs Restore is offered only if the backup folder already holds an
                    // image.
                    this.determineRestoreAvailability();
                }
            }
            else
            {
                MessageBox.Show("Unable to find upgrade program home directory " + this.strHomeDirectory +
                    "." + Environment.NewLine + "Please install the upgrade program on this Computer.",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                Utility.ExitApplication();
            }
        }

        /// <summary>
        /// All four senders start with the same address, and UpdateIP later pushes any new address
        /// to every one of them. FTP logs in with the USERNAME and PASSWORD constants. Each sender
        /// is given this platform instance.
        /// </summary>
        private void InitializeSockets()
        {
            sckzing = new ZingSender(this.strIPAddress, this);

            // The FTP sender is the only one that carries credentials. ZING, Telnet and the
            // connection test are created with just the host and this platform.
            ftp = new FtpSender(this.strIPAddress, BGANPlatform.USERNAME, BGANPlatform.PASSWORD, this);

            telnet = new TelnetSender(this.strIPAddress, this);

            sckTest = new ConnectionTest(this.strIPAddress, this);
        }

        /// <summary>
        /// UI_CheckFactoryMode runs before UI_CheckLocalPICFirmware because the latter clears
        /// blnFactoryUpgradeMode again when no pic_*.s19 file exists.
        /// UI_DisablePICFunctionality(true) runs last, so the PIC boxes stay greyed even when a PIC
        /// file is found. They return once a version reply carries PIC information and
        /// UI_EnablePICFunctionality runs.
        /// </summary>
        private void InitializeUI()
        {
            this.blnRetryVersionFetch = false;
            // factory.txt in the home directory switches the title to FACTORY MODE and relaxes the
            // release-series check in SetVersion.
            this.UI_CheckFactoryMode();
            this.UI_InitTermPicFields();
            // Sets blnPicBinaryAvailable and the PIC new-version text, which EnableButtons and
            // UI_EnablePICFunctionality later use to decide whether PIC can be selected.
            this.UI_CheckLocalPICFirmware();

            // Disable  any PIC functionality
            this.UI_DisablePICFunctionality(true);
        }

        /// <summary>
        /// Every timer here is a one-shot System.Timers.Timer with AutoReset off, so each Start
        /// gives a single Elapsed call, raised on a thread-pool thread rather than the UI thread.
        /// </summary>
        private void InitializeTimers()
        {
            // on some resets this timer fires when we don't want it to, hence keeping 7000 ms intervals
            this.tmrVersionFetch = new System.Timers.Timer();
            // The retry window for version fetches. While it runs, HandleVersionReqTimeout keeps
            // retrying. When it elapses, HandleTimerVersionFetch_Tick clears blnRetryVersionFetch,
            // and the next failure is reported to the user instead of being retried.
            this.tmrVersionFetch.Interval = 7000;
            this.tmrVersionFetch.AutoReset = false;
            this.tmrVersionFetch.Elapsed += new System.Timers.ElapsedEventHandler(this.HandleTimerVersionFetch_Tick);

            // After Services Startup, wait for 1.2 seconds before allowing settings acquisition through FTP
            this.tmrInitFtpCheck = new System.Timers.Timer();
            // Started at most once per session, from the first version reply on a very first run.
            // Its tick runs AppInitFtpTrigger.
            this.tmrInitFtpCheck.Interval = 1200;
            this.tmrInitFtpCheck.AutoReset = false;
            this.tmrInitFtpCheck.Elapsed += new System.Timers.ElapsedEventHandler(this.HandleTimerInitFtpCheck_Tick);

            // BootROM mode reset Timers
            this.tmrResetDelay = new System.Timers.Timer();
            // Started by HandleZingConnected right after RESET_CMD is sent. After 26 s,
            // HandleTimerResetDelay_Tick begins the post-reset version fetch.
            this.tmrResetDelay.Interval = 26000;
            this.tmrResetDelay.AutoReset = false;
            this.tmrResetDelay.Elapsed += new System.Timers.ElapsedEventHandler(this.HandleTimerResetDelay_Tick);

            this.tmrResponseWait = new System.Timers.Timer();
            // Waits 20 s for a ZING reply and then runs HandleZingResponseTimeout. Any ZING reply
            // stops it in HandleZingDataArrival. A stack-halt wait restarts it up to twice.
            this.tmrResponseWait.Interval = 20000;
            this.tmrResponseWait.AutoReset = false;
            this.tmrResponseWait.Elapsed += new System.Timers.ElapsedEventHandler(this.HandleZingResponse_Tick);
        }

        #region Method(s)
        /// <summary>
        /// Log description to the logging file.
        /// </summary>
        /// <param name="enmLevel">The logging level.</param>
        /// <param name="Msg">The description message.</param>
        public void LogMessage(EnumLogLevel enmLevel, string Msg)
        {
            Logging.LogMessage(enmLevel, Msg);
        }

        /// <summary>
        /// Checks the connection to the terminal before an upgrade.
        /// </summary>
        /// <returns>true if it is ok to FTP, else false</returns>
        public bool UpgradePrep()
        {
            // The result is the current blnIsOkToFTP, which SetOkToFTP keeps in step with the
            // connection LED.
            LogMessage(EnumLogLevel.DETAIL, "[Call]: UpgradePrep()");

            // Trigger the host's current version
            string currVersion = this.software.GetCurrVersion();
            // When the version is still "0_0_0_0", a new version request is started and the
            // calling thread sleeps one second. The reply is processed separately in
            // HandleZingDataArrival, so blnIsOkToFTP below may or may not reflect this request
            // yet.
            if (currVersion.Equals("0_0_0_0"))
            {
                this.SetMouseCursor(CursorType.CT_BUSY);

                //get current software version
                this.ZingReq_GetCurrentSoftwareVersion();
                System.Threading.Thread.Sleep(1000);

                this.SetMouseCursor(CursorType.CT_NORMAL);
            }

            // blnIsOkToFTP is set true by EnableUserControls, successful version replies and a
            // successful connection test. It is set false by a failed connection test.
            if (this.blnIsOkToFTP == true)
            {
                return true;
            }
            else
            {
                this.LogMessage(EnumLogLevel.INFO, "Cannot Upgrade yet, no connection");
                return false;
            }
        }

        /// <summary>
        /// Update the target IP to <paramref name="newIPAddress"/>
        /// </summary>
        /// <param name="newIPAddress">The new target IP</param>
        public void UpdateIP(string newIPAddress)
        {
            // Every sender and the UI get the new host before the version fetch, so the fetch and
            // all later FTP, Telnet and test traffic use it. blnRetryVersionFetch lets
            // HandleVersionReqTimeout retry failed connects. blnIsManualVersionFetch makes the
            // version reply enable FTP and return early.
            LogMessage(EnumLogLevel.DETAIL, "[Call]: UpdateIP(). Param = " + newIPAddress);
            this.strIPAddress = newIPAddress;
            this.ftp.UpdateHost(newIPAddress);
            this.telnet.UpdateHost(newIPAddress);
            this.sckzing.UpdateHost(newIPAddress);
            this.sckTest.UpdateHost(newIPAddress);
            this.currStateUI.SetIPAddress(newIPAddress);
            // Both flags must be set before GetCurrentSoftwareVersion, because a fast connect
            // timeout or reply would otherwise read the old values.
            this.blnRetryVersionFetch = true;
            this.blnIsManualVersionFetch = true;
            this.GetCurrentSoftwareVersion();
        }

#region Communication Handlers
        /// <summary>
        /// Base method for Handling errors in communication 
        /// </summary>
        /// <param name="communication">type of communication which had the issue</param>
        /// <param name="arg">Object containing the error</param>
        /// <returns>void - no-return</returns>
        public override void HandleCommunicationError(CommunicationObject arg, CommunicationType communication)
        {
            // A ZING error is handled exactly like a ZING connect timeout. An FTP error goes to
            // HandleFTPConnectionError, which branches on the reply code in its text. A test-link
            // error only resets the UI.
            LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleCommunicationError() for " + communication);

            switch (communication)
            {
                case CommunicationType.ZING:
                    HandleZingConnectionTimeout();
                    break;
                case CommunicationType.TELNET:
                    HandleTelnetTimeout();
                    break;
                case CommunicationType.FTP:
                    HandleFTPConnectionError(arg);
                    break;
                case CommunicationType.TEST:
                    HandleTestConnectionFail();
                    break;
            }
        }

        /// <summary>
        /// Shows a timeout, keeps Reset usable and clears the upgrading highlight. It does not
        /// change blnIsOkToFTP or the LED.
        /// </summary>
        private void HandleTestConnectionFail()
        {
            this.currStateUI.SetStatus("Connection timeout. ");
            this.currStateUI.EnableReset();
            this.currStateUI.UpgradingNone();
        }

        /// <summary>
        /// Data arrival handler for Zing communication
        /// </summary>
        /// <param name="dataArrived">The data which arrived</param>
        /// <returns>void - no return </returns>
        public void HandleZingDataArrival(CommunicationObject dataArrived)
        {
            // Any ZING reply, whatever its type, stops the 20 s wait, so HandleZingResponseTimeout
            // fires only when nothing at all came back.
            tmrResponseWait.Stop();     // Disconnect had stopped the Timer and it needs to be stopped
            List<byte> data = dataArrived.data;
            LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleZingDataArrival().");
            // The first four bytes of each reply hold the response identifier, decoded from offset
            // 0 by Utility.Convert4BytesToLong. Later fields use the same 4-byte decoding: the
            // error code at offset 8 and the PIC version numbers from offset 12.
            long responseId = Utility.Convert4BytesToLong(data, 0);
            LogMessage(EnumLogLevel.INFO, "ZING Response:\t\t\t" + Utility.ZingInfo((ZINGResponses)responseId));
            switch ((ZINGResponses)responseId)
            {
                case ZINGResponses.VERSION_RESPONSE:
                {
                    // A version reply ends any retry loop. The retry window timer is stopped, and
                    // the retry, post-upgrade and restore flags are cleared, so a later failure
                    // starts from a clean state.
                    tmrVersionFetch.Stop();
                    blnRetryVersionFetch = false;
                    this.blnIsPostUpgradeVerFetch = false;
                    this.blnIsRestoreInProgress = false;
                    // The progress UI is reset to idle only when no upgrade is running. During an
                    // upgrade, currUpgradeState is left for Handle_UpgradeState to act on.
                    if (this.currUpgradeState == EnumUpgradeState.UPG_STATE_IDLE)
                    {
                        this.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
                    }

                    {
                        // Utility.ConvertBytesToString is given data.Count - 8 and 8, and its
                        // result is treated as the terminal's release text. Every later check in
                        // this case searches that text: EET, BOOTROM, AppSW, BROMCompatLevel and
                        // PIC.
                        string zingString = Utility.ConvertBytesToString(data, data.Count - 8, 8);
                        software.SetCurrVersion(zingString);

                        this.LogMessage(EnumLogLevel.DETAIL, "ZING data from VERSION command: " + Environment.NewLine + zingString);
                        // Detect the use of a wrong terminal
                        if (zingString.Contains("EET"))
                        {
                            // Text containing "EET" marks an incompatible terminal. The box shows
                            // an error, buttons are disabled and the handler returns before any
                            // version, FTP flag or PIC request is set.
                            MessageBox.Show("Wrong Terminal type!" + Environment.NewLine +
                                            "You are trying to use Upgrader on an incompatible terminal.",
                                                this.platformName,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);

                            this.currStateUI.SetBoxContent(BoxNumber.BOX1,
                                            BoxsContent.CURRENT_VERSION, "Wrong Terminal type!");
                            this.currStateUI.SetStatus("Please Connect Correct BGAN terminal and try again.");
                            this.SetMouseCursor(CursorType.CT_NORMAL);
                            this.DisableButtons();
                            return;
                        }

                        // The image pointer name and bin folder name are reset on each version
                        // reply, before any FTP step of an upgrade uses them.
                        this.imagePointerFileName = "image.txt";
                        this.imageDirectoryName = "bin";

                        string currentVersion = string.Empty;

                        // "BOOTROM" in the text means the terminal is running its boot code. The
                        // terminal boot level is forced to 0, so EnableButtons allows any image
                        // whose level is 0 or more, and the displayed version is the literal
                        // "BOOTROM MODE".
                        if (zingString.Contains("BOOTROM"))
                        {
                            this.blnBootRomMode = true;
                            this.intUtBootRomLevel = 0;
                            currentVersion = "BOOTROM MODE";
                        }
                        else
                        {
                            this.blnBootRomMode = false;
                            // GetVersionString can itself set blnBootRomMode, when the text has
                            // BROMCompatLevel but no AppSW. That is why the branch below tests the
                            // flag instead of reusing the result of the check above.
                            currentVersion = this.GetVersionString(zingString);
                        }


                        // In BOOTROM mode the version stays the literal text and is not converted
                        // to underscores. SetVersion then matches any image, because
                        // blnBootRomMode bypasses the series check.
                        if (this.blnBootRomMode)
                        {
                            this.software.SetCurrVersion(currentVersion);
                            this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, currentVersion);

                            // Only the first BOOTROM reply of a session opens the selection
                            // dialog. It gets its own thread with a single-threaded apartment,
                            // which Windows Forms dialogs require, and firstbootromcheck is
                            // cleared further down.
                            if (this.firstbootromcheck)
                            {
                                System.Threading.Thread binSelectionThread = new System.Threading.Thread(this.HandleBinSelection);
                                binSelectionThread.SetApartmentState(System.Threading.ApartmentState.STA);
                                binSelectionThread.Start();
                            }

                            // A PIC upgrade that requested a reboot as preparation carries on here
                            // once the terminal answers from its boot code.
                            if ( this.picUpgradeState == EnumPicUpgradeState.PIC_UPG_STATE_PREP_REBOOT )
                            {
                                this.LogMessage(EnumLogLevel.INFO, "Upgrade PIC in BOOTROM mode.");
                                this.pic.InitPICUpgradeBootRom();
                            }

                            // All PIC functionality disabled
                            this.UI_DisablePICFunctionality(true);

                            // SetVersion chooses the local image that fits the reported version,
                            // reads its boot level and may exit the program or open the selection
                            // dialog.
                            this.SetVersion();
                        }
                        else
                        {
                            // Outside BOOTROM mode the PIC version is cut from the same text. An
                            // empty result leaves BOX2 as UNKNOWN, and BOX2 is filled later by the
                            // PIC release-info reply.
                            string targetPicVersion = this.GetPicVersionString(zingString);

                            // Update the Target PIC Version Information
                            if (targetPicVersion == string.Empty)
                            {
                                this.currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
                                this.currStateUI.SetStatus("Fetching PIC Release Info...");
                            }
                            else
                            {
                                this.currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION, targetPicVersion);
                                this.currStateUI.SetStatus("Received Release Information. ");
                                this.UI_EnablePICFunctionality();
                            }

                            this.software.SetCurrVersion(currentVersion);
                            this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, currentVersion);
                            currentVersion = Utility.SearchAndReplace(currentVersion, ".", "_");
                            this.software.SetCurrVersion(currentVersion);

                            this.SetVersion();
                        }

                        // Cleared after any successful reply, BOOTROM or not, so a BOOTROM reply
                        // that comes after a normal one does not open the selection dialog.
                        this.firstbootromcheck = false;
                        this.currStateUI.SetStatus("Software version successfully retrieved. ");
                        // Each ZING command uses its own connection. The socket is closed once the
                        // reply is handled, and the next request reconnects.
                        this.sckzing.Disconnect();
                        this.LogMessage(EnumLogLevel.INFO, "Release Info: " + currentVersion);

                        // The FTP round-trip test runs once per session, and only on a first
                        // install. It starts 1.2 s later from tmrInitFtpCheck. Otherwise Restore
                        // availability is refreshed from the backup folder.
                        if (blnVeryFirstRun && !this.blnFtpInitComplete)
                        {   // Performing Initialization FTP Checks.
                            LogMessage(EnumLogLevel.DETAIL, "Performing Initialization FTP Checks.");
                            this.blnFtpInitComplete = true;
                            tmrInitFtpCheck.Start();
                            LogMessage(EnumLogLevel.DETAIL, "tmrInitFtpCheck.Enabled = True");
                        }
                        else
                        {
                            this.LogMessage(EnumLogLevel.INFO, "Calling determinRestoreAvailability:: strBackupDirectory = " + this.strBackupDirectory);
                            this.determineRestoreAvailability();
                        }

                        // The UI is unlocked before the PIC release-info request goes out.
                        this.currStateUI.UpgradingNone();
                        this.EnableUserControls();
                        // The PIC_REL_INFO_CNF reply fills BOX2 and calls Handle_UpgradeState,
                        // which is how a finished binary upgrade moves on to a pending PIC
                        // upgrade.
                        this.pic.ZingReq_GetPicReleaseInfo();

                        // A fetch started from the menu or by UpdateIP returns here after marking
                        // the link usable. The BOOTROM log below is therefore only reached by
                        // automatic fetches.
                        if ( blnIsManualVersionFetch == true )
                        {
                            this.LogMessage(EnumLogLevel.INFO, "Manual version Fetch, PIC version query.");
                            blnIsManualVersionFetch = false;
                            this.SetMouseCursor(CursorType.CT_NORMAL);
                            this.SetOkToFTP(true);
                            return;
                        }

                        if (this.blnBootRomMode)
                        {
                            this.LogMessage(EnumLogLevel.INFO, "Skipping WLAN version check due to BOOTROM mode");
                            this.EnableUserControls();
                        }
                    }
                }
                    break;
                case ZINGResponses.GPS_BYPASS_MODE_RESPONSE:
                {
                    // Recorded so that a later GPS_TEST_DATA_RESPONSE is acted on only after a
                    // bypass reply has arrived.
                    blnGPSBypassModeRspRecvd = true;
                    // The 4-byte error code sits at offset 8. Any non-zero value marks the bypass
                    // as failed, and no test-data command is sent.
                    long zingError = Utility.Convert4BytesToLong(data, 8);
                    if (zingError != 0)
                    {
                        this.blnGPSBypassModeCmdFailed = true;
                        this.currStateUI.SetStatus("GPS bypass request failure.");
                    }
                    else
                    {
                        //Tell the Terminal that is a test from the PC
                        byte[] send = new byte[12];
                        // The 12-byte request is sent exactly as built, over the connection that
                        // is still open, so its GPS_TEST_DATA_RESPONSE can come back on the same
                        // socket.
                        send[0] = 0;
                        send[1] = 0;
                        send[2] = 3;
                        send[3] = 0x26; // "&"
                        send[4] = 0x40; // "@"
                        send[5] = 0x40; // "@"
                        send[6] = 0x48; // "H"
                        send[7] = 0x62; // "b"
                        send[8] = 0x00;
                        send[9] = (byte)'*';
                        send[10] = 13; // "\r"
                        send[11] = 10; // "\n"

                        // The ZING link is not closed here, unlike most other cases. It is closed
                        // when the test-data reply arrives.
                        this.sckzing.Send(send, send.Length);
                        this.LogMessage(EnumLogLevel.INFO, "Zing Request: GPS_TEST_DATA_CMD");
                    }
                }
                    break;
                case ZINGResponses.GPS_TEST_DATA_RESPONSE:
                {
                    // A test-data reply closes the link and restores the cursor only if a bypass
                    // reply came first. Otherwise it is ignored.
                    if (this.blnGPSBypassModeRspRecvd)
                    {
                        this.sckzing.Disconnect();
                        // completed, set mouse to normal
                        this.SetMouseCursor(CursorType.CT_NORMAL);
                    }
                }
                    break;
                case ZINGResponses.CHKDSK_RESPONSE:
                {
                    // A finished disk check releases the cursor and closes the ZING link before
                    // the upgrade sequence continues.
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    this.currStateUI.SetStatus("Terminal Disk ready. ");
                    sckzing.Disconnect();
                    // ChkDsk Operation Successful. Now Continue Backup/Upgrade.
                    if (this.blnIsRestoreInProgress == false)
                    {
                        this.upgPrepState = EnumUpgradePrepState.UPG_PREP_FS_READY;
                        LogMessage(EnumLogLevel.DETAIL, "upgPrepState = " + Utility.Util_SwUpgPrepStateString(this.upgPrepState));
                        // Outside a restore, the prep state moves to FS_READY and software.Upgrade
                        // is called again to take the next step. During a restore the reply is
                        // only acknowledged.
                        this.software.Upgrade();
                    }
                }
                    break;
                case ZINGResponses.HALT_GPRS_STACK_RESPONSE:
                {
                    // The stack-halt reply always updates the status, closes the link and resets
                    // the cursor, whatever the prep state.
                    this.currStateUI.SetStatus("Terminal Protocol Stack ready. ");
                    sckzing.Disconnect();
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    // Halt GRPS-Stack Operation Successful. Now Continue Backup/Upgrade.
                    if (
                        ( this.blnIsRestoreInProgress == false ) &&
                        ( this.upgPrepState == EnumUpgradePrepState.UPG_PREP_FS_READY )
                        )
                    {
                        // The prep state advances only from FS_READY to STACK_READY. A halt reply
                        // in any other prep state, or during a restore, does not restart
                        // software.Upgrade.
                        this.upgPrepState = EnumUpgradePrepState.UPG_PREP_STACK_READY;
                        LogMessage(EnumLogLevel.DETAIL, "upgPrepState = " + Utility.Util_SwUpgPrepStateString(this.upgPrepState));
                        this.software.Upgrade();
                    }
                }
                    break;
                case ZINGResponses.PIC_REL_INFO_CNF:
                {
                    // The PIC release-info reply is the last step of every non-EET version fetch,
                    // because it is requested right after the version reply is handled.
                    this.LogMessage(EnumLogLevel.DETAIL, "PIC Info response has arrived");
                    sckzing.Disconnect();

                    this.SetMouseCursor(CursorType.CT_NORMAL);

                    long zingError = Utility.Convert4BytesToLong(data, 8);
                    if (zingError == 0)
                    {
                        // The two primary numbers come first and the two secondary numbers follow,
                        // in that order, in the dotted version text.
                        long primaryMajor = Utility.Convert4BytesToLong(data, 12);
                        long primaryMinor = Utility.Convert4BytesToLong(data, 16);
                        long secondaryMajor = Utility.Convert4BytesToLong(data, 20);
                        long secondaryMinor = Utility.Convert4BytesToLong(data, 24);

                        // Set current PIC version
                        string version = primaryMajor.ToString() + "." + primaryMinor.ToString() + "."
                                         + secondaryMajor.ToString() + "." + secondaryMinor.ToString();

                        this.currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION, version);

                        this.currStateUI.SetStatus("Received Release Information. ");
                        this.UI_EnablePICFunctionality();
                    }
                    else
                    {
                        //PIC information is not available
                        this.currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
                    }
                    // Runs whether or not PIC information was available. After a binary upgrade
                    // and its version fetch, this is the point that decides whether a pending PIC
                    // upgrade follows.
                    this.Handle_UpgradeState();
                }
                    break;
                case ZINGResponses.RESET_RESPONSE:
                {
                    // A reset reply needs no action here. The post-reset flow is driven by
                    // tmrResetDelay, which HandleZingConnected starts.
                    break;
                }
                default:
                {
                    // Any other identifier closes the link, restores the cursor, warns about the
                    // command last sent and unlocks the UI.
                    this.LogMessage(EnumLogLevel.DETAIL, "UNKNOWN ZING OP ID: " + responseId);
                    this.sckzing.Disconnect();
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    MessageBox.Show("Received unknown ZING response to command: "
                                    + Utility.ZingInfo(this.enmZINGCommand) + Environment.NewLine +
                                    "(See log file for details.) Upgrader functions may not work as intendedProceed " + 
                                    "with caution. ",
                                    this.platformName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    this.EnableUserControls();
                }
                    break;
            }
        }

        /// <summary>
        /// Common data arrival handler for all the communication sockets
        /// </summary>
        /// <param name="data">Object containing the data</param>
        /// <param name="communication">type of socket from which event was fired</param>
        public override void HandleDataArrival(CommunicationObject data, CommunicationType communication)
        {
            // Routes arriving data by link type. FTP and test-link data are ignored here, because
            // FTP completions arrive through HandleDataSent instead.
            LogMessage(EnumLogLevel.DETAIL, String.Format("[Call]: HandleDataArrival() for {0}", communication));

            switch (communication)
            {
                case CommunicationType.ZING:
                    HandleZingDataArrival(data);
                    break;
                case CommunicationType.TELNET:
                    HandleTelnetDataArrival(data);
                    break;
                // FTP results are not handled on data arrival. HandleDataSent passes them to
                // HandleFtpResponseCompleted.
                case CommunicationType.FTP:
                    {
                        break;
                    }
                case CommunicationType.TEST:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Base method for handling Communication Timeout
        /// </summary>
        /// <param name="communication">Type of communication which timed out</param>
        /// <returns>void - no-return</returns>
        public override void HandleConnectionTimeout(CommunicationType communication)
        {
            // Routes connect timeouts by link type. ZING and Telnet share their handlers with
            // HandleCommunicationError, while FTP and the test link have timeout-specific
            // handlers.
            LogMessage(EnumLogLevel.DETAIL, String.Format("[Call]: HandleConnectionTimeout() for {0}", communication));

            switch (communication)
            {
                case CommunicationType.ZING:
                    HandleZingConnectionTimeout();
                    break;
                case CommunicationType.TELNET:
                    HandleTelnetTimeout();
                    break;
                // An FTP connect timeout is handled by HandleFTPRequestTimeout, which looks at
                // enmFTPCommand to choose between quitting, retrying and logging.
                case CommunicationType.FTP:
                    HandleFTPRequestTimeout();
                    break;
                case CommunicationType.TEST:
                    HandleTestConnectionTimeout();
                    break;
            }
        }

        /// <summary>
        /// Gets called every time there is a response timeout
        /// </summary>
        /// <param name="communication">type of communication </param>
        public override void HandleResponseTimeout(CommunicationType communication)
        {
            // Only ZING has a response timeout handled here. For the other link types a timeout
            // after connecting has no effect.
            LogMessage(EnumLogLevel.DETAIL, String.Format("[Call]: HandleResponseTimeout() for {0}", communication));

            switch (communication)
            {
                case CommunicationType.ZING:
                    HandleZingResponseTimeout();
                    break;
                case CommunicationType.FTP:
                    break;
                case CommunicationType.TELNET:
                    break;
                case CommunicationType.TEST:
                    break;
            }
        }

        /// <summary>
        /// Gets called every time connection is established
        /// </summary>
        /// <param name="communication">type that got connected</param>
        /// <returns>void - nothing is returned</returns>
        public override void HandleConnectionEstablished(CommunicationType communication)
        {
            // On a ZING connect, the command recorded in enmZINGCommand is sent. On a test-link
            // connect, the outcome of the earlier ZING failure is reported.
            LogMessage(EnumLogLevel.DETAIL, String.Format("[Call]: HandleConnectionEstablished() for {0}", communication));

            switch (communication)
            {
                case CommunicationType.ZING:
                    HandleZingConnected();
                    break;
                case CommunicationType.TEST:
                    HandleTestConnected();
                    break;
                case CommunicationType.FTP:
                    break;
                case CommunicationType.TELNET:
                    break;
            }
        }

        public override void HandleDataSent(CommunicationObject result, CommunicationType communication)
        {
            // Only FTP completions are handled. Sends on the other links need no follow-up here.
            LogMessage(EnumLogLevel.DETAIL, String.Format("[Call]: HandleDataSent() for {0}", communication));
            switch (communication)
            {
                case CommunicationType.FTP:
                    {
                        this.HandleFtpResponseCompleted(result);
                        break;
                    }
            }
        }

        #endregion

        #region Upgrader Menu Handle
        public override void HandleBinSelection()
        {
            // Lists every bganx_ .bin and .hif file in the home directory in a dialog and takes
            // the chosen file as the new software version. Choosing a .hif marks the release as
            // iMX, and cancelling the dialog exits the application. It runs on a separate STA
            // thread started from the version reply handler or from SetVersion.
            this.LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleBinSelection()");
            int totalFiles = 0;

            string[] files = Directory.GetFiles(this.strHomeDirectory, this.binFilePattern);
            string[] hiffiles = Directory.GetFiles(this.strHomeDirectory, this.hifFilePattern);
            // Same merge as in InitializeFiles: .bin names first, then .hif names, so the dialog
            // lists them in that order.
            totalFiles = files.Length + hiffiles.Length;
            string[] bothFiles = new string[totalFiles];
            files.CopyTo(bothFiles, 0);
            hiffiles.CopyTo(bothFiles, files.Length);

            List<string> listFiles = new List<string>();

            // The loop only logs each candidate and collects its full path. Nothing is filtered
            // out.
            for (int i = 0; i < totalFiles; i++)
            {
                int start = bothFiles[i].IndexOf(BGANPlatform.BINARY_PREFIX);

                this.LogMessage(EnumLogLevel.INFO, "File: " + bothFiles[i]);
                start = start + BGANPlatform.BINARY_PREFIX.Length;
                // Logs the seven characters after the prefix, e.g. '2_0_5_1' from
                // 'bganx_2_0_5_1.bin'. Substring throws ArgumentOutOfRangeException when fewer
                // than seven characters follow the prefix.
                this.LogMessage(EnumLogLevel.INFO, "Version: " + bothFiles[i].Substring(start, 7));

                listFiles.Add(bothFiles[i]);
            }

            // ShowDialog is modal on this thread. The new version is set only when the user
            // confirms with OK.
            BinSelectionForm dlg = new BinSelectionForm(listFiles);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string newVersionFile = dlg.GetValue();

                DateTime lastModified = System.IO.File.GetLastWriteTime(newVersionFile);
                this.strNewSoftwareDate = lastModified.ToString("yyyy-MM-dd");

                int start = newVersionFile.IndexOf(BGANPlatform.BINARY_PREFIX);
                start = start + BGANPlatform.BINARY_PREFIX.Length;

                int end;
                if (newVersionFile.EndsWith(".hif"))
                {
                    end = newVersionFile.IndexOf(".hif");
                    // A .hif choice switches later resets and post-upgrade version fetches to
                    // Telnet, in ResetTerminal and UpgradeComplete. A .bin choice leaves the flag
                    // as it was.
                    this.blniMXrelease = true;
                }
                else
                {
                    end = newVersionFile.IndexOf(".bin");
                }

                string strResult = newVersionFile.Substring(start, end - start);
                this.software.SetNewVersion(strResult);
                string strTargetVersion = Utility.SearchAndReplace(strResult, "_", ".");

                this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.NEW_VERSION, strTargetVersion);
            }
            else
            {
                // Any result other than OK, including closing the dialog, ends the application,
                // since no target image has been chosen.
                Utility.ExitApplication();
            }
        }

        public override void HandleAboutMenuClicked(string assemblyVersion)
        {
            // Shows the new software version with dots and the write date of its image file, taken
            // from strNewSoftwareDate, together with the caller's assembly version.
            MessageBox.Show(
                "Upgrader tool for BGAN terminals," + "\r\n" +
                "installs new terminal software components." + "\r\n\r\n" +
                "Software version: " + Utility.SearchAndReplace(this.software.GetNewVersion(), "_", ".")
                + ", " + this.strNewSoftwareDate + "\r\n\r\n" +
                "© Lannenex Network Systems LLC\r\nTool version: " + assemblyVersion + "",
                this.platformName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        public override void HandleUpdateIpMenuClicked()
        {
            LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleUpdateIpMenuClicked()");
            // The dialog starts from the current address, and the configured default is passed so
            // the user can go back to it.
            UpdateIPForm IPWindow = new UpdateIPForm(this.strIPAddress, this.configuration.defaultIP);
            if (IPWindow.ShowDialog() == DialogResult.OK)
            {
                // The LED is set to disconnected until UpdateIP's version fetch proves the new
                // address reachable.
                this.currStateUI.LEDDisconnected();
                this.UpdateIP(IPWindow.GetValue());
            }
        }

        public override void HandleGetVersionMenuClicked()
        {
            LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleGetVersionMenuClicked()");
            // Same flags as UpdateIP: failed connects are retried within the 7 s window, and a
            // successful reply enables FTP and returns early.
            this.blnRetryVersionFetch = true;
                this.blnIsManualVersionFetch = true;
                this.GetCurrentSoftwareVersion();
        }

        public override void HandleResetTerminalMenuClicked()
        {
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleResetTerminalMenuClicked()");
            // An empty address shows a prompt instead of resetting, because no connection can be
            // made.
            if (strIPAddress != "")
            {
                this.currStateUI.SetStatus("Resetting terminal... ");
                this.ResetTerminal();
            }
            else
            {
                MessageBox.Show("Please enter terminal's IP address.",
                this.platformName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
                return;
            }
        }

        public override void HandleRestoreButtonClicked(List<string> selectedComponents)
        {
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleRestoreButtonClicked().");

            // An open ZING link is closed so the restore's FTP work does not overlap a pending
            // command.
            if (sckzing.IsConnected())
            {
                sckzing.Disconnect();
            }

            // NO_ACTION_CMD makes HandleFtpResponseCompleted pass FTP results to
            // software.RestoreUploadComplete for as long as blnIsRestoreInProgress is set.
            this.enmFTPCommand = FTPCommands.NO_ACTION_CMD;
            this.software.RestorePrep();
        }

        public override void HandleUpgradeButtonClicked(List<string> selectedComponents)
        {
            // Builds a confirmation message from the selected components and sets the pending
            // flags. A selected Software upgrade starts first. A selected PIC upgrade then waits
            // until Handle_UpgradeState sees UPG_STATE_BIN_DONE. When only PIC is selected,
            // pic.UpgradePrep starts at once.
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleUpgradeButtonClicked()");

            // Check if we are ready to FTP
            if(this.UpgradePrep() == false)
            {
                return;
            }

            string selectedComponentsMsg = string.Empty;
            // blnBinUpgradePending is set before confirmation. If the user declines, the No branch
            // below clears it again.
            if (selectedComponents.Contains(BGANPlatform.SOFTWARE))
            {
                LogMessage(EnumLogLevel.INFO, "Software button clicked");
                selectedComponentsMsg = "- Software" + System.Environment.NewLine;
                this.blnBinUpgradePending = true;
            }
            // Selecting PIC swaps the general notes for the PIC warning text, and always adds the
            // reset-between-items note.
            if (selectedComponents.Contains(BGANPlatform.PIC))
            {
                this.blnRetryPicUpgrade = true;     // Initialize retry flag to normal at the start of all attempts
                this.blnPicUpgradePending = true;

                // The warning lists the PIC prerequisites shown to the user, such as DC power only
                // and no open Telnet sessions, before they confirm.
                selectedComponentsMsg = selectedComponentsMsg + "- PIC" + Environment.NewLine
                    + Environment.NewLine + BGANPlatform.PIC_UPGRADE_WARNING;
                selectedComponentsMsg = selectedComponentsMsg +
                   " - Terminal will Upgrade the chosen Item shown above." + Environment.NewLine +
                   " - Terminal will Reset between each Upgrade Item." + Environment.NewLine;
            }
            else
            {
                selectedComponentsMsg = selectedComponentsMsg +
                   Environment.NewLine + Environment.NewLine + "Notes: " + Environment.NewLine + "- Terminal will Upgrade the chosen Item shown above." 
                    + Environment.NewLine;
                // The reset note is added only when more than one component is selected, because a
                // single item needs no reset between items.
                if (selectedComponents.Count > 1)
                {
                    selectedComponentsMsg = selectedComponentsMsg + "- Terminal will Reset between each Upgrade Item." + Environment.NewLine;
                }
            }

            // Answering No clears both pending flags so nothing is chained later. Only Yes
            // continues to the upgrade start below.
            DialogResult iRet = MessageBox.Show( "Please confirm your selection " + System.Environment.NewLine 
                + "Do you want to proceed upgrading the following items? " + Environment.NewLine
                + Environment.NewLine + selectedComponentsMsg, this.platformName, 
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);

            if (iRet != System.Windows.Forms.DialogResult.Yes)
            {
                // The pending flags are cleared only on an explicit No. Any other non-Yes result
                // returns with the flags as they were set above.
                if (iRet == System.Windows.Forms.DialogResult.No)
                {
                    this.LogMessage(EnumLogLevel.VERBOSE, "Upgrade Cancelled by User");
                    this.blnPicUpgradePending = false;
                    this.blnBinUpgradePending = false;
                }

                return;
            }

            // Upgrade the binary
            if (this.blnBinUpgradePending)
            {
                // currUpgradeState goes back to IDLE before the software prep, so a stale BIN_DONE
                // or PIC_DONE from an earlier run cannot steer Handle_UpgradeState.
                this.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
                LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));
                this.LogMessage(EnumLogLevel.DETAIL, "Spawned Software Upgrade.");
                this.software.UpgradePrep();
            }
            else if (this.blnPicUpgradePending)
            {
                // PIC-only path. currUpgradeState is left unchanged here, and pic.UpgradePrep runs
                // its own sequence.
                this.LogMessage(EnumLogLevel.INFO, "Initializing PIC Upgrade..");
                this.LogMessage(EnumLogLevel.DETAIL, "Spawned PIC Upgrade.");
                this.pic.UpgradePrep();
            }
            else
            {
                // Reached when neither pending flag is set, for example when an empty selection
                // was confirmed. The UI is returned to idle.
                this.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
                LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));
                this.LogMessage(EnumLogLevel.ERROR_REPORT, "Error, nothing to Upgrade.");
                this.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
            }
        }

        /// <summary>
        /// Decides what to do next after upgrading a particular upgrade component.
        /// </summary>
        public void Handle_UpgradeState()
        {
            // Called from the PIC release-info reply at the end of each version fetch. From
            // BIN_DONE, with a local PIC file and a pending PIC upgrade, it clears both pending
            // flags, waits 2 s and starts pic.Upgrade. Every other path puts the state back to
            // IDLE and the UI to idle.
            this.LogMessage(EnumLogLevel.VERBOSE, ">> Handle_UpgradeState()");

            this.LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));
            this.LogMessage(EnumLogLevel.INFO, "Is PIC Upgrade Pending = " + this.blnPicUpgradePending.ToString());

            this.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_INVALID);

            switch (this.currUpgradeState)
            {
                case EnumUpgradeState.UPG_STATE_BIN_DONE:
                {
                    // Both conditions are needed: blnPicBinaryAvailable shows that a pic_*.s19
                    // file exists locally, and blnPicUpgradePending shows that the user selected
                    // PIC.
                    if ((this.blnPicBinaryAvailable) && (this.blnPicUpgradePending))
                    {
                        this.blnPicUpgradePending = false;
                        this.blnBinUpgradePending = false;

                        // The state stays BIN_DONE while pic.Upgrade runs. UPG_STATE_PIC_DONE is
                        // not set in this class.
                        this.currUpgradeState = EnumUpgradeState.UPG_STATE_BIN_DONE;
                        LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));

                        // Blocks the calling thread for 2 s before the PIC upgrade begins.
                        System.Threading.Thread.Sleep(2000);
                        this.LogMessage(EnumLogLevel.INFO, "Attempting pending PIC Upgrade...");

                        this.pic.Upgrade();
                    }
                    else
                    {
                        // A binary upgrade without a chained PIC upgrade ends here. Setting the
                        // progress to IDLE also clears both pending flags.
                        this.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
                        LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));
                        this.LogMessage(EnumLogLevel.INFO, "Skipped PIC Upgrade. Upgrade Complete.");

                        this.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
                    }
                    break;
                }
                case EnumUpgradeState.UPG_STATE_PIC_DONE:
                {
                    // After a PIC upgrade the cycle is over. The state goes back to IDLE and the
                    // user is told the upgrade is complete.
                    this.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
                    LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));

                    this.LogMessage(EnumLogLevel.INFO, "All Upgrades Complete.");
                    this.currStateUI.SetStatus("Upgrade completed! ");
                    this.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
                    break;
                }
                default:
                {
                    // Any other state, including IDLE after a plain version fetch, just resets the
                    // progress UI and clears the pending flags.
                    this.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
                    LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(this.currUpgradeState));

                    this.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
                    break;
                }
            }
        }

        #endregion

        #region Communication Event Handlers

        public void HandleTelnetDataArrival(CommunicationObject data)
        {
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleTelnetDataArrival()");
            // Each Telnet packet goes to exactly one component: to the software component for iMX
            // releases, and to the PIC component otherwise.
            if (this.blniMXrelease)
            {
                this.software.ProcessTelnetData(data);
            }

            if (!this.blniMXrelease)
            { 
            this.pic.ProcessTelnetData(data);
            }
        }

        public void HandleFtpResponseCompleted(CommunicationObject result)
        {
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleFtpResponseCompleted()");
            // Any result whose errMsg is not exactly "NO ERROR" is handed to the FTP error parser
            // and not routed further.
            if (result.errMsg != "NO ERROR")
            {
                this.HandleFTPConnectionError(result);
                return;
            }
            
            // Successful results are routed by enmFTPCommand, so that field must hold the current
            // FTP step before each FTP call is made.
            switch (this.enmFTPCommand)
            {
                case FTPCommands.NO_ACTION_CMD:
                {
                    // NO_ACTION_CMD is set by the Restore button. Outside a restore, a completion
                    // in this state is ignored.
                    if (this.blnIsRestoreInProgress)
                    {
                        this.software.RestoreUploadComplete(result);
                    }
                    break;
                }
                // Every FTP step of the software upgrade is returned to the software component,
                // which then picks its next step.
                case FTPCommands.GET_IMG_CMD:
                case FTPCommands.SEARCH_ALL_BIN_FILE:
                case FTPCommands.CD_TO_BIN_FOLDER:
                case FTPCommands.DELETE_OLD_BIN_FILE:
                case FTPCommands.CLS_INI_PROCEED_RAWFTP:
                    {
                        this.software.HandleFTPExecutionCompleted(result);
                        break;
                    }
                // The PIC stand-alone upgrade command is the only FTP step that returns to the PIC
                // component.
                case FTPCommands.UPGRADE_PIC_SA_CMD:
                    {
                        this.pic.HandleFTPExecutionCompleted(result);
                        break;
                    }
                // Completions of closing the session or fetching the log need no follow-up.
                case FTPCommands.CLOSE_CONNECTION:
                case FTPCommands.GET_LOG_CMD:
                    {
                        break;
                    }
            }
        }

        #endregion

        #region UI resets, connects

        /// <summary>
        /// ResetTerminal
        /// upgAction_Reset
        /// </summary>
        /// <returns>void - no return</returns>
        public void ResetTerminal()
        {
            this.LogMessage(EnumLogLevel.INFO, "[Call]: ResetTerminal()");

            // Disconnect if a connection exists.
            if (sckzing.IsConnected())
            {
                // An open ZING link is closed first, because the reset command needs a fresh
                // connection.
                sckzing.Disconnect();
            }

            // Reset software version fields for the fetch
            this.software.SetCurrVersion("0_0_0_0");
            currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
            // Both BOX1 and BOX2 current versions show UNKNOWN until the post-reset version fetch
            // answers.
            this.UI_InitTermPicFields();

            //set the mouse pointer to Busy
            this.SetMouseCursor(CursorType.CT_BUSY);
            // If iMX release, telnet mode:
            if (this.blniMXrelease)
            {
                // For iMX releases no ZING reset is sent. The state is set to a version request
                // and the component's Telnet link is opened. The thread then blocks for 7 s before
                // the UI is unlocked, without waiting for any reply.
                this.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_VERSION_REQ;
                software.telnet.Connect();
                // The status set after this sleep does not depend on whether the Telnet exchange
                // succeeded.
                System.Threading.Thread.Sleep(7000);
                this.SetMouseCursor(CursorType.CT_NORMAL);
                this.currStateUI.SetStatus("Software version successfully retrieved. ");
                this.currStateUI.UpgradingNone();
                this.EnableUserControls();
            }
            else
            {   // Else, zing mode
                // RESET_CMD is only recorded here. HandleZingConnected sends it once the socket
                // connects and arms the 26 s reset delay.
                enmZINGCommand = ZINGCommands.RESET_CMD;
                
                // The host is refreshed before connecting, so the reset always goes to the address
                // shown in the UI.
                sckzing.UpdateHost(this.strIPAddress);
                sckzing.Connect();

                this.LogMessage(EnumLogLevel.DETAIL, "tmrConnect.Enabled = True");
                this.LogMessage(EnumLogLevel.INFO, "--------------------------------------\n\n");
            }
        }

        /// <summary>
        /// Updates the UI according to the upgrade progress state.
        /// </summary>
        public void UI_UpdateUIUpgProgressState(EnumUpgradeProgressState state)
        {
            // IDLE and any unlisted state clear both pending flags. INVALID only clears the
            // highlight and logs, leaving the pending flags and the cursor as they were. SW_BIN
            // and PIC_FW highlight BOX1 or BOX2 and set the busy cursor, which disables the
            // buttons.
            this.LogMessage(EnumLogLevel.VERBOSE, ">> UI_UpdateUIUpgState() : " + state.ToString() + ((int)state).ToString());
            switch (state)
            {
                case EnumUpgradeProgressState.UPG_PROGRESS_SW_BIN:
                {
                    this.currStateUI.UpgradingBox(BoxNumber.BOX1);
                    this.SetMouseCursor(CursorType.CT_BUSY);
                }
                    break;
                case EnumUpgradeProgressState.UPG_PROGRESS_PIC_FW:
                {
                    this.currStateUI.UpgradingBox(BoxNumber.BOX2);
                    this.SetMouseCursor(CursorType.CT_BUSY);
                }
                    break;
                // IDLE is the normal end of an operation. The normal cursor re-runs EnableButtons,
                // so the Software and PIC choices are re-evaluated.
                case EnumUpgradeProgressState.UPG_PROGRESS_IDLE:
                {
                    this.currStateUI.UpgradingNone();
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    this.LogMessage(EnumLogLevel.VERBOSE, "Upgrade Progress Complete. Clear Pending requests: " + state.ToString());
                    this.blnPicUpgradePending = false;
                    this.blnBinUpgradePending = false;
                }
                    break;
                // Handle_UpgradeState sets INVALID first on every call, so the pending flags
                // survive until it decides whether a PIC upgrade follows.
                case EnumUpgradeProgressState.UPG_PROGRESS_INVALID:
                {
                    this.currStateUI.UpgradingNone();
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "Upgrade Progress State Invalid.");
                }
                    break;
                default:
                {
                    this.currStateUI.UpgradingNone();
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "Unexpected Progress State, Clear Pending requests: " + state.ToString());
                    this.blnPicUpgradePending = false;
                    this.blnBinUpgradePending = false;
                }
                    break;

            }
        }
    
        /// <summary>
        /// The base code after ZING connection is established
        /// </summary>
        public void HandleZingConnected()
        {
            // Sends the recorded enmZINGCommand as soon as the socket connects, with VERSION_CMD
            // carrying a parameter of 1. blnRetryResponse flips on each connect. Starting from
            // false, the first connect sets it true, so a response timeout reconnects once. That
            // reconnect sets it back to false, so the next timeout is final.
            this.LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleZingConnected(). blnRetryResponse = " + blnRetryResponse);
            
            //Log the ZING command
            this.LogMessage(EnumLogLevel.DETAIL, "ZING starting: \t\t" + Utility.ZingInfo(enmZINGCommand));

            try
            {
                this.LogMessage(EnumLogLevel.DETAIL, "tmrConnect.Enabled = False");

                // The flip happens before the send, so even a send that throws has changed the
                // flag, and the catch below resets it to false.
                this.blnRetryResponse = !this.blnRetryResponse;

                // Only the version request sends a long parameter. Every other command is sent
                // without one.
                if (this.enmZINGCommand == ZINGCommands.VERSION_CMD)
                {
                    this.sckzing.SendZINGCommandAndParamLong(this.enmZINGCommand, 1);
                }
                else
                {
                    this.sckzing.SendZINGCommand(this.enmZINGCommand);
                }
            }
            catch (Exception e)
            {
                // After a failed send no reconnect is tried on the next response timeout. The
                // exception goes only to the console, not to the log file.
                blnRetryResponse = false;
                Console.WriteLine(e.ToString());
            }

            // A reset expects no reply. Both response timers are stopped so no timeout fires while
            // the terminal reboots.
            if (enmZINGCommand == ZINGCommands.RESET_CMD)
            {
                sckzing.tmrResponse.Stop();
                tmrResponseWait.Stop();
                this.LogMessage(EnumLogLevel.DETAIL, "tmrResetDelay.Enabled = True");
                // RESET_DONE makes a later ZING connect timeout count as the expected reboot in
                // HandleZingConnectionTimeout, rather than as a failed reset.
                this.enmZINGCommand = ZINGCommands.RESET_DONE;
                this.currStateUI.SetStatus("Resetting terminal... Please wait...");
                this.currStateUI.LEDDisconnected();
                // After 26 s, HandleTimerResetDelay_Tick starts the post-reset version fetch.
                this.tmrResetDelay.Start();
            }
        }

        /// <summary>
        /// Handle the FTP specific communication error.
        /// This function updates the UI directly
        /// </summary>
        /// <param name="args">Information for the communication</param>
        public void HandleFTPConnectionError(CommunicationObject args)
        {
            // Matches FTP reply codes found in the error text. 550 (file unavailable) goes to
            // HandleFTPFileAbsent. 530 (not logged in) reports bad credentials. 451 (local
            // processing error) closes the session and exits. A connect failure disables the FTP
            // buttons, and anything else starts a new version fetch.
            string errMsg = args.errMsg;
            
            LogMessage(EnumLogLevel.ERROR_REPORT, "[Call]: HandleFTPConnectionError() ");

            // Contains matches the digits anywhere in the message, so the branch order decides
            // which one wins when a message holds more than one code.
            if (errMsg.Contains("550"))
            {
                this.LogMessage(EnumLogLevel.DETAIL, "File not found on terminal, UPG-State: " + Utility.CurrentUpgradeState(this.enmFTPCommand));

                this.HandleFTPFileAbsent(args);
            }
            else if (errMsg.Contains("530"))
            {
                // A login failure restores the cursor and clears the status. The upgrade state and
                // version are left unchanged.
                this.SetMouseCursor(CursorType.CT_NORMAL);
                MessageBox.Show("Incorrect Username or Password! ",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                this.currStateUI.SetStatus("");
                this.currStateUI.UpgradingNone();
                return;
            }
            else if (errMsg.Contains("451"))
            {
                // Reply 451 is treated as fatal: blnUpdateFailed is set, the session is closed, a
                // reset advice box is shown and the application exits.
                this.currStateUI.SetStatus("Please recheck all terminal connections.");
                this.blnUpdateFailed = true;
                this.LogMessage(EnumLogLevel.INFO, "Update UPG-State: " + Utility.CurrentUpgradeState(this.enmFTPCommand));
                this.LogMessage(EnumLogLevel.DETAIL, "inetFTP.Execute, CLOSE");
                // CLOSE_CONNECTION is recorded first, so the close's own completion is ignored by
                // HandleFtpResponseCompleted.
                this.enmFTPCommand = FTPCommands.CLOSE_CONNECTION;
                CommunicationObject closeCommObj = new CommunicationObject();
                closeCommObj.command = FTPOperations.CLOSE.ToString();
                this.ftp.BeginExecute(closeCommObj);

                MessageBox.Show(BGANPlatform.CHECK_CONNECTION_AND_RESET,
                this.platformName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Stop);
                Utility.ExitApplication();
            }
            else if (errMsg.Contains("Unable to connect to the remote server"))
            {
                // The FTP connection itself failed. The user is shown the connectivity checklist.
                this.SetMouseCursor(CursorType.CT_NORMAL);
                this.currStateUI.SetStatus("");
                System.Windows.Forms.MessageBox.Show(BGANPlatform.CHECK_CONNECTION_MSG, 
                    this.platformName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                // Everything is disabled except Restore (when a backup exists) and Reset. The
                // version goes back to "0_0_0_0" so the next UpgradePrep fetches it again.
                this.DisableFTPbuttons();
                this.software.SetCurrVersion("0_0_0_0");
            }
            else
            {
                // Any other FTP error drops the version, starts a new version fetch to re-check
                // the link, and asks the user to retry.
                SetMouseCursor(CursorType.CT_NORMAL);
                this.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : Unexpected FTP error occurred : " + errMsg);

                this.currStateUI.SetStatus("");
                software.SetCurrVersion("0_0_0_0");
                this.GetCurrentSoftwareVersion();
                MessageBox.Show("Unexpected Error Occurred " + Environment.NewLine + "Please retry operation. ",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        private void HandleFTPFileAbsent(CommunicationObject args)
        {
            // Missing files are handled according to the FTP step that asked for them.
            LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleFTPFileAbsent()");
            LogMessage(EnumLogLevel.DETAIL, "Current UPG-State:" + Utility.CurrentUpgradeState(enmFTPCommand));

            switch (this.enmFTPCommand)
            {
                case FTPCommands.GET_IMG_CMD:
                {
                    // A missing image.txt is expected when the terminal has no pointer file.
                    // blnHasImageFile is cleared and the software component lists the bin folder
                    // instead.
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "[ FTP ERROR ] : '" + this.imagePointerFileName + "' does not exist on the terminal");
                    this.currStateUI.SetStatus("Image-file does not exist on terminal. ");
                    this.blnHasImageFile = false;
                    this.software.UpgAction_ListBinFolder();
                }
                    break;
                case FTPCommands.GET_LOG_CMD:
                {
                    SetMouseCursor(CursorType.CT_NORMAL);
                    this.currStateUI.SetStatus("Log file doesn't exist. ");
                }
                    break;
                case FTPCommands.SEARCH_ALL_BIN_FILE:
                {
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "[Upgrade Error]: File not found");
                    // A missing file during the bin search is passed to the software component as
                    // an ordinary completion, so its sequence continues.
                    this.software.HandleFTPExecutionCompleted(args);
                }
                    break;
                default:
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : unexpected FTP error occurred ");
                    SetMouseCursor(CursorType.CT_NORMAL);
                    this.currStateUI.SetStatus("");
                    break;
            }
        }

        /// <summary>
        /// Get the Software version
        /// </summary>
        /// <returns>void - no return </returns>
        public void GetCurrentSoftwareVersion()
        {
            // Starts a ZING version request without waiting for it: any open ZING link is closed,
            // the version drops to "0_0_0_0", VERSION_CMD is recorded and a connect begins. The
            // outcome arrives in HandleZingDataArrival, HandleZingConnectionTimeout or
            // HandleZingResponseTimeout.
            this.SetMouseCursor(CursorType.CT_BUSY);
            this.LogMessage(EnumLogLevel.INFO, "[Call]: GetCurrentSoftwareVersion()");
            
            // Disable Progress Bar
            this.DisableProgressBar();

            // close existing connection if any.
            if (sckzing.IsConnected())
            {
                // Closing first keeps a stale reply from an earlier command from being read as the
                // version reply.
                sckzing.Disconnect();
            }

            // Reset software version fields for the fetch
            this.software.SetCurrVersion("0_0_0_0");
            this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);

            // Unlike ZingReq_GetCurrentSoftwareVersion, this does not refresh the sender's host.
            // It relies on UpdateIP having pushed the current address.
            if (!this.strIPAddress.Equals(string.Empty))
            {
                this.currStateUI.SetStatus("Retrieving terminal software version. Please wait...");
                enmZINGCommand = ZINGCommands.VERSION_CMD;

                // The connect is asynchronous. HandleZingConnected sends VERSION_CMD once the
                // socket is up.
                sckzing.Connect();
            }
            else
            {
                MessageBox.Show("Please enter terminal's IP address.");
                this.currStateUI.EnableReset();
            }
        }

        /// <summary>
        /// Common code when an FTP request times out
        /// </summary>
        public void HandleFTPRequestTimeout()
        {
            // A timeout during upgrade setup asks whether to quit. Staying sets blnFTPTimeout and
            // forces a version fetch without retries, and the connection test handlers read that
            // flag. A PIC FTP timeout is retried once through pic.UpgradePrep. Other timeouts are
            // only logged.
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleFTPRequestTimeout()");
            this.currStateUI.SetStatus("FTP Connection timeout. Checking connection... ");
            this.SetMouseCursor(CursorType.CT_NORMAL);

            // These four commands are the FTP steps that start a software upgrade. A timeout there
            // leaves the terminal's bin folder in an unknown state.
            if ((this.enmFTPCommand == FTPCommands.CD_TO_BIN_FOLDER)
                || (this.enmFTPCommand == FTPCommands.DELETE_OLD_BIN_FILE)
                || (this.enmFTPCommand == FTPCommands.SEARCH_ALL_BIN_FILE)
                || (this.enmFTPCommand == FTPCommands.GET_IMG_CMD))
            {
                this.LogMessage(EnumLogLevel.ERROR_REPORT, "[Upgrade Error]: Timeout encountered during Upgrade initiation, FTP cmd=" + this.enmFTPCommand.ToString());

                DialogResult iRet = MessageBox.Show("Operation failed. Close and restart Upgrader. and Please retry operation. " +
                    Environment.NewLine + "Note: Please recheck all terminal connections." +
                    Environment.NewLine + "Note: Please exit all other Applications before reattempting Upgrade. " +
                    Environment.NewLine + "Do you want to Close the Upgrader now? ",
                    this.platformName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                if (iRet == DialogResult.Yes)
                {
                    Utility.ExitApplication();
                }
                else
                {
                    // Because retries are turned off, a failed fetch goes straight to the
                    // connection test, where blnFTPTimeout chooses the message and is then
                    // cleared.
                    this.blnFTPTimeout = true;
                    this.software.SetCurrVersion("0_0_0_0");
                    this.blnRetryVersionFetch = false;
                    this.GetCurrentSoftwareVersion();
                }
            }
            else if ((this.enmFTPCommand == FTPCommands.UPGRADE_PIC_SA_CMD) && this.blnRetryPicUpgrade)
            {
                // The single PIC retry marks the upgrade pending again and restarts the PIC
                // preparation.
                this.currStateUI.SetStatus("Upgrading PIC");
                this.blnPicUpgradePending = true;
                this.pic.UpgradePrep();
                // Cleared after the retry starts, so a second timeout is only logged.
                // HandleUpgradeButtonClicked sets it true again for the next attempt.
                this.blnRetryPicUpgrade = false;
            }
            else
            {
                // Other FTP timeouts are logged but not shown to the user. The upgrading highlight
                // is still cleared below.
                this.LogMessage(EnumLogLevel.ERROR_REPORT, "Error. Please 'Unblock' when Prompted by Windows Firewall.");
            }

            this.currStateUI.UpgradingNone();
        }

        /// <summary>
        /// Common code when a Zing connection times out
        /// </summary>
        public void HandleZingConnectionTimeout()
        {
            // Handles a failed ZING connect according to the command that was waiting to be sent.
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleZingConnectionTimeout()");
            this.LogMessage(EnumLogLevel.DETAIL, "TCP connect failed for ZING command " + Utility.ZingInfo(this.enmZINGCommand));

            switch (this.enmZINGCommand)
            {
                case ZINGCommands.VERSION_CMD:
                case ZINGCommands.RELEASE_INFO:
                {
                    // A failed version or release request drops the version to "0_0_0_0" and shows
                    // UNKNOWN before HandleVersionReqTimeout decides whether to retry or report.
                    this.software.SetCurrVersion("0_0_0_0");
                    this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
                    this.HandleVersionReqTimeout();
                }
                    break;
                case ZINGCommands.HALT_GPRS_STACK:
                {
                    // A failed stack-halt connect stops the upgrade prep and asks the user to
                    // retry. upgPrepState is left unchanged.
                    this.currStateUI.SetStatus("Disconnected from terminal. Please retry operation. ");
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                }
                    break;
                case ZINGCommands.RESET_CMD:
                {
                    // The reset never reached the terminal, so the user is asked to power-cycle
                    // it.
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    MessageBox.Show("Unable to reset BGAN terminal." + Environment.NewLine + Environment.NewLine +
                        "Please power cycle the BGAN terminal manually.",
                        this.platformName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    this.currStateUI.SetStatus("");
                }
                    break;
                case ZINGCommands.GPS_BYPASS_MODE_CMD:
                {
                    // GPS bypass failure is not fatal. The flag is set and the user may still
                    // upgrade or restore.
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "Cannot switch GPS off. You still can upgrade BGAN terminal or restore old software on BGAN terminal.");
                    this.blnGPSBypassModeCmdFailed = true;
                    this.currStateUI.SetStatus("");
                }
                    break;
                case ZINGCommands.RESET_DONE:
                {
                    // After RESET_CMD the terminal is expected to be unreachable, so a connect
                    // failure here just keeps the wait message.
                    this.currStateUI.SetStatus("Resetting terminal... Please wait...");
                    this.LogMessage(EnumLogLevel.DETAIL, "Reset done. Wait for Bootup .....");
                }
                    break;
                default:
                {
                    this.SetMouseCursor(CursorType.CT_NORMAL);
                    this.currStateUI.SetStatus("");
                }
                    break;
            }
        }

        /// <summary>
        /// Common code fo Zing Response Timeout
        /// </summary>
        public void HandleZingResponseTimeout()
        {
            // Handles a ZING reply that did not arrive in time, according to the last command
            // sent.
            tmrResponseWait.Stop();
            this.LogMessage(EnumLogLevel.INFO, "[Call]: HandleZingResponseTimeout()");
            this.LogMessage(EnumLogLevel.INFO, "ZING Timeout!  Last command sent:" + Utility.ZingInfo(this.enmZINGCommand));

            // A disk-check timeout is not treated as fatal. The prep state is set straight to
            // STACK_READY and software.Upgrade continues.
            if (this.enmZINGCommand == ZINGCommands.CHKDSK_CMD)
            {
                this.sckzing.Disconnect();

                this.tmrResponseWait.Stop();
                // The FS_READY step is skipped, so the stack-halt reply condition in
                // HandleZingDataArrival does not apply to this path.
                this.upgPrepState = EnumUpgradePrepState.UPG_PREP_STACK_READY;
                this.LogMessage(EnumLogLevel.DETAIL, "upgPrepState = " + Utility.Util_SwUpgPrepStateString(this.upgPrepState));
                this.software.Upgrade();
                
            }
            else if (this.enmZINGCommand == ZINGCommands.HALT_GPRS_STACK)
            {
                // HALT_GPRS_STACK gets two extra 20 s waits with no resend. The counter goes 0 to
                // 1 and 1 to 2, and on the third timeout it is 2. Then the counter resets, the
                // link closes and a connection test starts, for up to 60 s in all.
                if (this.intHaltZingResponseRetries < 2)
                {   // Modem has many nuances. Will wait and try once again.
                    this.intHaltZingResponseRetries++;
                    tmrResponseWait.Start();
                    this.LogMessage(EnumLogLevel.INFO, "Waiting a little longer for Zing Response. " + this.intHaltZingResponseRetries);
                    return;
                }
                // Resetting the counter lets the next halt attempt get its two extra waits again.
                this.intHaltZingResponseRetries = 0;
                this.LogMessage(EnumLogLevel.ERROR_REPORT, "RESPONSE TIMEOUT");
                this.sckzing.Disconnect();
                this.tmrResponseWait.Stop();
                this.LogMessage(EnumLogLevel.DETAIL, "tmrResponse.Enabled = false");
                this.sckTest.UpdateHost(this.strIPAddress);
                this.sckTest.Connect();

                this.LogMessage(EnumLogLevel.DETAIL, "tmrConneTest.Enabled = true");
            }
            else
            {
                // Other commands get one reconnect, driven by blnRetryResponse. The reconnect
                // makes HandleZingConnected resend the same command and flip the flag back to
                // false.
                if (this.blnRetryResponse)
                {
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "RESPONSE TIMEOUT. One last attempt");
                    this.sckzing.Disconnect();
                    this.sckzing.Connect();
                }
                else
                {
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "RESPONSE TIMEOUT");
                    this.sckzing.Disconnect();
                    this.tmrResponseWait.Stop();
                    this.LogMessage(EnumLogLevel.DETAIL, "tmrResponse.Enabled = false");
                    this.sckTest.UpdateHost(this.strIPAddress);
                    this.sckTest.Connect();

                    this.LogMessage(EnumLogLevel.DETAIL, "tmrConneTest.Enabled = true");

                    // A final GPS bypass timeout is recorded as a failed bypass, the same way a
                    // non-zero error reply is.
                    if (this.enmZINGCommand == ZINGCommands.GPS_BYPASS_MODE_CMD)
                    {
                        this.blnGPSBypassModeCmdFailed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Call back from zing res_Timer firing.
        /// </summary>
        public void HandleZingResponse_Tick(object sender, EventArgs e)
        {
            // Elapsed callback of tmrResponseWait. It runs on a timer thread and does the same
            // work as a response timeout reported by the sender.
            HandleZingResponseTimeout();
        }

        /// <summary>
        /// tmrVersionFetch_Tick. Stops the timer and ends the version fetch retries.
        /// </summary>
        private void HandleTimerVersionFetch_Tick(object sender, EventArgs e)
        {
            // Ends the retry window. No retry happens here; the next version failure is simply
            // reported instead of retried.
            LogMessage(EnumLogLevel.INFO, "[Call]: HandleTimerVersionFetch_Tick()");
            this.tmrVersionFetch.Stop();
            this.LogMessage(EnumLogLevel.DETAIL, "tmrVersionFetch.Enabled = false");
            // Cleared here so that HandleVersionReqTimeout takes its reporting branch on the next
            // failure.
            this.blnRetryVersionFetch = false;
        }

        /// <summary>
        /// Handle Test connection time out
        /// </summary>
        /// <returns>void - no-return</returns>
        public void HandleTestConnectionTimeout()
        {
            // The test link could not connect, so the terminal is treated as unreachable.
            this.sckTest.Disconnect();

            LogMessage(EnumLogLevel.INFO, "[Call]: HandleTestConnectionTimeout()");

            // Turns the LED off and clears blnIsOkToFTP, so UpgradePrep refuses the next upgrade
            // until a later success sets it again.
            this.SetOkToFTP(false);

            // Only a failed version request gets a message box. blnFTPTimeout picks between the
            // FTP-timeout wording and the version-failure wording, and is cleared once used.
            if (this.enmZINGCommand == ZINGCommands.VERSION_CMD)
            {
                if (this.blnFTPTimeout)
                {
                    this.blnFTPTimeout = false;
                    MessageBox.Show("Connection timeout. " + Environment.NewLine + "Cannot connect to terminal. " + Environment.NewLine + Environment.NewLine +
                        BGANPlatform.CHECK_CONNECTION_AND_RESET,
                        this.platformName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                }
                else
                {
                    MessageBox.Show("Software version request failed." + Environment.NewLine + Environment.NewLine + BGANPlatform.CHECK_CONNECTION_AND_RESET,
                        this.platformName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                    this.currStateUI.SetStatus("");
                }
            }
            else
            {
                this.LogMessage(EnumLogLevel.ERROR_REPORT, "Unexpected tmrConnectionTest_Timer() expiration.");
            }

            this.currStateUI.SetStatus("Connection timeout. Please check connection");

            // A pending PIC upgrade gets an extra notice that it can go on once connectivity
            // returns.
            if (this.blnPicUpgradePending)
            {
                MessageBox.Show("Connection timeout. " +
                    "\r\nSelect the menu: 'Tools -> Get Software Version' to check terminal connectivity." +
                    "\r\nUpgrade process may be continued if connectivity to the terminal is restored. ");
            }

            this.SetMouseCursor(CursorType.CT_NORMAL);
            // Leaves only Restore (when a backup exists) and Reset usable.
            this.DisableFTPbuttons();
            this.currStateUI.UpgradingNone();
        }

        /// <summary>
        /// Version Check Timer to ensure connectivity.
        /// </summary>
        private void HandleTimerInitFtpCheck_Tick(object sender, EventArgs e)
        {
            // Runs the FTP round-trip check once, 1.2 s after the first version reply of a first
            // install.
            LogMessage(EnumLogLevel.INFO, "[Call]: HandleTimerInitFtpCheck_Tick()");
            this.tmrInitFtpCheck.Stop();
            this.LogMessage(EnumLogLevel.DETAIL, "tmrInitFtpCheck.Enabled = false");
            this.AppInitFtpTrigger();
        }

        /// <summary>
        /// tmrResetDelay_Tick.
        /// </summary>
        private void HandleTimerResetDelay_Tick(object sender, EventArgs e)
        {
            // Runs 26 s after the reset command. blnIsPostUpgradeVerFetch lets a failed fetch
            // mention a non-default terminal address, and blnRetryVersionFetch allows retries
            // during the 7 s window.
            LogMessage(EnumLogLevel.INFO, "[Call]: HandleTimerResetDelay_Tick()");
            this.tmrResetDelay.Stop();
            this.blnIsPostUpgradeVerFetch = true;
            this.blnRetryVersionFetch = true;
            // The PIC current version shows UNKNOWN until the new release-info reply arrives.
            this.UI_InitTermPicFields();
            this.GetCurrentSoftwareVersion();
        }

#region Helper Functions to handle communication
        /// <summary>
        /// Test connection handler when connection is established
        /// </summary>
        /// <returns>void - no-return</returns>
        public void HandleTestConnected()
        {
            // Reached when the test link connects after a ZING failure. The terminal is reachable,
            // so FTP is marked OK, but the LED is then set to disconnected and the user is asked
            // to check the connection and retry.
            LogMessage(EnumLogLevel.INFO, "[Call]: HandleTestConnected().");

            // SetOkToFTP lights the LED, but the LEDDisconnected call further down turns it off
            // again. Only blnIsOkToFTP stays true.
            this.SetOkToFTP(true);

            // After an FTP timeout, a reachable terminal only clears blnFTPTimeout. No
            // command-specific handling follows.
            if (this.blnFTPTimeout)
            {
                this.blnFTPTimeout = false;
            }
            else
            {
                switch (this.enmZINGCommand)
                {
                    case ZINGCommands.VERSION_CMD:
                        // A version request that fails while the terminal is still reachable sets
                        // blnOldBootRom.
                        this.blnOldBootRom = true;
                        this.currStateUI.LEDDisconnected();
                        this.SetMouseCursor(CursorType.CT_NORMAL);
                        break;
                    default:
                        this.SetMouseCursor(CursorType.CT_NORMAL);
                        break;
                }
            }

            this.currStateUI.LEDDisconnected();
            this.currStateUI.SetStatus("Please check connection");
            this.currStateUI.UpgradingNone();

            // A pending PIC upgrade gets the continue-later notice. Otherwise the status asks the
            // user to retry.
            if (blnPicUpgradePending)
            {
                MessageBox.Show("Connection timeout. " +
                    "\r\nSelect the menu: 'Tools -> Get Software Version' to check terminal connectivity." +
                    "\r\nUpgrade process may be continued if connectivity to the terminal is restored. ");
            }
            else
            {
                currStateUI.SetStatus("Please retry operation. ");
            }
        }

        /// <summary>
        /// Handle Timeout for Version request
        /// </summary>
        /// <returns>void - no-return</returns>
        private void HandleVersionReqTimeout()
        {
            // While blnRetryVersionFetch is set, the first failure starts the 7 s window and each
            // failure waits 0.5 s and reconnects. Once the window tick clears the flag, the next
            // failure is reported with the address and a connection test is started.
            this.LogMessage(EnumLogLevel.INFO, "HandleVersionReqTimeout()");
            string versionErrMsg = string.Empty;

            // Enabled is checked so repeated failures do not restart the window. The 7 s therefore
            // counts from the first failure.
            if (!this.tmrVersionFetch.Enabled && this.blnRetryVersionFetch)
            {
                this.tmrVersionFetch.Start();
            }

            // The retry recurses through GetCurrentSoftwareVersion and the connect-timeout
            // handler, which comes back here until the window closes or a reply arrives.
            if (this.blnRetryVersionFetch)
            {
                this.currStateUI.LEDDisconnected();
                this.currStateUI.SetStatus("Retry Software version request. ");
                // Blocks the calling thread for half a second between retries.
                System.Threading.Thread.Sleep(500);
                this.LogMessage(EnumLogLevel.DETAIL, "Retrying Version request.");
                this.GetCurrentSoftwareVersion();
            }
            else
            {
                versionErrMsg = "Software version request failed."+
                    "(IP address: " + this.strIPAddress + ")." + Environment.NewLine + "Please check connection";

                if (this.blnIsPostUpgradeVerFetch)
                {
                    // Only after a post-upgrade fetch, a non-default third or fourth octet adds
                    // advice to restart with the default address. The flag is cleared so the note
                    // appears once.
                    if (!this.strTermSubnet.Equals(this.DEFAULT_OCTET_3) || !this.strTermIP.Equals(this.DEFAULT_OCTET_4))
                    {
                        versionErrMsg = versionErrMsg + Environment.NewLine +
                            Environment.NewLine + "Note: Terminal IP address is configured as non-default : 192.168." + this.strTermSubnet +
                            "." + this.strTermIP + Environment.NewLine + "Please restart the Upgrader and re-attempt using the default IP address: 192.168.128.100";

                        this.blnIsPostUpgradeVerFetch = false;
                    }
                }

                MessageBox.Show(versionErrMsg + Environment.NewLine + Environment.NewLine + "Upgrade process may be continued if connectivity to the terminal is restored. ",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);

                // The connection test decides between the two follow-ups: HandleTestConnected when
                // the terminal is reachable, HandleTestConnectionTimeout when it is not.
                this.sckTest.Connect();
                this.LogMessage(EnumLogLevel.DETAIL, "tmrConneTest.Enabled = true");
                this.currStateUI.SetStatus("Software version request failed.");
                this.currStateUI.EnableReset();
            }
        }

        /// <summary>
        /// Common code when a telnet comm timeout occurs
        /// </summary>
        public void HandleTelnetTimeout()
        {
            // Telnet timeouts are reported to the user. Power-cycle advice is added while the PIC
            // upgrade is in one of its connect states.
            this.LogMessage(EnumLogLevel.VERBOSE, ">> HandleTelnetTimeout()");
            this.SetMouseCursor(CursorType.CT_NORMAL);
            this.currStateUI.SetStatus("Telnet Connection timeout. Please retry operation. ");

            // These two PIC states are the Telnet connect steps of the PIC upgrade, where a
            // timeout may leave the terminal needing a manual power cycle.
            if ((this.picUpgradeState == EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT)
                || (this.picUpgradeState == EnumPicUpgradeState.PIC_UPG_STATE_PREP_INIT_CONNECT))
            {
                MessageBox.Show("Telnet Connection timeout. " +
                    Environment.NewLine + "- Check all cable connections." +
                    Environment.NewLine + "- Please power cycle the BGAN terminal manually." +
                    Environment.NewLine + "- Repeat upgrade process. ",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("Telnet Connection timeout. " +
                    Environment.NewLine + "- Check all cable connections." +
                    Environment.NewLine + "- Repeat upgrade process. ",
                    this.platformName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            this.currStateUI.UpgradingNone();
        }

        /// <summary>
        /// Wlan status poll timer.
        /// </summary>
        private void HandleTimerWlanStatusPoll_Tick(object sender, EventArgs e)
        {
            // Each tick sends one WLAN version request through the software component and counts
            // it. The timer is stopped first, so another poll needs a new Start.
            LogMessage(EnumLogLevel.DETAIL, "HandleTimerWlanStatusPoll_Tick() ");
            tmrWlanStatusPoll.Stop();
            software.ZingReq_SendWlanVersionReq();
            this.wlanStatusPollCount++;
            LogMessage(EnumLogLevel.INFO, "WLAN Status poll count: " + this.wlanStatusPollCount.ToString());
        }

        /// <summary>
        /// Disable FTP buttons
        /// </summary>
        public void DisableFTPbuttons()
        {
            // DisableAll is followed by selective re-enabling: Restore only when a backup image
            // exists, and Reset always.
            LogMessage(EnumLogLevel.INFO, "[Call]: DisableFTPbuttons()");
            this.currStateUI.DisableAll();
            // determineRestoreAvailability may also set the normal cursor, which runs
            // EnableButtons. That re-enables controls through EnableAll before Reset is enabled.
            this.determineRestoreAvailability();
            this.currStateUI.EnableReset();
        }

        /// <summary>
        /// Set OK to FTP by checking the condition. This function dirctly update the UI.
        /// </summary>
        /// <param name="cond">toggle the LED</param>
        /// <returns>void - no-return</returns>
        private void SetOkToFTP(bool cond)
        {
            // The LED and blnIsOkToFTP are always updated together, so the LED shows what
            // UpgradePrep will decide.
            LogMessage(EnumLogLevel.INFO, "[Call]: setOKToFTP(): " + cond);

            if (cond)
            {
                this.currStateUI.LEDConnected();
            }
            else
            {
                this.currStateUI.LEDDisconnected();
            }

            // Update the called var.
            this.blnIsOkToFTP = cond;
        }

        /// <summary>
        /// Set Mouse cursor. This function directly update the UI.
        /// </summary>
        /// <param name="cType">The Mouse Cursor type.</param>
        /// <returns>True for success else false.</returns>
        public bool SetMouseCursor(CursorType cType)
        {
            // The cursor type also drives the buttons. NORMAL runs EnableButtons and BUSY runs
            // DisableButtons, so every busy/normal pair in this class also locks and unlocks the
            // UI. It returns false only for a CursorType other than these two.
            this.LogMessage(EnumLogLevel.INFO, "[Call]: SetMouseCursor(): " + cType);

            switch (cType)
            {
                case CursorType.CT_NORMAL:
                    // Cursor.Current takes effect right away but may be replaced the next time
                    // Windows Forms updates the cursor.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    EnableButtons();
                    break;
                case CursorType.CT_BUSY:
                    // AppStarting shows the arrow-with-hourglass cursor, so the pointer stays
                    // usable while the work runs.
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.AppStarting;
                    DisableButtons();
                    break;
                default:
                    return false;
            }

            return true;
        }
#endregion

        #region IP Port Control Related Functions
        private void DisableButtons()
        {
            // Both component choices are cleared before everything else is disabled, so neither
            // can be selected while busy.
            this.LogMessage(EnumLogLevel.DETAIL, "[Call]: DisableButtons()");

            // These are the same dictionary entries that EnableButtons recomputes when the normal
            // cursor returns.
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.SOFTWARE] = false; 
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = false;

            // Disable Everything else.
            this.currStateUI.DisableAll();
        }

        public void EnableProgressBar()
        {
            LogMessage(EnumLogLevel.DETAIL, "[Call]: EnableProgressBar()");

            // The bar is reset to 0 before being shown, so a new transfer never starts from the
            // previous value.
            this.currStateUI.UpdateProgressBar(0);
            this.currStateUI.ShowProgressBar();
        }

        public void DisableProgressBar()
        {
            LogMessage(EnumLogLevel.DETAIL, "[Call]: DisableProgressBar()");

            // Called at the start of every version fetch, so no progress from an earlier transfer
            // stays on screen.
            this.currStateUI.HideProgressBar();
        }

        private void EnableButtons()
        {
            this.LogMessage(EnumLogLevel.DETAIL, "[Call]: EnableButtons()");

            // Software stays selectable only if the image's boot compatibility level is at least
            // the terminal's. For example, an image at level 1 on a terminal at level 2 gives
            // false, and before SetVersion runs -1 >= 0 also gives false.
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.SOFTWARE] = (this.intBinBootCompatLevel >= this.intUtBootRomLevel);

            // Because this runs on every normal-cursor call, it makes PIC selectable again
            // whenever a local PIC file exists, even after UI_DisablePICFunctionality cleared it.
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = this.blnPicBinaryAvailable;

            // all other buttons shared here.
            this.currStateUI.EnableAll();
        }

        /// <summary>
        /// Make arrangements to anable or disable the Restore Button.
        /// </summary>
        private void determineRestoreAvailability()
        {
            // Only bganx_*.bin files in the backup folder count toward Restore. A .hif backup
            // alone leaves Restore disabled.
            int isPreviousVersionBin = Directory.GetFiles(this.strBackupDirectory, this.binFilePattern).Length;
            LogMessage(EnumLogLevel.DETAIL, "determineRestoreAvailability(): OldSoftwareVersionNumber=" + isPreviousVersionBin);

            if (isPreviousVersionBin == 0)
            {
                this.currStateUI.disableRestoreButton();
                // Only the no-backup branch resets the cursor, and with it the buttons.
                this.SetMouseCursor(CursorType.CT_NORMAL);
            }
            else
            {
                this.currStateUI.enableRestoreButton();
            }
            this.first_time = 0;
        }

        /// <summary>
        /// Common code called upon after any operation is complete
        /// </summary>
        private void EnableUserControls()
        {
            this.LogMessage(EnumLogLevel.DETAIL, "[Call]: EnableUserControls()");
            // The normal cursor re-enables buttons and SetOkToFTP(true) lights the LED, without
            // any check that the terminal is reachable.
            this.SetMouseCursor(CursorType.CT_NORMAL);
            this.SetOkToFTP(true);
        }
        #endregion

        #region UI Functions

        /// <summary>
        /// Check Factory mode
        /// </summary>
        private void UI_CheckFactoryMode()
        {
            this.LogMessage(EnumLogLevel.VERBOSE, ">> UI_CheckFactoryMode()");

            // The file name is appended with no separator, so strHomeDirectory must end with one
            // for factory.txt to be found.
            if (System.IO.File.Exists(this.strHomeDirectory + BGANPlatform.FACTORY_MODE_FILE_NAME))
            {
                this.blnFactoryUpgradeMode = true;
                // Factory mode is shown in the title and lets SetVersion accept any image and open
                // the selection dialog when nothing matches.
                this.currStateUI.SetTitle(this.platformName + ": FACTORY MODE");
                this.LogMessage(EnumLogLevel.INFO, "Upgrader is operating in FACTORY MODE");
            }
            else
            {
                this.blnFactoryUpgradeMode = false;
                this.currStateUI.SetTitle(this.platformName);
            }
        }

        /// <summary>
        /// Initiliaze PIC and Terminal versions
        /// </summary>
        private void UI_InitTermPicFields()
        {
            this.LogMessage(EnumLogLevel.VERBOSE, ">> UI_InitTermPicFields()");
            // Only the PIC current version is reset. The software version fields are reset by the
            // callers.
            this.currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
        }

        /// <summary>
        /// Disable Adus functionality
        /// </summary>
        private void UI_DisableAntennaFunctionlity()
        {
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.ADU] = false;
        }

        /// <summary>
        /// Determine PIC upgrade version
        /// </summary>
        private void UI_CheckLocalPICFirmware()
        {
            this.LogMessage(EnumLogLevel.VERBOSE, ">> UI_CheckLocalPICFirmware()");
            // Only the first match is used when several pic_*.s19 files exist.
            this.strPicFile = Directory.GetFiles(this.strHomeDirectory, BGANPlatform.PIC_FILE_NAME);

            if (this.strPicFile.Length == 0)
            {
                // With no PIC image, factory mode is turned off again, even if factory.txt exists.
                this.blnFactoryUpgradeMode = false;
                this.blnPicBinaryAvailable = false;
                currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.NEW_VERSION, BGANPlatform.UNAVAILABLE);
                this.UI_DisablePICFunctionality(false);
            }
            else
            {
                this.blnPicBinaryAvailable = true;
                string strLocalResult = this.strPicFile[0].ToLower();
                // IndexOf finds the first 'pic_' in the full lowercased path, directory part
                // included.
                int start = strLocalResult.IndexOf("pic_");
                strLocalResult = strLocalResult.Substring(start + 4);
                // The last four characters removed are '.s19', so the result keeps only the
                // version part.
                strLocalResult = strLocalResult.Substring(0, strLocalResult.Length - 4);
                this.pic.SetNewVersion(strLocalResult);

                string strLocalCopy = Utility.SearchAndReplace(strLocalResult, "_", ".");
                currStateUI.SetBoxContent(BoxNumber.BOX2, BoxsContent.NEW_VERSION, strLocalCopy);

                this.UI_EnablePICFunctionality();
            }

            // The dictionary entry follows file presence at the end, even after
            // UI_EnablePICFunctionality or UI_DisablePICFunctionality changed it.
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = this.blnPicBinaryAvailable;
        }

        /// <summary>
        /// Disable PIC functionality in the current UI state.
        /// </summary>
        /// <param name="blnAll">true: even info in Box1 is disabled</param>
        private void UI_DisablePICFunctionality(bool blnAll)
        {
            this.LogMessage(EnumLogLevel.VERBOSE, ">> UI_DisablePICFunctionality()");
            // The PIC new-version field is always greyed. The current-version field is greyed too
            // only when blnAll is true.
            this.currStateUI.DisableBoxContent( BoxNumber.BOX2, BoxsContent.NEW_VERSION );

            if ( blnAll )
            {
                this.currStateUI.DisableBoxContent( BoxNumber.BOX2, BoxsContent.CURRENT_VERSION );
            }
            
            // PIC cannot be selected until UI_EnablePICFunctionality or EnableButtons sets it
            // again from blnPicBinaryAvailable.
            this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = false;
            
        }

        private void UI_EnablePICFunctionality()
        {
            // Both PIC fields become active, but PIC is selectable only when a local pic_*.s19
            // file was found.
            this.currStateUI.EnableBoxContent(BoxNumber.BOX2, BoxsContent.NEW_VERSION);
            this.currStateUI.EnableBoxContent(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION);

            if (this.blnPicBinaryAvailable)
            {
                this.LogMessage(EnumLogLevel.INFO, "PIC binary available !");
                this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = true;
            }
            else
            {
                this.LogMessage(EnumLogLevel.INFO, "PIC binary unavailable !");
                this.configuration.dictionaryUpgradableComponents[BGANPlatform.PIC] = false;
            }
        }

        #endregion

        #region Zing Requests

        public void ZingReq_GetCurrentSoftwareVersion()
        {
            // Like GetCurrentSoftwareVersion, but it refreshes the sender's host first. It does
            // not check for an empty address or hide the progress bar.
            this.LogMessage(EnumLogLevel.VERBOSE, ">> ZingReq_GetCurrentSoftwareVersion()");
            // Disconnect if connected
            if (sckzing.IsConnected())
            {
                sckzing.Disconnect();
            }

            this.SetMouseCursor(CursorType.CT_BUSY);

            this.software.SetCurrVersion("0_0_0_0");
            this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, BGANPlatform.UNKNOWN);
            this.currStateUI.SetStatus("Retrieving terminal software version. ");
            this.enmZINGCommand = ZINGCommands.VERSION_CMD;

            // Refreshing the host makes the request go to the current strIPAddress even if the
            // sender held an older address.
            sckzing.UpdateHost(this.strIPAddress);
            sckzing.Connect();
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Check if the threshold date supports pulling info using additional UT info commands.
        /// </summary>
        /// <param name="strSource">The subject: software version query retrieval</param>
        /// <param name="strReferenceDate"></param>
        /// <returns>true if criterion is met else false</returns>
        private bool Util_CheckThresholdDate(string strSource, string strReferenceDate)
        {
            int start;

            // The reference year is taken as the last four characters of strReferenceDate.
            string refYear = strReferenceDate.Substring(strReferenceDate.Length - 4, 4);
            this.LogMessage(EnumLogLevel.INFO, "Util_CheckThresholdDate(1) - refYear=" + refYear);

            start = strSource.IndexOf(", ");

            // The source year is the four characters that start 8 characters after the first ", "
            // in strSource.
            string strLocalCopy = strSource.Substring(start + 8, 4);
            this.LogMessage(EnumLogLevel.ERROR_REPORT, "strLocalCopy=" + strLocalCopy);

            int localYear = 0;
            int serverYear = 0;

            // Both texts must parse as integers. Otherwise the method logs the values and returns
            // false.
            if (int.TryParse(strLocalCopy, out serverYear) && int.TryParse(refYear, out localYear))
            {
                // Equal years count as new enough. Only an older source year returns false.
                if (serverYear >= localYear)
                {
                    this.LogMessage(EnumLogLevel.INFO, "Ok to request Comprehensive Release-Info.");
                    return true;
                }
                else
                {
                    this.LogMessage(EnumLogLevel.INFO, "Older release, skip Release-Info request.");
                }
            }
            else
            {
                this.LogMessage(EnumLogLevel.INFO, "Problem parsing integers. strLocalCopy=" + strLocalCopy + ", refYear="+refYear);
            }
            return false;
        }

        /// <summary>
        /// Get the Version string
        /// </summary>
        /// <param name="strSource">Figure out the version code </param>
        /// <returns> the version string </returns>
        private string GetVersionString(string strSource)
        {
            string version = string.Empty;

            string strVersion;

            // Two reply formats are handled. The newer one has 'BROMCompatLevel: ' and 'AppSW: '
            // tags; the older one has the version as its first word.
            if (strSource.Contains("BROMCompatLevel: "))
            {
                // The terminal's boot level is stored as a side effect, and EnableButtons and
                // SetVersion compare it with the image's level.
                this.intUtBootRomLevel = GetBootROMCompatibility(strSource);

                if (strSource.Contains("AppSW: "))
                {
                    if (Char.IsDigit(
                            strSource.Substring(strSource.IndexOf("AppSW: ") + 14), 0
                        ))
                    {
                        strVersion = strSource.Substring(
                                strSource.IndexOf("AppSW: ") + 7, 8
                            );
                    }
                    else
                    {
                        strVersion = strSource.Substring(
                            strSource.IndexOf("AppSW: ") + 7, 7
                        );
                    }
                    this.LogMessage(EnumLogLevel.INFO, "New Version Command");
                }
                else
                {
                    // A compatibility tag without an application version means the terminal is
                    // running its boot code.
                    this.blnBootRomMode = true;
                    version = "BOOTROM MODE";
                    return version;
                }
            }
            else
            {
                strVersion = strSource.Substring(0, strSource.IndexOf(" ") - 1);
                this.intUtBootRomLevel = 0;
            }

            // Get only numeric version characters from the string
            for (int i = 0; i < strVersion.Length; i++)
            {
                // Only the ASCII digits 0 to 9 (codes 48 to 57) and the dot (46) are kept, so
                // letters and separators are dropped from the cut text.
                int ch = strVersion[i];

                if ( ( ( ch >= 48 ) && ( ch <= 57 ) ) || (ch == 46) )
                {
                    version += strVersion[i];
                }
            }

            return version;
        }

        /// <summary>
        /// Get the BootROM Compatibility Level
        /// </summary>
        private int GetBootROMCompatibility(string strSource)
        {
            // Returns 0 when the tag is absent, which is the same level the older reply format
            // gets.
            int bootRomCompat = 0;
            if (strSource.Contains("BROMCompatLevel: "))
            {
                int start = strSource.IndexOf("BROMCompatLevel: ");
                // Only the single character right after the 17-character tag is read, e.g.
                // 'BROMCompatLevel: 3' gives 3. Char.GetNumericValue returns -1 for a non-numeric
                // character, so that case gives -1.
                bootRomCompat = (int)Char.GetNumericValue(strSource[start + 17]);
            }

            return bootRomCompat;
        }

        /// <summary>
        /// PicInfoOld == GetPicVersionString.
        /// </summary>
        /// <param name="strSource">The incoming string of data</param>
        /// <returns>The version string</returns>
        private string GetPicVersionString(string strSource)
        {
            string version = string.Empty;
            string strVersion = string.Empty;

            if (strSource.Contains("PIC: "))
            {
                strVersion = strSource.Substring(strSource.IndexOf("PIC: ") + 5, 7);
                this.LogMessage(EnumLogLevel.INFO, "New Version Command");
            }

            // Empty when the tag is absent, which the caller shows as UNKNOWN.
            return strVersion;
        }

        public void SetVersion()
        {
            int totalFiles = 0;
            // Factory mode is checked again here, so adding or removing factory.txt takes effect
            // on the next version reply.
            this.UI_CheckFactoryMode();

            string[] files;

            // The release series is the first four characters of the stored version, e.g.
            // '2_0_5_1' gives '2_0_', so any image named '2_0_x_y' matches it. Substring throws if
            // the stored version is shorter than four characters.
            string curVersion = this.software.GetCurrVersion().Substring(0, 4);
            string newVersion;
            bool found = false;
            string extension;

            // Outside factory mode the leading character chooses the image type: '8' means .hif
            // (iMX) and anything else means .bin.
            if (!this.blnFactoryUpgradeMode)
            {
                // blniMXrelease is set from the terminal's version, and it decides whether Telnet
                // data and post-upgrade fetches go through the software component.
                if (curVersion.Substring(0, 1) == "8")
                {
                    files = Directory.GetFiles(this.strHomeDirectory, this.hifFilePattern);
                    totalFiles = files.Length;
                    extension = ".hif";
                    this.blniMXrelease = true;
                }
                else
                {
                    files = Directory.GetFiles(this.strHomeDirectory, this.binFilePattern);
                    totalFiles = files.Length;
                    extension = ".bin";
                    this.blniMXrelease = false;
                }
            }
            else
            {
                // In factory mode a version starting with '0', such as "0_0_0_0", prefers a single
                // .hif, then a single .bin. With neither, nothing is tried and the selection
                // dialog opens.
                if (curVersion.Substring(0, 1) == "0")
                {
                    files = Directory.GetFiles(this.strHomeDirectory, this.hifFilePattern);

                    // Exactly one file is needed. Two or more .hif files fall through to the .bin
                    // search.
                    if (files.Length == 1)
                    {
                        totalFiles = files.Length;
                        extension = ".hif";
                        this.blniMXrelease = true;
                    }
                    else
                    {
                        files = Directory.GetFiles(this.strHomeDirectory, this.binFilePattern);

                        if (files.Length == 1)
                        {
                            totalFiles = files.Length;
                            extension = ".bin";
                            this.blniMXrelease = false;
                        }
                        else
                        {
                            // totalFiles of 0 skips the loop, leaves found false and leads to the
                            // factory-mode selection dialog below.
                            totalFiles = 0;
                            extension = ".bin";
                            this.blniMXrelease = false;
                        }
                    }
                }
                else if (curVersion.Substring(0, 1) == "8")
                {
                    // Factory mode with an '8' version behaves like normal mode: every .hif image
                    // is tried.
                    files = Directory.GetFiles(this.strHomeDirectory, this.hifFilePattern);
                    totalFiles = files.Length;
                    extension = ".hif";
                    this.blniMXrelease = true;
                }
                else
                {
                    files = Directory.GetFiles(this.strHomeDirectory, this.binFilePattern);
                    totalFiles = files.Length;
                    extension = ".bin";
                    this.blniMXrelease = false;
                }
            }

            // Files are tried in directory order, and the loop stops at the first match.
            for (int i = 0; i < totalFiles; i++)
            {

                string strFile = files[i];

                // The date is overwritten for each file tried, so it belongs to the matched file
                // or, when none matches, to the last one tried.
                DateTime lastModified = System.IO.File.GetLastWriteTime(strFile);
                this.strNewSoftwareDate = lastModified.ToString("yyyy-MM-dd");

                // Same name parsing as InitializeFiles: the text between 'bganx_' and the
                // extension becomes the version.
                int start = strFile.IndexOf(BGANPlatform.BINARY_PREFIX);

                start = start + BGANPlatform.BINARY_PREFIX.Length;

                // IndexOf finds the first occurrence of the extension text in the full path.
                int end = strFile.IndexOf(extension);

                string strResult = strFile.Substring(start, end - start);

                // Each tried file is stored as the new version, so when nothing matches the last
                // tried file's version remains stored.
                this.software.SetNewVersion(strResult);
                // The file's series is compared with the terminal's in the same underscore form,
                // e.g. '2_0_'.
                newVersion = this.software.GetNewVersion().Substring(0, 4);

                // Search the match for the release series match and set the appropriate
                if ((curVersion == newVersion) || (this.blnBootRomMode) || (this.blnFactoryUpgradeMode))
                {
                    // The first file that matches the series wins. BOOTROM or factory mode accepts
                    // the first file tried.
                    found = true;

                    string strTemp = Utility.SearchAndReplace(strResult, "_", ".");

                    this.currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.NEW_VERSION, strTemp);

                    // Get the bootcompat value
                    // if this is BootROMmode then directly set the flags. Note that BootCompat doesn't
                    // exist in BootRomMode. Hence the assumption of Sw Ugrade is valid.
                    int intReads = 16;
                    // A 16-byte window is read starting 18 bytes before the end of the file, which
                    // covers all but the last two bytes of the tail.
                    byte[] payload = new byte[intReads];
                    int indexAt = 0;
                    string fContents = string.Empty;

                    using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read))
                    {
                        long fileLength = fs.Length;

                        // Seek throws for files shorter than 18 bytes, because the position would
                        // be negative.
                        fs.Seek(fileLength - 18, SeekOrigin.Begin);   // seeks to the value position
                        fs.Read(payload, indexAt, intReads);  // move into buffer
                        fContents = System.Text.Encoding.UTF8.GetString(payload);
                    }
                    // If the tail holds 'bootcomp=', the text after the first nine characters of
                    // the window is parsed as the level, e.g. 'bootcomp=2' gives 2. Int32.Parse
                    // throws if anything non-numeric follows.
                    if (fContents.Contains("bootcomp="))
                    {
                        this.intBinBootCompatLevel = Int32.Parse(fContents.Substring(9));
                    }
                    else
                    {
                        // Images without the marker are treated as boot compatibility level 1.
                        this.intBinBootCompatLevel = 1;
                    }

                    this.LogMessage(EnumLogLevel.INFO, "BootROM compabilility level of .bin file " + strFile + " is: " + this.intBinBootCompatLevel);
                    this.LogMessage(EnumLogLevel.INFO, "BootROM compabilility level of UT is: " + this.intUtBootRomLevel);

                    // An image older than the terminal's boot level disables Software, warns the
                    // user and leaves the loop. The program keeps running, so PIC work and Restore
                    // stay possible.
                    if (this.intBinBootCompatLevel < this.intUtBootRomLevel)
                    {
                        this.LogMessage(EnumLogLevel.INFO, "Upgrader software boot level is " + this.intBinBootCompatLevel + ", therefore disallowing software Upgrade.");

                        // Software upgrade disabled
                        this.configuration.dictionaryUpgradableComponents[SOFTWARE] = false;

                        MessageBox.Show("WARNING:" + Environment.NewLine + Environment.NewLine +
                            "You are trying to use this Upgrader on a terminal\n that has newer firmware than this Upgrader. " 
                            + Environment.NewLine + Environment.NewLine + "Please use a newer Upgrader version." + Environment.NewLine +
                            Environment.NewLine + "You will not be allowed to upgrade software.", this.platformName,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    }
                    else
                    {
                        this.LogMessage(EnumLogLevel.INFO, "Upgrader software boot level is " + this.intBinBootCompatLevel + ", therefore allowing software Upgrade.");

                        // Software upgrade enabled
                        this.configuration.dictionaryUpgradableComponents[SOFTWARE] = true;
                    }

                    // This is to escape the for loop. Intentionally escaping here.
                    break;
                }
            } // EOF: for loop

            // With no match, factory mode asks the user to pick an image on an STA thread. Normal
            // mode warns and exits.
            if (!found)
            {
                if (this.blnFactoryUpgradeMode)
                {
                    // Same dialog and threading as the BOOTROM case in HandleZingDataArrival.
                    System.Threading.Thread binSelectionThread = new System.Threading.Thread(this.HandleBinSelection);
                    binSelectionThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    binSelectionThread.Start();
                }
                else
                {
                    // Outside factory mode an image from another release series is not offered, so
                    // the program ends.
                    MessageBox.Show(
                        "Unable to find binary file with release series match " + Environment.NewLine +
                        "Please make sure the correct binary file is in the directory.",
                        this.platformName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    Utility.ExitApplication();
                }
            }
        }

        /// <summary>
        /// Executed/triggered after upgrade is completed
        /// </summary>
        public void UpgradeComplete()
        {
            LogMessage(EnumLogLevel.INFO, "[Call]: UpgradeComplete()");
            // Retries are enabled because the terminal may still be restarting when the first
            // request goes out.
            this.blnRetryVersionFetch = true;

            // Upgrade Done, fire GetCurrentSoftwareVersion() Now.
            if (this.blniMXrelease )
            {
                // iMX releases fetch the version over the component's Telnet link. The thread
                // blocks for 7 s and the UI is then unlocked without checking the reply.
                this.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_VERSION_REQ;
                software.telnet.Connect();
                System.Threading.Thread.Sleep(7000);
                this.SetMouseCursor(CursorType.CT_NORMAL);
                this.currStateUI.SetStatus("Software version successfully retrieved. ");
                this.currStateUI.UpgradingNone();
                this.EnableUserControls();
            }
            else
            {
                // Other releases use a ZING version request. Its reply, and then the PIC
                // release-info reply, continue the flow through Handle_UpgradeState.
                this.ZingReq_GetCurrentSoftwareVersion();
            }
            
            // Both pending flags are cleared right after the request starts, without waiting for
            // the reply.
            this.blnBinUpgradePending = false;
            this.blnPicUpgradePending = false;
        }

        /// <summary>
        /// Initialization FTP Checks. to be performed after services startup. This function
        /// is called from the Tick function.
        /// </summary>
        private void AppInitFtpTrigger()
        {
            LogMessage(EnumLogLevel.DETAIL, "[Call]: AppInitFtpTrigger()");
            // Round-trip check: the local file is written, uploaded to /tffs0, downloaded back
            // over the same local file, and the remote copy deleted. Each step runs only if the
            // one before it reported "NO ERROR".
            string testFileName = "upg_test.txt";
            string localFileName = this.strHomeDirectory + testFileName;
            string remoteFileName = "/tffs0/" + testFileName;

            // If the FTP session cannot be set up nothing else happens. The comment at the end of
            // this block states the message box was already shown.
            if (this.ftp.FtpConnectionSetup(true))
            {
                // All GOOD.
                LogMessage(EnumLogLevel.INFO, "Attempting Init FTP checks.");

                // Create a test file on client side.
                try
                {
                    // A local write failure is logged and ends the check before any FTP traffic.
                    System.IO.File.WriteAllText(localFileName, "Test Data. " + "Test Data. " + "Test Data. " + "Test Data.");
                }
                catch (System.Exception io)
                {
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "Cannot write locally. Error message : " + io.ToString());
                    return;
                }

                // Success is detected by "NO ERROR" appearing in the text each FTP call returns.
                if (this.ftp.Upload(localFileName, remoteFileName).Contains("NO ERROR"))
                {
                    this.LogMessage(EnumLogLevel.INFO, "Test file PUT Successful.");
                    // The download overwrites the local test file, so a success means the terminal
                    // returned the file it was sent.
                    if (this.ftp.Download(remoteFileName, localFileName).Contains("NO ERROR"))
                    {
                        this.LogMessage(EnumLogLevel.INFO, "Test file GET Successful.");
                        // Only a full round trip sets the success status. Failures are logged and
                        // not shown to the user.
                        if (this.ftp.Delete(remoteFileName).Contains("NO ERROR"))
                        {
                            this.LogMessage(EnumLogLevel.INFO, "Test file DEL Successful.");
                            this.currStateUI.SetStatus("Upgrader Initialization Successful. ");
                        }
                        else
                        {
                            this.LogMessage(EnumLogLevel.ERROR_REPORT, "Test file PUT failure.");
                        }
                    }
                    else
                    {
                        this.LogMessage(EnumLogLevel.ERROR_REPORT, "Test file GET failure.");
                    }
                }
                else
                {
                    this.LogMessage(EnumLogLevel.ERROR_REPORT, "Test file PUT failure.");
                }

                // Cleanup Local copy of the test file.
                if (!this.blniMXrelease)
                {
                    // The local copy is removed only for non-iMX releases. For iMX releases the
                    // file stays in the home directory.
                    foreach (string str in Directory.GetFiles(this.strHomeDirectory, testFileName))
                    {
                        Utility.DeleteLocalFile(str);
                    }
                }
            }// else connection not made. Message box already produced, no communication to terminal
        }
#endregion
        #endregion

        #endregion
    }
}
