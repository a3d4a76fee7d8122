/*
 * Runs the PIC firmware upgrade on a terminal reached through a shared BGANPlatform, which holds
 * the upgrade state, IP address, file names and the FTP, telnet and Zing senders. UpgradePrep
 * checks the release series. Upgrade then puts the PIC file on the terminal over FTP. The FTP
 * completion callback opens a telnet session, and each telnet reply then drives ProcessTelnetData.
 * That method is a state machine keyed on BGAN.picUpgradeState: a prep phase stages an image
 * pointer file and resets the terminal, and a second phase restores the file and sends the reflash
 * command. Timers bound the total time of the telnet steps and space out the resets.
 */
using System;
using System.Windows.Forms;
using System.Timers;

namespace UpgraderPlus
{
	/// <summary>
	/// Works through the state, senders and UI it takes from the BGANPlatform passed in, so the
	/// platform's fields and this class must agree on which upgrade step is current.
	/// </summary>
	public class UpgradableBGANPIC : Upgradable
	{
		/// <summary>
		/// Platform that owns the shared state; every state field read or written here lives on it,
		/// not on this class.
		/// </summary>
		private BGANPlatform BGAN;
        /// <summary>
        /// Zing sender from the platform, used only by ZingReq_GetPicReleaseInfo.
        /// </summary>
        private ZingSender zing;
        /// <summary>
        /// FTP sender from the platform; Upgrade starts a transfer on it and
        /// HandleFTPExecutionCompleted handles the outcome.
        /// </summary>
        private FtpSender ftp;
        /// <summary>
        /// Telnet sender from the platform; every command in the state machine goes out through it,
        /// and each abort path disconnects it.
        /// </summary>
        private TelnetSender telnet;
        /// <summary>
        /// Platform UI state object used for the status line, and read by
        /// Util_DetectPICReleaseSeriesConflict for the current version.
        /// </summary>
        public StateUI currStateUI;

        /// <summary>
        /// One-shot delay started when the user confirms the terminal is powered up; its handler
        /// finishes the upgrade.
        /// </summary>
        private System.Timers.Timer tmrPicUpgResetDelay;
        /// <summary>
        /// Repeating 20 s watchdog that bounds the telnet steps; its handler aborts once
        /// intPicUpgrCounter passes 10.
        /// </summary>
        private System.Timers.Timer tmrPicUpgrCnt;
        /// <summary>
        /// One-shot 5 s delay between ending the prep phase and resetting the terminal.
        /// </summary>
        private System.Timers.Timer tmrFiveSecDelayedReset;
        /// <summary>
        /// Count of watchdog ticks. It is cleared only on the timeout abort, on a cancel at the
        /// power-up prompt, and in HandlePicUpgResetDelay, so it keeps counting across restarts of
        /// tmrPicUpgrCnt.
        /// </summary>
        private int intPicUpgrCounter = 0;

        /// <summary>
        /// Takes the UI state and the three senders from the platform and builds the timers without
        /// starting them. Both version fields start as "UNKNOWN" until something else fills them
        /// in.
        /// </summary>
        public UpgradableBGANPIC(BGANPlatform platform)
        {
            // Read from the platform before the platform itself is stored; the constructor needs
            // no other set-up order.
            currStateUI = platform.GetUIState();
            BGAN = platform;
            newVersion = "UNKNOWN";
            currVersion = "UNKNOWN";
            zing = platform.sckzing;
            ftp = platform.ftp;
            telnet = platform.telnet;

            // 26 s, one-shot because AutoReset is false; the handler also stops it explicitly.
            tmrPicUpgResetDelay = new System.Timers.Timer();
            tmrPicUpgResetDelay.Interval = 26000d;
            tmrPicUpgResetDelay.AutoReset = false;
            tmrPicUpgResetDelay.Elapsed += HandlePicUpgResetDelay;

            // With AutoReset true it fires every 20 s until stopped. With the 10-tick limit, an
            // abort comes on the 11th tick, about 220 s after counting starts from zero.
            tmrPicUpgrCnt = new System.Timers.Timer();
            tmrPicUpgrCnt.Interval = 20000d;
            tmrPicUpgrCnt.AutoReset = true;
            tmrPicUpgrCnt.Elapsed += HandlePicUpgradeCountTimer;

            // Fires once after 5 s, then HandleFiveSecDelayedReset_Tick resets the terminal.
            tmrFiveSecDelayedReset = new System.Timers.Timer();
            tmrFiveSecDelayedReset.Interval = 5000d;
            tmrFiveSecDelayedReset.AutoReset = false;
            tmrFiveSecDelayedReset.Elapsed += HandleFiveSecDelayedReset_Tick;
        }

