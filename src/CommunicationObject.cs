using System.Collections.Generic;

namespace UpgraderPlus
{
    // Argument for Connection events. Used to pass exception or FTP message
    public class CommunicationObject
    {
        public CommunicationObject()
        {
            data = new List<byte>();
            command = string.Empty;
            arg1 = string.Empty;
            arg2 = string.Empty;
            status = string.Empty;
            errMsg = string.Empty;
            listString = new List<string>();
        }
        public List<string> listString;
        public List<byte>   data = new List<byte>();
        //exec telnet command
        public string command;

        //put, get , rm arg.
        public string arg1;
        public string arg2;

        // Used by FTP sender to store the status of the transaction
        public string status;
        // Used by FTP to report errors
        public string errMsg;
    };
}
