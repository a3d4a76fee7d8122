/*
 * Starts the Windows Forms upgrader and supplies what it runs on: a circular indicator panel,
 * abstract bases for the terminal platform and upgradable parts, a TCP client for the terminal's
 * ZING command protocol, a resource accessor, and shared enums and message text. In ZingSender,
 * Connect starts an asynchronous connect guarded by an 11 s timer. The connect callback then
 * starts a background receive thread and tells the TerminalPlatform. A Send method frames a
 * command and starts a 5 s response timer, and the receive thread takes one reply, closes the
 * socket and hands the bytes to the platform. Replies, connection results and timeouts come back
 * through the platform's abstract Handle methods on socket, timer or receive threads, not on the
 * UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using System.Timers;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace UpgraderPlus
{
    /// <summary>
    /// A panel that shows itself as a red disc inside a black ring. It does this by replacing its
    /// own Region with an ellipse on every paint.
    /// </summary>
    public class CircularPanel : Panel
    {
        public CircularPanel()
        {
            // Red fill and a 30×30 size are only defaults; OnPaint derives the circle from
            // whatever client size the panel has when it paints.
            BackColor = Color.Red;
            Size = new Size(30, 30);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (GraphicsPath shapepath = new GraphicsPath())
            using (Pen pen1 = new Pen(Brushes.Black))
            {
                // Worked for the default 30×30 panel: the client rectangle starts as (0,0,30,30).
                Rectangle circle = this.ClientRectangle;

                // Shrinking by 10 on each side gives (10,10,10,10), a 10 px circle centred in the
                // panel; a client area of 20 px or less in either direction leaves a zero or
                // negative size here.
                circle.Inflate(-10, -10);


                // The 2.5 px stroke is centred on the ellipse edge, so it reaches about 1.25 px
                // outside the 10 px circle.
                pen1.Width = 2.5F;
                e.Graphics.DrawEllipse(pen1, circle);

                // Growing back by 1 gives (9,9,12,12), so the clip keeps the red interior and
                // nearly all of the ring while trimming the outermost edge of the stroke.
                circle.Inflate(1, 1);
                shapepath.AddEllipse(circle);
                // Setting Region cuts away everything outside the 12 px ellipse, including the red
                // background around it, so only the disc and ring stay visible and take mouse
                // input.
                this.Region = new Region(shapepath);
            }


            // The base call comes after the custom drawing, so any Paint event handlers attached
            // to the panel draw on top of the ring.
            base.OnPaint(e);
        }
    }

    /// <summary>
    /// Entry point: on older Windows it refuses to start a second copy, and otherwise it opens
    /// FormUpgrader on an STA thread.
    /// </summary>
    static class Program
    {

        /// <summary>
        /// Named system mutex shared by every copy of the program. The creating thread asks for
        /// ownership at construction, and it gets it only if no other process holds the name.
        /// </summary>
        static Mutex mutex = new Mutex(true, "mutex_for_upgrader_plus");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The single-instance check runs only when the OS major version is 5 or lower; on
            // later versions the program goes straight to the form.
            if (System.Environment.OSVersion.Version.Major <= 5)
            {
                try
                {
                    // A zero timeout makes the wait return at once: true when this thread already
                    // owns the mutex from its construction, false when another process holds it.
                    if (!mutex.WaitOne(TimeSpan.Zero, true))
                    {
                        MessageBox.Show("Another instance of the upgrader is running.\nPlease close the all running upgraders and try again.", "Warning: ",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // No message loop has started yet, so Exit has little to close; the return
                        // is what keeps Application.Run from being reached.
                        Application.Exit();
                        return;
                    }
                }
                catch (Exception e)
                {
                    // An exception from the wait, such as AbandonedMutexException left by a copy
                    // that ended without releasing the mutex, is only printed, and startup
                    // continues to the form.
                    Console.WriteLine(e);
                }
            }
            // Both settings have to be made before the first window is created, which is why they
            // come before FormUpgrader is constructed.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks on the message loop until the form closes; the static field keeps the
            // mutex reachable for that whole time.
            Application.Run(new FormUpgrader());
        }
    }


    /////////////////////            Terminal Platform and Upgradables base classes             /////////////////////
    public abstract class TerminalPlatform
    {
        /// <summary>
        /// Base for a terminal-specific upgrade controller. Its constructor works out the program
        /// and backup folders, it holds UI state and configuration for subclasses to fill, and it
        /// declares the handlers that the UI and senders such as ZingSender call.
        /// </summary>
        public const string STR_BACKUP_FOLDER_NAME = "Backup";

        /// <summary>
        /// Not assigned anywhere in this class, so GetConfiguration, GetPlatformName and GetUIState
        /// return null until a subclass stores a value.
        /// </summary>
        protected UIConfiguration configuration;
        protected string platformName;
        protected StateUI currStateUI;

        /// <summary>
        /// Never opened or closed in this class; the finalizer closes the log through the static
        /// Logging call, not through this field.
        /// </summary>
        public FileStream logFD;
        /// <summary>
        /// Filled by the constructor. The home and app-data paths end with a backslash, but the
        /// backup path does not.
        /// </summary>
        public string strHomeDirectory, strBackupDirectory, strLocalAppDataLocation;

        public TerminalPlatform()
        {
            // Cutting at the last separator of the running assembly's path leaves its folder: for
            // dir\app.exe the result is dir, without the separator.
            string loc = Assembly.GetExecutingAssembly().Location;
            int s = loc.LastIndexOf(Path.DirectorySeparatorChar);
            strHomeDirectory = loc.Substring(0, s);

            // LocalUserAppDataPath is a per-user folder that Windows Forms creates if it is
            // missing, so this read can touch the disk.
            strLocalAppDataLocation = System.Windows.Forms.Application.LocalUserAppDataPath;

            // Substring above always drops the separator, so this branch puts a backslash back and
            // callers can append file names directly.
            if (strHomeDirectory[strHomeDirectory.Length - 1] != '\\')
            {
                strHomeDirectory += "\\";
            }

            if (strLocalAppDataLocation[strLocalAppDataLocation.Length - 1] != '\\')
            {
                strLocalAppDataLocation += "\\";
            }

            // No separator follows Backup, so file names joined to strBackupDirectory need one
            // added.
            strBackupDirectory = strLocalAppDataLocation + STR_BACKUP_FOLDER_NAME;
        }

        /// <summary>
        /// Runs on the finalizer thread at a time the garbage collector chooses. Logging is called
        /// statically, so the log it closes is not tied to this particular instance.
        /// </summary>
        ~TerminalPlatform()
        {
            Logging.LogCloseFile();
        }

        public StateUI GetUIState()
        {
            return currStateUI;
        }

        public UIConfiguration GetConfiguration()
        {
            return configuration;
        }

        public string GetPlatformName()
        {
            return platformName;
        }

        /// <summary>
        /// Forwards a progress value to the current UI state. Until a subclass sets currStateUI the
        /// call throws, and the catch turns that, or any error inside UpdateProgressBar, into a
        /// console line.
        /// </summary>
        public void ReportProgress(int value)
        {
            try
            {
                currStateUI.UpdateProgressBar(value);
            }
            catch
            {
                Console.WriteLine("Current state uninitialized");
            }
        }

        /// <summary>
        /// Operations each concrete platform supplies; the componentsSelected lists hold the
        /// caller's chosen items as strings.
        /// </summary>
        public abstract void HandleUpgradeButtonClicked(List<String> componentsSelected);
        public abstract void HandleRestoreButtonClicked(List<String> componentsSelected);
        public abstract void HandleGetVersionMenuClicked();
        public abstract void HandleResetTerminalMenuClicked();
        public abstract void HandleAboutMenuClicked(string assemblyInfo);
        public abstract void HandleUpdateIpMenuClicked();
        public abstract void HandleBinSelection();
        
        // Communication-related Eventhandlers.
        public abstract void HandleCommunicationError(CommunicationObject arg, CommunicationType communication);
        /// <summary>
        /// ZingSender calls the error, arrival, timeout and established handlers from
        /// socket-callback, timer and receive threads, not the UI thread, so an implementation that
        /// updates controls has to marshal through Invoke. The CommunicationType says which sender
        /// raised the call.
        /// </summary>
        public abstract void HandleDataArrival(CommunicationObject data, CommunicationType communication);
        public abstract void HandleConnectionTimeout(CommunicationType communication);
        public abstract void HandleResponseTimeout(CommunicationType communication);
        public abstract void HandleConnectionEstablished(CommunicationType communication);
        public abstract void HandleDataSent(CommunicationObject result, CommunicationType communication);
    }

    /// <summary>
    /// Base for one upgradable part: subclasses implement the prepare, upgrade and restore steps,
    /// and the version pair is plain storage that callers set and read.
    /// </summary>
    public abstract class Upgradable
    {
        protected string newVersion, currVersion;

        public abstract void UpgradePrep();
        public abstract void RestorePrep();
        public abstract void Upgrade();
        public abstract void Restore();

        public string GetNewVersion()
        {
            return newVersion;
        }

        public string GetCurrVersion()
        {
            return currVersion;
        }

        public void SetNewVersion(string version)
        {
            newVersion = version;
        }

        public void SetCurrVersion(string version)
        {
            currVersion = version;
        }

        protected Upgradable() {}
    }
}

namespace UpgraderPlus
{
    /// <summary>
    /// TCP client for ZING commands. port, hostName, terminal and sock are fields of CommandSender,
    /// and Receive overrides its receive step with a one-reply-per-connection reader.
    /// </summary>
    public class ZingSender : CommandSender
    {
        // port of service
        public const int ZING_PORT_NUMBER = 1827;
        /// <summary>
        /// Milliseconds: 11 s for a connection attempt to complete, and 5 s from the start of a
        /// Send until a reply arrives.
        /// </summary>
        public const int ZING_CONNECT_TIMER_INTERVAL = 11000;
        public const int ZING_RESPONSE_TIMER_INTERVAL = 5000;
        // Response Timeout
        public System.Timers.Timer tmrResponse;
        // Connect Timeout
        private System.Timers.Timer tmrConnect;
        /// <summary>
        /// True while the receive thread should treat a socket failure as lost. Disconnect and
        /// HandleError clear it, which is how Receive tells a local close from a broken connection.
        /// </summary>
        private bool isWaitingForResponse;

        /// <summary>
        /// Background thread running Receive; a new one is created for each established connection.
        /// </summary>
        private Thread receiveThread;
        /// <summary>
        /// Gates HandleError. Connect sets it when an attempt starts, and it is cleared once the
        /// connection is up or the connect timer has fired, so only failures of a live attempt
        /// reach the terminal.
        /// </summary>
        private bool flagHandleError;

        public ZingSender(string host, TerminalPlatform term)
        {
            port = ZING_PORT_NUMBER;
            hostName = host;
            terminal = term;
            // This first socket is never connected. Connect replaces it with a fresh one, because
            // a Socket that has been closed cannot be connected again.
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            
            tmrResponse = new System.Timers.Timer();
            // AutoReset false means each Start gives at most one Elapsed; with no
            // SynchronizingObject set, both timers raise Elapsed on thread-pool threads.
            tmrResponse.AutoReset = false;
            tmrResponse.Interval = ZING_RESPONSE_TIMER_INTERVAL;
            tmrResponse.Elapsed += new System.Timers.ElapsedEventHandler(HandleResponseTimeout);

            tmrConnect = new System.Timers.Timer();
            tmrConnect.AutoReset = false;
            tmrConnect.Interval = ZING_CONNECT_TIMER_INTERVAL;
            tmrConnect.Elapsed += new System.Timers.ElapsedEventHandler(HandleConnectionTimeout);
                        
        }

        /// <summary>
        /// Runs on receiveThread and blocks in sock.Receive until the terminal answers or the
        /// connection ends. A connection yields at most one answer; the socket is then closed and
        /// the result handed to the terminal from this thread.
        /// </summary>
        protected override void Receive()
        {

            isWaitingForResponse = true; 
            // Handled once this connection is closed, so that a request the handler sends next is
            // not closed with it.
            CommunicationObject arrived = null;
            // The connection was lost while an answer was awaited: reported as the answer's timeout.
            bool lost = false;

            // Both the success path and the catch clear isWaitingForResponse, so the body runs
            // once per thread.
            while (isWaitingForResponse)
            {
                try
                {
                    // Whatever the first read returns, at most 255 bytes, is treated as the
                    // complete reply.
                    byte[] temp = new byte[255];
                    int bytesRec = sock.Receive(temp);
                    // Zero bytes means the terminal closed the connection; throwing sends that
                    // case down the same path as a socket error.
                    if (bytesRec <= 0)
                        throw new SocketException();

                    // Stopping the response timer first keeps HandleResponseTimeout from firing
                    // for a reply that has already come in.
                    tmrResponse.Stop();

                    CommunicationObject commObject = new CommunicationObject();
                    // The reply is trimmed to the received length: a 12-byte reply gives a
                    // 12-element list, not 255 elements.
                    byte[] recvBuffer = new byte[bytesRec];
                    Array.Copy(temp, 0, recvBuffer, 0, bytesRec);

                    // Cleared before closing, so an exception from the close below reaches the
                    // catch with lost computed as false.
                    isWaitingForResponse = false;
                    commObject.data = new List<byte>(recvBuffer);

                    // The answer can arrive before Send has returned; Send marks the socket
                    // connected again when it returns, so the close waits for it.
                    lock (sock)
                    {
                        if (IsConnected())
                        {
                            sock.Shutdown(SocketShutdown.Both);
                            sock.Disconnect(true);
                            sock.Close();
                        }
                    }

                    arrived = commObject;
                }
                catch
                {
                    // Disconnect clears the flag before it closes the socket.
                    lost = isWaitingForResponse && tmrResponse.Enabled;
                    isWaitingForResponse = false;

                    // The catch closes the socket itself as well; the finally's Disconnect then
                    // only stops both timers, whatever state the socket is in.
                    if (IsConnected())
                    {
                        sock.Shutdown(SocketShutdown.Both);
                        sock.Disconnect(true);
                        sock.Close();
                    }
                }
                finally
                {
                    // Runs after the pass, so both timers are stopped before any terminal handler
                    // below is called.
                    Disconnect();
                }
            }// while (isWaitingForResponse)

            // Exactly one of these outcomes is reported, on this receive thread. A lost connection
            // with no reply counts as a response timeout, and a close started by Disconnect
            // reports nothing.
            if (arrived != null)
            {
                terminal.HandleDataArrival(arrived, CommunicationType.ZING);
            }
            else if (lost)
            {
                terminal.HandleResponseTimeout(CommunicationType.ZING);
            }
        }

        // send() propogates the length of string to send to underlying TCP.
        public override void Send(byte[] data, int dataLen)
        {
            // Starts the 5 s response timer, then writes the frame under the same lock Receive
            // takes to close the socket. The call returns once TCP accepts the bytes, and the
            // reply comes later through Receive.
            try
            {
                lock (sock)
                {
                    tmrResponse.Start();
                    sock.Send(data, 0, dataLen, SocketFlags.None);
                }
            }
            catch (Exception err)
            {
                // On failure the timer is stopped so no timeout follows, and the connection is
                // torn down and a new one started. Errors from that restart are swallowed, and the
                // new connection is announced through HandleConnectionEstablished as usual.
                tmrResponse.Stop();
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Zing error sending " + err.ToString());
                try
                {
                    Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Resending");
                    Disconnect();
                    Connect();
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// Starts an asynchronous connect to hostName on the ZING port and returns at once. The
        /// outcome arrives through ConnectCallback or, after 11 s, through HandleConnectionTimeout.
        /// </summary>
        public void Connect()
        {
            try
            {
                Logging.LogMessage(EnumLogLevel.DETAIL, "[Call]: Zing.Connect()");
                // A socket that is already connected is left alone and only logged, so a caller
                // has to Disconnect before connecting again.
                if (sock == null || !IsConnected())
                {
                    flagHandleError = true;
                    sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // The timer starts before IPAddress.Parse runs. A hostName that Parse rejects
                    // is therefore logged by the catch below, and the attempt still ends 11 s
                    // later as a connection timeout.
                    tmrConnect.Start();
                    sock.BeginConnect(new IPEndPoint(IPAddress.Parse(hostName), port), new AsyncCallback(ConnectCallback), sock);
                }
                else
                {
                    Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Trying to connect when it's already connected.");
                }
            }
            catch (Exception err)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Zing error connecting " + err.ToString());
            }
        }

        /// <summary>
        /// Can be called repeatedly: when the socket is not connected it only logs, and it stops
        /// both timers in every case.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                Logging.LogMessage(EnumLogLevel.DETAIL, "[Call]: Zing.Disconnect()");
                if (sock != null && IsConnected())
                {
                    Logging.LogMessage(EnumLogLevel.DETAIL, "IT IS CONNECTED. DISCONNECTING!");
                    // Clearing the flag before the socket closes lets Receive, which wakes with an
                    // exception, recognise this local close and report nothing.
                    isWaitingForResponse = false;
                    sock.Shutdown(SocketShutdown.Both);
                    sock.Disconnect(true);
                    sock.Close();
                }
                else
                {
                    Logging.LogMessage(EnumLogLevel.DETAIL, "IT IS already DISCONNECTED. !");
                }
            }
            catch (Exception err)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Error diconnecting. Error Message : " + err.ToString());
            }

            tmrConnect.Stop();
            tmrResponse.Stop();
        }

        /// <summary>
        /// Runs on a thread-pool thread when the connect finishes. EndConnect throws if the
        /// connection failed, which sends the error to HandleError while flagHandleError is still
        /// true.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket handler = (Socket)ar.AsyncState;
                handler.EndConnect(ar);
                tmrConnect.Stop();
                if (IsConnected())
                {
                    // The flag is cleared only after the terminal's handler returns, so an
                    // exception thrown inside that handler is reported through HandleError as a
                    // communication error.
                    HandleConnectionEstablished();
                    flagHandleError = false;
                }
            }
            catch (Exception err)
            {
                tmrConnect.Stop();
                HandleError(err.ToString());
            }
        }

        /// <summary>
        /// Starts the reader before telling the terminal, so the thread is already waiting when the
        /// terminal's handler sends its first request. IsBackground keeps the thread from holding
        /// the process open.
        /// </summary>
        private void HandleConnectionEstablished()
        {
            tmrConnect.Stop();

            isWaitingForResponse = true;
            receiveThread = new Thread(new ThreadStart(Receive));
            receiveThread.IsBackground = true;
            receiveThread.Start();
            terminal.HandleConnectionEstablished(CommunicationType.ZING);
        }

        /// <summary>
        /// Sends an 8-byte frame: version 0, group 0, the command as two big-endian bytes, then the
        /// parameter as four big-endian bytes.
        /// </summary>
        public void SendZINGCommandAndParamLong(ZINGCommands cmd, Int64 param)
        {
            Logging.LogMessage(EnumLogLevel.DETAIL, "[Call]: SendZINGCommandAndParamLong()");
            Logging.LogMessage(EnumLogLevel.INFO, "ZING Request :\t" + Utility.ZingInfo(cmd) +
                                        ", param=" + param.ToString());
            byte[] sndData = new byte[8];

            byte param_sign = 0x00;
            Int64 param_value = param;

            sndData[0] = 0x00;		// Version : 0 (Indifferent)
            sndData[1] = 0x00;		// Command group : 0 (Indifferent)
            // The command is split into high and low byte: 805 gives 3 and 37 (0x03, 0x25), and
            // 1050 gives 4 and 26.
            sndData[2] = (byte)((int)cmd / 256);	// Command : Hi-byte
            sndData[3] = (byte)((int)cmd % 256);	// Command : Low-byte

            // Negative values keep their low 31 bits and get the top bit set afterwards, which
            // yields 32-bit two's complement. For example, -5 masks to 0x7FFFFFFB, is written as
            // 7F FF FF FB, and becomes FF FF FF FB once 0x80 is ORed into byte 4.
            if (param < 0)
            {
                param_sign = 0x80;
                param_value &= 0x7FFFFFFF;
            }
            // Writes the low four bytes from the last position backwards: 1000 gives 00 00 03 E8,
            // and any bits above the fourth byte are not sent.
            for (int i = 0; i < 4; i++)
            {
                sndData[7 - i] = (byte)(param_value & 0xFF);
                param_value /= 256;
            }
            sndData[4] |= param_sign;

            Send(sndData, sndData.Length);
        }

        /// <summary>
        /// Five-byte frame: the same four-byte header followed by the parameter as a single byte.
        /// </summary>
        public void SendZINGCommandAndParamByte(ZINGCommands cmd, byte param)
        {
            Logging.LogMessage(EnumLogLevel.DETAIL, "[Call]: SendZINGCommandAndParamByte()");
            Logging.LogMessage(EnumLogLevel.INFO, "ZING Request :\t" + Utility.ZingInfo(cmd) +
                                        ", param=" + param.ToString());

            byte param_value = param;
            byte[] sndData = new byte[5];

            if ((param_value & 0xFFFFFF00) != 0)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "ERROR - SendZINGCommandAndParamByte parameter out of range: " + param.ToString());
                param_value &= 0xFF;
            }

            sndData[0] = 0x00;
            sndData[1] = 0x00;
            sndData[2] = (byte)((int)cmd / 256);
            sndData[3] = (byte)((int)cmd % 256);
            sndData[4] = param_value;

            Send(sndData, sndData.Length);
        }

        /// <summary>
        /// Four-byte frame containing only the header, for commands without a parameter.
        /// </summary>
        public void SendZINGCommand(ZINGCommands cmd)
        {
            Logging.LogMessage(EnumLogLevel.DETAIL, "[Call]: SendZINGCommand()");
            Logging.LogMessage(EnumLogLevel.INFO, "ZING Request :\t" + Utility.ZingInfo(cmd));

            byte[] sndData = new byte[4];

            sndData[0] = 0x00;
            sndData[1] = 0x00;
            sndData[2] = (byte)((int)cmd / 256);
            sndData[3] = (byte)((int)cmd % 256);

            Send(sndData, sndData.Length);
        }

        /// <summary>
        /// In this class only ConnectCallback's catch calls this. It ends waiting and reports to
        /// the terminal only while a connect attempt is live; otherwise the message is just logged.
        /// </summary>
        public void HandleError(string msg)
        {
            CommunicationObject argument = new CommunicationObject();

            tmrConnect.Stop();
            isWaitingForResponse = false;
            Logging.LogMessage(EnumLogLevel.INFO, "[Call]: sckZING_Error().  " + msg);
            if (flagHandleError)
            {
                argument.errMsg = msg;
                terminal.HandleCommunicationError(argument, CommunicationType.ZING);
            }
        }

        /// <summary>
        /// Elapsed handler of the 5 s response timer, on a thread-pool thread. It leaves the socket
        /// open, so the terminal decides whether to disconnect or keep waiting.
        /// </summary>
        private void HandleResponseTimeout(Object sender, EventArgs e)
        {
            tmrResponse.Stop();
            terminal.HandleResponseTimeout(CommunicationType.ZING);
        }

        /// <summary>
        /// Elapsed handler of the 11 s connect timer. It clears flagHandleError before notifying,
        /// so a connect failure that completes afterwards is only logged and not reported a second
        /// time as an error.
        /// </summary>
        private void HandleConnectionTimeout(Object sender, EventArgs e)
        {
            tmrResponse.Stop();
            tmrConnect.Stop();
            Disconnect();
            flagHandleError = false;
            terminal.HandleConnectionTimeout(CommunicationType.ZING);
        }

        /// <summary>
        /// Closes whichever socket is current when the sender is collected, on the finalizer
        /// thread.
        /// </summary>
        ~ZingSender()
        {
            sock.Close();
        }

    }
}


namespace UpgraderPlus.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        /// <summary>
        /// Created by the ResourceManager getter on first use and cached for later lookups.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, in which case lookups use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Looks up the embedded resource set named after this class's namespace and
                    // name, in the same assembly as this class.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UpgraderPlus.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static global::System.Drawing.Icon icon_inmarsat {
            get {
                // The object is cast to Icon, so a resource of another type under this name would
                // throw InvalidCastException.
                object obj = ResourceManager.GetObject("icon_inmarsat", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}

namespace UpgraderPlus
{
    public enum BoxNumber
    {
        BOX1 = 1,
        BOX2 = 2,
        BOX3 = 3,
        BOX4 = 4
    }

    public enum BoxsContent
    {
        NEW_VERSION = 0,
        CURRENT_VERSION = 1
    }

    /// <summary>
    /// ZingSender passes ZING with each of its callbacks, so one platform handler can tell which
    /// sender raised it.
    /// </summary>
    public enum CommunicationType
    {
        ZING = 0,
        FTP = 1,
        TELNET = 2,
        TEST = 3
    }

    public enum CursorType
    {
        CT_NORMAL = 0,
        CT_BUSY = 1
    }

    public enum EnumAntennaType
    {
        ANTENNA_HN221_LANDMOBILE = 0,
        ANTENNA_HN222_LANDMOBILE = 1,
        ANTENNA_HN321_MARITIME = 2,
        ANTENNA_HN322_MARITIME = 3,
        ANTENNA_INVALID = 4,
        ANTENNA_ERROR = 5
    }

    /// <summary>
    /// Values rise in detail from ERROR_REPORT (0) to DETAIL (3). ZingSender logs failures at
    /// ERROR_REPORT, requests at INFO and call traces at DETAIL.
    /// </summary>
    public enum EnumLogLevel
    {
        ERROR_REPORT = 0,
        INFO = 1,
        VERBOSE = 2,
        DETAIL = 3
    }

    /// <summary>
    /// Values 1 to 9 carry PREP_ in their names and 10 to 18 do not. The numbers are explicit, so
    /// adding a state does not shift the others.
    /// </summary>
    public enum EnumPicUpgradeState
    {
        PIC_UPG_STATE_PREP_INVALID = 0,
        PIC_UPG_STATE_PREP_INIT_CONNECT = 1,
        PIC_UPG_STATE_PREP_UNAME_SENT = 2,
        PIC_UPG_STATE_PREP_PASSWD_SENT = 3,
        PIC_UPG_STATE_PREP_LOGGEDIN = 4,
        PIC_UPG_STATE_PREP_CHECK_BATT = 5,
        PIC_UPG_STATE_PREP_CHK_IMG = 6,
        PIC_UPG_STATE_PREP_BKUP_IMG = 7,
        PIC_UPG_STATE_PREP_CREATE_XIMG = 8,
        PIC_UPG_STATE_PREP_REBOOT = 9,
        PIC_UPG_STATE_INIT_CONNECT = 10,
        PIC_UPG_STATE_UNAME_SENT = 11,
        PIC_UPG_STATE_PASSWD_SENT = 12,
        PIC_UPG_STATE_LOGGEDIN = 13,
        PIC_UPG_STATE_RECOVER_IMG = 14,
        PIC_UPG_STATE_CHECK_BATT = 15,
        PIC_UPG_STATE_BATT_REBOOT_WAIT = 16,
        PIC_UPG_STATE_REFLASH_SENT = 17,
        PIC_UPG_STATE_WAIT_RESET = 18
    }

    public enum EnumUpgradePrepState
    {
        UPG_PREP_INVALID = 0,
        UPG_PREP_IDLE = 1,
        UPG_PREP_FS_READY = 2,
        UPG_PREP_STACK_READY = 3,
        UPG_PREP_ALL_DONE = 4
    }

    public enum EnumUpgradeProgressState
    {
        UPG_PROGRESS_INVALID = 0,
        UPG_PROGRESS_IDLE = 1,
        UPG_PROGRESS_SW_BIN = 2,
        UPG_PROGRESS_ANT_FW = 3,
        UPG_PROGRESS_PIC_FW = 4
    }

    public enum EnumUpgradeState
    {
        UPG_STATE_INVALID = 0,
        UPG_STATE_IDLE = 1,
        UPG_STATE_BIN_DONE = 2,
        UPG_STATE_ANT_DONE = 3,
        UPG_STATE_PIC_DONE = 4
    }

    public enum EnumWlanVersionReadStatus
    {
        DIAG_WLAN_VERSION_READ_SUCCESS = 0,
        DIAG_WLAN_VERSION_UPDATE_FAILED = 1,
        DIAG_WLAN_VERSION_WLAN_FW_INCORRECT = 2,
        DIAG_WLAN_VERSION_READ_FAIL_CMD = 3,
        DIAG_WLAN_VERSION_READ_FAIL_MODULE_OFF = 4,
        DIAG_WLAN_VERSION_NOT_CHECKED = 5,
        DIAG_WLAN_VERSION_UPDATE_IN_PROGRESS = 6
    }

    public enum EnumiMXUpgradeState
    {
        IMX_UPG_STATE_PREP_INVALID = 0,
        IMX_UPG_STATE_PREP_INIT_CONNECT = 1,
        IMX_UPG_STATE_PREP_UNAME_SENT = 2,
        IMX_UPG_STATE_PREP_PASSWD_SENT = 3,
        IMX_UPG_STATE_PREP_LOGGEDIN = 4,
        IMX_UPG_STATE_PREP_DIRCREATED = 5,
        IMX_UPG_STATE_PREP_DONE = 6,
        IMX_UPG_STATE_VERSION_REQ = 7,
        IMX_UPG_STATE_RECIEVE_VERSION = 8,
        IMX_UPG_STATE_VERSION_RECIEVED = 9,
        IMX_UPG_STATE_CHKDSK = 10,
        IMX_UPG_STATE_CHECKING = 11,
        IMX_UPG_STATE_DISK_READY = 12,
        IMX_UPG_STATE_PASSWD_SENT = 13,
        IMX_UPG_STATE_UNAME_SENT = 14
    }

    public enum FTPCommands
    {
        NO_ACTION_CMD = 0,
        GET_IMG_CMD = 1,
        SEARCH_ALL_BIN_FILE = 2,
        CD_TO_BIN_FOLDER = 3,
        DELETE_OLD_BIN_FILE = 4,
        CLS_INI_PROCEED_RAWFTP = 5,
        CLOSE_CONNECTION = 6,
        GET_LOG_CMD = 7,
        UPGRADE_PIC_SA_CMD = 8,
        UPGRADE_ANTENNA_IAC_CMD = 9
    }

    public enum FTPOperations
    {
        LIST = 0,
        PUT = 1,
        GET = 2,
        READ = 3,
        DELETE = 4,
        CLOSE = 5
    }

    /// <summary>
    /// These numeric codes go on the wire. The ZingSender send methods put each value into bytes 2
    /// and 3 as high and low byte, so the values need not be sequential but must fit in 16 bits.
    /// </summary>
    public enum ZINGCommands
    {
        RESET_DONE = 0,
        VERSION_CMD = 4,
        RESET_CMD = 13,
        GPS_BYPASS_MODE_CMD = 805,
        GPS_TEST_DATA_CMD = 806,
        CHKDSK_CMD = 50,
        HALT_GPRS_STACK = 51,
        PIC_REL_INFO = 129,
        WLAN_VERSION_REQ = 1050,
        MEM_WRITE = 6,
        UPGRADE_ANT_FW = 144,
        ANT_FW_INFO = 145,
        RELEASE_INFO = 146
    }

    /// <summary>
    /// Fragments ending in a space are meant to be followed by more text, such as FailureCode by a
    /// code or CannotOpenFile by a file name.
    /// </summary>
    public static class ErrorMessage
    {
        public const string CannotConnect = "Cannot connect to terminal. ";
        public const string ConnectionTimeout = "Connection timeout. ";
        public const string Disconnected = "Disconnected from terminal. ";
        public const string UnexpectedErrorOccured = "Unexpected Error Occurred ";
        public const string IncorrectLogin = "Incorrect Username or Password! ";
        public const string NoRestoreFile = "No Restore versions available. ";
        public const string CannotOpenFile = "Unable to open file ";
        public const string CannotWriteFile = "Unable to write to file ";
        public const string CannotReadFile = "Unable to read file ";
        public const string CannotFindFile = "Unable to find the binary file ";
        public const string CannotFindProgram = "Unable to find upgrade program home directory ";
        public const string MoreThanOneBinary = "There is more than one binary file in the application's home directory.";
        public const string CannotFindReleaseSeriesMatch = "Unable to find binary file with release series match ";
        public const string CannotOpenLogFile = "Unable to open log file ";
        public const string CannotWriteLogFile = "Error writing to log file ";
        public const string UpgradeNotPossible = "Upgrade not possible. ";
        public const string RestoreNotPossible = "Restore not possible. ";
        public const string ConflictDetected = "Release Series conflict detected. ";
        public const string ImageNotExist = "Image-file does not exist on terminal. ";
        public const string LogFileNotExist = "Log file doesn't exist. ";
        public const string UnableToReset = "Unable to reset BGAN terminal.";
        public const string NoResponseTo = "No response to Mem Write request.";
        public const string UpgradeFailed = "Upgrade failed. ";
        public const string RestoreFailed = "Restored failed. ";
        public const string OperationFailed = "Operation failed. ";
        public const string VersionRequestFailed = "Software version request failed.";
        public const string FailureCode = "Failure code : ";
        public const string UpgradeNotAllowed = "You will not be allowed to upgrade software.";
        public const string NotDefaultIP = "Terminal IP address is configured as non-default ";
        public const string WrongTerminal = "Wrong Terminal type!";
        public const string IncompatibleUpgrader = "You are trying to use Upgrader on an incompatible terminal.";
        public const string TerminalHasNewerFirmware = "You are trying to use this Upgrader on a terminal\n that has newer firmware than this Upgrader. ";
        public const string UseNewerUpgrader = "Please use a newer Upgrader version.";
        public const string PICNotFound = "Unable to find pic-binary in home directory ";
        public const string ADUNotFound = "Unable to find ADU-binary IAC ";
        public const string ADUConflict = "ADU-Type conflict. ";
        public const string GPSFailure = "GPS bypass request failure.";
        public const string UnknownZing = "Received unknown ZING response to command: ";
    }

    /// <summary>
    /// Status texts; most end in a space so further text can be appended directly.
    /// </summary>
    public static class InformationMessage
    {
        public const string HereAreTheReasons = "Reasons for failure: ";
        public const string OperationCancelled = "Operation cancelled";
        public const string UpgradeMayContinue = "Upgrade process may be continued if connectivity to the terminal is restored. ";
        public const string NoConfiguration = "No configuration found! ";
        public const string ApplicationExits = "Application will exit. ";
        public const string InitializationSuccessful = "Upgrader Initialization Successful. ";
        public const string RestoringVersion = "Restoring BGAN terminal with version ";
        public const string UpgradingVersion = "Upgrading BGAN terminal with version ";
        public const string PreparingForUpgrade = "Preparing Terminal FileSystem for Upgrade.. ";
        public const string CleaningUp = "Cleaning up obsolete files";
        public const string BackingUp = "Backing up current Release...";
        public const string BackupSuccessful = "Release Backup Successful !";
        public const string CheckingReadiness = "Checking Terminal Readiness...";
        public const string WaitingForReadiness = "Waiting for Terminal Readiness...";
        public const string RetrievingVersion = "Retrieving terminal software version. ";
        public const string VersionRetrieved = "Software version successfully retrieved. ";
        public const string UploadingSoftware = "Uploading software! Wait... ";
        public const string UpgradeCompleted = "Upgrade completed! ";
        public const string UpgradeInProgress = "Upgrade in Progress... ";
        public const string UploadSuccess = "Successfully uploaded! Wait... ";
        public const string RestoreSuccess = "Successfully restored! Wait... ";
        public const string Connecting = "Connecting... ";
        public const string Connected = "Connected! ";
        public const string CheckingConnection = "Checking connection... ";
        public const string Attempting = "Attempting ";
        public const string UpgradeBlocked = "Upgrade blocked. ";
        public const string Continuing = "Continuing ";
        public const string DecryptingInstalling = "Decrypting and installing ";
        public const string UpgradeAfterRestart = "Upgrade will continue after Restart. ";
        public const string UpgradeElipsis = " Upgrade...";
        public const string RecoveringImage = "Recovering Image. ";
        public const string UploadingImage = "Uploading Image file... ";
        public const string DownloadingImage = "Downloading terminal Image to PC...";
        public const string DiskReady = "Terminal Disk ready. ";
        public const string StackReady = "Terminal Protocol Stack ready. ";
        public const string ReceivedRelaseInfo = "Received Release Information. ";
        public const string Restarting = "Terminal is restarting... ";
        public const string Resetting = "Resetting terminal... ";
        public const string RetryVersionRequest = "Retry Software version request. ";
        public const string TerminalMayNotWork = "Upgrader functions may not work as intended";
        public const string ProceedWithCaution = "Proceed with caution. ";
        public const string CannotClose = "Application cannot be closed! ";
        public const string TerminalDisplaysNoSW = "The unit may display 'No Software' momentarily during the PIC Upgrade process. ";
        public const string TerminalNoRestart = "The Terminal DOES NOT automatically restart after PIC Upgrade. ";
        public const string BatteryDetected = "Battery detected. ";
        public const string PreparingForPICUpgrade = "Preparing for PIC-Upgrade... ";
        public const string UpgradingADU = "Upgrading ADU Firmware...";
        public const string ADUGetFlashInfo = "Getting ADU Flash Manager unit info...";
        public const string RestartBeforePICReflash = "Restart terminal prior to PIC reflash.";
        public const string SendingPICReflash = "Sending PIC reflash command.";
        public const string FetchingPICInfo = "Fetching PIC Release Info...";
        public const string RetrievingBinFiles = "Retrieving list of binary files..";
        public const string RetrievingWLAN = "Retrieving WLAN version info...";
    }

    /// <summary>
    /// Instruction texts for the user; several refer to menu entries by the captions quoted inside
    /// them.
    /// </summary>
    public static class InstructionMessage
    {
        public const string PleaseDoTheFollowing = "Please perform the following steps in the order ";
        public const string PleaseConfirmSelection = "Please confirm your selection ";
        public const string DoYouWantToRestoreThis = "Do you want to proceed Restoring the Release: ";
        public const string DoYouWantToUpgradeThese = "Do you want to proceed upgrading the following items? ";
        public const string RestartUpgrader = "Close and restart Upgrader. ";
        public const string GoToMenuSoftwareVersion = "Select the menu: 'Tools -> Get Software Version' to check terminal connectivity.";
        public const string ProceedIfConnected = "Continue if connectivity is alright.";
        public const string CheckIP = "Please check and configure the correct terminal's IP address 'Tools -> Configure Modem Interface";
        public const string TryAgain = "Click 'OK' and try again. ";
        public const string EnterIP = "Please enter terminal's IP address.";
        public const string ExitOtherApplication = "Please exit all other Applications before reattempting Upgrade. ";
        public const string DoYouWantToCloseApplication = "Do you want to Close the Upgrader now? ";
        public const string RetryOperation = "Please retry operation. ";
        public const string RepeatProcess = "Repeat upgrade process. ";
        public const string UseDefaultIP = "Re-attempt using the default IP address: ";
        public const string InstallProgram = "Please install the upgrade program on this Computer.";
        public const string SeeLogForDetails = "(See log file for details.) ";
        public const string PowerCycleTerminal = "Please power cycle the BGAN terminal manually.";
        public const string RestartTerminal = "Power down and power up the terminal.";
        public const string CheckPower = "Make sure terminal is Powered up.";
        public const string CheckCable = "Check all cable connections.";
        public const string CheckConnection = "Please check connection";
        public const string CheckAllConnection = "Please recheck all terminal connections.";
        public const string EnsurePluggedToPowerSource = "Make sure the terminal has DC-power cord connected. ";
        public const string EnsureNoBattery = "Make sure the Battery is NOT connected. ";
        public const string EnsureNoConnection = "Make sure there is other no active Telnet session to the TE.";
        public const string PowerUpTerminal = "Power-up the terminal manually by pressing the Power-button. ";
        public const string WaitForTerminal = "Wait until the the unit is Powered up. ";
        public const string ClickOKWhenUp = "Click 'OK' to continue when the unit is up. ";
        public const string ConnectCorrectTerminal = "Please Connect Correct BGAN terminal and try again.";
        public const string ContactTechnicalSupport = "If it fails again, contact technical support.";
        public const string DoNotInterrupt = "Please Do Not Interrupt ! ";
        public const string PleaseWait = "Please wait...";
        public const string EnsureOneBinary = "Please make sure there is only one binary file in the directory.";
        public const string EnsureCorrectBinary = "Please make sure the correct binary file is in the directory.";
        public const string WlanStatusRetry = "WLAN Status failure. Retrying...";
        public const string CloseActiveTelnetConnection = "Please Close all active Telnet connections to terminal. ";
        public const string ManualRestartAfterPICUpgrade = "The user needs to manually Power-up the Unit following the PIC Upgrade when prompted. ";
        public const string RemoveBatteryAndRetry = "Remove the Battery and retry the PIC Upgrade. ";
        public const string PICCopyFile = "Please copy PIC file in ";
    }
}