        /// <summary>
        /// Gatekeeper run before Upgrade. When the release check passes it marks the binary step
        /// done and lets the platform's Handle_UpgradeState choose the next step. When it fails the
        /// step stops here and the upgrade state is not changed.
        /// </summary>
        public override void UpgradePrep()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> PIC.UpgradePrep()");

            // Util_DetectPICReleaseSeriesConflict returns true when the upgrade is allowed, so the
            // negation means "not allowed". newVersion must already hold at least two characters,
            // or the Substring inside throws.
            if(!Util_DetectPICReleaseSeriesConflict(newVersion)) {
                currStateUI.SetStatus("PIC Release Series conflict detected. PIC Upgrade not possible. ");
                MessageBox.Show("PIC Release Series conflict detected.  PICUpgrade not possible. ", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Restores the cursor because the upgrade stops here and no later step will reset
                // it.
                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                return;
            }

            // Setting the state before Handle_UpgradeState matters, because that call dispatches
            // on currUpgradeState.
            BGAN.currUpgradeState = EnumUpgradeState.UPG_STATE_BIN_DONE;          
            BGAN.LogMessage(EnumLogLevel.INFO, "currUpgradeState = UPG_STATE_BIN_DONE");
            BGAN.Handle_UpgradeState();
        }

        /// <summary>
        /// Starts the FTP upload of the PIC file. The transfer is asynchronous, and the flow
        /// continues in HandleFTPExecutionCompleted, which BGAN.enmFTPCommand routes there.
        /// </summary>
        public override void Upgrade()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> PIC.Upgrade()");
            BGAN.SetMouseCursor(CursorType.CT_BUSY);

            // An empty strPicFile means no PIC file was found in the home directory, so only a
            // warning is shown and nothing is sent.
            if (BGAN.strPicFile.Length != 0)
            {
                // Set before BeginExecute so that the completion handler can tell this transfer
                // apart from other FTP work on the same platform.
                BGAN.enmFTPCommand = FTPCommands.UPGRADE_PIC_SA_CMD;
                BGAN.LogMessage(EnumLogLevel.DETAIL, "FTP state : UPGRADE_PIC_SA_CMD");
                CommunicationObject state = new CommunicationObject();
                // For a PUT, arg2 holds the local source, here the first element of strPicFile,
                // and arg1 holds the remote target path on the terminal's /tffs0 volume.
                state.command = FTPOperations.PUT.ToString();
                state.arg2 = BGAN.strPicFile[0];
                state.arg1 = "/tffs0/pic.s19";
                BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_PIC_FW);
                currStateUI.SetStatus("PIC:Uploading software! Wait... ");
                ftp.BeginExecute(state);
            }
            else
            {
                MessageBox.Show("Unable to find pic-binary in home directory " + BGAN.strHomeDirectory + "." + Environment.NewLine + "Please copy PIC file in " + BGAN.strHomeDirectory, BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
            }
        }

        /// <summary>
        /// Completion callback for FTP work. It acts only when the finished command was the PIC
        /// upload, then moves the telnet state machine to its starting state and opens the session.
        /// </summary>
        public void HandleFTPExecutionCompleted(CommunicationObject result)
        {
            BGAN.LogMessage(EnumLogLevel.DETAIL, "[Call]: HandleFTPExecutionCompleted()" + BGAN.enmFTPCommand.ToString());

            if (BGAN.enmFTPCommand == FTPCommands.UPGRADE_PIC_SA_CMD)
            {
                BGAN.LogMessage(EnumLogLevel.DETAIL, "Closing FTP connection");
                // Switching the command tag right away means a second completion for the same
                // transfer will not pass the check above again.
                BGAN.enmFTPCommand = FTPCommands.CLOSE_CONNECTION;
                currStateUI.SetStatus("PIC Successfully uploaded! Wait... ");
                // Must be set before HandleTerminalRestart, which does nothing unless the state is
                // PIC_UPG_STATE_PREP_INIT_CONNECT.
                BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_INIT_CONNECT;
                BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                HandleTerminalRestart();
            }
        }

