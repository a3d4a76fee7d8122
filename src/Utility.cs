/*
 * Static helpers for an upgrade tool: decoding big-endian numbers and zero-terminated text out of
 * a byte list, turning command and state enum values into fixed log labels, rendering raw traffic
 * as printable text, deleting a local file, adding OK and Cancel buttons to a dialog, and exiting
 * the application. The helpers share no state, so they can be called in any order. The traffic
 * helpers build on each other: DataIn and DataOut prefix the output of DataDump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace UpgraderPlus
{
    public static class Utility{
        /// <summary>
        /// Reads the four bytes at offset as a big-endian value, so offset+3 must be inside the
        /// list or the List indexer throws. The result always lies between 0 and 4294967295 and is
        /// never negative. For example, bytes FF FF FF FE give 0x7FFFFFFE from the loop, and
        /// restoring the top bit yields 4294967294.
        /// </summary>
        public static long Convert4BytesToLong(List<byte> byteBuffer, int offset) 
        {
            long ret;
            bool bNegative;

            if (byteBuffer[offset] >= 128)
            {
                bNegative = true;
            }
            else
            {
                bNegative = false;
            }
            
            // The top bit of the first byte is masked off here and added back after the loop, so
            // the shifting only ever works on 31 bits.
            ret = byteBuffer[offset] & 0x7f;

            for (int i = 1; i <= 3; i++)
            {
                ret = (ret * 256) + byteBuffer[offset+i];
            }

            if (bNegative)
            {
                // The literal 0x80000000 is an unsigned 32-bit value, so OR-ing it into the long
                // sets bit 31 without sign extension.
                ret |= 0x80000000;
            }

            return ret;
        }

        /// <summary>
        /// Copies each byte as a char code up to the first zero byte, with no text decoding. For
        /// bytes 'A','B',0,'C' and a byteCount of 4, the result is "AB". If byteCount is zero or
        /// negative, it returns an empty string. Once the zero is seen, no later bytes are read, so
        /// the list only has to reach that far.
        /// </summary>
        public static string ConvertBytesToString(List<byte> byteBuffer, long byteCount, int offset)
        {
            string sRet = string.Empty;
            int i;
            bool bZeroIncoming = false; 

            // The loop counts from 1 to byteCount inclusive and advances offset on every pass,
            // including passes after the terminator.
            for (i=1; i<=byteCount; i++)
            {
                if (!bZeroIncoming)
                {
                    if (byteBuffer[offset] != 0)
                    {
                        sRet += ((char)byteBuffer[offset]).ToString();
                    }
                    else
                    {
                        bZeroIncoming = true; //Prevent from ret += '\0', otherwide the log check functions won't work.
                    }
                }
                offset++;
            }
            return sRet;
        }

        /// <summary>
        /// Replaces every occurrence through string.Replace. A null or empty search string makes
        /// that call throw, and a null source throws a NullReferenceException.
        /// </summary>
        public static string SearchAndReplace(string strSource, string strSearchFor, string strReplaceWith)
        {
            return strSource.Replace(strSearchFor, strReplaceWith);
        }


        /// <summary>
        /// Maps an FTPCommands value to a log label. Any unlisted value gives "ERR: UNKNOWN", so
        /// its actual value does not appear in the log.
        /// </summary>
        public static string CurrentUpgradeState(FTPCommands st)
        {
            switch (st)
            {
                case FTPCommands.GET_IMG_CMD:
                    return "GET_IMG_CMD";
                case FTPCommands.SEARCH_ALL_BIN_FILE:
                    return "SEARCH_ALL_BIN_FILE";
                case FTPCommands.CD_TO_BIN_FOLDER:
                    return "CD_TO_BIN_FOLDER";
                case FTPCommands.DELETE_OLD_BIN_FILE:
                    return "DELETE_OLD_BIN_FILE";
                case FTPCommands.CLS_INI_PROCEED_RAWFTP:
                    return "CLS_INI_PROCEED_RAWFTP";
                case FTPCommands.CLOSE_CONNECTION:
                    return "CLOSE_CONNECTION";
                case FTPCommands.GET_LOG_CMD:
                    return "GET_LOG_CMD";
                case FTPCommands.UPGRADE_PIC_SA_CMD:
                    return "UPGRADE_PIC_SA_CMD";
                default:
                    return "ERR: UNKNOWN";
            }
        }

        /// <summary>
        /// Unlike the FTP mapper, unknown values keep their identity: Enum.ToString gives the
        /// member name, or the number if the value has no name.
        /// </summary>
        public static string ZingInfo(ZINGCommands cmd)
        {
            switch (cmd)
            {
                case ZINGCommands.RESET_DONE:
                    return "RESET_DONE";
                case ZINGCommands.VERSION_CMD:
                    return "VERSION_CMD";
                case ZINGCommands.RESET_CMD:
                    return "RESET_CMD";
                case ZINGCommands.GPS_BYPASS_MODE_CMD:
                    return "GPS_BYPASS_MODE_CMD";
                case ZINGCommands.GPS_TEST_DATA_CMD:
                    return "GPS_TEST_DATA_CMD";
                case ZINGCommands.CHKDSK_CMD:
                    return "CHKDSK_CMD";
                case ZINGCommands.HALT_GPRS_STACK:
                    return "HALT_GPRS_STACK";
                case ZINGCommands.PIC_REL_INFO:
                    return "PIC_REL_INFO";
                case ZINGCommands.WLAN_VERSION_REQ:
                    return "WLAN_VERSION_REQ";
                default:
                    return "Unknown(ID= " + cmd.ToString() + ")";
            }
        }

        /// <summary>
        /// Does the same as the ZINGCommands overload, but for response values.
        /// </summary>
        public static string ZingInfo(ZINGResponses cmd)
        {
            switch (cmd)
            {
                case ZINGResponses.VERSION_RESPONSE:
                    return "VERSION_RESPONSE";
                case ZINGResponses.RESET_RESPONSE:
                    return "RESET_RESPONSE";
                case ZINGResponses.GPS_BYPASS_MODE_RESPONSE:
                    return "GPS_BYPASS_MODE_RESPONSE";
                case ZINGResponses.GPS_TEST_DATA_RESPONSE:
                    return "GPS_TEST_DATA_RESPONSE";
                case ZINGResponses.CHKDSK_RESPONSE:
                    return "CHKDSK_RESPONSE";
                case ZINGResponses.HALT_GPRS_STACK_RESPONSE:
                    return "HALT_GPRS_STACK_RESPONSE";
                case ZINGResponses.PIC_REL_INFO_CNF:
                    return "PIC_REL_INFO_CNF";
                case ZINGResponses.WLAN_VERSION_CNF:
                    return "WLAN_VERSION_CNF";
                default:
                    return "Unknown(ID= " + cmd.ToString() + ")";
            }
        }

        /// <summary>
        /// UPG_PREP_INVALID maps to its own name, while values outside the listed members map to
        /// "INVALID". This keeps the two cases apart in a log.
        /// </summary>
        public static string Util_SwUpgPrepStateString(EnumUpgradePrepState st)
        {
            switch (st)
            {
                case EnumUpgradePrepState.UPG_PREP_IDLE:
                    return "UPG_PREP_IDLE";
                case EnumUpgradePrepState.UPG_PREP_FS_READY:
                    return "UPG_PREP_FS_READY";
                case EnumUpgradePrepState.UPG_PREP_STACK_READY:
                    return "UPG_PREP_STACK_READY";
                case EnumUpgradePrepState.UPG_PREP_ALL_DONE:
                    return "UPG_PREP_ALL_DONE";
                case EnumUpgradePrepState.UPG_PREP_INVALID:
                    return "UPG_PREP_INVALID";
                default:
                    return "INVALID";
            }
        }

        /// <summary>
        /// Follows the same scheme as the preparation-state mapper: the named invalid member and
        /// unlisted values produce different labels.
        /// </summary>
        public static string Util_UpgStateString(EnumUpgradeState st)
        {
            switch (st)
            {
                case EnumUpgradeState.UPG_STATE_IDLE:
                    return "UPG_STATE_IDLE";
                case EnumUpgradeState.UPG_STATE_BIN_DONE:
                    return "UPG_STATE_BIN_DONE";
                case EnumUpgradeState.UPG_STATE_PIC_DONE:
                    return "UPG_STATE_PIC_DONE";
                case EnumUpgradeState.UPG_STATE_INVALID:
                    return "UPG_STATE_INVALID";
                default:
                    return "INVALID";
            }
        }

        /// <summary>
        /// The PREP_ states and the plain states form two parallel sequences (connect, user name,
        /// password, logged in), and each keeps its own label.
        /// </summary>
        public static string Util_PicUpgStateString(EnumPicUpgradeState str)
        {
            switch (str)
            {
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_INIT_CONNECT:
                    return "PIC_UPG_STATE_PREP_INIT_CONNECT";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_UNAME_SENT:
                    return "PIC_UPG_STATE_PREP_UNAME_SENT";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_PASSWD_SENT:
                    return "PIC_UPG_STATE_PREP_PASSWD_SENT";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_LOGGEDIN:
                    return "PIC_UPG_STATE_PREP_LOGGEDIN";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_CHK_IMG:
                    return "PIC_UPG_STATE_PREP_CHK_IMG";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_BKUP_IMG:
                    return "PIC_UPG_STATE_PREP_BKUP_IMG";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_CREATE_XIMG:
                    return "PIC_UPG_STATE_PREP_CREATE_XIMG";
                case EnumPicUpgradeState.PIC_UPG_STATE_PREP_REBOOT:
                    return "PIC_UPG_STATE_PREP_REBOOT";
                case EnumPicUpgradeState.PIC_UPG_STATE_INIT_CONNECT:
                    return "PIC_UPG_STATE_INIT_CONNECT";
                case EnumPicUpgradeState.PIC_UPG_STATE_UNAME_SENT:
                    return "PIC_UPG_STATE_UNAME_SENT";
                case EnumPicUpgradeState.PIC_UPG_STATE_PASSWD_SENT:
                    return "PIC_UPG_STATE_PASSWD_SENT";
                case EnumPicUpgradeState.PIC_UPG_STATE_LOGGEDIN:
                    return "PIC_UPG_STATE_LOGGEDIN";
                case EnumPicUpgradeState.PIC_UPG_STATE_RECOVER_IMG:
                    return "PIC_UPG_STATE_RECOVER_IMG";
                case EnumPicUpgradeState.PIC_UPG_STATE_REFLASH_SENT:
                    return "PIC_UPG_STATE_REFLASH_SENT";
                case EnumPicUpgradeState.PIC_UPG_STATE_WAIT_RESET:
                    return "PIC_UPG_STATE_WAIT_RESET";
                default:
                    return "INVALID";
            }
        }

        /// <summary>
        /// Does nothing when the file is absent. File.Exists also returns false for null, empty or
        /// malformed paths, so those inputs do nothing here too. File.Delete can still throw, for
        /// example if the file is in use or read-only.
        /// </summary>
        public static void DeleteLocalFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Renders the first dataLen chars with printable ASCII kept as is and other chars shown as
        /// tags. For example, "OK\r\n" becomes "OK&lt;cr&gt;&lt;lf&gt;", a NUL becomes
        /// "&lt;0x0&gt;", and 0xC8 becomes "&lt;0xC8&gt;" because the hex has no padding. dataLen
        /// must not exceed data.Length or indexing throws.
        /// </summary>
        public static string DataDump(string data, int dataLen)
        {
            int i;
            char ch;
            string str = string.Empty;

            for (i = 0; i < dataLen; i++)
            {
                ch = data[i];
                int charCode = ch;

                // The range 32 to 126 is the printable ASCII set. DEL (127) and any non-ASCII char
                // fall through to the hex tag.
                if (charCode >= 32 && charCode <= 126)
                {
                    str += ch.ToString();
                }
                else if (charCode == 13)
                {
                    str += "<cr>";
                }
                else if (charCode == 10)
                {
                    str += "<lf>";
                }
                else if (charCode == 9)
                {
                    str += "<tab>";
                }
                else if (charCode == 27)
                {
                    str += "<esc>";
                }
                else
                {
                    str += "<0x" + charCode.ToString("X") + ">";
                }
            }
            return str;
        }

        /// <summary>
        /// Prefixes received data with "&lt;&lt; IN :"; DataOut below uses "&gt;&gt; OUT :" for
        /// sent data.
        /// </summary>
        public static string DataIn(string data, int dataLen)
        {
            return "<< IN :" + DataDump(data, dataLen);
        }

        public static string DataOut(string data, int dataLen)
        {
            return ">> OUT :" + DataDump(data, dataLen);
        }

        /// <summary>
        /// Puts OK and Cancel at <paramref name="top"/> of a dialog and sizes the dialog around them.
        /// </summary>
        public static void AddOkCancelButtons(Form dialog, int top)
        {
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(12, top);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(100, top);
            dialog.Controls.Add(btnOK);
            dialog.Controls.Add(btnCancel);
            // With these set, Enter clicks OK and Escape clicks Cancel. Because each button has a
            // DialogResult, a click closes a dialog shown with ShowDialog and returns that result.
            dialog.AcceptButton = btnOK;
            dialog.CancelButton = btnCancel;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterScreen;
            // The width is fixed at 390, and the height leaves 40 pixels from top for the buttons.
            // For example, a top of 100 gives a client area of 390 by 140.
            dialog.ClientSize = new System.Drawing.Size(390, top + 40);
        }

        public static void ExitApplication()
        {
            // MessageLoop is true only while a message loop runs on the calling thread.
            // Application.Exit closes the forms and returns to the caller, while Environment.Exit
            // ends the process at once with exit code 1.
            if (Application.MessageLoop)
            {
                // WinForms app
                Application.Exit();
            }
            else
            {
                // Console app
                Environment.Exit(1);
            }
        }
    }
}
