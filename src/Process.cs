/*
 * Holds the three network channels, each reporting to a TerminalPlatform through callbacks rather
 * than return values. TelnetSender connects asynchronously to port 23, then a background thread
 * polls the socket and forwards every received chunk; a one-shot timer reports a timeout if the
 * connect does not finish. ConnectionTest only proves a port can be reached: it connects, closes
 * at once and reports success, error or timeout. FtpSender runs read, list, delete and upload
 * requests on a background thread under a short timer with one automatic retry, and also offers
 * synchronous helpers that return a status string.
 */
using System;
using System.Text;
using System.Timers;
using System.Threading;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace UpgraderPlus
{
    /// <summary>
    /// Shared state of the socket senders; the host is kept as text and parsed into an IP address
    /// each time a subclass connects.
    /// </summary>
    public abstract class CommandSender
    {
        protected Socket sock;
        protected string hostName;
        protected int port;
        protected TerminalPlatform terminal;

        public abstract void Send(byte[] data, int data_len);
        protected abstract void Receive();

        /// <summary>
        /// Only the stored text changes; an open socket keeps its peer, and the new address is used
        /// on the next Connect.
        /// </summary>
        public void UpdateHost(string newIP)
        {
            this.hostName = newIP;
        }

        /// <summary>
        /// Throws when sock is null, which is why the Connect methods test for null first;
        /// Socket.Connected reflects the last send, receive or connect, so it can stay true after
        /// the peer has gone.
        /// </summary>
        public virtual bool IsConnected()
        {
            return sock.Connected;
        }
    };

    public class TelnetSender : CommandSender
    {
        public const int TELNET_PORT_NUMBER = 23;
        public const int TELNET_TIMER_INTERVAL = 60000;
        private bool isWaitingForResponse;
        private System.Threading.Thread receiveThread;
        /// <summary>
        /// Static, so every instance shares one timer; each new instance replaces it with a timer
        /// wired to its own timeout handler.
        /// </summary>
        private static System.Timers.Timer tmrTelnetConnect;

        public TelnetSender(string host_name, TerminalPlatform term)
        {
            port = TELNET_PORT_NUMBER;
            hostName = host_name;

            // IPAddress.Parse throws on anything that is not an IP address literal, so a name that
            // needs DNS lookup makes construction fail.
            var ipAddress = System.Net.IPAddress.Parse(host_name);

            this.terminal = term;
            this.sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            TelnetSender.tmrTelnetConnect = new System.Timers.Timer();
            // Without auto-reset the timer fires at most once per Start, 60 seconds after it.
            TelnetSender.tmrTelnetConnect.AutoReset = false;
            TelnetSender.tmrTelnetConnect.Interval = TELNET_TIMER_INTERVAL;
            TelnetSender.tmrTelnetConnect.Elapsed += new ElapsedEventHandler(HandleConnectionTimeout);

        }

        protected override void Receive()
        {
            String line = String.Empty;
            while (isWaitingForResponse)
            {
                try
                {
                    // Waiting a second before each read lets more of a reply collect; one read
                    // still takes at most 255 bytes, so longer replies arrive as several events.
                    Thread.Sleep(1000);
                    Byte[] buffer = new Byte[255];
                    Int32 bytesRead = this.sock.Receive(buffer);
                    // Zero bytes means the remote side closed; throwing sends that case into the
                    // catch, which ends the loop and reports an error.
                    if (bytesRead <= 0)
                        throw new System.Net.Sockets.SocketException();

                    // ASCII decoding turns every byte above 127 into '?'.
                    line = line + System.Text.Encoding.ASCII.GetString(buffer, 0, bytesRead);

                    CommunicationObject arg = new CommunicationObject();
                    // Each read becomes its own event carrying one string, and line is cleared so
                    // nothing is carried into the next read.
                    arg.listString.Add(line);
                    line = String.Empty;

                    TelnetSender.tmrTelnetConnect.Stop();
                    terminal.HandleDataArrival(arg, CommunicationType.TELNET);

                }
                catch (Exception e)
                {
                    // Disconnect clears the flag before it closes the socket: no error then.
                    bool wasWaiting = isWaitingForResponse;
                    isWaitingForResponse = false;
                    // Only a connected socket is closed here; the loop then ends because the flag
                    // is already false.
                    if (IsConnected())
                        this.sock.Close();
                    if (wasWaiting)
                        HandleError(e.ToString());
                }
            }
        }

        // For byte communications (DLOAD_COMMAND)
        public override void Send(byte[] data, int dataLen)
        {
            try
            {
                this.sock.Send(data, 0, dataLen, SocketFlags.None);
            }
            catch (Exception e)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Telnet error sending : " + e.ToString());
                HandleError(e.ToString());
            }
        }

        // For text communications (EXEC_COMMAND)
        public void Send(string data)
        {
            try
            {
                // ASCII encoding yields one byte per character, so data.Length equals the byte
                // count sent.
                this.sock.Send(Encoding.ASCII.GetBytes(data), 0, data.Length, SocketFlags.None);
            }
            catch (Exception e)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Telnet error sending : " + e.ToString());
                HandleError(e.ToString());
            }
        }

        /// <summary>
        /// Does nothing while connected. Otherwise a fresh socket is made, since a closed Socket
        /// cannot be reused, and the timer restarts around BeginConnect; only ConnectCallback's
        /// success path stops it, so a failed connect reaches the terminal as a timeout after 60
        /// seconds, not as an error.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (this.sock == null || !this.IsConnected())
                {
                    if (this.sock != null)
                        this.sock.Close();
                    this.sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    TelnetSender.tmrTelnetConnect.Stop();
                    this.sock.BeginConnect(new System.Net.IPEndPoint(
                            System.Net.IPAddress.Parse(this.hostName), this.port),
                            new AsyncCallback(ConnectCallback), this.sock);
                    TelnetSender.tmrTelnetConnect.Start();
                }
            }
            catch (Exception e)
            {
                // Errors here, such as an unparsable host, are only logged; the timer was stopped
                // before BeginConnect and not yet restarted, so the terminal hears nothing.
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Telnet error connecting : " + e.ToString());
            }
        }

        public void Disconnect()
        {
            try
            {
                // Only an established connection is closed, but the timer is stopped in every
                // case, so a pending connect no longer times out.
                if (this.sock != null && this.IsConnected())
                {
                    this.isWaitingForResponse = false;
                    this.sock.Close();
                }
            }
            catch (Exception e)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Telnet error disconnecting : " + e.ToString());
            }
            TelnetSender.tmrTelnetConnect.Stop();
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket retrSocket = (Socket)ar.AsyncState;
                // EndConnect rethrows a failed connect, which is then only logged.
                retrSocket.EndConnect(ar);
                TelnetSender.tmrTelnetConnect.Stop();
                // The flag must be set before the thread starts, or Receive would find it false
                // and return at once.
                this.isWaitingForResponse = true;
                this.receiveThread = new Thread(new ThreadStart(this.Receive));
                // A background thread does not keep the process alive on exit.
                this.receiveThread.IsBackground = true;
                this.receiveThread.Start();
            }
            catch (Exception e)
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Telnet Connection failed. Error message:" + e.ToString() + " ");
            }
        }

        /// <summary>
        /// System.Timers raises Elapsed on a thread-pool thread, so the terminal's timeout callback
        /// runs there too.
        /// </summary>
        private void HandleConnectionTimeout(object sender, EventArgs e)
        {
            this.Disconnect();
            this.isWaitingForResponse = false;
            TelnetSender.tmrTelnetConnect.Stop();
            terminal.HandleConnectionTimeout(CommunicationType.TELNET);
        }

        private void HandleError(string msg)
        {
            CommunicationObject arg = new CommunicationObject();
            arg.errMsg = msg;
            terminal.HandleCommunicationError(arg, CommunicationType.TELNET);
        }
    };

    /// <summary>
    /// Connects to port 1827 only to prove the host answers, then closes the socket at once;
    /// whether the timer is still running decides if a failed connect is reported.
    /// </summary>
    public class ConnectionTest : CommandSender
    {
        private const int PORT_NUMBER = 1827;
        /// <summary>
        /// Three seconds for the connect to finish before a timeout is reported.
        /// </summary>
        private const int CONNECTION_TIMEOUT = 3000;

        public System.Timers.Timer tmrConneTest;

        public ConnectionTest(string host, TerminalPlatform term)
            : base()
        {
            port = PORT_NUMBER;
            hostName = host;
            terminal = term;

            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            tmrConneTest = new System.Timers.Timer();
            tmrConneTest.AutoReset = false;
            tmrConneTest.Interval = CONNECTION_TIMEOUT;
            tmrConneTest.Elapsed += new ElapsedEventHandler(HandleConnectionTimeout);
        }

        // Not using the following
        public override void Send(byte[] data, int data_len)
        {
            throw new NotSupportedException();
        }

        protected override void Receive()
        {
            throw new NotSupportedException();
        }

        // Establish connection and verify communication
        public void Connect()
        {
            try
            {
                if (sock == null || !IsConnected())
                {
                    sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // Starting the timer before BeginConnect means a synchronous throw from
                    // BeginConnect is caught below with the timer already running, and the catch
                    // stops it before reporting the error.
                    tmrConneTest.Start();
                    sock.BeginConnect(new System.Net.IPEndPoint(
                        System.Net.IPAddress.Parse(hostName), port),
                        new AsyncCallback(ConnectCallback), sock);
                }
            }
            catch (Exception e)
            {
                tmrConneTest.Stop();
                HandleConnectionError(e.ToString());
            }
        }

        public void Disconnect()
        {
            tmrConneTest.Stop();
            sock.Close();
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket retrSocket = (Socket)ar.AsyncState;
                retrSocket.EndConnect(ar); // Does not seem to timeout and raise an exception
                // Stopping the timer first keeps it from firing after success has been decided.
                tmrConneTest.Stop();
                HandleConnectionEstablished();
            }
            catch (Exception e)
            {
                // The timer has stopped once the timeout has been reported and the socket closed.
                if (tmrConneTest.Enabled)
                    HandleConnectionError(e.ToString());
            }
        }

        private void HandleConnectionError(string msg)
        {
            CommunicationObject arg = new CommunicationObject();
            tmrConneTest.Stop();
            arg.errMsg = msg;
            terminal.HandleCommunicationError(arg, CommunicationType.TEST);
        }

        /// <summary>
        /// The timer is stopped before Disconnect: closing the socket makes the pending connect end
        /// with an exception, and ConnectCallback must then find the timer disabled so no error
        /// follows the timeout.
        /// </summary>
        private void HandleConnectionTimeout(Object sender, EventArgs e)
        {
            tmrConneTest.Stop();
            Disconnect();
            terminal.HandleConnectionTimeout(CommunicationType.TEST);
        }

        /// <summary>
        /// Success is reported only after the socket is closed, so a test never leaves a connection
        /// open.
        /// </summary>
        private void HandleConnectionEstablished()
        {
            tmrConneTest.Stop();
            Disconnect();
            terminal.HandleConnectionEstablished(CommunicationType.TEST);
        }
    };

    /// <summary>
    /// Wraps FtpWebRequest and WebClient with the stored credentials; each request turns keep-alive
    /// off, so each one opens and closes its own control connection.
    /// </summary>
    public class FtpSender
    {
        public TcpClient socket;
        public string hostName;
        public int port;

        private string username;
        private string password;
        /// <summary>
        /// The most recent request from Execution or Delete; HandleRequestTimeout aborts whatever
        /// this holds when the timer fires.
        /// </summary>
        private System.Net.FtpWebRequest request;
        private System.Net.FtpWebResponse response;
        private TerminalPlatform terminal;
        private const string NO_ERROR = "NO ERROR";

        /// <summary>
        /// 6.5 seconds for a request to reach the point where data starts to flow.
        /// </summary>
        public const int FTP_TIMEOUT_INTERVAL = 6500;

        // A timer is used to detect timeouts
        private System.Timers.Timer tmrFTPReq;
        private Thread receiveThread;
        /// <summary>
        /// BeginExecute sets this to allow one retry; success and the first failure both clear it,
        /// and Execution reports a result only when it is false.
        /// </summary>
        private bool retryFTP;

        public FtpSender(string host, string uname, string paswd, TerminalPlatform term)
        {
            this.hostName = host;
            this.username = uname;
            this.password = paswd;
            this.terminal = term;

            this.tmrFTPReq = new System.Timers.Timer();
            this.tmrFTPReq.AutoReset = false;
            this.tmrFTPReq.Interval = FTP_TIMEOUT_INTERVAL;
            this.tmrFTPReq.Elapsed += new ElapsedEventHandler(HandleRequestTimeout);
        }

        public void UpdateHost(string newHost)
        {
            this.hostName = newHost;
        }


        public void Execution(CommunicationObject args)
        {
            // The command must be an FTPOperations member name; a mismatch throws here, before the
            // try and before the timer starts, so no callback is made.
            FTPOperations command = (FTPOperations)Enum.Parse(typeof(FTPOperations), args.command);

            string uri = string.Empty;
            string uploadPath = string.Empty;
            System.IO.StreamReader reader;

            // Reset so a success leaves "NO ERROR"; a failure overwrites it with the exception
            // message.
            args.errMsg = NO_ERROR;

            // The timer covers connecting and waiting for the server's first answer; each case
            // stops it once data begins to move.
            tmrFTPReq.Start();
            try
            {
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "Trying to do FTP ");
                switch (command)
                {
                    case FTPOperations.READ:
                        uri = this.BuildURI(args.arg1);
                        request = (System.Net.FtpWebRequest)(System.Net.WebRequest.Create(uri));
                        request.Method = System.Net.WebRequestMethods.Ftp.DownloadFile;
                        request.Credentials = new System.Net.NetworkCredential(username, password);
                        request.KeepAlive = false; // Fixes the 421 error

                        // GetResponse blocks; if the timer aborts the request it throws, and the
                        // catch handles it.
                        response = (System.Net.FtpWebResponse)request.GetResponse();

                        // Stop here because once we start reading, there is no more timeout
                        tmrFTPReq.Stop();
                        using (response)
                        using (reader = new System.IO.StreamReader(response.GetResponseStream()))
                        {
                            // The whole file is read into status as text decoded by StreamReader,
                            // which defaults to UTF-8.
                            args.status = reader.ReadToEnd();
                        }
                        retryFTP = false;
                        break;

                    case FTPOperations.LIST:
                        uri = this.BuildURI(args.arg1);
                        request = (System.Net.FtpWebRequest)(System.Net.WebRequest.Create(uri));
                        request.Method = System.Net.WebRequestMethods.Ftp.ListDirectoryDetails;
                        request.KeepAlive = false; // Fixes the 421 error
                        request.Credentials = new System.Net.NetworkCredential(username, password);

                        response = (System.Net.FtpWebResponse)request.GetResponse();
                        
                        // Stop here because once we start reading, there is no more timeout
                        tmrFTPReq.Stop();
                        using (response)
                        using (reader = new System.IO.StreamReader(response.GetResponseStream()))
                        {
                            // Splitting on "\n" alone leaves a trailing "\r" when the server ends
                            // lines with CRLF: "a\r\nb\r\n" gives "a\r" and "b\r". Lines are
                            // appended to whatever listString already holds.
                            foreach (string line in reader.ReadToEnd().Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                args.listString.Add(line);
                            }
                        }
                        retryFTP = false;
                        break;

                    case FTPOperations.DELETE:
                        // The status lines added below are not files to delete.
                        int intFileCount = args.listString.Count;
                        for (int i = 0; i < intFileCount; i++)
                        {

                            string strItem = args.listString[i];
                            if (strItem.Contains("/")) // Ignore empty strings
                            {
                                // Each entry is passed straight to BuildURI, so it must be a path
                                // from the server root.
                                uri = BuildURI(strItem);
                                request = (System.Net.FtpWebRequest)(System.Net.WebRequest.Create(uri));
                                request.Method = System.Net.WebRequestMethods.Ftp.DeleteFile;
                                request.KeepAlive = false; // Fixes the 421 error
                                request.Credentials = new System.Net.NetworkCredential(username, password);

                                System.Net.FtpWebResponse deleteResponse = (System.Net.FtpWebResponse)request.GetResponse();
                                args.listString.Add("Delete status: " + deleteResponse.StatusDescription);
                                deleteResponse.Close();
                            }
                        }
                        // The timer runs across every deletion, so the whole list must finish
                        // within 6.5 seconds, or the timeout aborts the request in progress.
                        tmrFTPReq.Stop();
                        retryFTP = false;
                        break;

                    case FTPOperations.PUT:
                        // arg1 is the remote path the URI is built from; the local file read and
                        // sent is the one named by arg2.
                        uploadPath = args.arg1;
                        string destPath = args.arg2;

                        uri = BuildURI(uploadPath);
                        request = (System.Net.FtpWebRequest)(System.Net.WebRequest.Create(uri));
                        request.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
                        request.Credentials = new System.Net.NetworkCredential(username, password);
                        request.KeepAlive = false; // Fixes the 421 error
                        // The local file is opened first, so a missing file throws before any
                        // connection is made.
                        using (System.IO.FileStream fileReader = System.IO.File.OpenRead(destPath))
                        using (System.IO.Stream requestStream = request.GetRequestStream())
                        {
                            // Reaching the request stream means the data connection is open; the
                            // transfer itself has no time limit.
                            tmrFTPReq.Stop();

                            byte[] buffer = new byte[5 * 1024];
                            int bytesRead = 0;
                            int readCount;
                            // A zero-length file skips the loop, so no progress is reported and
                            // the division below never runs with a zero length.
                            while ((readCount = fileReader.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                requestStream.Write(buffer, 0, readCount);

                                bytesRead = bytesRead + readCount;
                                // The long cast keeps bytesRead * 100 from overflowing int on
                                // large files. For a 12000-byte file: 5120 bytes gives 42, 10240
                                // gives 85, 12000 gives 100.
                                long n = (long)bytesRead * 100 / fileReader.Length;
                                terminal.ReportProgress((int)n);

                            }
                        }
                        // The upload completes only when GetResponse is called after the request
                        // stream has been closed by the using block.
                        response = (System.Net.FtpWebResponse)request.GetResponse();
                        response.Close();
                        retryFTP = false;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                tmrFTPReq.Stop();
                // The message alone: the reply codes are looked for in it, and a stack trace can
                // hold the same digits.
                args.errMsg = exception.Message;
                Logging.LogMessage(EnumLogLevel.ERROR_REPORT, "FTP Error : " + exception.ToString());

                // Ad-hoc workaround for an FTP problem...just chance it
                if (retryFTP)
                {
                    // With the flag cleared, the second call cannot retry again: a BeginExecute
                    // run makes at most two attempts, and the failure of the second is reported
                    // through HandleDataSent with errMsg holding the message.
                    retryFTP = false;
                    System.Threading.Thread.Sleep(500);
                    Execution(args);
                    // Returning here leaves reporting to the inner call, so each run reports once.
                    return;
                }
            }

            // Success and final failure both go through HandleDataSent; the caller tells them
            // apart by errMsg.
            if (!retryFTP)
                terminal.HandleDataSent(args, CommunicationType.FTP);
        }

        /// <summary>
        /// Returns at once; the outcome arrives later through the terminal callbacks on the new
        /// thread. Only calls made this way get the retry.
        /// </summary>
        public void BeginExecute(CommunicationObject args)
        {
            retryFTP = true;
            // Each call replaces receiveThread; an earlier thread keeps running to its end.
            receiveThread = new System.Threading.Thread(() => { Execution(args); });
            receiveThread.IsBackground = true;
            receiveThread.Start();
        }

        // Abort and report timeout
        private void HandleRequestTimeout(System.Object source, EventArgs e)
        {
            tmrFTPReq.Stop();
            // Aborting makes the blocked call in Execution throw, so Execution goes through its
            // catch as well.
            request.Abort();

            terminal.HandleConnectionTimeout(CommunicationType.FTP);
        }
        
        // Report an error
        private void HandleError(CommunicationObject arg)
        {
            tmrFTPReq.Stop();
            terminal.HandleCommunicationError(arg, CommunicationType.FTP);
        }

        /// <summary>
        /// A workaround for an intermitent connection setup. Issue a Print Working Directory command on the server.
        /// In case of failure retry FTP Connection Setup
        /// </summary>
        public bool FtpConnectionSetup(bool retryFlag)
        {
            // No timer guards this call, and it uses a local request that the timeout handler
            // cannot reach.
            try
            {
                Logging.LogMessage(EnumLogLevel.DETAIL, "[Call]: FtpConnectionSetup");
                System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)(System.Net.WebRequest.Create(string.Format("ftp://{0}/", this.hostName)));
                request.Credentials = new System.Net.NetworkCredential(username, password);
                request.KeepAlive = false; // Fixes the 421 error
                request.Method = System.Net.WebRequestMethods.Ftp.PrintWorkingDirectory;
                request.GetResponse().Close();
                return true;
            }
            catch (System.Exception exception)
            {
                Logging.LogMessage(EnumLogLevel.INFO, "FTP Connection error. Error message: " + exception.ToString());
                if (!retryFlag)
                    return false;
                Logging.LogMessage(EnumLogLevel.INFO, "Retrying Connection Setup");
                // Passing false caps the work at two attempts: a second failure returns false.
                return FtpConnectionSetup(false);
            }
        }

        public string Download(string source, string destination)
        {
            Logging.LogMessage(EnumLogLevel.DETAIL, "Downloading " + source + " to " + destination);
            try
            {
                using (System.Net.WebClient request = new System.Net.WebClient())
                {
                    request.Credentials = new System.Net.NetworkCredential(username, password);
                    // DownloadData holds the whole file in memory before File.Create writes it,
                    // replacing any existing file.
                    byte[] fileData = request.DownloadData(BuildURI(source));
                    using (System.IO.FileStream file = System.IO.File.Create(destination))
                    {
                        file.Write(fileData, 0, fileData.Length);
                        file.Close();
                    }
                }
            }

            catch (Exception exception)
            {
                tmrFTPReq.Stop();
                // Failures come back as exception text instead of being thrown; success returns
                // "NO ERROR".
                return exception.ToString();
            }
            return (NO_ERROR);
        }

        public string Upload(string source, string destination)
        {
            string sourceUri = source;
            // BuildURI runs outside the try, so an empty destination throws to the caller.
            string destinationUri = BuildURI(destination);

            Logging.LogMessage(EnumLogLevel.DETAIL, "Uploading " + source + " to " + destination);
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.Credentials = new System.Net.NetworkCredential(username, password);
                    // UploadFile takes the remote URI first and the local file path second.
                    client.UploadFile(destinationUri, sourceUri);
                }
            }
            catch (System.Net.WebException exception)
            {
                return (exception.ToString());
            }
            return (NO_ERROR);
        }

        /// <summary>
        /// Deletes file on remote host
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public string Delete(string target)
        {
            try
            {
                Logging.LogMessage(EnumLogLevel.DETAIL, "Deleting " + target);
                string uri = BuildURI(target);
                request = (System.Net.FtpWebRequest)(System.Net.WebRequest.Create(uri));
                request.Method = System.Net.WebRequestMethods.Ftp.DeleteFile;
                request.KeepAlive = false; // Fixes the 421 error
                request.Credentials = new System.Net.NetworkCredential(username, password);
                System.Net.FtpWebResponse response = (System.Net.FtpWebResponse)request.GetResponse();
                response.Close();
            }
            catch (Exception exception)
            {
                return (exception.ToString());
            }
            return (NO_ERROR);
        }

        /// <summary>
        /// Builds a fully qualified FTP URI from the host name and the suffix.
        /// A leading '/' is added to the suffix when missing.
        /// </summary>
        /// <param name="suffix"></param>
        /// <returns></returns>
        private string BuildURI(string suffix)
        {
            // An empty suffix throws IndexOutOfRangeException here.
            if (suffix[0] != '/')
                suffix = "/" + suffix;
            return (@"ftp://" + this.hostName + @"/%2F" + suffix);
        }
    };

    
}