        /// <summary>
        /// Picks the telnet entry point. In boot-ROM mode the prep phase is skipped and the session
        /// starts at PIC_UPG_STATE_INIT_CONNECT; otherwise it starts in the prep phase at
        /// PIC_UPG_STATE_PREP_INIT_CONNECT.
        /// </summary>
        private void HandleTerminalRestart()
        {
            BGAN.LogMessage(EnumLogLevel.INFO, "HandleTerminalRestart(). Expected Connection closure. UPG-State: " + Utility.CurrentUpgradeState(BGAN.enmFTPCommand));
            // Guards against being reached in any other PIC state, in which case nothing is
            // opened.
            if (BGAN.picUpgradeState == EnumPicUpgradeState.PIC_UPG_STATE_PREP_INIT_CONNECT)
            {
                if (BGAN.blnBootRomMode)
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Initializing PIC Upgrade.");
                    BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_PIC_FW);
                    InitPICUpgradeBootRom();
                }
                else
                {
                    BGAN.LogMessage(EnumLogLevel.INFO, "Start Preparing for PIC Upgrade");
                    BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_PIC_FW);
                    UPG_PreparePICUpgrade();
                }
            }
        }

        /// <summary>
        /// Boot-ROM entry: sets the second-phase start state and then connects, so the first telnet
        /// reply is handled by the PIC_UPG_STATE_INIT_CONNECT case.
        /// </summary>
        public void InitPICUpgradeBootRom()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> InitPICUpgradeBootRom()");
            // The state is set before Connect so that it is already in place when the first reply
            // arrives.
            BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT;
            BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
            telnet.UpdateHost(BGAN.strIPAddress);
            telnet.Connect();
            currStateUI.SetStatus("Attempting PIC Upgrade...");
        }

        /// <summary>
        /// Prep-phase entry. It leaves picUpgradeState as PIC_UPG_STATE_PREP_INIT_CONNECT, set by
        /// the caller, and connects to the current IP address.
        /// </summary>
        public void UPG_PreparePICUpgrade()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> UPG_PreparePICUpgrade()");
            telnet.UpdateHost(BGAN.strIPAddress);
            telnet.Connect();
            currStateUI.SetStatus("Attempting PIC Upgrade...");
        }

        /// <summary>
        /// Handles each telnet reply as one step of the state machine. It checks the text for an
        /// expected marker, sends the next command, advances picUpgradeState and returns. Text
        /// without the awaited marker falls through to break and leaves the state unchanged, so the
        /// method waits for a later reply or for the watchdog.
        /// </summary>
        public void ProcessTelnetData(CommunicationObject obj)
        {
            // Only the first string of the incoming object is examined; any other entries in
            // listString are ignored.
            string cleanedTelnetInput = obj.listString[0];

            String strSendData;
            BGAN.LogMessage(EnumLogLevel.DETAIL, "__________________________________________");
            BGAN.LogMessage(EnumLogLevel.DETAIL, "processTelnetData()");
            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            // Prep phase: login, cd /tffs0/, battery check, back up the image pointer file or
            // create it, then reset. Second phase: login, cd and copy uimage.txt, restore the
            // pointer file, reflash, then wait for power-up.
            switch (BGAN.picUpgradeState)
            {
                #region PIC_UPG_STATE_PREP_INIT_CONNECT
                // The first reply after connecting is either a login prompt or, when no login is
                // asked for, the shell prompt "->".
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_INIT_CONNECT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_PREP_INIT_CONNECT");

                    // A login or username prompt is answered with the account name; the next step
                    // waits for the password prompt.
                    if (cleanedTelnetInput.Contains("login:") || cleanedTelnetInput.Contains("Username:"))
                    {
                        strSendData = "bganuser\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_UNAME_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }

                    // && binds tighter than ||, so this matches "[BSP 2C]" on its own, or "[BSP
                    // 2A]" together with "Username:".
                    if (cleanedTelnetInput.Contains("[BSP 2C]") || 
                        cleanedTelnetInput.Contains("[BSP 2A]") && cleanedTelnetInput.Contains("Username:")) 
                    {
                        strSendData = "bganuser\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_UNAME_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }

                    // A shell prompt without a login goes straight to the logged-in step, and no
                    // password is sent.
                    if (cleanedTelnetInput.Contains("->"))
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "Connect outcome:" + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                        
                        strSendData = "cd \"/tffs0/\"\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_LOGGEDIN;

                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }

                    // The terminal refused another telnet session, so the upgrade is abandoned
                    // through MesgAbortPicUpgrade; picUpgradeState is left as it is.
                    if (cleanedTelnetInput.Contains("Sorry, session limit reached."))
                    {
                        MesgAbortPicUpgrade("Make sure there is other no active Telnet session to the TE.");
                        return;
                    }

                    break;
                #endregion
                #region PIC_UPG_STATE_PREP_UNAME_SENT
                // Waits only for the password prompt; any other text in this state is ignored.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_UNAME_SENT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_PREP_UNAME_SENT");
                    if (cleanedTelnetInput.Contains("Password:"))
                    {
                        // Sends the telnet credential; only a generic note goes to the log, not
                        // the data itself.
                        strSendData = "<telnet-password>\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "Sending Password..");
                        telnet.Send(strSendData);

                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_PASSWD_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        currStateUI.SetStatus("Connecting... ");
                        
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_PREP_PASSWD_SENT
                // After the password, the shell prompt "->" means login succeeded, and the working
                // directory is moved to /tffs0/.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_PASSWD_SENT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_PREP_PASSWD_SENT");
                    if (cleanedTelnetInput.Contains("->"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "Connect outcome :"  + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                        strSendData = "cd \"/tffs0/\"\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_LOGGEDIN;
                       
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        currStateUI.SetStatus("Connected! ");
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_PREP_LOGGEDIN
                // "value = 0 = 0x0" is the shell's report that the last command (the cd) returned
                // 0. Only then is pic_data_show sent to read the PIC data, including the battery
                // flag.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_LOGGEDIN:

                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_PREP_LOGGEDIN");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    if (cleanedTelnetInput.Contains("value = 0 = 0x0"))
                    {
                        strSendData = "pic_data_show\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);

                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_CHECK_BATT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));

                        currStateUI.SetStatus("Preparing for PIC-Upgrade... ");
                        // Starts the watchdog for the rest of the prep phase; the counter is not
                        // cleared here.
                        tmrPicUpgrCnt.Start();  //monitor Pic Upgd time here
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_PREP_CHECK_BATT
                // Decides from pic_data_show output whether the upgrade may go on. BATT_PRESENT=0,
                // FAIL or ERROR all continue, BATT_PRESENT=1 aborts, and anything else keeps
                // waiting.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_CHECK_BATT:

                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_CHECK_BATT");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "cmd outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                    // These markers are checked before BATT_PRESENT=1. A reply that holds both a
                    // FAIL or ERROR marker and BATT_PRESENT=1 therefore continues the upgrade.
                    if (cleanedTelnetInput.Contains("BATT_PRESENT=0") || cleanedTelnetInput.Contains("FAIL") || cleanedTelnetInput.Contains("ERROR"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "cd outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                        // The copy command prints the image pointer file. Its return value shows
                        // whether the file exists: 0 if present, -1 if not, as the next state
                        // tells apart.
                        strSendData = "copy \"" + BGAN.imagePointerFileName + "\"\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);

                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_CHK_IMG;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        currStateUI.SetStatus("Continuing PIC Upgrade...");

                        return;
                    }
                    else if (cleanedTelnetInput.Contains("BATT_PRESENT=1"))
                    {
                        //Becasue Battery Insetation is True we are aborting the PIC upgrade
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "PIC UPG FAILURE: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                        // Battery-present abort. It marks the PIC step done and lets
                        // Handle_UpgradeState move on, stops the watchdog without clearing its
                        // count, resets the PIC state for a later attempt, and drops the telnet
                        // session.
                        MessageBox.Show("PIC Upgrade failed.  \r\n\r\nReasons for failure:  \r\n     - Battery detected. \r\nRemove the Battery and retry the PIC Upgrade. ", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // UPG_STATE_PIC_DONE is set here even though nothing was reflashed, so the
                        // overall sequence goes on past the PIC step.
                        BGAN.currUpgradeState = EnumUpgradeState.UPG_STATE_PIC_DONE;
                        BGAN.LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(BGAN.currUpgradeState));
                        BGAN.Handle_UpgradeState();
                        currStateUI.SetStatus("Battery detected. PIC Upgrade blocked. ");
                        BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                        tmrPicUpgrCnt.Stop();
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));

                        telnet.Disconnect();
                        return;
                    }
                    else
                    {
                        // A reply without a battery marker may be partial output, so the state is
                        // held and the method waits for more; the watchdog bounds how long.
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "Just waiting for PIC info.");
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }
                #endregion
                #region PIC_UPG_STATE_PREP_CHK_IMG
                // Branches on the copy result. Return 0 means the pointer file exists and is first
                // backed up; return -1 means it is missing and is created directly.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_CHK_IMG:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_PREP_CHK_IMG");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "copy outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                    // The mv renames the existing pointer file to uimage.txt. The second phase
                    // later copies it back and renames it.
                    if (cleanedTelnetInput.Contains("value = 0 = 0x0"))
                    {
                        strSendData = "mv \"" + BGAN.imagePointerFileName + "\",\"uimage.txt\"\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_BKUP_IMG;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));

                        currStateUI.SetStatus("Preparing for PIC-Upgrade... ");
                        tmrPicUpgrCnt.Start();  //monitor Pic Upgd time here
                        return;
                    }
                    else if (cleanedTelnetInput.Contains("value = -1 = 0xffffffff"))
                    {
                        // When there is no pointer file, no backup is made and a placeholder
                        // pointer file is written straight away, skipping the BKUP_IMG state.
                        strSendData = "printf \"dummy_file_name \" > " + BGAN.imagePointerFileName + "\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_CREATE_XIMG;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));

                        currStateUI.SetStatus("Preparing for PIC-Upgrade... ");
                        tmrPicUpgrCnt.Start();  //monitor Pic Upgd time here
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_PREP_BKUP_IMG
                // Reached only after a backup mv. A zero return leads to writing the placeholder
                // pointer file; any other reply keeps waiting.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_BKUP_IMG:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_PREP_BKUP_IMG");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "mv outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                    if (cleanedTelnetInput.Contains("value = 0 = 0x0"))
                    {
                        // Writes the same placeholder text as the missing-file branch, so both
                        // prep routes meet at PIC_UPG_STATE_PREP_CREATE_XIMG.
                        strSendData = "printf \"dummy_file_name \" > " + BGAN.imagePointerFileName + "\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_CREATE_XIMG;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));

                        currStateUI.SetStatus("Preparing for PIC-Upgrade... ");
                        tmrPicUpgrCnt.Start();  //monitor Pic Upgd time here
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_PREP_CREATE_XIMG
                // Any "value = " reply ends the prep phase, whatever the return value of the
                // printf.
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_CREATE_XIMG:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_PREP_CREATE_XIMG");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "creat outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                    if (cleanedTelnetInput.Contains("value = "))
                    {
                        // The reset is deferred 5 s through tmrFiveSecDelayedReset rather than
                        // made here, while the session is closed at once below.
                        tmrFiveSecDelayedReset.Start();

                        // The watchdog stops here, so the reboot wait is not counted against the
                        // 10-tick limit.
                        tmrPicUpgrCnt.Stop();
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PREP_REBOOT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
 
                        currStateUI.SetStatus("Restart terminal prior to PIC reflash.");
                        // Disconnecting is expected here and is not an error. The status is then
                        // set twice, and only the second message stays visible.
                        telnet.Disconnect();
                        currStateUI.SetStatus("PIC Upgrade will continue after Restart. Please Do Not Interrupt ! ");
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_INIT_CONNECT
                // Second-phase login. It mirrors PIC_UPG_STATE_PREP_INIT_CONNECT, including the
                // same prompt tests and session-limit abort, but moves into the non-prep states.
                case EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_INIT_CONNECT");

                    if (cleanedTelnetInput.Contains("login:") || cleanedTelnetInput.Contains("Username:"))
                    {
                        strSendData = "bganuser\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_UNAME_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }
                    // Same precedence as in the prep login: "[BSP 2C]" alone, or "[BSP 2A]" with
                    // "Username:".
                    if (cleanedTelnetInput.Contains("[BSP 2C]") || 
                        cleanedTelnetInput.Contains("[BSP 2A]") && cleanedTelnetInput.Contains("Username:")) 
                    {
                        strSendData = "bganuser\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_UNAME_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }
                    // Without a login, only the cd is sent, not the copy of uimage.txt. The
                    // LOGGEDIN state then sees the cd's return value instead of the copy's.
                    if (cleanedTelnetInput.Contains("->"))
                    {
                        BGAN.LogMessage(EnumLogLevel.INFO, "Connect outcome:" + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                        strSendData = "cd \"/tffs0/\"\r\n";

                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_LOGGEDIN;

                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        return;
                    }
                    // Same session-limit abort as in the prep phase.
                    if (cleanedTelnetInput.Contains("Sorry, session limit reached."))
                    {
                        MesgAbortPicUpgrade("Make sure there is other no active Telnet session to the TE.");
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_UNAME_SENT
                // Waits for the password prompt, as in the prep phase, before moving to
                // PIC_UPG_STATE_PASSWD_SENT.
                case EnumPicUpgradeState.PIC_UPG_STATE_UNAME_SENT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: PIC_UPG_STATE_UNAME_SENT");
                    if (cleanedTelnetInput.Contains("Password:"))
                    {
                        strSendData = "<telnet-password>\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "Sending Password..");
                        telnet.Send(strSendData);

                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_PASSWD_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        currStateUI.SetStatus("Connecting... ");

                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_PASSWD_SENT
                // After login, the cd and the copy of the backup uimage.txt go out as one line
                // separated by ";". The reply then holds the copy's return value.
                case EnumPicUpgradeState.PIC_UPG_STATE_PASSWD_SENT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_PASSWD_SENT");
                    if (cleanedTelnetInput.Contains("->"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "Connect outcome :"  + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));

                        strSendData = "cd \"/tffs0/\"; copy \"uimage.txt\"\r\n";

                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_LOGGEDIN;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));

                        currStateUI.SetStatus("Recovering Image. ");
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_LOGGEDIN
                // Branches on whether the backup exists. Return -1 means no uimage.txt, so the
                // placeholder pointer file is removed; return 0 means it is renamed back to the
                // pointer file name.
                case EnumPicUpgradeState.PIC_UPG_STATE_LOGGEDIN:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_LOGGEDIN");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    // This test comes first. A reply holding both return values therefore takes
                    // the rm branch.
                    if (cleanedTelnetInput.Contains("value = -1 = 0xffffffff"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "cd outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                        strSendData = "rm \"" + BGAN.imagePointerFileName + "\"\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_RECOVER_IMG;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        currStateUI.SetStatus("Recovering Image. ");
                        tmrPicUpgrCnt.Start();  // monitor Pic Upgd time here
                        return;
                    }
                    if (cleanedTelnetInput.Contains("value = 0 = 0x0"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "cd/copy outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                        // Renaming uimage.txt over the pointer name undoes the prep phase's backup
                        // mv. Both branches lead to PIC_UPG_STATE_RECOVER_IMG.
                        strSendData = "mv \"uimage.txt\", \"" + BGAN.imagePointerFileName + "\"\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_RECOVER_IMG;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        currStateUI.SetStatus("Recovering Image. ");
                        tmrPicUpgrCnt.Start();  // monitor Pic Upgd time here
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_RECOVER_IMG
                // Only a zero return from the rm or mv lets the reflash command go out; any other
                // reply keeps waiting.
                case EnumPicUpgradeState.PIC_UPG_STATE_RECOVER_IMG:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_RECOVER_IMG");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    if (cleanedTelnetInput.Contains("value = 0 = 0x0"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "cd outcome: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                        // The argument 1 is passed to pic_driver_reflash as given.
                        strSendData = "pic_driver_reflash 1\r\n";
                        BGAN.LogMessage(EnumLogLevel.DETAIL, Utility.DataOut(strSendData, strSendData.Length));
                        telnet.Send(strSendData);
                        
                        BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_REFLASH_SENT;
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                        
                        currStateUI.SetStatus("Sending PIC reflash command.");
                        tmrPicUpgrCnt.Start();  // monitor Pic Upgd time here
                        // Clears the platform's post-reset version request and retry count before
                        // the terminal restarts after the reflash.
                        BGAN.postResetVerReq = false;
                        BGAN.postResetRetryCount = 0;
                        return;
                    }
                    break;
                #endregion
                #region PIC_UPG_STATE_REFLASH_SENT
                // Any reply in this state moves on; the zero-return check only decides whether the
                // output is logged.
                case EnumPicUpgradeState.PIC_UPG_STATE_REFLASH_SENT:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_REFLASH_SENT");
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    if (cleanedTelnetInput.Contains("value = 0 = 0x0"))
                    {
                        BGAN.LogMessage(EnumLogLevel.DETAIL, "Reflash: " + Utility.DataDump(cleanedTelnetInput, cleanedTelnetInput.Length));
                    }

                    // The state changes before the disconnect, so a reply that arrives later hits
                    // PIC_UPG_STATE_WAIT_RESET instead of reaching this case again.
                    BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_WAIT_RESET;
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "mobility.picUpgradeState = " + Utility.Util_PicUpgStateString(BGAN.picUpgradeState));
                   
                    telnet.Disconnect();
                    currStateUI.SetStatus("PIC Upgrade will continue after Restart. Please Do Not Interrupt ! ");

                    // Blocks the calling thread for 12 s before asking the user to power up the
                    // terminal.
                    System.Threading.Thread.Sleep(12000);
                    // The user confirms the terminal is up. OK starts the 26 s delay to
                    // HandlePicUpgResetDelay, and Cancel returns everything to idle.
                    if (MessageBox.Show("- Power-up the terminal manually by pressing the Power-button. \r\n- Wait until the the unit is Powered up. \r\n- Click 'OK' to continue when the unit is up. \r\n", BGAN.GetPlatformName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.OK)
                    {
                        tmrPicUpgResetDelay.Start();
                    }
                    else
                    {
                        // On cancel the watchdog is stopped and its count cleared, so a later
                        // attempt starts with a fresh budget of about 220 s.
                        tmrPicUpgrCnt.Stop();
                        intPicUpgrCounter = 0;
                        BGAN.currUpgradeState = EnumUpgradeState.UPG_STATE_IDLE;
                        BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);
                        currStateUI.SetStatus("");
                        return;
                    }

                    // Reached only after OK. The overall state is marked PIC-done while
                    // tmrPicUpgResetDelay is still running.
                    BGAN.currUpgradeState = EnumUpgradeState.UPG_STATE_PIC_DONE;
                    BGAN.LogMessage(EnumLogLevel.INFO, "currUpgradeState = " + Utility.Util_UpgStateString(BGAN.currUpgradeState));
                    return;
                #endregion
                #region PIC_UPG_STATE_WAIT_RESET
                // Any reply in this state just resets picUpgradeState to
                // PIC_UPG_STATE_INIT_CONNECT; nothing is sent.
                case EnumPicUpgradeState.PIC_UPG_STATE_WAIT_RESET:
                    BGAN.LogMessage(EnumLogLevel.INFO, " ----------- STATE: enumPicUpgradeState.PIC_UPG_STATE_WAIT_RESET");
                    BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT;
                    break;
                #endregion
                // States without a case, such as PIC_UPG_STATE_PREP_REBOOT, only keep the busy
                // cursor and leave the state unchanged.
                default:
                    BGAN.SetMouseCursor(CursorType.CT_BUSY);
                    break;
            }
        }

        /// <summary>
        /// Watchdog handler on the System.Timers thread. It counts ticks and gives up once the
        /// total passes 10. The timeout shows a message, drops the session and resets the PIC
        /// state, but does not change currUpgradeState.
        /// </summary>
        private void HandlePicUpgradeCountTimer( object sender, System.EventArgs e)
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> HandlePicUpgradeCountTimer()");
            intPicUpgrCounter++;
            // The check is > 10, so the abort comes on the 11th tick; at 20 s per tick that is
            // about 220 s after the count was last zero.
            if (intPicUpgrCounter > 10)
            {
                tmrPicUpgrCnt.Stop();
                intPicUpgrCounter = 0;
                BGAN.SetMouseCursor(CursorType.CT_NORMAL);
                BGAN.UI_UpdateUIUpgProgressState(EnumUpgradeProgressState.UPG_PROGRESS_IDLE);

                MessageBox.Show("PIC Upgrade failed. Click 'OK' and try again. If it fails again, contact technical support.", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                telnet.Disconnect();
                BGAN.picUpgradeState = EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT;
                
                currStateUI.SetStatus("");
            }
        }
        /// <summary>
        /// Runs 5 s after the prep phase ends; it clears BGAN.blnRetryVersionFetch before asking
        /// the platform to reset the terminal.
        /// </summary>
        private void HandleFiveSecDelayedReset_Tick(object sender, System.EventArgs e)
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> HandleFiveSecDelayedReset_Tick()");
            // Stopping a one-shot timer here is redundant, but it leaves the timer disabled until
            // PIC_UPG_STATE_PREP_CREATE_XIMG starts it again.
            tmrFiveSecDelayedReset.Stop();
            BGAN.blnRetryVersionFetch = false;
            BGAN.ResetTerminal();
        }
        /// <summary>
        /// Runs 26 s after the user confirms power-up. It lets the platform finish the upgrade,
        /// then stops the watchdog and clears its count for the next run.
        /// </summary>
        private void HandlePicUpgResetDelay(Object sender, System.EventArgs e) 
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> HandlePicUpgResetDelay()");
            tmrPicUpgResetDelay.Stop();
            // UpgradeComplete is called before the watchdog stops, so a watchdog tick could still
            // fire between the two.
            BGAN.UpgradeComplete();
            tmrPicUpgrCnt.Stop();
            intPicUpgrCounter = 0;
            BGAN.SetMouseCursor(CursorType.CT_NORMAL);
        }

        public override void RestorePrep()
        {
        }

        public override void Restore()
        {
        }

        /// <summary>
        /// Shared abort for a refused telnet session. It shows the reason, drops the session and
        /// disables the FTP buttons, but leaves picUpgradeState and the watchdog as they are.
        /// </summary>
        private void MesgAbortPicUpgrade(string mesg)
        {
            currStateUI.SetStatus("PIC Upgrade failed. Close and restart Upgrader. ");
            MessageBox.Show("PIC Upgrade failed. Close and restart Upgrader. " + Environment.NewLine + mesg, BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            telnet.Disconnect();
            BGAN.SetMouseCursor(CursorType.CT_NORMAL);
            BGAN.DisableFTPbuttons();
        }

        /// <summary>
        /// Asks the terminal for PIC release information over Zing. In boot-ROM mode or for an iMX
        /// release it only calls Handle_UpgradeState to move the sequence on.
        /// </summary>
        public void ZingReq_GetPicReleaseInfo()
        {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> ZingReq_GetPicReleaseInfo()");
            // Either flag skips the Zing request; the log text names only boot-ROM mode.
            if (BGAN.blnBootRomMode || BGAN.blniMXrelease)
            {
                BGAN.LogMessage(EnumLogLevel.INFO, "Skipping PIC version check due to BOOTROM mode");
                BGAN.Handle_UpgradeState();
                return;
            }
            // Any open Zing connection is closed first, so the new connection carries the
            // PIC_REL_INFO command.
            if (zing.IsConnected()) zing.Disconnect();
            BGAN.SetMouseCursor(CursorType.CT_BUSY);
            try
            {
                // An empty IP address only prompts the user; the command is not set and no
                // connection is attempted.
                if (BGAN.strIPAddress != "")
                {
                    // The command tag is recorded on the platform before Connect, so it is already
                    // set when the connection proceeds.
                    BGAN.enmZINGCommand = ZINGCommands.PIC_REL_INFO;
                    zing.UpdateHost(BGAN.strIPAddress);
                    zing.Connect();
                    BGAN.LogMessage(EnumLogLevel.DETAIL, "tmrConnect.Enabled = True");
                }
                else
                {
                    MessageBox.Show("Please enter terminal's IP address.", BGAN.GetPlatformName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception e_PicRelInfo)
            {
                // Exceptions from the Zing calls are logged, at ERROR_REPORT level and then in
                // full at DETAIL level, and not rethrown.
                BGAN.LogMessage(EnumLogLevel.ERROR_REPORT, ">> e_PicRelInfo");
                BGAN.LogMessage(EnumLogLevel.DETAIL, Environment.NewLine + e_PicRelInfo.ToString());
            }
        }

        /// <summary>
        /// Returns true when the upgrade is allowed, despite the name: the two-character prefixes
        /// of the current and new versions match, or factory mode is on. UpgradePrep treats false
        /// as a conflict.
        /// </summary>
        private bool Util_DetectPICReleaseSeriesConflict(string strNewVersion) {
            BGAN.LogMessage(EnumLogLevel.VERBOSE, ">> Util_DetectPICReleaseSeriesConflict()");
            // The local currVersion hides the inherited field of the same name; only this local
            // copy is rewritten below, and the field keeps its value.
            string currVersion = currStateUI.GetBoxContents(BoxNumber.BOX2, BoxsContent.CURRENT_VERSION);
            currVersion = Utility.SearchAndReplace(currVersion, ".", "_");
            // Example: "12.3.4" becomes "12_3_4" and then the prefix "12". A value shorter than
            // two characters makes Substring throw ArgumentOutOfRangeException.
            currVersion = currVersion.Substring(0, 2);

            // The new version is not passed through the "." to "_" replacement. For example,
            // "12_5_0" gives "12" and matches the current "12". If newVersion still held
            // "UNKNOWN", its prefix would be "UN".
            string toBeImagedVersion = strNewVersion.Substring(0, 2);
            BGAN.LogMessage(EnumLogLevel.INFO, "Current PIC Ver:  Prefix: " + currVersion);
            BGAN.LogMessage(EnumLogLevel.INFO, "Upgrading PIC Ver:  Prefix: " + toBeImagedVersion);
            bool isReleaseLegit;
            // An exact, case-sensitive string comparison of the two prefixes.
            if (currVersion.Equals(toBeImagedVersion))
            {
                isReleaseLegit = true;
                BGAN.LogMessage(EnumLogLevel.INFO, "Release Streams Match !");
            } 
            else if (BGAN.blnFactoryUpgradeMode)
            {
                // Factory upgrade mode allows the upgrade even when the release series differ.
                isReleaseLegit = true;
                BGAN.LogMessage(EnumLogLevel.INFO, "Factory mode Override !");
            } 
            else
            {
                isReleaseLegit = false;
                BGAN.LogMessage(EnumLogLevel.INFO, "PIC Upgrade Not permitted !");
            }
            return isReleaseLegit;
        }
	}

}
