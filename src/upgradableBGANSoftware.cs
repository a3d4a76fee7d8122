/*
 * Runs a terminal software upgrade, and a restore from local backups, as a chain of asynchronous
 * steps linked by state kept on the shared platform object: upgPrepState, iMXUpgradeState,
 * enmFTPCommand and enmZINGCommand. Upgrade walks the preparation states. When blniMXrelease is
 * set it logs in over telnet and uploads a .hif file. Otherwise it reads the terminal's image
 * pointer file over FTP, prunes old binaries, backs up the running binary and uploads the new one.
 * Completion callbacks such as ProcessTelnetData and HandleFTPExecutionCompleted read the shared
 * state to choose the next step, and single-shot timers put fixed pauses between steps. The last
 * step uploads a small file naming the new binary, and five seconds later the platform is asked to
 * reset the terminal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Timers;

namespace UpgraderPlus
{
    /// <summary>
    /// Upgradable for terminal software; currVersion is kept with underscores between fields, such
    /// as "1_2_3_4", and the same form is used in backup and upload file names.
    /// </summary>
    public class UpgradableBGANSoftware: Upgradable
    {

        /// <summary>
        /// Socket used for one-shot requests to the terminal (disk check, stack halt, WLAN
        /// version); the request is selected by BGAN.enmZINGCommand, which each caller sets before
        /// Connect.
        /// </summary>
        private ZingSender      zing;
        private BGANPlatform    BGAN;
        /// <summary>
        /// FTP client taken from the platform; Upload and Download return "NO ERROR" on success,
        /// and HandleFTPExecutionCompleted picks its next step from enmFTPCommand, which every
        /// BeginExecute caller here sets first.
        /// </summary>
        private FtpSender       ftp;
        /// <summary>
        /// Telnet session whose received text ProcessTelnetData interprets; what it sends in reply
        /// depends on BGAN.iMXUpgradeState, which is set before each Connect.
        /// </summary>
        public  TelnetSender    telnet;
        public  StateUI         currStateUI;

        /// <summary>
        /// Single-shot 5 s pause after the pointer or done file upload, ending in
        /// BGAN.ResetTerminal.
        /// </summary>
        private  System.Timers.Timer tmrFiveSecDelay;
        /// <summary>
        /// Single-shot 2 s pause started by InitRawFtpUpgPhase before the new binary is uploaded.
        /// </summary>
        private  System.Timers.Timer tmrUpgradeTrig;
        /// <summary>
        /// Single-shot 10 s timer started after the upgrade's telnet connect; it shares the
        /// tmrUpgradeTrig handler, so when it fires the .hif upload starts whether or not the
        /// telnet exchange has reached IMX_UPG_STATE_PREP_DONE.
        /// </summary>
        private  System.Timers.Timer tmrTelnetResponse;
        /// <summary>
        /// Single-shot 2 s pause between a successful binary upload and CreateAndSendImageFile.
        /// </summary>
        private  System.Timers.Timer tmrFTPReconnectDelay;

        // Constructor
        public UpgradableBGANSoftware(BGANPlatform platform)
        {
            // The UI, telnet, socket and FTP objects are read from the platform once here, so they
            // must already exist on it when this object is built.
            currStateUI         = platform.GetUIState();
            telnet              = platform.telnet;
            BGAN                = platform;
            newVersion          = "UNAVAILABLE";
            // "0_0_0_0" marks the version as not yet read: Restore fetches the version while it
            // still holds this value, and its "0_" start lets Util_DetectReleaseSeriesConflict
            // allow any upgrade.
            currVersion         = "0_0_0_0";

            zing                = platform.sckzing;
            ftp                 = platform.ftp;

            // Five-second-Delay Timer 
            tmrFiveSecDelay             = new System.Timers.Timer();
            tmrFiveSecDelay.Interval    = 5000;
            // AutoReset false makes each timer fire once per Start; the handlers also call Stop
            // before acting.
            tmrFiveSecDelay.AutoReset   = false;
            tmrFiveSecDelay.Elapsed     += new System.Timers.ElapsedEventHandler(HandleFiveSecDelayTimer);

            // FTP Connection Delay Timer 
            tmrFTPReconnectDelay                = new System.Timers.Timer();
            tmrFTPReconnectDelay.Interval       = 2000;
            tmrFTPReconnectDelay.AutoReset      = false;
            tmrFTPReconnectDelay.Elapsed        += new System.Timers.ElapsedEventHandler(HandleFTPReconnectDelayTimer);

            // Upgrade-Trigger Timer
            tmrUpgradeTrig              = new System.Timers.Timer();
            tmrUpgradeTrig.Interval     = 2000;
            tmrUpgradeTrig.AutoReset    = false;
            tmrUpgradeTrig.Elapsed      += new System.Timers.ElapsedEventHandler(HandleUpgradeTrigTimerTick);

            // Telnet Response Timer
            tmrTelnetResponse           = new System.Timers.Timer();
            tmrTelnetResponse.Interval  = 10000;
            tmrTelnetResponse.AutoReset = false;
            // Same handler as tmrUpgradeTrig; that handler stops both timers, so whichever fires
            // first cancels the other and the upload is started once.
            tmrTelnetResponse.Elapsed   += new System.Timers.ElapsedEventHandler(HandleUpgradeTrigTimerTick);

        } // End of constructor

        /// <summary>
        /// Advances the telnet dialogue one step per received chunk, dispatching on
        /// BGAN.iMXUpgradeState. Three sequences share it: reading the version (VERSION_REQ to
        /// VERSION_RECIEVED), checking the disk (CHKDSK to DISK_READY) and preparing the upgrade
        /// (PREP_INIT_CONNECT to PREP_DONE). A chunk that matches none of the prompts expected in
        /// the current state leaves the state unchanged, so the next chunk is tested against the
        /// same prompts.
        /// </summary>
        public void ProcessTelnetData(CommunicationObject obj)
        {
            string  strResponse;
            string  strSendCommand;

            // Only the first string is examined, so obj.listString must hold at least one entry.
            strResponse = obj.listString[0];

            BGAN.LogMessage(EnumLogLevel.DETAIL, "__________________________________________");
            BGAN.LogMessage(EnumLogLevel.DETAIL, "processTelnetData()");
            // The busy cursor is set on every chunk; only the branches that end a session put the
            // normal cursor back.
            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            switch (BGAN.iMXUpgradeState)
            {
                case EnumiMXUpgradeState.IMX_UPG_STATE_VERSION_REQ:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_VERSION_REQ");
                        // A login prompt means credentials come first; the username goes out here
                        // and the password is answered in IMX_UPG_STATE_PREP_UNAME_SENT.
                        if (strResponse.Contains("login:") || strResponse.Contains("Username:") )
                        {
                            strSendCommand = "bganuser" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_UNAME_SENT;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_PREP_UNAME_SENT");
                        }
                        else if (strResponse.Contains("->"))
                        {
                            strSendCommand = "print_release"+ "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand,strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_RECIEVE_VERSION;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_RECIEVE_VERSION");
                        }
                        else if (strResponse.Contains("Sorry, session limit reached."))
                        {
                            BGAN.blniMXrelease = false;
                            telnet.Disconnect();
                            BGAN.SetMouseCursor(CursorType.CT_NORMAL);

                        }
                    }
               break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_PREP_UNAME_SENT:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_PREP_UNAME_SENT");
                        // Reached only after the username was sent; other text is ignored until
                        // the password prompt appears.
                        if (strResponse.Contains("Password:"))
                        {
                            strSendCommand = "<TERMINAL_PASSWORD>" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "Sending Password..");
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_PASSWD_SENT;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_PREP_PASSWD_SENT");
                            currStateUI.SetStatus("Connecting... ");
                        }
                    }
                    break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_PREP_PASSWD_SENT:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_PREP_PASSWD_SENT");

                        // Login succeeded; sends the same release query as the direct-prompt
                        // branch of IMX_UPG_STATE_VERSION_REQ.
                        if (strResponse.Contains("->"))
                        {
                            strSendCommand = "print_release" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_RECIEVE_VERSION;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_RECIEVE_VERSION");
                            currStateUI.SetStatus("Connected! ");
                        }
                    }
                    break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_RECIEVE_VERSION:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_RECIEVE_VERSION");

                        // The first chunk after print_release decides the outcome: with "Release:"
                        // the version is parsed, without it blniMXrelease is cleared, and in both
                        // cases the session is closed below.
                        if (strResponse.Contains("Release:"))
                        {
                            // A release line sets blnBootRomMode, which makes UpgradePrep start at
                            // UPG_PREP_STACK_READY and makes PerformCurrentReleaseBackup skip the
                            // backup.
                            BGAN.blnBootRomMode = true;

                            string version = string.Empty;
                            string strVersion;
                            if (char.IsDigit(strResponse.Substring(strResponse.IndexOf("Release: ") + 16), 0))
                            {
                                strVersion = strResponse.Substring(strResponse.IndexOf("Release: ") + 9, 8);
                                
                            }
                            else
                            {
                                strVersion = strResponse.Substring(strResponse.IndexOf("Release: ") + 9, 7);
                               
                            }

                            BGAN.LogMessage(EnumLogLevel.INFO, "Version: "+strVersion);

                            // Keeps only ASCII digits (48 to 57) and '.' (46), dropping any other
                            // character caught by the fixed-length cut.
                            for (int i = 0; i < strVersion.Length; i++)
                            {
                                int ch = strVersion[i];
                                
                                if ((ch >= 48 && ch <= 57) || ch==46)
                                {
                                    version += strVersion[i];
                                }
                            }

                            currStateUI.SetBoxContent(BoxNumber.BOX1, BoxsContent.CURRENT_VERSION, version);
                            version = Utility.SearchAndReplace(version, ".", "_");
                            SetCurrVersion(version);
                            BGAN.SetVersion();
                            BGAN.firstbootromcheck = false;

                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_VERSION_RECIEVED");
                            currStateUI.SetStatus("Software version successfully retrieved. ");
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_VERSION_RECIEVED;
                        }
                        else
                                {
                                    BGAN.blniMXrelease = false;
                                }
                                // Runs for every chunk in this state, matched or not, so the
                                // version session always ends after one reply.
                                telnet.Disconnect();
                                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                    }
                break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_CHKDSK:
                    { // For Connect Req...
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_CHKDSK");
                        //check modem started or not. If started means booted modem then sent CHKDSK Command.
                        if (strResponse.Contains("->"))
                        {
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "Connect outcome :" + Utility.DataDump(strResponse, strResponse.Length));
                            strSendCommand = "chkdsk \"/tffs0/\",2,0x200" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_CHECKING;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_CHECKING");
                        }
                    }
                    break;                

                case EnumiMXUpgradeState.IMX_UPG_STATE_CHECKING:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_CHECKING");
                        // The "value = 0 = 0x0" return line marks success; the session is closed
                        // and IMX_UPG_STATE_DISK_READY ends Upgrade's polling loop early. Any
                        // other output leaves the state at CHECKING.
                        if (strResponse.Contains("value = 0 = 0x0"))
                        {
                            BGAN.LogMessage(EnumLogLevel.DETAIL,
                                            "Connect outcome :" + Utility.DataDump(strResponse, strResponse.Length));
                            telnet.Disconnect();
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_DISK_READY;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_DISK_READY");
                        }
                    }
                    break;                

                case EnumiMXUpgradeState.IMX_UPG_STATE_PREP_INIT_CONNECT:
                    { // Telnet : Return from Sending Connect-cmd 
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_INIT_CONNECT");
                        // Same login start as the version path, but it leads into the upgrade
                        // states IMX_UPG_STATE_UNAME_SENT and IMX_UPG_STATE_PASSWD_SENT.
                        if (strResponse.Contains("login:") || strResponse.Contains("Username:") )
                        {
                            strSendCommand = "bganuser" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_UNAME_SENT;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_UNAME_SENT");

                        }
                        else if (strResponse.Contains("[BSP 2C]") || strResponse.Contains("[BSP 2A]") && strResponse.Contains("Username:"))
                        {
                            strSendCommand = "bganuser" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_UNAME_SENT;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_UNAME_SENT");
                        }
                        else if (strResponse.Contains("->"))
                        {
                            BGAN.LogMessage(EnumLogLevel.INFO, "Connect outcome:" + Utility.DataDump(strResponse, strResponse.Length));
                            // Already at a prompt: changes to /ram0/, under which the .hif is
                            // later uploaded as /ram0/swupgrade/.
                            strSendCommand = "cd \"/ram0/\"" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_LOGGEDIN;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_PREP_LOGGEDIN");
                        }
                        else if (strResponse.Contains("Sorry, session limit reached."))
                        {
                            // Unlike the version path, a full session table here aborts the
                            // upgrade: the user is warned and the FTP buttons are disabled.
                            currStateUI.SetStatus("Software Upgrade failed. Close and restart Upgrader. ");
                            MessageBox.Show("Software Upgrade failed. Close and restart Upgrader. " + Environment.NewLine + "Make sure there is other no active Telnet session to the TE.",
                                            BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            telnet.Disconnect();
                            BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                            BGAN.DisableFTPbuttons();
                        }
                    }
                break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_UNAME_SENT:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_UNAME_SENT");
                        if (strResponse.Contains("Password:"))
                        {
                            strSendCommand = "<TERMINAL_PASSWORD>" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "Sending Password..");
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PASSWD_SENT;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_PASSWD_SENT");
                            currStateUI.SetStatus("Connecting... ");
                        }
                    }
                    break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_PASSWD_SENT:
                    { // For CMD-Prompt SENT
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_PASSWD_SENT");

                        if (strResponse.Contains("->"))
                        {
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "Connect outcome :" + Utility.DataDump(strResponse, strResponse.Length));
                            // Same /ram0/ change as the direct-prompt branch of
                            // IMX_UPG_STATE_PREP_INIT_CONNECT, reached after the password was
                            // accepted.
                            strSendCommand = "cd \"/ram0/\"" + "\r\n";
                            BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                            telnet.Send(strSendCommand);
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_LOGGEDIN;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_LOGGEDIN");
                            currStateUI.SetStatus("Connected! ");
                        }
                    }
                    break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_PREP_LOGGEDIN:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_PREP_LOGGEDIN");
                        BGAN.SetMouseCursor(CursorType.CT_BUSY);

                        // The reply to the cd command is examined here. In bootrom mode its zero
                        // return leads to creating swupgrade under /ram0/; any other reply waits
                        // for the next chunk.
                        if (BGAN.blnBootRomMode)
                        {
                            if (strResponse.Contains("value = 0 = 0x0"))
                            {
                                strSendCommand = "mkdir \"swupgrade\"" + "\r\n";
                                BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendCommand, strSendCommand.Length));
                                telnet.Send(strSendCommand);
                                BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_DIRCREATED;
                                BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_PREP_DIRCREATED");
                                currStateUI.SetStatus("Continuing Software Upgrade...");
                            }//End - if
                        }
                        else
                        {
                            // Outside bootrom mode the directory is not created: the state is set
                            // and control jumps straight to the PREP_DIRCREATED case, so the
                            // session closes within this same call.
                            BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_DIRCREATED;
                            BGAN.LogMessage(EnumLogLevel.DETAIL, "Not in BOOTROM mode, skipping directory creation.");
                            currStateUI.SetStatus("Continuing Software Upgrade...");
                            goto case EnumiMXUpgradeState.IMX_UPG_STATE_PREP_DIRCREATED;
                        }
                    }
                    break;

                case EnumiMXUpgradeState.IMX_UPG_STATE_PREP_DIRCREATED:
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: IMX_UPG_STATE_PREP_DIRCREATED");
                        BGAN.SetMouseCursor(CursorType.CT_BUSY);
                        // Closing the session ends the telnet part; the .hif upload is started
                        // when tmrTelnetResponse fires, not by this state change.
                        telnet.Disconnect();
                        BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_DONE;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "iMXUpgradeState = IMX_UPG_STATE_PREP_DONE");
                    }
                    break;

                // States without a case, such as VERSION_RECIEVED, DISK_READY and PREP_DONE,
                // ignore further data apart from the cursor.
                default:
                        BGAN.SetMouseCursor(CursorType.CT_BUSY);
                        break;

            }// End Switch
        }// End - processTelnetData

        /// <summary>
        /// Entry point of an upgrade: checks that newVersion may replace currVersion, clears old
        /// pointer files from the home directory, chooses the starting preparation state and runs
        /// Upgrade.
        /// </summary>
        public override void UpgradePrep()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> Software: UpgradePrep()");
            // Util_DetectReleaseSeriesConflict returns true when the upgrade is allowed, so false
            // is the conflict case.
            if (false == Util_DetectReleaseSeriesConflict(newVersion))
            {
                MessageBox.Show("Release Series conflict detected. Upgrade not possible. ", 
                                 BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Error);

                currStateUI.SetStatus("Release Series conflict detected. Upgrade not possible. ");
                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                return;
            }

            // Clean up any Remaining ImagePointerFile in Home Dir
            Util_CleanUpHomeDirectory();

            // Bootrom mode skips the file-system check and the stack halt by starting at
            // UPG_PREP_STACK_READY; otherwise preparation starts from UPG_PREP_IDLE.
            if (BGAN.blnBootRomMode == true)
            {
                BGAN.upgPrepState = EnumUpgradePrepState.UPG_PREP_STACK_READY;
                BGAN.LogMessage(EnumLogLevel.DETAIL, "upgPrepState = UPG_PREP_STACK_READY");
            }
            else
            {
                BGAN.upgPrepState = EnumUpgradePrepState.UPG_PREP_IDLE;
                BGAN.LogMessage(EnumLogLevel.DETAIL, "upgPrepState = UPG_PREP_IDLE");
            }

            // Upgrade can return before the upgrade ends; later steps run from completion handlers
            // and timers, while the progress display moves to the binary stage now.
            Upgrade();
            BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_SW_BIN);
        }
        
        /// <summary>
        /// Lets the user choose a backed-up release from strBackupDirectory, prepares the terminal
        /// over the zing socket and uploads that binary into the terminal's image directory;
        /// RestoreUploadComplete then uploads the pointer file naming it.
        /// </summary>
        public override void Restore()
        {
            BGAN.blnGPSBypassModeRspRecvd = false;

            // Without an IP address nothing is attempted and the user is asked to enter one.
            if (BGAN.strIPAddress != "")
            {
                // Still the constructor's placeholder: the version is fetched first because the
                // series check below compares against currVersion. If the fetch has not finished
                // within the one-second pause, currVersion keeps "0_0_0_0" and the check treats it
                // as a development release.
                if (currVersion.Equals("0_0_0_0"))
                {
                    BGAN.blnRetryVersionFetch = false;
                    BGAN.GetCurrentSoftwareVersion();
                    Thread.Sleep(1000);
                }

                // Restore returns quietly, with only a log line, until the platform reports that
                // FTP may be used.
                if(BGAN.blnIsOkToFTP == false)
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Cannot Restore yet, not OK to FTP");
                    return;
                }

                BGAN.SetMouseCursor(CursorType.CT_BUSY);

                BGAN.LogMessage(EnumLogLevel.INFO, "checking for backups. Backup directory is" + BGAN.strBackupDirectory);

                // binFilePattern is the search pattern; with no match the Restore button is
                // disabled so an empty list is not offered again.
                string[] filePaths = Directory.GetFiles(BGAN.strBackupDirectory, BGAN.binFilePattern);
                if (filePaths.Length == 0)
                {
                    currStateUI.disableRestoreButton();
                    BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                    MessageBox.Show("No Restore versions available. ",
                                        BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                List<string> tempList = new List<string>();
                string strFileNameTmp;
                int intIndex;
                int iEndIndex;
                foreach (string item in filePaths)
                {
                    intIndex = item.IndexOf("bganx_");
                    intIndex += "bganx_".Length;
                    iEndIndex = item.IndexOf(".bin");
                    strFileNameTmp = item.Substring(intIndex, iEndIndex - intIndex);

                    tempList.Add(Utility.SearchAndReplace(strFileNameTmp, "_", "."));
                }
                
                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                RestoreForm restoreForm = new RestoreForm(BGAN.GetPlatformName(), tempList);
                if (restoreForm.ShowDialog() == DialogResult.Cancel)
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Restoration Cancelled. User did not choose a version.");
                    return;
                }

                // The dotted choice is turned back into the underscore form to find its file; if
                // no path ends with binFilePrefix plus that version and ".bin", selectedFilePath
                // stays empty and the method ends without action.
                string selectedVersion = restoreForm.GetValue();
                selectedVersion = Utility.SearchAndReplace(selectedVersion, ".", "_");
                string selectedFilePath = string.Empty;

                foreach (string item in filePaths)
                {
                    if (item.EndsWith(BGAN.binFilePrefix + selectedVersion + ".bin"))
                    {
                        selectedFilePath = item;
                        break;
                    }
                }

                if (selectedFilePath != "")
                {
                    if (MessageBox.Show("Please confirm your selection " + Environment.NewLine + Environment.NewLine
                                        + "Do you want to proceed Restoring the Release: " + Utility.SearchAndReplace(selectedVersion, "_", ".") + Environment.NewLine,
                                        BGAN.GetPlatformName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "Operation cancelled");
                        return;
                    }

                    BGAN.SetMouseCursor(CursorType.CT_BUSY);

               
                    // The chosen backup must pass the same series rule as an upgrade; a failure
                    // also disables the Restore button.
                    if (Util_DetectReleaseSeriesConflict(selectedVersion) == false)
                    {
                        BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                        MessageBox.Show("Release Series conflict detected. Restore not possible. ", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        currStateUI.SetStatus("Release Series conflict detected. Restore not possible. ");
                        currStateUI.disableRestoreButton();
                        return;
                    }

                    // Marks the restore as running; ImageFileUploadFailed clears it again if the
                    // pointer file cannot be uploaded.
                    BGAN.blnIsRestoreInProgress = true;

                    BGAN.LogMessage(EnumLogLevel.INFO, "Performing terminal checks.");
                    // Disk check, then stack halt, over the zing socket, each followed by a fixed
                    // pause that gives the terminal time to act before the next request.
                    ZingReq_PrepareTerminalFileSystem();
                    Thread.Sleep(2000);

                    BGAN.LogMessage(EnumLogLevel.INFO, "Preparing terminal for Upgrade.");
                    ZingReq_HaltStack();
                    Thread.Sleep(3000);
                  
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                        
                    BGAN.LogMessage(EnumLogLevel.INFO, "Terminal Restore preparation: " + selectedVersion + "...");

                    // The backup goes to the same place RawFtpUpgradeNewBinary writes a new
                    // binary: /tffs0/, the image directory, then binFilePrefix, the version and
                    // ".bin".
                    string remoteFileLocation = "/tffs0/" + BGAN.imageDirectoryName + "/" + BGAN.binFilePrefix + selectedVersion + ".bin";

                    currStateUI.SetStatus("Restoring BGAN terminal with version " + Utility.SearchAndReplace(selectedVersion, "_", ".") + "...");

                    // The PUT is only started after FtpConnectionSetup succeeds; on failure the
                    // user gets the connectivity checklist and the FTP buttons are disabled.
                    if (true == ftp.FtpConnectionSetup(true))
                    {
                        BGAN.SetMouseCursor(CursorType.CT_BUSY);
                        RawFtpUploadBinary(remoteFileLocation, selectedFilePath);
                    }
                    else
                    {
                        BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[Upgrade Error]: Restore-Connection establishment failure.");
                        MessageBox.Show("Cannot connect to terminal. \r\n"
                            + "- Make sure terminal is Powered up.\r\n- Check all cable connections.\r\n"
                            + "- Select the menu: 'Tools -> Get Software Version' to check terminal connectivity.\r\n"
                            + "- Continue if connectivity is alright.\r\n",
                            BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        currStateUI.SetStatus("");
                        BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                        BGAN.DisableFTPbuttons();
                    }
                }
            }
            else
            {
                MessageBox.Show("Please enter terminal's IP address.", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }//End - Restore

        public override void RestorePrep()
        {
            // Restore does its own terminal preparation, so no separate preparation step is
            // needed.
            Restore();
        }

        /// <summary>
        /// Second half of a restore: while the connection is up, uploads the pointer file naming
        /// the restored binary; otherwise only the status line is cleared.
        /// </summary>
        public void RestoreUploadComplete(CommunicationObject result)
        {
            if (!BGAN.blnConnectionDown)
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Binary Restore Successful ! Uploading image.");
                CreateAndSendRestoreImageFile(result);  // Only then proceed to upload 'image'.            
                BGAN.DisableProgressBar();
            }
            else
            {
                currStateUI.SetStatus("");
            }
        }

        public void CreateAndSendRestoreImageFile(CommunicationObject result)
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: createAndSendRestoreImageFile()");
            string strUploadedFilePath;
            // result.arg1 holds the remote path of the uploaded binary and becomes the whole
            // content of the pointer file, e.g. "/tffs0/<image dir>/<prefix>1_2_3_4.bin".
            strUploadedFilePath = result.arg1;

            BGAN.LogMessage(EnumLogLevel.VERBOSE, "Restored Software Path: "+ strUploadedFilePath);

            string strNewBinaryImageFile;
            strNewBinaryImageFile = BGAN.strHomeDirectory + BGAN.imagePointerFileName;

            // First write the new 'image' Contents:
            try
            {
                File.WriteAllText(strNewBinaryImageFile, strUploadedFilePath);
            }
            catch (Exception ex)
            {
                // On a write failure the method returns after logging: nothing is uploaded and the
                // terminal is not reset.
                BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "Cannot create " + BGAN.strImageFile + " Error Message : " + ex.ToString());
                return;
            }

            // Second upload 'image' file:
            if (ftp.Upload(strNewBinaryImageFile, "/tffs0/" + BGAN.imagePointerFileName).Equals("NO ERROR"))
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : restore file upload Successful !");
                currStateUI.SetStatus("Uploading Image file... ");
            }
            else
            {
                BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Restore Error ] : new '" + strNewBinaryImageFile + "' file upload fail (Retrying)");
                Thread.Sleep(2000);
                //Retry-Once - Start...
                if (ftp.Upload(strNewBinaryImageFile, "/tffs0/" + BGAN.imagePointerFileName).Equals("NO ERROR"))
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : New '" + strNewBinaryImageFile + "' file restore Successful !");
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Restore Error ] : new  file upload fail");
                    ImageFileUploadFailed(strNewBinaryImageFile);
                    return;
                }
                //Retry-Once - End...
            }//End-else
            
            // The local pointer file is removed only after a successful upload, so the home
            // directory holds none afterwards.
            if (File.Exists(strNewBinaryImageFile))
            {
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Deleting generated '" + BGAN.imagePointerFileName + "' from PC.");
                File.Delete(strNewBinaryImageFile);
            }


            BGAN.LogMessage(EnumLogLevel.INFO, "enmFTPCommand " + BGAN.enmFTPCommand.ToString());

            currStateUI.SetStatus("Successfully restored! Wait... ");

            BGAN.LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + BGAN.currUpgradeState.ToString());

            BGAN.SetMouseCursor(CursorType.CT_BUSY);

            BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrFiveSecDelay.Enabled = True");
            BGAN.LogMessage(EnumLogLevel.INFO, "Restored '"+ strNewBinaryImageFile +"' .");
            // Five seconds later HandleFiveSecDelayTimer calls BGAN.ResetTerminal, the last step
            // of the restore.
            tmrFiveSecDelay.Start();

        }

        /// <summary>
        /// Closes any open zing connection, then reconnects with WLAN_VERSION_REQ as the pending
        /// command; the command is set before Connect so it is already in place when the connection
        /// opens.
        /// </summary>
        public void ZingReq_SendWlanVersionReq()
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: ZingReq_SendWlanVersionReq()");
            if (zing.IsConnected() == true)
            {
                zing.Disconnect();
            }

            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            if (BGAN.strIPAddress != "")
            {
                
                currStateUI.SetStatus("Checking Terminal Readiness...");
                BGAN.enmZINGCommand = ZINGCommands.WLAN_VERSION_REQ;
                zing.UpdateHost(BGAN.strIPAddress);
                zing.Connect();
                BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrConnect.Enabled = True");
            }
            else
            {
                MessageBox.Show("Please enter terminal's IP address.", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same disconnect-then-connect pattern with CHKDSK_CMD; used by Upgrade's UPG_PREP_IDLE
        /// state on the non-telnet path and by Restore.
        /// </summary>
        private void ZingReq_PrepareTerminalFileSystem()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> ZingReq_PrepareTerminalFileSystem()");
            if (zing.IsConnected() == true)
            {
                zing.Disconnect();
            }

            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            if (BGAN.strIPAddress != "")
            {               
                currStateUI.SetStatus("Preparing Terminal FileSystem for Upgrade.. ");
                BGAN.enmZINGCommand = ZINGCommands.CHKDSK_CMD;
                zing.UpdateHost(BGAN.strIPAddress);
                zing.Connect();
                BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrConnect.Enabled = True");
            }
            else
            {
                MessageBox.Show("Please enter terminal's IP address.", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            currStateUI.SetStatus("Preparing Terminal FileSystem for Upgrade.. ");
        }

        // Halts GPRS Stack operations so that the .bin file can be overwriten without
        //  risk of it being in-use.
        private void ZingReq_HaltStack()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> ZingReq_HaltStack()");
            if (zing.IsConnected() == true)
            {
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Closing the open Zing Socket.");
                zing.Disconnect();
            }

            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            if (BGAN.strIPAddress != "")
            {              
                currStateUI.SetStatus("Preparing for PIC-Upgrade... ");
                // HALT_GPRS_STACK is the pending command for the new connection; used by Upgrade's
                // UPG_PREP_FS_READY state on the non-telnet path and by Restore.
                BGAN.enmZINGCommand = ZINGCommands.HALT_GPRS_STACK;
                zing.UpdateHost(BGAN.strIPAddress);
                zing.Connect();
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Zing Socket State.");
                BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrConnect.Enabled = True");
            }
            else
            {
                MessageBox.Show("Please enter terminal's IP address.", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            currStateUI.SetStatus("Preparing Terminal FileSystem for Upgrade.. ");
        }

        /// <summary>
        /// Continues the FTP chain of the non-telnet upgrade, with enmFTPCommand naming the
        /// operation that just finished. The order is GET_IMG_CMD, SEARCH_ALL_BIN_FILE,
        /// DELETE_OLD_BIN_FILE (skipped when nothing is deleted), then CLS_INI_PROCEED_RAWFTP after
        /// the binary upload. Commands without a case, such as CLOSE_CONNECTION, are ignored.
        /// </summary>
        public void HandleFTPExecutionCompleted(CommunicationObject args)
        {
            List<string> binFileNames = new List<string>();

            BGAN.LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleFTPExecutionCompleted()" + BGAN.enmFTPCommand.ToString());

            switch (BGAN.enmFTPCommand)
            {
                case FTPCommands.GET_IMG_CMD:
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : Get " + BGAN.imagePointerFileName + " file successful.");
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "image-file retrieved, process the file.");
                    BGAN.blnHasImageFile = true;
                    // args.status carries the pointer file's content, the remote path of the
                    // running binary, which later decides which binary is kept and which file is
                    // backed up.
                    BGAN.strCurrentExecutable = args.status;// strCurrentExecutable is set from Processing the 'image' file.
                    UpgAction_ListBinFolder();
                    break;

                case FTPCommands.SEARCH_ALL_BIN_FILE:
                case FTPCommands.CD_TO_BIN_FOLDER:
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : List of files retrieved.");
                    binFileNames = args.listString;
                    currStateUI.SetStatus("Cleaning up obsolete files");
                    // Newlines become spaces and the ends are trimmed, so "/tffs0/d/x.bin\n"
                    // becomes "/tffs0/d/x.bin" before CleanupObsoleteFiles searches it.
                    BGAN.strCurrentExecutable = Utility.SearchAndReplace(BGAN.strCurrentExecutable, "\n", " ");
                    BGAN.strCurrentExecutable = BGAN.strCurrentExecutable.Trim();
                    CleanupObsoleteFiles(binFileNames);
                    break;

                case FTPCommands.DELETE_OLD_BIN_FILE:
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : Obsolete bin-file deletion successful.");
                    BGAN.LogMessage(EnumLogLevel.INFO, "Closing connection to terminal.");
                    currStateUI.SetStatus("Upgrade in Progress... ");
                    InitRawFtpUpgPhase();
                    break;

                case FTPCommands.CLS_INI_PROCEED_RAWFTP:
                    // "NO ERROR" means the binary arrived; tmrFTPReconnectDelay then runs
                    // CreateAndSendImageFile after 2 s. On any other result only the status is
                    // cleared and the chain stops.
                    if (args.errMsg == "NO ERROR")
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "Binary Upload Complete, proceeding to 'image' upload.");
                        tmrFTPReconnectDelay.Start();
                    }
                    else
                    {
                        currStateUI.SetStatus(string.Empty);
                    }
                    break;

                default:
                    break;
            }//End switch
        } // End- handleFTPExecutionCompleted

        /// <summary>
        /// Repeats the step that belongs to the last FTP command: a failed pointer file read
        /// restarts from UPG_InitTerminalUpgrade, a failed listing repeats only the listing, and
        /// other commands are not retried.
        /// </summary>
        public void RetryFTPOperation()
        {
            switch (BGAN.enmFTPCommand)
            {
                case FTPCommands.GET_IMG_CMD:
                    UPG_InitTerminalUpgrade();
                    break;

                case FTPCommands.SEARCH_ALL_BIN_FILE:
                    UpgAction_ListBinFolder();
                    break;

                default:
                    break;
            }//end-switch
        }//end - retryFTPOperation

        /// <summary>
        /// Steps through upgPrepState, calling itself after each state that finishes here. On the
        /// telnet path (blniMXrelease) UPG_PREP_IDLE runs the disk check, UPG_PREP_FS_READY passes
        /// straight on, and UPG_PREP_STACK_READY logs in over telnet. On the other path
        /// UPG_PREP_IDLE and UPG_PREP_FS_READY only send a zing request and leave upgPrepState
        /// unchanged. UPG_PREP_STACK_READY sets UPG_PREP_ALL_DONE first, so a repeated call logs an
        /// unexpected state rather than starting another upload.
        /// </summary>
        public override void Upgrade()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> Software.Upgrade()");
            BGAN.LogMessage(EnumLogLevel.DETAIL, "UpgPrepState: " + Utility.Util_SwUpgPrepStateString(BGAN.upgPrepState));

            switch (BGAN.upgPrepState)
            {
                case EnumUpgradePrepState.UPG_PREP_IDLE:
                    
                    if(BGAN.blniMXrelease == true)
                    {
                        // Telnet replies move ProcessTelnetData through CHKDSK, CHECKING and
                        // DISK_READY while this thread polls below.
                        BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_CHKDSK;
                        telnet.Connect();
                        // The disk check's session ends in IMX_UPG_STATE_DISK_READY.
                        for (int waited = 0; waited < TelnetSender.TELNET_TIMER_INTERVAL && BGAN.iMXUpgradeState != EnumiMXUpgradeState.IMX_UPG_STATE_DISK_READY; waited += 500)
                        {
                            Thread.Sleep(500);
                        }
                        BGAN.upgPrepState = EnumUpgradePrepState.UPG_PREP_FS_READY;
                        Upgrade();
                    }
                    else
                    {
                        ZingReq_PrepareTerminalFileSystem();
                    }

                    break;

                case EnumUpgradePrepState.UPG_PREP_FS_READY:
                    
                    if (BGAN.blniMXrelease == true)
                    {
                        BGAN.upgPrepState = EnumUpgradePrepState.UPG_PREP_STACK_READY;
                        Upgrade();
                    }
                    else
                    {
                        ZingReq_HaltStack();
                    }

                    break;

                case EnumUpgradePrepState.UPG_PREP_STACK_READY:
                    BGAN.upgPrepState = EnumUpgradePrepState.UPG_PREP_ALL_DONE;
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "upgPrepState = UPG_PREP_ALL_DONE");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    if (BGAN.blniMXrelease == true)
                    {
                        BGAN.LogMessage(EnumLogLevel.VERBOSE, "Proceeeding with iMF Upgrade...");
                        // IMX_UPG_STATE_PREP_INIT_CONNECT makes ProcessTelnetData run the login
                        // and the /ram0/ preparation; tmrTelnetResponse then starts the .hif
                        // upload after 10 s.
                        BGAN.iMXUpgradeState = EnumiMXUpgradeState.IMX_UPG_STATE_PREP_INIT_CONNECT;
                        telnet.UpdateHost(BGAN.strIPAddress);
                        telnet.Connect();
                        currStateUI.SetStatus("Attempting Software Upgrade...");
                        BGAN.LogMessage(EnumLogLevel.VERBOSE, "Starting telnet response timer...");
                        tmrTelnetResponse.Start();

                    }
                    else if (BGAN.blnBootRomMode)
                    {
                        // In bootrom mode the pointer file read, listing and cleanup are skipped
                        // and the upload starts at once; PerformCurrentReleaseBackup also skips
                        // its download in this mode.
                        BGAN.LogMessage(EnumLogLevel.VERBOSE, "BOOTROM mode, no-backup required, start upload new binary.");
                        ContinueRawFtpTerminalUpgrade();
                    }
                    else
                    {
                        BGAN.LogMessage(EnumLogLevel.VERBOSE, "Proceeeding with Regular Upgrade...");
                        // Starts the FTP chain that continues in HandleFTPExecutionCompleted.
                        UPG_InitTerminalUpgrade();
                    }
                    break;

                default:
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "Unexpected Preparation State: " + BGAN.upgPrepState.ToString());
                    break;

            }//End-switch
        }//End - Upgrade

        /// <summary>
        /// First step of the FTP chain: reads /tffs0/ plus imagePointerFileName from the terminal.
        /// GET_IMG_CMD is set first so HandleFTPExecutionCompleted passes the content on to
        /// UpgAction_ListBinFolder.
        /// </summary>
        private void UPG_InitTerminalUpgrade()
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: UPG_InitTerminalUpgrade()");
            ftp.UpdateHost(BGAN.strIPAddress);
            BGAN.enmFTPCommand = FTPCommands.GET_IMG_CMD;
            BGAN.LogMessage(EnumLogLevel.INFO, "Update UPG-State: " + Utility.CurrentUpgradeState(BGAN.enmFTPCommand));

            currStateUI.SetStatus("Downloading terminal Image to PC...");

            BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrFTPReq.Enabled = True");
      
            CommunicationObject param = new CommunicationObject();
            param.command = FTPOperations.READ.ToString();
            param.arg1 = "/tffs0/" + BGAN.imagePointerFileName;
            ftp.BeginExecute(param);
        }// End - UPG_InitTerminalUpgrade


        /// <summary>
        /// Lists the bgan*.bin files in the image directory; SEARCH_ALL_BIN_FILE makes
        /// HandleFTPExecutionCompleted pass the names in args.listString to CleanupObsoleteFiles.
        /// </summary>
        public void UpgAction_ListBinFolder()
        {
            BGAN.LogMessage(EnumLogLevel.DETAIL, "[Call]: upgAction_ListBinFolder()");
            currStateUI.SetStatus("Retrieving list of binary files..");            
            BGAN.enmFTPCommand = FTPCommands.SEARCH_ALL_BIN_FILE;
            BGAN.LogMessage(EnumLogLevel.INFO, "Update UPG-State: SEARCH_ALL_BIN_FILE");
            
            CommunicationObject param = new CommunicationObject();
            param.command = FTPOperations.LIST.ToString();
            param.arg1 = "/tffs0/" + BGAN.imageDirectoryName + "/bgan*.bin";
            ftp.BeginExecute(param);
        }// End -  UpgAction_ListBinFolder

        /// <summary>
        /// Deletes every listed binary except the one the pointer file names, then moves on to the
        /// upload phase either directly or through the DELETE completion.
        /// </summary>
        private void CleanupObsoleteFiles(List<string> binFileList)
        {
            int iDelMarkCounts = 0;
            int iTotalBinCounts = 0;
            // Without a pointer file, "bganx.bin" is the name kept.
            string strBinRetained = "bganx.bin";
            List<string> deleteBinFiles = new List<string>();

            BGAN.LogMessage(EnumLogLevel.DETAIL, "[Call]: cleanupObsoleteFiles()");
            currStateUI.SetStatus("Preparing Terminal FileSystem for Upgrade.. ");

            if (BGAN.blnHasImageFile == true)
            {
                // The kept name is the part of strCurrentExecutable after imageDirectoryName and
                // its '/': with "/tffs0/d/run.bin" and directory "d", IndexOf gives 7, the
                // adjustment is 2, and the kept name is "run.bin".
                int iStartIndex = BGAN.strCurrentExecutable.IndexOf(BGAN.imageDirectoryName);
                int iAdjust = BGAN.imageDirectoryName.Length + 1;
                strBinRetained = BGAN.strCurrentExecutable.Substring(iStartIndex + iAdjust);
            }

            foreach (string item in binFileList)
            {
                // Empty or single-space entries are neither kept nor deleted and do not count
                // toward the total.
                if (item != "" && item !=  " ")
                {
                    // Matching uses Contains, so a listed name that includes the kept name
                    // anywhere is kept as well.
                    if (item.Contains(strBinRetained))
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "Bin file to RETAIN: " + item);
                    }
                    else
                    {
                        deleteBinFiles.Add("/tffs0/" + BGAN.imageDirectoryName + "/" + item);
                        BGAN.LogMessage(EnumLogLevel.INFO, "Bin file to delete: " + item);
                        iDelMarkCounts++;
                    }
                    iTotalBinCounts += 1;
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Unknown fspec  : " + item);
                }

            }//End - foreach

            BGAN.LogMessage(EnumLogLevel.INFO, "Total number of binary files: " + iTotalBinCounts);
        
            // A DELETE is sent only when more than one binary was counted; its completion under
            // DELETE_OLD_BIN_FILE leads to InitRawFtpUpgPhase.
            if (iTotalBinCounts > 1)
            {
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Total number of deletable binary files: " + iDelMarkCounts);

                BGAN.enmFTPCommand = FTPCommands.DELETE_OLD_BIN_FILE;
                BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrFTPReq.Enabled = True");
                BGAN.LogMessage(EnumLogLevel.INFO, "Update UPG-State: DELETE_OLD_BIN_FILE");
                CommunicationObject param = new CommunicationObject();
                param.command = FTPOperations.DELETE.ToString();
                param.listString = deleteBinFiles;
                ftp.BeginExecute(param);
            }
            else
            {
                // binFileList[0] throws when the list is empty, and the catch turns that into the
                // "No binary file" message.
                try
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "No deletions required; Only one Binary exists: " + binFileList[0]);
                }
                catch
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "No deletions required; No binary file.");
                }
                BGAN.blnDeletionsPending = false;
                // No DELETE is sent on this path, so the upload phase is started here instead of
                // from the completion handler.
                InitRawFtpUpgPhase();
            }//End - if
        }//End - cleanupObsoleteFiles

        /// <summary>
        /// Only starts tmrUpgradeTrig; the upload itself begins 2 s later in
        /// HandleUpgradeTrigTimerTick.
        /// </summary>
        public void InitRawFtpUpgPhase()
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: initRawFtpUpgPhase()");
            BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrFTPReq.Enabled = True");
            BGAN.LogMessage(EnumLogLevel.DETAIL, "Closing connection to terminal.");
            BGAN.LogMessage(EnumLogLevel.INFO, "Initial Upgrade phase successful ! proceeding to file-transfer phase.");
            tmrUpgradeTrig.Start();
            BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrUpgradeTrig.Enabled = True");
        }

        // Timer-based-trigger Handler
        private void HandleUpgradeTrigTimerTick(object sender, EventArgs e)
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: HandleUpgradeTrigTimerTick()");
            // Both timers that share this handler are stopped, so a timer still pending cannot
            // start the upload a second time.
            tmrUpgradeTrig.Stop();
            tmrTelnetResponse.Stop();
            ContinueRawFtpTerminalUpgrade();
        }

        // Handles the transition phase for uploading New Binary
        private void ContinueRawFtpTerminalUpgrade()
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: continueRawFtpTerminalUpgrade()");
            // Set before the upload so that its completion in HandleFTPExecutionCompleted leads to
            // the pointer or done file upload.
            BGAN.enmFTPCommand = FTPCommands.CLS_INI_PROCEED_RAWFTP;

            // The telnet path needs no FTP connection setup or backup here.
            if(BGAN.blniMXrelease == true)
            {
                currStateUI.SetStatus("Continuing Software Upgrade...");
                RawFtpUpgradeNewBinary();
            }

            else if (true == ftp.FtpConnectionSetup(true))
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : Connection Setup Successful !");
                currStateUI.SetStatus("Backing up current Release...");
                // A failed backup is logged but does not stop the upgrade; the new binary is
                // uploaded either way.
                if (PerformCurrentReleaseBackup() == true)
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : Release Backup Complete !");
                    currStateUI.SetStatus("Release Backup Successful !");
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[Upgrade Error]: Release Backup failure !");
                    currStateUI.SetStatus("Continuing Software Upgrade...");
                }
                RawFtpUpgradeNewBinary();
            }
            else
            {
                BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[Upgrade Error]: Connection establishment failure.");

                MessageBox.Show("Cannot connect to terminal. \r\n" 
                                + "- Make sure terminal is Powered up.\r\n- Check all cable connections.\r\n"
                                + "- Select the menu: 'Tools -> Get Software Version' to check terminal connectivity.\r\n" 
                                + "- Continue if connectivity is alright.\r\n"
                                +Environment.NewLine
                                +"ERROR", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // After a failed connection the chain stops here: FTP buttons are disabled and the
                // status and cursor are reset.
                BGAN.DisableFTPbuttons();
                currStateUI.SetStatus("");
                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
            }
        }// End - continueRawFtpTerminalUpgrade

        /// <summary>
        /// Builds local and remote paths from binFilePrefix and newVersion and starts the PUT. The
        /// telnet path sends a .hif from the home directory into /ram0/swupgrade/; the other path
        /// sends a .bin into the image directory under /tffs0/. With newVersion "1_2_3_4" the local
        /// name is binFilePrefix followed by "1_2_3_4.bin".
        /// </summary>
        private void RawFtpUpgradeNewBinary()
        {
            BGAN.LogMessage(EnumLogLevel.DETAIL, "[Call]: rawFtpUpgradeNewBinary()");
            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            string strNewBinaryImageFile;
            string remoteFileLocation;
            if(BGAN.blniMXrelease == true)
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Proceeding with hif upload.");
                currStateUI.SetStatus("Upgrading BGAN terminal with version " + currStateUI.GetBoxContents(BoxNumber.BOX1, BoxsContent.NEW_VERSION) + "...");
               
                strNewBinaryImageFile = BGAN.strHomeDirectory + BGAN.binFilePrefix + newVersion + ".hif";

                remoteFileLocation = "/ram0/swupgrade/" + BGAN.binFilePrefix + newVersion + ".hif";



                BGAN.LogMessage(EnumLogLevel.DETAIL, "New Release hif: '" + strNewBinaryImageFile + "'");
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Target hif: '" + remoteFileLocation + "'");

                RawFtpUploadBinary(remoteFileLocation, strNewBinaryImageFile);

            }

            else
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Proceeding with binary upload.");
                currStateUI.SetStatus("Upgrading BGAN terminal with version " + currStateUI.GetBoxContents(BoxNumber.BOX1, BoxsContent.NEW_VERSION) + "...");
                strNewBinaryImageFile = BGAN.strHomeDirectory + BGAN.binFilePrefix + newVersion + ".bin";

                // Third:  Upload New Binary

                remoteFileLocation = "/tffs0/" + BGAN.imageDirectoryName + "/" + BGAN.binFilePrefix + newVersion + ".bin";

                BGAN.LogMessage(EnumLogLevel.DETAIL, "New Release Binary: '" + strNewBinaryImageFile + "'");
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Target binary: '" + remoteFileLocation + "'");

                RawFtpUploadBinary(remoteFileLocation, strNewBinaryImageFile);
            }
            
        }//End - rawFtpUpgradeNewBinary

        /// <summary>
        /// Starts a PUT of strLocalFile to remoteFileLocation with the progress bar shown; what
        /// follows on completion depends on enmFTPCommand at that time.
        /// </summary>
        private void RawFtpUploadBinary(string remoteFileLocation, string strLocalFile)
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: rawFtpUploadBinary()");
            CommunicationObject param = new CommunicationObject();
            param.command = FTPOperations.PUT.ToString();
            param.arg1 = remoteFileLocation;
            param.arg2 = strLocalFile;
            BGAN.EnableProgressBar();
            ftp.BeginExecute(param);
        }

        // Process now is to Upload a New 'image' file describing the absolute path of the new Upgrade binary.
        private void CreateAndSendImageFile()
        {
            // Writes a small file naming the uploaded binary and uploads it: done.txt into
            // /ram0/swupgrade/ on the telnet path, the pointer file into /tffs0/ otherwise. Its
            // content is the remote path of the new file, such as "/ram0/swupgrade/" +
            // binFilePrefix + "1_2_3_4.hif". After a successful upload it marks UPG_STATE_BIN_DONE
            // and starts the five-second reset delay; any failure returns early without the reset.
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: createAndSendImageFile()");
            string    strUploadedFilePath;

            if (BGAN.blniMXrelease == true)
            {
                currStateUI.SetStatus("Uploading done.txt...");
                strUploadedFilePath = "/ram0/swupgrade/" + BGAN.binFilePrefix + newVersion + ".hif";

                string strNewBinaryImageFile;
                strNewBinaryImageFile = BGAN.strHomeDirectory + "done.txt";

                // strImageFile keeps the local path for the upload, the log lines and
                // ImageFileUploadFailed.
                BGAN.strImageFile = strNewBinaryImageFile;

                try
                {
                    File.WriteAllText(strNewBinaryImageFile, strUploadedFilePath);
                }
                catch (Exception ex)
                {
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "Cannot create " + BGAN.strImageFile + " Error Message : " + ex.ToString());
                    return;
                }


                // One retry after 2 s follows a failed upload; a second failure cleans up through
                // ImageFileUploadFailed and skips the reset.
                if (ftp.Upload(BGAN.strImageFile, "/ram0/swupgrade/done.txt").Equals("NO ERROR"))
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : New '" + BGAN.strImageFile + "' file upload Successful !");
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : new '" + BGAN.strImageFile + "' file upload fail (Retrying)");
                    Thread.Sleep(2000);
                    //Retry-Once - Start...
                    if (ftp.Upload(BGAN.strImageFile, "/ram0/swupgrade/done.txt").Equals("NO ERROR"))
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : New '" + BGAN.strImageFile + "' file upload Successful !");
                    }
                    else
                    {
                        BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : new '" + BGAN.strImageFile + "' file upload fail");
                        ImageFileUploadFailed(BGAN.strImageFile);
                        return;
                    }
                    //Retry-Once - End...
                }//End-else

                // The local done.txt is removed once it is on the terminal.
                if (File.Exists(BGAN.strImageFile))
                {
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "Deleting generated // done.txt // from PC.");
                    File.Delete(BGAN.strImageFile);
                }
            }
            else
            {
                currStateUI.SetStatus("Uploading Image file... ");
                strUploadedFilePath = "/tffs0/" + BGAN.imageDirectoryName + "/" + BGAN.binFilePrefix + newVersion + ".bin";

                string strNewBinaryImageFile;
                // The pointer file is written under imagePointerFileName in the home directory,
                // the name Util_CleanUpHomeDirectory clears at the start of an upgrade.
                strNewBinaryImageFile = BGAN.strHomeDirectory + BGAN.imagePointerFileName;

                BGAN.strImageFile = strNewBinaryImageFile;
                // First write the new 'image' Contents:
                try
                {
                    File.WriteAllText(strNewBinaryImageFile, strUploadedFilePath);
                }
                catch (Exception ex)
                {
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "Cannot create " + BGAN.strImageFile + " Error Message : " + ex.ToString());
                    return;
                }

                // Second upload 'image' file:
                if (ftp.Upload(BGAN.strImageFile, "/tffs0/" + BGAN.imagePointerFileName).Equals("NO ERROR"))
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : New '" + strNewBinaryImageFile + "' file upload Successful !");
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : new '" + strNewBinaryImageFile + "' file upload fail (Retrying)");
                    Thread.Sleep(2000);
                    //Retry-Once - Start...
                    if (ftp.Upload(BGAN.strImageFile, "/tffs0/" + BGAN.imagePointerFileName).Equals("NO ERROR"))
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "[ Operation Complete ] : New '" + strNewBinaryImageFile + "' file upload Successful !");
                    }
                    else
                    {
                        BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : new '" + strNewBinaryImageFile + "' file upload fail");
                        ImageFileUploadFailed(strNewBinaryImageFile);
                        return;
                    }
                    //Retry-Once - End...
                }//End-else

                if (File.Exists(strNewBinaryImageFile))
                {
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "Deleting generated //" + BGAN.imagePointerFileName + "// from PC.");
                    File.Delete(strNewBinaryImageFile);
                }
            }


            

            // CLOSE_CONNECTION has no case in HandleFTPExecutionCompleted, so any later completion
            // callback leads to no further step.
            BGAN.enmFTPCommand = FTPCommands.CLOSE_CONNECTION;
            BGAN.LogMessage(EnumLogLevel.INFO, "Update UPG-State: CLOSE_CONNECTION");

            if(BGAN.blniMXrelease == true)
            {
                currStateUI.SetStatus("Installing software, please wait. Do not power off the terminal...");
                // A fixed 75 s wait while the terminal installs the .hif. This method is only
                // called from the tmrFTPReconnectDelay handler, which has no SynchronizingObject,
                // so the wait holds a thread-pool thread rather than the form's thread.
                Thread.Sleep(75000);
            }

            currStateUI.SetStatus("Upgrade Successful. Please wait...");
            BGAN.DisableProgressBar();
            // UPG_STATE_BIN_DONE records that the binary and its pointer or done file are both on
            // the terminal.
            BGAN.currUpgradeState = EnumUpgradeState.UPG_STATE_BIN_DONE;
            BGAN.LogMessage(EnumLogLevel.INFO, "currUpgradeState = UPG_STATE_BIN_DONE");
            BGAN.SetMouseCursor(CursorType.CT_BUSY);

            BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrFiveSecDelay.Enabled = True");
            tmrFiveSecDelay.Start();

        }//End - createAndSendImageFile


        /// <summary>
        /// Last step of both upgrade and restore: asks the platform to reset the terminal.
        /// </summary>
        private void HandleFiveSecDelayTimer(Object source, ElapsedEventArgs e)
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: HandleFiveSecDelayTimer()");
            tmrFiveSecDelay.Stop();
            BGAN.ResetTerminal();
        }//End - HandleFiveSecDelayTimer

        // The image or done file did not reach the terminal: it keeps its release, so it is not reset.
        private void ImageFileUploadFailed(string strLocalFile)
        {
            // Removes the local file, clears the restore flag, returns the progress display to
            // idle and disables the FTP buttons, leaving the user to check the connection.
            Utility.DeleteLocalFile(strLocalFile);
            BGAN.blnIsRestoreInProgress = false;
            BGAN.DisableProgressBar();
            BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
            currStateUI.SetStatus("");
            MessageBox.Show(BGANPlatform.CHECK_CONNECTION_MSG, BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            BGAN.DisableFTPbuttons();
        }

        /// <summary>
        /// Runs CreateAndSendImageFile 2 s after a successful binary upload.
        /// </summary>
        private void HandleFTPReconnectDelayTimer(Object source, ElapsedEventArgs e)
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: HandleFTPReconnectDelayTimer()");
            tmrFTPReconnectDelay.Stop();
            CreateAndSendImageFile();
        }

        // To decide whether to honour or not to  upgrade
        private bool Util_DetectReleaseSeriesConflict(string strNewVersion)
        {
            // Returns true when the change is allowed and false on a conflict. The first four
            // characters are compared: "1_2_3_4" and "1_2_5_0" share "1_2_" and pass, while
            // "1_2_3_4" against "2_0_0_0" passes only in factory mode, bootrom mode, with an old
            // bootrom, or when the current version starts with "0_". Both strings need at least
            // four characters, or Substring throws.
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> Util_DetectReleaseSeriesConflict() Param: "+ strNewVersion);
            string strReleasePrefixCurrVersion = currVersion.Substring(0, 4);
            string strReleasePrefixNewVersion = strNewVersion.Substring(0, 4);

            BGAN.LogMessage(EnumLogLevel.INFO, "Current Software Ver: " + currVersion + " Prefix: "+strReleasePrefixCurrVersion);
            BGAN.LogMessage(EnumLogLevel.INFO, "Upgrading Software Ver: " + strNewVersion + " Prefix: "+strReleasePrefixNewVersion);

            if (true == strReleasePrefixCurrVersion.Equals(strReleasePrefixNewVersion))
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Release Streams Match !");
            }

            else if (BGAN.blnFactoryUpgradeMode == true)
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Factory mode, Upgrade allowed!");
            }
            else if (strReleasePrefixCurrVersion.Substring(0, 2).Equals("0_") || BGAN.blnBootRomMode || BGAN.blnOldBootRom)
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Development/ET/BOOTROM-mode Upgrade allowed!");
            }
            else
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Upgrade Not permitted !");
                return false;
            }//End - ifelse
            return true;
        } // End - Util_DetectReleaseSeriesConflict()

        /// <summary>
        /// Deletes files in strHomeDirectory that match imagePointerFileName as a search pattern,
        /// so no pointer file from an earlier run is left where CreateAndSendImageFile and
        /// CreateAndSendRestoreImageFile write theirs.
        /// </summary>
        private void Util_CleanUpHomeDirectory()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> Util_CleanUpHomeDirectory()");
            string[] filePaths = Directory.GetFiles(BGAN.strHomeDirectory, BGAN.imagePointerFileName);
            foreach (string item in filePaths)
            {
                if (File.Exists(item) == true)
                {
                    File.Delete(item);
                }
            }
        }



        // Presumption: Backup is made before any updates, hence BackedUp file 
        // rep the exact version of current Software-Release running on the terminal
        private bool PerformCurrentReleaseBackup()
        {
            // Downloads the running binary into strBackupDirectory as binFilePrefix + currVersion
            // + ".bin", unless a matching backup already exists or the terminal is in bootrom or
            // old-bootrom mode. Returns false only when the download fails.
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: performCurrentReleaseBackup()");

            currStateUI.SetStatus("Backing up current Release...");
            string strCurrentReleasedBin;
            string remoteFileLocation;
            string newBackupPath;

            // binFilePrefix without its last character marks where the file name starts in
            // strCurrentExecutable; a prefix of "ab_" is searched as "ab".
            string strBinPreFix = BGAN.binFilePrefix.Substring(0, (BGAN.binFilePrefix.Length - 1));

            // With a pointer file, the source is the path it names and the existence check
            // searches the backup directory for that file's own name; without one, the source is
            // the fixed bganx.bin and the check looks for the currVersion name. The saved copy is
            // named after currVersion in both cases.
            if (BGAN.blnHasImageFile == true)
            {
                strCurrentReleasedBin = BGAN.strCurrentExecutable;
                int iStartIndex = BGAN.strCurrentExecutable.IndexOf(strBinPreFix);
                
                remoteFileLocation = BGAN.strCurrentExecutable.Substring(iStartIndex);

                newBackupPath = BGAN.strBackupDirectory + "\\" + BGAN.binFilePrefix + currVersion + ".bin";
            }
            else
            {
                strCurrentReleasedBin = "/tffs0/" + BGAN.imageDirectoryName + "/bganx.bin";
                remoteFileLocation = BGAN.binFilePrefix + currVersion + ".bin";
                newBackupPath = BGAN.strBackupDirectory + "\\" + BGAN.binFilePrefix + currVersion + ".bin";
            }

            BGAN.LogMessage(EnumLogLevel.INFO, "Presumed Current Running Bin: '" + strCurrentReleasedBin + "'");
            BGAN.LogMessage(EnumLogLevel.INFO, "Backup Software file: '" + newBackupPath + "'");

            if (false == BGAN.blnOldBootRom && false == BGAN.blnBootRomMode)
            {            
                BGAN.LogMessage(EnumLogLevel.DETAIL, "FTP request to store :'" + strCurrentReleasedBin + "' as '" + newBackupPath + "'");                
                // A match in the backup directory skips the download, so an existing backup is not
                // fetched again.
                if (Directory.GetFiles(BGAN.strBackupDirectory, remoteFileLocation).Length == 0)
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Attempting release Backup.");
                    string ret_msg = ftp.Download(strCurrentReleasedBin, newBackupPath);

                    if (ret_msg != "NO ERROR")
                    {
                        BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "[ Upgrade Error ] : FTP GET failure.");
                        BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, "FTP failure code: " + ret_msg);
                        currStateUI.SetStatus("");
                        return false;
                    }
                    else
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "Backup operation Successful !");
                    }
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Backup version exists.");
                }
            }
            else
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Backup skipped in BootROM mode: " + BGAN.blnBootRomMode.ToString() + 
                                                   " Old Bootrom: "+ BGAN.blnOldBootRom.ToString());
            }

            return true;
        }//End - performCurrentReleaseBackup()


        /// <summary>
        /// Same action as the ElapsedEventArgs overload, for a caller that passes plain EventArgs.
        /// </summary>
        private void HandleFiveSecDelayTimer(Object sender, EventArgs e)
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "[Call]: tmrFiveSecDelay()");
            tmrFiveSecDelay.Stop();
            BGAN.ResetTerminal();
        }

    }//End- class
} // End - Namespace
