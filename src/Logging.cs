/*
 * Writes a timestamped text log. InitializeLogging must run first: it sets the level ceiling,
 * resets the message count and opens the one static file stream that every other method writes
 * through. LogCloseFile closes that stream. LogMessage filters by level, stops after a fixed
 * number of accepted messages, and passes each line to LogWriteFormatted, which adds the time and
 * level. Every line then goes through LogWriteLn, which appends CRLF, writes the bytes and flushes
 * at once.
 */
using System;
using System.IO;
using System.Text;

namespace UpgraderPlus
{

    public static class Logging
    {
        /// <summary>
        /// Null until InitializeLogging runs; a write before then throws inside LogWriteLn and
        /// shows up as a message box instead of a log line.
        /// </summary>
        private static FileStream mylogFD;
        private static int logEventCount;
        private static EnumLogLevel maxLevel;
        
        //----------------------------------------------------------------------
        // function: InitializeLogging
        public static void InitializeLogging(string strLocalAppDataLocation, string title, EnumLogLevel maxLogLevel)
        {
            logEventCount = 0;

            // The location is joined with no separator, so the caller must pass it with a trailing
            // backslash for the logs folder to land inside it.
            string strLogDirectory = strLocalAppDataLocation + @"logs";
            maxLevel = maxLogLevel;

            System.IO.Directory.CreateDirectory(strLogDirectory);

            if (strLogDirectory[strLogDirectory.Length - 1] != '\\')
                strLogDirectory = strLogDirectory + @"\";

            // The name carries the current time to the second, so each run normally gets its own
            // file; two initializations in the same second share one file and append to it.
            string strLogFile = strLogDirectory + LogfsCreateFileName();

            // Append creates the file when absent and writes at its end; FileShare.None keeps
            // other processes from opening it while this stream is held.
            mylogFD = File.Open(strLogFile, FileMode.Append, FileAccess.Write, FileShare.None);
            if (File.Exists(strLogFile))
            {
                LogWriteHeader(title);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("COULD NOT CREATE LOG FILE:\r\n" + strLogFile, "Talrivo Upgrader", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

        }

        //----------------------------------------------------------------------
        // function: LogMessage
        public static void LogMessage(EnumLogLevel enmLevel, String msg)
        {
            // The counter advances only for messages that pass the level check, and the test uses
            // its old value: values 0 through 10000 pass, so 10001 messages are written and every
            // later one is dropped.
            if (enmLevel <= maxLevel && logEventCount++ > 10000)
                return;


            if (enmLevel <= maxLevel)
                LogWriteFormatted(enmLevel, msg);
        }

        //----------------------------------------------------------------------
        // function: LogCloseFile
        public static void LogCloseFile()
        {
            mylogFD.Close();
        }

        //----------------------------------------------------------------------
        // function: LogfsCreateFileName
        private static String LogfsCreateFileName()
        {
            //GET DAY / MONTH / YEAR, AND CREATE LOG FILE NAME
            System.DateTime date = System.DateTime.Now;

            String logFileName = date.ToString("yyyy-MM-dd_HH-mm-ss") + @"_Upgrader.txt";

            return (logFileName);
        }

        //----------------------------------------------------------------------
        // function: LogWriteHeader
        public static void LogWriteHeader(string platformName)
        {
            System.DateTime date = System.DateTime.Now;
            String simpleDate = date.ToString("yyyy-MM-dd");
            String simpleTime = date.ToString("hh-mm-ss");
            string headerMsg = platformName + @". Date: " + simpleDate + @" Time: " + simpleTime;

            LogWriteLn(" ");
            LogWriteLn("**************************************************************************");
            LogWriteLn(headerMsg);
            LogWriteLn("**************************************************************************");
            LogWriteLn(" ");
        }

        //----------------------------------------------------------------------
        // function: LogWriteFooter
        public static void LogWriteFooter()
        {
            System.DateTime date = System.DateTime.Now;
            String simpleDate = date.ToString("yyyy-MM-dd");
            String simpleTime = date.ToString("dd_hh-mm-ss");
            LogWriteLn(" ");
            LogWriteLn("**************************************************************************");
            LogWriteLn(@"Close           Date: " + simpleDate + @" Time: " + simpleTime);
            LogWriteLn("**************************************************************************");
            LogWriteLn(" ");
        }

        //----------------------------------------------------------------------
        // function: LogWriteLn
        private static void LogWriteLn(string msg)
        {
            try
            {
                msg = msg + "\r\n";
                // GetBytes never emits the byte-order mark, even with the identifier flag set, so
                // each line is written as plain UTF-8 bytes.
                Byte[] info = new UTF8Encoding(true).GetBytes(msg);
                mylogFD.Write(info, 0, info.Length);
                mylogFD.Flush();
            }
            catch (Exception ex)
            {
                // Write failures never reach the caller; each one opens a modal message box on the
                // calling thread.
                System.Windows.Forms.MessageBox.Show("Error writing to log file \r\n Error Message:" + ex.ToString());
            }
        }

        //----------------------------------------------------------------------
        // function: LogWriteFormatted
        private static void LogWriteFormatted(EnumLogLevel enmLevel, string msg)
        {
            //get time
            System.DateTime date = System.DateTime.Now;
            String timeStr = date.ToString("hh-mm-ss");
            // The level appears as its enum member name after "L"; "hh" is a 12-hour clock with no
            // AM/PM mark.
            LogWriteLn("[" + timeStr + ",L" + enmLevel.ToString() + @"] " + msg);
        }
    }
}
