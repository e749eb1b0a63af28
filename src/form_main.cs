/*
 * Monitors a networked power amplifier in one window, partly controls it, and raises its fan speed
 * ahead of rising temperature. The constructor reads a small XML config through the text helper
 * simpleXML, checks the port, address, MAC and fan settings, may send a Wake-on-LAN packet, and,
 * when the address is valid, starts timerTcpPacket. Each tick calls queryTcpServer, which opens a
 * TCP connection, sends the SETs queued by the radio buttons and a fan command from the fan rules,
 * then reads the answers into the readings. gXmlConfigString is the shared in-memory config: the
 * check box and up-down handlers edit it, and FormClosing adds the window's place and size and
 * writes it back. timerFanMinimum spaces fan changes apart, and isFANticipatorClosing makes a poll
 * send only the turn-off command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace FANticipator
{
    public partial class form_main : Form
    {
        /// <summary>
        /// Folder of the executable from GetTheExePath; the config file is looked up beside it,
        /// whatever the working directory is.
        /// </summary>
        public string strExeFilePath;
        public string gXmlConfigFileName;
        /// <summary>
        /// The whole config as one string, prettified at start and the only copy the program edits:
        /// the fan check box and up-down handlers modify it as they change, and FormClosing adds
        /// the window's location and size before writing it to gXmlConfigFileName.
        /// </summary>
        public string gXmlConfigString;
        /// <summary>
        /// Serial number taken from the first poll's ^SN answer and shown in the readings title.
        /// </summary>
        public string gKPASerialString;
        /// <summary>
        /// Replaced by the config's Address entry; queryTcpServer connects to it and
        /// sendWakeOnLanPacket derives the broadcast address from it.
        /// </summary>
        public string strKPAIPAddress;
        public string strKPAMACAddress;
        public bool isMACError;
        /// <summary>
        /// Kept as text; the constructor accepts only 1025 to 65535 from the config and otherwise
        /// uses 1500.
        /// </summary>
        public string strKPAPort;
        public string strKPAInterval;
        /// <summary>
        /// With the action below this decides the close: true asks the user, and otherwise
        /// strActionAtShutDown "NO" turns the amplifier off while "KEEP" or "FALSE" leaves it on.
        /// </summary>
        public bool isPromptAtShutDown;
        public string strActionAtShutDown;
        /// <summary>
        /// False until a poll gets any answer; it switches the poll from asking ^SN to running the
        /// fan rules, and decides whether a silent amplifier ends the program or is simply retried.
        /// </summary>
        public bool isAmpConnected;
        /// <summary>
        /// The config's FanMinimum as a number; fan commands go out only while it is 0, and the Ovr
        /// label turns red when the amplifier's fan runs above it.
        /// </summary>
        public int intKPAFanMinimum;
        public string strKPAFanMinimum;
        public string gFanTxRun;
        public string strFanTxRun;
        /// <summary>
        /// True from a fan command until timerFanMinimum ticks, so at most one fan change goes out
        /// per timer period.
        /// </summary>
        public bool isFanTimerRunning;
        public bool isKPA1500FanNowChanged;
        public bool isKPA1500FanSpeedChanged;
        /// <summary>
        /// These three flags are raised by the radio button handlers, queue a SET for the next poll
        /// and are cleared at the end of that poll.
        /// </summary>
        public bool isModeOperateChanged;
        public bool isAnt1Ant2Changed;
        public bool isRadioButtonATUChanged;
        public string gFan1RxRun;
        public string gFan1RxRunUntil;
        public string strFan1RxRun;
        public string strFan1RxRunUntil;
        public int intFan1RxRunUntil;
        /// <summary>
        /// Last temperature read from ^TM; the next poll compares it with the two up-down
        /// thresholds.
        /// </summary>
        public int intKPAFanTemp;
        public string strAmpEfficiency;
        public int intAmpEfficiency;
        public string gFan2RxRun;
        public string gFan2RxRunUntil;
        public string strFan2RxRun;
        public string strFan2RxRunUntil;
        public int intFan2RxRunUntil;
        /// <summary>
        /// True while the last ^WS answer showed output power above 0; the fan rule reads it on the
        /// next poll.
        /// </summary>
        public bool isAmpTx;
        /// <summary>
        /// Once true, a poll sends only the turn-off command; the edit-config icon also sets it so
        /// that closing skips the turn-off prompt.
        /// </summary>
        public bool isFANticipatorClosing;
        public string gXmlSettingsString;
        private RadioButton radioButtonTune;
        private System.Windows.Forms.Timer timerTcpPacket;
        private TextBox textBoxTemp;
        private Label labelTemp;
        private TextBox textBoxBand;
        private Label labelRxTx;
        private Label labelSWR5;
        private Label labelSWR3;
        private Label labelSWR20;
        private Label labelSWR15;
        private Label labelSWR10;
        private Label labelW1000;
        private Label labelW500;
        private Label labelW1700;
        private Label labelW1500;
        private Label labelW250;
        private Label labelW100;
        private Label labelW750;
        private Label labelSWR4;
        public System.Windows.Forms.Timer timerFanMinimum;
        private CheckBox checkBoxFanTxRun;
        private NumericUpDown upDownFan1RxRunUntil;
        private NumericUpDown upDownFan2RxRunUntil;
        private CheckBox checkBoxFan2RxRun;
        private TextBox textBoxFanMinimum;
        private Label labelFault;
        private Label labelOvr;
        private Label labelProgressBar;
        public TextBox textBoxTest;
        private PictureBox pixBoxEditConfig;
        private PictureBox pxBoxHelp;
        private TextBox textBoxAmpEfficiency;
        private Label labelRfEfficiency;
        private Label labelRfReflected;
        private TextBox textBoxRfReflected;
        private Label labelWOL;
        /// <summary>
        /// Counts poll ticks for the dash animation in labelProgressBar and starts over after 11
        /// dashes.
        /// </summary>
        public short intProgressPtr;
        private RadioButton radioButtonOperate;
        private RadioButton radioButtonStandby;
        private GroupBox groupBoxMode;
        private GroupBox groupBoxAntenna;
        private RadioButton radioButtonAnt2;
        private RadioButton radioButtonAnt1;
        private GroupBox groupBoxATU;
        private RadioButton radioButtonBypass;
        private RadioButton radioButtonIn;
        private GroupBox groupBoxSettings;
        private Label labelBand;
        private Label labelFanSetting;
        private Label labelFanCurrent;
        private TextBox textBoxFanNow;
        private CheckBox checkBoxFan1RxRun;
        private GroupBox groupBoxFans;
        private GroupBox groupBoxReadings;
        private Label labelRfOutput;
        private TextBox textBoxRfOutput;
        private Label labelRfInput;
        private TextBox textBoxRfInput;
        private Label labelSwrATU;
        private TextBox textBoxSwrATU;
        private TextBox textBoxDcAmps;
        private TextBox textBoxDcVolts;
        private Label labelDcAmps;
        private Label labelDcVolts;
        private ProgressBar progressBarSwr;
        private ProgressBar progressBarRf;
        private IContainer components;

        /// <summary>
        /// Small string-based XML helper that works on plain text, not a parser. localCommand picks
        /// the operation on the document localXMLstring (for "create", its declaration), the
        /// element named localParent and its child localChild with the text localValue. Tags are
        /// matched literally as "&lt;name&gt;" and "&lt;/name&gt;", so attributes or extra spaces
        /// inside a tag are not recognised. An empty localXMLstring always returns an empty
        /// string, whatever the command.
        /// </summary>
        public string simpleXML(string localCommand, string localXMLstring, string localParent, string localChild, string localValue)
        {
            string result = string.Empty;
            if (localXMLstring == result)
            {
                return result;
            }
            // create builds a declaration and an empty root: ("xml version=...", "FORM") gives
            // "<?xml version=...?>", a newline, "<FORM>", a newline and "</FORM>".
            if (localCommand == "create")
            {
                result = "<?" + localXMLstring + "?>\n";
                result = result + "<" + localParent + ">\n";
                result = result + "</" + localParent + ">";
                return result;
            }
            if (localCommand == "pretty" || localCommand == "stripped")
            {
                // Every tab, carriage return and line feed is removed, including any inside
                // element text, so the stripped result is one line.
                string stripped = localXMLstring;
                if (localXMLstring.Contains("\t"))
                {
                    do
                    {
                        stripped = stripped.Remove(stripped.IndexOf("\t"), 1);
                    }
                    while (stripped.Contains("\t"));
                }
                if (stripped.Contains("\r"))
                {
                    do
                    {
                        stripped = stripped.Remove(stripped.IndexOf("\r"), 1);
                    }
                    while (stripped.Contains("\r"));
                }
                if (stripped.Contains("\n"))
                {
                    do
                    {
                        stripped = stripped.Remove(stripped.IndexOf("\n"), 1);
                    }
                    while (stripped.Contains("\n"));
                }
                if (localCommand == "stripped")
                {
                    return stripped;
                }
                // A line break goes between each pair of adjacent tags, with a tab too when the
                // segment up to the next "><" holds "</" after its start, which marks a leaf
                // element with its text. For "<A><B>1</B></A>" the break before <B> gets a tab,
                // since "><B>1</B" has "</" at 5, and the one before </A> gets none. Each pass
                // removes one "><", so the loop ends.
                string pretty = stripped;
                if (stripped.Contains("><"))
                {
                    do
                    {
                        int index = pretty.IndexOf("><");
                        int nextIndex = pretty.Contains("><") ? pretty.IndexOf("><", index + 2) : 0;
                        string segment = (pretty.Contains("><") && (nextIndex > 1)) ? pretty.Substring(index, nextIndex - index) : "";
                        if (segment.IndexOf("</") > 2)
                        {
                            pretty = pretty.Insert(index + 1, "\r\n\t");
                        }
                        else
                        {
                            pretty = pretty.Insert(index + 1, "\r\n");
                        }
                    }
                    while (pretty.Contains("><"));
                }
                return pretty;
            }
            if (localCommand == "version")
            {
                int startIndex = localXMLstring.IndexOf("<?");
                int length = localXMLstring.IndexOf("?>") + 2 - startIndex;
                if (length < 1)
                {
                    return "NO VERSION";
                }
                return localXMLstring.Substring(startIndex, length);
            }
            if (localCommand == "addstanza")
            {
                if ((localXMLstring.IndexOf("?>") + 1) < 10)
                {
                    return "NO VERSION";
                }
                return localXMLstring + localParent + "\r\n";
            }
            // addparent appends an empty element after whatever is already there, so in the
            // default file KPAconfig and KPAsettings come after </FORM>, as siblings of FORM.
            if (localCommand == "addparent")
            {
                return localXMLstring + "<" + localParent + "></" + localParent + ">";
            }
            if ((localCommand == "parent") || (localCommand == "stanza"))
            {
                // Both commands require "</name>" to follow "<name>" with at most 4096 characters
                // between them, else MISSING PARENT; parent then returns the name itself, and
                // stanza returns the element with its tags.
                int startIndex = localXMLstring.IndexOf("<" + localParent + ">");
                int stanzaEnd = (startIndex < 0 || startIndex > 4096) ? 4096 : localParent.Length + localXMLstring.IndexOf("</" + localParent + ">", startIndex) + 3;
                int contentStart = localParent.Length + localXMLstring.IndexOf("<" + localParent + ">") + 2;
                int contentLength = localXMLstring.IndexOf("</" + localParent + ">") - contentStart;
                if (contentLength < 0 || contentLength > 4096)
                {
                    return "MISSING PARENT";
                }
                if (localCommand == "parent")
                {
                    return localParent;
                }
                if (localCommand == "stanza")
                {
                    return localXMLstring.Substring(startIndex, stanzaEnd - startIndex);
                }
            }
            if (localCommand == "deleteparent")
            {
                // removeLength runs to the end of the closing tag: its index plus the name's
                // length plus 3 for "</>", minus the start. For "<A>x</A>" that is 4 + 1 + 3 - 0 =
                // 8, the whole element.
                int startIndex = localXMLstring.IndexOf("<" + localParent + ">");
                int removeLength = localXMLstring.IndexOf("</" + localParent + ">") + localParent.Length + 3 - startIndex;
                if (removeLength < 0 || startIndex + removeLength > localXMLstring.Length)
                {
                    return "";
                }
                return localXMLstring.Remove(startIndex, removeLength);
            }
            if (localCommand == "addchild")
            {
                // The child is inserted just before the first "</parent>", so children appear in
                // the order they were added, at the end of the parent.
                string child = "<" + localChild + ">" + localValue + "</" + localChild + ">";
                int insertAt = localXMLstring.IndexOf("</" + localParent + ">");
                return localXMLstring.Insert(insertAt, child);
            }
            if ((localCommand == "extract") || (localCommand == "extracttoupper") || (localCommand == "modify"))
            {
                // parentStart is the index just after "<parent>", the name's length plus 2 for
                // "<>". In "<KPAconfig><Port>1500</Port></KPAconfig>" it is 11, childStart is 17,
                // childEnd is 21, and extract returns "1500".
                int parentStart = localParent.Length + localXMLstring.IndexOf("<" + localParent + ">") + 2;
                int parentEnd = localXMLstring.IndexOf("</" + localParent + ">", parentStart);
                if (parentEnd == -1 || parentEnd <= parentStart)
                {
                    return "MISSING PARENT";
                }
                // The child is looked for from parentStart onward and the first match of each tag
                // wins, so the first element of that name after the parent's start is the one read
                // or changed.
                int childStart = localChild.Length + localXMLstring.IndexOf("<" + localChild + ">", parentStart) + 2;
                int childEnd = localXMLstring.IndexOf("</" + localChild + ">", parentStart);
                int length = childEnd - childStart;
                if (childEnd == -1 || childEnd < childStart)
                {
                    return "MISSING CHILD";
                }
                if (localCommand == "extract")
                {
                    return localXMLstring.Substring(childStart, length);
                }
                if (localCommand == "extracttoupper")
                {
                    return localXMLstring.Substring(childStart, length).ToUpper();
                }
                if (localCommand == "modify")
                {
                    // Only the text between the child's tags is replaced and the whole document
                    // comes back, so ("modify", doc, "FORM", "SIZE", "{Width=400, Height=410}")
                    // swaps just the size text.
                    localXMLstring = localXMLstring.Remove(childStart, length);
                    return localXMLstring.Insert(childStart, localValue);
                }
            }
            if (localCommand == "deletechild")
            {
                // deletechild removes the first child element after the parent's start, tags
                // included, and returns the document unchanged when the parent's closing tag is
                // missing or the element cannot be measured.
                int startIndex = localXMLstring.IndexOf("<" + localParent + ">") + 1;
                int parentLength = localXMLstring.IndexOf("</" + localParent + ">", startIndex) - startIndex;
                if (parentLength < 0 || parentLength > 4096)
                {
                    return localXMLstring;
                }
                int childStart = localXMLstring.IndexOf("<" + localChild + ">", startIndex);
                int removeLength = localXMLstring.IndexOf("</" + localChild + ">", startIndex) + localChild.Length + 3 - childStart;
                if (removeLength > 4096 || removeLength <= 0)
                {
                    return localXMLstring;
                }
                return localXMLstring.Remove(childStart, removeLength);
            }
            // Any command not handled above falls through to an empty string.
            return result;
        }

        /// <summary>
        /// Returns the file's lines joined with nothing between them, since ReadLine drops line
        /// ends, and the constructor prettifies the result again. Any exception while reading gives
        /// a string beginning with ERROR, which is what the constructor tests for. A missing file
        /// is replaced by one with default settings.
        /// </summary>
        public string readXMLFile(string localFileName)
        {
            string content = "";
            try
            {
                if (!File.Exists(localFileName))
                {
                    MessageBox.Show("The fanticipator.xml config file is missing. " + "FANticipator will create a new file for you with some default settings.\r\n\r\n" + "You must at least insert your amplifier's IP <Address>. " + "For Wake On LAN (WoL) operation you must also add the amplifier's <MACAddress>.\r\n\r\n" + "You can ignore the other configuration settings. They are optional and can be adjusted later.", "MISSING FILE - fanticipator.xml");
                    // The default config: FORM with the window's place and size, KPAconfig for the
                    // connection and KPAsettings for the fan rules, written prettified so it reads
                    // well in an editor.
                    string localXMLstring = this.simpleXML("create", "xml version=\"1.0\" encoding=\"utf-8\"", "FORM", "", "");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "FORM", "LOCATION", "{X=100,Y=100}");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "FORM", "SIZE", "{Width=400, Height=410}");
                    localXMLstring = this.simpleXML("addparent", localXMLstring, "KPAconfig", "", "");
                    localXMLstring = this.simpleXML("addparent", localXMLstring, "KPAsettings", "", "");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAconfig", "Port", "1500");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAconfig", "Address", "192.168.1.123");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAconfig", "MACAddress", "00:00:00:00:00:00");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAconfig", "PollInterval", "500");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAconfig", "PromptAtShutDown", "yes");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAsettings", "FanMinimum", "0");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAsettings", "FanTxRun", "OFF");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAsettings", "Fan1RxRun", "OFF");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAsettings", "Fan1RxRunUntil", "40");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAsettings", "Fan2RxRun", "OFF");
                    localXMLstring = this.simpleXML("addchild", localXMLstring, "KPAsettings", "Fan2RxRunUntil", "50");
                    string noParm = "";
                    this.writeXMLFile(localFileName, this.simpleXML("pretty", localXMLstring, noParm, noParm, noParm));
                    Module1.Sleep(500);
                    // Opens the new file in the platform's text editor so the amplifier's address
                    // can be filled in before the next start.
                    Process.Start("Notepad", localFileName);
                    Module1.WSACleanup();
                    Module1.exit(1);
                }
                StreamReader reader = new StreamReader(localFileName);
                try
                {
                    // Peek returns -1 at the end of the file, so every line is read; an empty file
                    // gives an empty string.
                    while (reader.Peek() >= 0)
                    {
                        content = content + reader.ReadLine();
                    }
                }
                finally
                {
                    reader.Dispose();
                }
            }
            catch (Exception)
            {
                return "ERROR - problem reading XML config file";
            }
            return content;
        }

        /// <summary>
        /// Overwrites the file with the string and a line end, returning 0 on success and 1 when
        /// opening or writing throws; FormClosing reports the 1.
        /// </summary>
        public byte writeXMLFile(string localFileName, string localXMLstring)
        {
            try
            {
                StreamWriter writer = new StreamWriter(localFileName);
                try
                {
                    writer.WriteLine(localXMLstring);
                    writer.Close();
                }
                finally
                {
                    writer.Dispose();
                }
            }
            catch (Exception)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the digits between the first prefix and the next suffix after it as an int, or
        /// -1 when the source or the cut text is empty or any character is not 0 to 9, so a sign or
        /// a space also gives -1. For "&lt;LOCATION&gt;{X=100,Y=100}&lt;/LOCATION&gt;" with prefix
        /// "&lt;LOCATION&gt;{X=" and suffix ",Y=" the cut text is "100".
        /// </summary>
        public int getIntegerFromString(string localSourceString, string localPrefixString, string localSuffixString)
        {
            int result = -1;
            if (localSourceString.Length > 0)
            {
                string character;
                int prefixIndex = localSourceString.IndexOf(localPrefixString);
                if (prefixIndex != -1)
                {
                    localSourceString = localSourceString.Substring(localPrefixString.Length + prefixIndex);
                }
                int suffixIndex = localSourceString.IndexOf(localSuffixString);
                // Without the prefix nothing is cut and the suffix is not used, so the whole
                // source must be digits.
                if ((prefixIndex != -1) && (suffixIndex != -1))
                {
                    localSourceString = localSourceString.Substring(0, suffixIndex);
                }
                string digits = "0123456789";
                bool hasNonDigit = false;
                int startIndex = 0;
                if (0 < localSourceString.Length)
                {
                    do
                    {
                        character = localSourceString.Substring(startIndex, 1);
                        if (digits.IndexOf(character) == -1)
                        {
                            hasNonDigit = true;
                        }
                        startIndex++;
                    }
                    while (startIndex < localSourceString.Length);
                    if (!hasNonDigit)
                    {
                        result = Convert.ToInt32(localSourceString);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The data of the amplifier's answer to localCommand ("032" for "^TM" in "^TM032;"), or an
        /// empty string when that answer did not come, so the caller leaves its box as it was.
        /// </summary>
        public string getAmpAnswer(string localReply, string localCommand)
        {
            int startIndex = localReply.IndexOf(localCommand);
            // The end is the first ';' after the command: "^TM" in "^BN05;^TM032;" starts at 6,
            // ends at 12, and the data begins at 9, giving "032".
            int endIndex = (startIndex == -1) ? -1 : localReply.IndexOf(";", startIndex);
            if (endIndex == -1)
            {
                return "";
            }
            startIndex = startIndex + localCommand.Length;
            return localReply.Substring(startIndex, endIndex - startIndex);
        }

        /// <summary>
        /// Field localField of the answer, split at the space ("^VI612 123;" holds volts and amps),
        /// or -1 when the answer did not come or is not a number, as getIntegerFromString reports.
        /// </summary>
        public int getAmpValue(string localReply, string localCommand, int localField)
        {
            // An empty answer splits into one empty field, which getIntegerFromString turns into
            // -1, and asking for a field the answer lacks also gives -1.
            string[] fields = this.getAmpAnswer(localReply, localCommand).Split(' ');
            if (localField >= fields.Length)
            {
                return -1;
            }
            // An empty prefix and a suffix that a field never holds check the whole field.
            return this.getIntegerFromString(fields[localField], "", ";");
        }

        /// <summary>
        /// The folder the program runs from, without a trailing separator, since the caller
        /// appends "\" and the config file name.
        /// </summary>
        public string GetTheExePath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// Builds the form from the config in a fixed order: defaults, reading and prettifying the
        /// file, creating the controls, then applying each setting to them. Most settings fall back
        /// to a default with or without a message; an address that fails the check skips every
        /// later setting and leaves polling off.
        /// </summary>
        public form_main()
        {
            bool isInvalid = false;
            bool isConstructed = false;
            strExeFilePath = this.GetTheExePath();
            gXmlConfigFileName = this.strExeFilePath + @"\fanticipator.xml";
            gXmlConfigString = "";
            gKPASerialString = "";
            strKPAIPAddress = "0";
            strKPAMACAddress = "0";
            isMACError = false;
            strKPAPort = "1500";
            strKPAInterval = "500";
            isPromptAtShutDown = true;
            strActionAtShutDown = "YES";
            isAmpConnected = false;
            intKPAFanMinimum = 0;
            strKPAFanMinimum = "0";
            gFanTxRun = "OFF";
            strFanTxRun = "OFF";
            isFanTimerRunning = false;
            isKPA1500FanNowChanged = false;
            isKPA1500FanSpeedChanged = false;
            isModeOperateChanged = false;
            isAnt1Ant2Changed = false;
            isRadioButtonATUChanged = false;
            gFan1RxRun = "OFF";
            gFan1RxRunUntil = "40";
            strFan1RxRun = "OFF";
            strFan1RxRunUntil = "40";
            intFan1RxRunUntil = 40;
            intKPAFanTemp = 0;
            strAmpEfficiency = "0";
            intAmpEfficiency = 0;
            gFan2RxRun = "OFF";
            gFan2RxRunUntil = "55";
            strFan2RxRun = "OFF";
            strFan2RxRunUntil = "55";
            intFan2RxRunUntil = 55;
            isAmpTx = false;
            isFANticipatorClosing = false;
            gXmlSettingsString = "";
            intProgressPtr = 0;
            try
            {
                // readXMLFile's error text has no "><", so prettifying leaves it beginning with
                // ERROR, which the test below relies on.
                gXmlConfigString = this.readXMLFile(this.gXmlConfigFileName);
                string noParm = "";
                gXmlConfigString = this.simpleXML("pretty", gXmlConfigString, noParm, noParm, noParm);
                if (gXmlConfigString.IndexOf("ERROR") == 0)
                {
                    MessageBox.Show("There is a formatting or syntax error in the fanticipator.xml file.\r\n\r\n" + "Delete the file and the program will create a new file.", "FANticipator XML ERROR - configuration file fanticipator.xml");
                    Module1.WSACleanup();
                    Module1.exit(1);
                }
                // Controls exist only from here on; everything above works on strings, and the
                // steps below set control properties, some of which fire the handlers that edit
                // gXmlConfigString.
                this.InitializeComponent();
                // The location text has the form Point.ToString gives and FormClosing saves,
                // "{X=100,Y=100}"; a negative coordinate has a sign, reads as -1 and becomes 25.
                int locationX = this.getIntegerFromString(this.gXmlConfigString, "<LOCATION>{X=", ",Y=");
                if (locationX < 0)
                {
                    locationX = 25;
                }
                int locationY = this.getIntegerFromString(this.gXmlConfigString, ",Y=", "}</LOCATION>");
                if (locationY < 0)
                {
                    locationY = 25;
                }
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new Point(locationX, locationY);
                // Size.ToString gives "{Width=400, Height=410}" with a space before Height, which
                // the prefixes match; widths below 161 become 398 and heights below 300 become
                // 412.
                int width = this.getIntegerFromString(this.gXmlConfigString, "<SIZE>{Width=", ", Height=");
                if (width < 161)
                {
                    width = 398;
                }
                int height = this.getIntegerFromString(this.gXmlConfigString, ", Height=", "}</SIZE>");
                if (height < 300)
                {
                    height = 412;
                }
                this.Size = new Size(width, height);
                this.strKPAPort = this.simpleXML("extract", this.gXmlConfigString, "KPAconfig", "Port", "");
                // The port must be non-empty and all digits; the || in the test below keeps
                // Convert.ToInt32 from seeing text such as MISSING CHILD, which a missing entry
                // returns.
                string portDigits = "0123456789";
                int portIndex = 0;
                if (0 < this.strKPAPort.Length)
                {
                    do
                    {
                        if (portDigits.IndexOf(this.strKPAPort.Substring(portIndex, 1)) == -1)
                        {
                            isInvalid = true;
                        }
                        portIndex++;
                    }
                    while (portIndex < this.strKPAPort.Length);
                }
                if (this.strKPAPort.Length == 0)
                {
                    isInvalid = true;
                }
                // Accepts ports 1025 to 65535 only.
                if (isInvalid || (Convert.ToInt32(this.strKPAPort) < 1025) || (Convert.ToInt32(this.strKPAPort) > 65535))
                {
                    MessageBox.Show("Error in port assignment for = " + this.strKPAPort + ".\nAssigning KPA1500 default 1500. ", "FANticipator ERROR: Port number out of range");
                    this.strKPAPort = "1500";
                }
                this.strKPAIPAddress = this.simpleXML("extract", this.gXmlConfigString, "KPAconfig", "Address", "");
                bool isAddressValid = false;
                // The address is accepted when it has 7 to 15 characters that are all digits or
                // dots; MISSING CHILD from a missing entry fails, and the readings title keeps its
                // starting text.
                if ((this.strKPAIPAddress.Length >= 7) && (this.strKPAIPAddress.Length <= 15))
                {
                    isInvalid = false;
                    string addressChars = ".01234567890";
                    int index = 0;
                    if (0 < this.strKPAIPAddress.Length)
                    {
                        do
                        {
                            if (!addressChars.Contains(this.strKPAIPAddress.Substring(index, 1)))
                            {
                                isInvalid = true;
                            }
                            index++;
                        }
                        while (index < this.strKPAIPAddress.Length);
                    }
                    isAddressValid = !isInvalid;
                }
                if (isAddressValid)
                {
                    this.groupBoxReadings.Text = "Readings from KPA1500 at address " + this.strKPAIPAddress + " on port " + this.strKPAPort;
                    // A missing MACAddress entry counts as the placeholder 00:00:00:00:00:00,
                    // which the default file writes and which leaves Wake-on-LAN off without a
                    // message.
                    this.strKPAMACAddress = this.simpleXML("extract", this.gXmlConfigString, "KPAconfig", "MACAddress", "").ToUpper();
                    if (this.strKPAMACAddress == "MISSING CHILD")
                    {
                        this.strKPAMACAddress = "00:00:00:00:00:00";
                    }
                    if (this.strKPAMACAddress != "00:00:00:00:00:00")
                    {
                        isInvalid = false;
                        // A valid MAC has 17 characters, colons at 2, 5, 8, 11 and 14 and hex
                        // digits elsewhere, checked after ToUpper so lower-case digits pass:
                        // "aa:bb:cc:dd:ee:ff" is accepted and "AA-BB-CC-DD-EE-FF" is not.
                        if (this.strKPAMACAddress.Length == 17)
                        {
                            string hexDigits = "01234567890ABCDEF";
                            int macIndex = 0;
                            do
                            {
                                if ((macIndex == 2) || (macIndex == 5) || (macIndex == 8) || (macIndex == 11) || (macIndex == 14))
                                {
                                    if (this.strKPAMACAddress.Substring(macIndex, 1) != ":")
                                    {
                                        isInvalid = true;
                                    }
                                }
                                else if (!hexDigits.Contains(this.strKPAMACAddress.Substring(macIndex, 1)))
                                {
                                    isInvalid = true;
                                }
                                macIndex++;
                            }
                            while (macIndex < this.strKPAMACAddress.Length);
                        }
                        else
                        {
                            isInvalid = true;
                        }
                        if (isInvalid)
                        {
                            this.strKPAMACAddress = "00:00:00:00:00:00";
                            MessageBox.Show("The KPA1500 MAC Address in the fanticipator.xml file is invalid. Must be in the format 00:00:00:00:00:00. The Wake-On-LAN feature has been disabled.", "FANticipator - Config file MAC ADDRESS invalid");
                        }
                        else
                        {
                            // The notice stays up until the first answer hides it in
                            // queryTcpServer; sendWakeOnLanPacket returns 0 when sending threw,
                            // which the message reports.
                            this.labelWOL.Visible = true;
                            if (this.sendWakeOnLanPacket(this.strKPAMACAddress) < 1)
                            {
                                MessageBox.Show("The KPA1500 WakeOnLAN packet experienced some form of failure. Your amp may not be awake.", "FANticipator ERROR: Wake On LAN");
                            }
                        }
                    }
                    // Polling starts only here, so with an address that fails the check the window
                    // shows no readings.
                    this.timerTcpPacket.Enabled = true;
                    int.TryParse(this.simpleXML("extract", this.gXmlConfigString, "KPAconfig", "PollInterval", ""), out int pollInterval);
                    // Poll intervals outside 100 to 5000 ms, a missing entry or text fall back to 500.
                    if ((pollInterval >= 100) && (pollInterval <= 5000))
                    {
                        this.timerTcpPacket.Interval = pollInterval;
                    }
                    else
                    {
                        this.timerTcpPacket.Interval = 500;
                    }
                    this.strActionAtShutDown = this.simpleXML("extract", this.gXmlConfigString, "KPAconfig", "PromptAtShutDown", "").ToUpper();
                    // Any value but FALSE, NO or KEEP, a missing entry included, is taken as YES
                    // and makes the program ask at close.
                    if ((this.strActionAtShutDown != "FALSE") && (this.strActionAtShutDown != "NO") && (this.strActionAtShutDown != "KEEP"))
                    {
                        this.isPromptAtShutDown = true;
                        this.strActionAtShutDown = "YES";
                    }
                    else
                    {
                        this.isPromptAtShutDown = false;
                    }
                    this.strKPAFanMinimum = this.simpleXML("extract", this.gXmlConfigString, "KPAsettings", "FanMinimum", "");
                    // FanMinimum must be one character from 0 to 5; Contains alone would accept
                    // runs such as "12", hence the length test, and anything else becomes 0.
                    if ("012345".Contains(this.strKPAFanMinimum) && (this.strKPAFanMinimum.Length == 1))
                    {
                        if (this.strKPAFanMinimum != "0")
                        {
                            MessageBox.Show("FANticipator will not control the fans without the KPA1500 FAN SPEED MIN set = 0.", "FANticipator FAN SPEED - MIN is not 0");
                        }
                    }
                    else
                    {
                        this.strKPAFanMinimum = "0";
                    }
                    this.intKPAFanMinimum = int.Parse(this.strKPAFanMinimum);
                    if (this.intKPAFanMinimum == 0)
                    {
                        // With a minimum of 0 the three check boxes follow the config's ON or OFF
                        // text; setting Checked to a new value fires their handlers, which write
                        // that text back.
                        if (this.simpleXML("extracttoupper", this.gXmlConfigString, "KPAsettings", "FanTxRun", "") == "ON")
                        {
                            this.checkBoxFanTxRun.Checked = true;
                        }
                        else
                        {
                            this.checkBoxFanTxRun.Checked = false;
                        }
                        if (this.simpleXML("extracttoupper", this.gXmlConfigString, "KPAsettings", "Fan1RxRun", "") == "ON")
                        {
                            this.checkBoxFan1RxRun.Checked = true;
                        }
                        else
                        {
                            this.checkBoxFan1RxRun.Checked = false;
                        }
                        if (this.simpleXML("extracttoupper", this.gXmlConfigString, "KPAsettings", "Fan2RxRun", "") == "ON")
                        {
                            this.checkBoxFan2RxRun.Checked = true;
                        }
                        else
                        {
                            this.checkBoxFan2RxRun.Checked = false;
                        }
                    }
                    else
                    {
                        // The #1 and Tx boxes are cleared; queryTcpServer sends no fan command
                        // anyway while the minimum is not 0.
                        this.checkBoxFan1RxRun.Checked = false;
                        this.checkBoxFanTxRun.Checked = false;
                    }
                    this.strFan1RxRunUntil = this.simpleXML("extracttoupper", this.gXmlConfigString, "KPAsettings", "Fan1RxRunUntil", "");
                    int.TryParse(this.strFan1RxRunUntil, out int fan1UntilValue);
                    // Setting Value fires the ValueChanged handler, which enforces the #1 < #2
                    // ordering and writes the value back into the config string. A missing entry,
                    // text or a value outside the up-down's range keeps the up-down's own value.
                    if ((fan1UntilValue >= this.upDownFan1RxRunUntil.Minimum) && (fan1UntilValue <= this.upDownFan1RxRunUntil.Maximum))
                    {
                        this.upDownFan1RxRunUntil.Value = fan1UntilValue;
                    }
                    this.strFan2RxRunUntil = this.simpleXML("extracttoupper", this.gXmlConfigString, "KPAsettings", "Fan2RxRunUntil", "");
                    int.TryParse(this.strFan2RxRunUntil, out int fan2UntilValue);
                    if ((fan2UntilValue >= this.upDownFan2RxRunUntil.Minimum) && (fan2UntilValue <= this.upDownFan2RxRunUntil.Maximum))
                    {
                        this.upDownFan2RxRunUntil.Value = fan2UntilValue;
                    }
                }
                else
                {
                    MessageBox.Show("The KPA1500 IP Address in the fanticipator.xml file is invalid." + " Must be in the format n.n.n.n\n\rPlease edit your fanticipator.xml file.", "FANticipator IP ADDRESS - Config file IP ADDRESS invalid");
                }
                isConstructed = true;
            }
            finally
            {
                // If any step above threw, isConstructed is still false and the half-built form is
                // disposed before the exception leaves the constructor.
                if (!isConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Creates and lays out the controls and wires their handlers. Values the rest of the code
        /// depends on: timerTcpPacket starts disabled at 5000 ms until the constructor sets it,
        /// timerFanMinimum has 4000 ms, progressBarSwr spans 10 to 50 so an SWR in tenths maps 1.0
        /// to 5.0, progressBarRf spans 0 to 2000, and the up-downs span 10 to 40 and 10 to 55.
        /// Operate and Antenna2 have no handler; Standby's and Antenna1's fire on either side of a
        /// change.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(form_main));
            this.radioButtonOperate = new System.Windows.Forms.RadioButton();
            this.radioButtonStandby = new System.Windows.Forms.RadioButton();
            this.groupBoxMode = new System.Windows.Forms.GroupBox();
            this.groupBoxAntenna = new System.Windows.Forms.GroupBox();
            this.radioButtonAnt2 = new System.Windows.Forms.RadioButton();
            this.radioButtonAnt1 = new System.Windows.Forms.RadioButton();
            this.groupBoxATU = new System.Windows.Forms.GroupBox();
            this.radioButtonTune = new System.Windows.Forms.RadioButton();
            this.radioButtonBypass = new System.Windows.Forms.RadioButton();
            this.radioButtonIn = new System.Windows.Forms.RadioButton();
            this.groupBoxSettings = new System.Windows.Forms.GroupBox();
            this.textBoxFanNow = new System.Windows.Forms.TextBox();
            this.labelFanCurrent = new System.Windows.Forms.Label();
            this.labelFanSetting = new System.Windows.Forms.Label();
            this.labelBand = new System.Windows.Forms.Label();
            this.checkBoxFan1RxRun = new System.Windows.Forms.CheckBox();
            this.groupBoxFans = new System.Windows.Forms.GroupBox();
            this.upDownFan2RxRunUntil = new System.Windows.Forms.NumericUpDown();
            this.checkBoxFan2RxRun = new System.Windows.Forms.CheckBox();
            this.upDownFan1RxRunUntil = new System.Windows.Forms.NumericUpDown();
            this.checkBoxFanTxRun = new System.Windows.Forms.CheckBox();
            this.textBoxFanMinimum = new System.Windows.Forms.TextBox();
            this.textBoxTemp = new System.Windows.Forms.TextBox();
            this.labelTemp = new System.Windows.Forms.Label();
            this.groupBoxReadings = new System.Windows.Forms.GroupBox();
            this.labelWOL = new System.Windows.Forms.Label();
            this.textBoxAmpEfficiency = new System.Windows.Forms.TextBox();
            this.labelRfEfficiency = new System.Windows.Forms.Label();
            this.labelRfReflected = new System.Windows.Forms.Label();
            this.textBoxRfReflected = new System.Windows.Forms.TextBox();
            this.pxBoxHelp = new System.Windows.Forms.PictureBox();
            this.pixBoxEditConfig = new System.Windows.Forms.PictureBox();
            this.labelProgressBar = new System.Windows.Forms.Label();
            this.labelFault = new System.Windows.Forms.Label();
            this.labelOvr = new System.Windows.Forms.Label();
            this.labelSWR4 = new System.Windows.Forms.Label();
            this.labelW750 = new System.Windows.Forms.Label();
            this.labelSWR5 = new System.Windows.Forms.Label();
            this.labelSWR3 = new System.Windows.Forms.Label();
            this.textBoxDcVolts = new System.Windows.Forms.TextBox();
            this.labelSWR20 = new System.Windows.Forms.Label();
            this.labelDcVolts = new System.Windows.Forms.Label();
            this.labelDcAmps = new System.Windows.Forms.Label();
            this.labelSWR15 = new System.Windows.Forms.Label();
            this.textBoxDcAmps = new System.Windows.Forms.TextBox();
            this.labelSWR10 = new System.Windows.Forms.Label();
            this.labelW1000 = new System.Windows.Forms.Label();
            this.labelW500 = new System.Windows.Forms.Label();
            this.labelW1700 = new System.Windows.Forms.Label();
            this.labelW1500 = new System.Windows.Forms.Label();
            this.labelW250 = new System.Windows.Forms.Label();
            this.labelW100 = new System.Windows.Forms.Label();
            this.labelRxTx = new System.Windows.Forms.Label();
            this.textBoxBand = new System.Windows.Forms.TextBox();
            this.progressBarSwr = new System.Windows.Forms.ProgressBar();
            this.progressBarRf = new System.Windows.Forms.ProgressBar();
            this.labelSwrATU = new System.Windows.Forms.Label();
            this.textBoxSwrATU = new System.Windows.Forms.TextBox();
            this.labelRfOutput = new System.Windows.Forms.Label();
            this.textBoxRfOutput = new System.Windows.Forms.TextBox();
            this.labelRfInput = new System.Windows.Forms.Label();
            this.textBoxRfInput = new System.Windows.Forms.TextBox();
            this.timerTcpPacket = new System.Windows.Forms.Timer(this.components);
            this.timerFanMinimum = new System.Windows.Forms.Timer(this.components);
            this.textBoxTest = new System.Windows.Forms.TextBox();
            this.groupBoxMode.SuspendLayout();
            this.groupBoxAntenna.SuspendLayout();
            this.groupBoxATU.SuspendLayout();
            this.groupBoxSettings.SuspendLayout();
            this.groupBoxFans.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownFan2RxRunUntil)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownFan1RxRunUntil)).BeginInit();
            this.groupBoxReadings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pxBoxHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pixBoxEditConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonOperate
            // 
            this.radioButtonOperate.AutoSize = true;
            this.radioButtonOperate.Checked = true;
            this.radioButtonOperate.Location = new System.Drawing.Point(10, 19);
            this.radioButtonOperate.Name = "radioButtonOperate";
            this.radioButtonOperate.Size = new System.Drawing.Size(63, 17);
            this.radioButtonOperate.TabIndex = 3;
            this.radioButtonOperate.TabStop = true;
            this.radioButtonOperate.Text = "Operate";
            this.radioButtonOperate.UseVisualStyleBackColor = true;
            // 
            // radioButtonStandby
            // 
            this.radioButtonStandby.AutoSize = true;
            this.radioButtonStandby.Location = new System.Drawing.Point(9, 42);
            this.radioButtonStandby.Name = "radioButtonStandby";
            this.radioButtonStandby.Size = new System.Drawing.Size(64, 17);
            this.radioButtonStandby.TabIndex = 4;
            this.radioButtonStandby.Text = "Standby";
            this.radioButtonStandby.UseVisualStyleBackColor = true;
            this.radioButtonStandby.CheckedChanged += new System.EventHandler(this.radioButtonStandby_CheckedChanged);
            // 
            // groupBoxMode
            // 
            this.groupBoxMode.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.groupBoxMode.Controls.Add(this.radioButtonOperate);
            this.groupBoxMode.Controls.Add(this.radioButtonStandby);
            this.groupBoxMode.Location = new System.Drawing.Point(51, 16);
            this.groupBoxMode.Name = "groupBoxMode";
            this.groupBoxMode.Size = new System.Drawing.Size(77, 65);
            this.groupBoxMode.TabIndex = 8;
            this.groupBoxMode.TabStop = false;
            this.groupBoxMode.Text = "Mode";
            // 
            // groupBoxAntenna
            // 
            this.groupBoxAntenna.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.groupBoxAntenna.Controls.Add(this.radioButtonAnt2);
            this.groupBoxAntenna.Controls.Add(this.radioButtonAnt1);
            this.groupBoxAntenna.Location = new System.Drawing.Point(146, 16);
            this.groupBoxAntenna.Name = "groupBoxAntenna";
            this.groupBoxAntenna.Size = new System.Drawing.Size(80, 65);
            this.groupBoxAntenna.TabIndex = 9;
            this.groupBoxAntenna.TabStop = false;
            this.groupBoxAntenna.Text = "Antenna";
            // 
            // radioButtonAnt2
            // 
            this.radioButtonAnt2.AutoSize = true;
            this.radioButtonAnt2.Location = new System.Drawing.Point(6, 42);
            this.radioButtonAnt2.Name = "radioButtonAnt2";
            this.radioButtonAnt2.Size = new System.Drawing.Size(71, 17);
            this.radioButtonAnt2.TabIndex = 6;
            this.radioButtonAnt2.Text = "Antenna2";
            this.radioButtonAnt2.UseVisualStyleBackColor = true;
            // 
            // radioButtonAnt1
            // 
            this.radioButtonAnt1.AutoSize = true;
            this.radioButtonAnt1.Checked = true;
            this.radioButtonAnt1.Location = new System.Drawing.Point(6, 19);
            this.radioButtonAnt1.Name = "radioButtonAnt1";
            this.radioButtonAnt1.Size = new System.Drawing.Size(71, 17);
            this.radioButtonAnt1.TabIndex = 5;
            this.radioButtonAnt1.TabStop = true;
            this.radioButtonAnt1.Text = "Antenna1";
            this.radioButtonAnt1.UseVisualStyleBackColor = true;
            this.radioButtonAnt1.CheckedChanged += new System.EventHandler(this.radioButtonAnt1_CheckedChanged);
            // 
            // groupBoxATU
            // 
            this.groupBoxATU.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.groupBoxATU.Controls.Add(this.radioButtonTune);
            this.groupBoxATU.Controls.Add(this.radioButtonBypass);
            this.groupBoxATU.Controls.Add(this.radioButtonIn);
            this.groupBoxATU.Location = new System.Drawing.Point(238, 16);
            this.groupBoxATU.Name = "groupBoxATU";
            this.groupBoxATU.Size = new System.Drawing.Size(126, 65);
            this.groupBoxATU.TabIndex = 10;
            this.groupBoxATU.TabStop = false;
            this.groupBoxATU.Text = "ATU";
            // 
            // radioButtonTune
            // 
            this.radioButtonTune.AutoSize = true;
            this.radioButtonTune.Location = new System.Drawing.Point(70, 19);
            this.radioButtonTune.Name = "radioButtonTune";
            this.radioButtonTune.Size = new System.Drawing.Size(50, 17);
            this.radioButtonTune.TabIndex = 9;
            this.radioButtonTune.Text = "Tune";
            this.radioButtonTune.UseVisualStyleBackColor = true;
            this.radioButtonTune.CheckedChanged += new System.EventHandler(this.radioButtonTune_CheckedChanged);
            // 
            // radioButtonBypass
            // 
            this.radioButtonBypass.AutoSize = true;
            this.radioButtonBypass.Location = new System.Drawing.Point(6, 42);
            this.radioButtonBypass.Name = "radioButtonBypass";
            this.radioButtonBypass.Size = new System.Drawing.Size(59, 17);
            this.radioButtonBypass.TabIndex = 8;
            this.radioButtonBypass.Text = "Bypass";
            this.radioButtonBypass.UseVisualStyleBackColor = true;
            this.radioButtonBypass.CheckedChanged += new System.EventHandler(this.radioButtonBypass_CheckedChanged);
            // 
            // radioButtonIn
            // 
            this.radioButtonIn.AutoSize = true;
            this.radioButtonIn.Checked = true;
            this.radioButtonIn.Location = new System.Drawing.Point(6, 19);
            this.radioButtonIn.Name = "radioButtonIn";
            this.radioButtonIn.Size = new System.Drawing.Size(34, 17);
            this.radioButtonIn.TabIndex = 7;
            this.radioButtonIn.TabStop = true;
            this.radioButtonIn.Text = "In";
            this.radioButtonIn.UseVisualStyleBackColor = true;
            this.radioButtonIn.CheckedChanged += new System.EventHandler(this.radioButtonIn_CheckedChanged);
            // 
            // groupBoxSettings
            // 
            this.groupBoxSettings.BackColor = System.Drawing.Color.Gainsboro;
            this.groupBoxSettings.Controls.Add(this.groupBoxATU);
            this.groupBoxSettings.Controls.Add(this.groupBoxMode);
            this.groupBoxSettings.Controls.Add(this.groupBoxAntenna);
            this.groupBoxSettings.Location = new System.Drawing.Point(5, 177);
            this.groupBoxSettings.Name = "groupBoxSettings";
            this.groupBoxSettings.Size = new System.Drawing.Size(372, 90);
            this.groupBoxSettings.TabIndex = 11;
            this.groupBoxSettings.TabStop = false;
            this.groupBoxSettings.Text = "Settings";
            // 
            // textBoxFanNow
            // 
            this.textBoxFanNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFanNow.ForeColor = System.Drawing.SystemColors.InfoText;
            this.textBoxFanNow.Location = new System.Drawing.Point(238, 139);
            this.textBoxFanNow.Name = "textBoxFanNow";
            this.textBoxFanNow.ReadOnly = true;
            this.textBoxFanNow.Size = new System.Drawing.Size(26, 24);
            this.textBoxFanNow.TabIndex = 0;
            this.textBoxFanNow.TabStop = false;
            this.textBoxFanNow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelFanCurrent
            // 
            this.labelFanCurrent.AutoSize = true;
            this.labelFanCurrent.Location = new System.Drawing.Point(175, 146);
            this.labelFanCurrent.Name = "labelFanCurrent";
            this.labelFanCurrent.Size = new System.Drawing.Size(56, 13);
            this.labelFanCurrent.TabIndex = 15;
            this.labelFanCurrent.Text = "Fan (Now)";
            // 
            // labelFanSetting
            // 
            this.labelFanSetting.AutoSize = true;
            this.labelFanSetting.Location = new System.Drawing.Point(93, 146);
            this.labelFanSetting.Name = "labelFanSetting";
            this.labelFanSetting.Size = new System.Drawing.Size(51, 13);
            this.labelFanSetting.TabIndex = 14;
            this.labelFanSetting.Text = "Fan (Min)";
            // 
            // labelBand
            // 
            this.labelBand.AutoSize = true;
            this.labelBand.Location = new System.Drawing.Point(16, 25);
            this.labelBand.Name = "labelBand";
            this.labelBand.Size = new System.Drawing.Size(32, 13);
            this.labelBand.TabIndex = 12;
            this.labelBand.Text = "Band";
            this.labelBand.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxFan1RxRun
            // 
            this.checkBoxFan1RxRun.AutoSize = true;
            this.checkBoxFan1RxRun.Location = new System.Drawing.Point(51, 71);
            this.checkBoxFan1RxRun.Name = "checkBoxFan1RxRun";
            this.checkBoxFan1RxRun.Size = new System.Drawing.Size(255, 17);
            this.checkBoxFan1RxRun.TabIndex = 12;
            this.checkBoxFan1RxRun.Text = "After Tx, continue to run at setting #1 until below";
            this.checkBoxFan1RxRun.UseVisualStyleBackColor = true;
            this.checkBoxFan1RxRun.CheckedChanged += new System.EventHandler(this.checkBoxFan1RxRun_CheckedChanged);
            // 
            // groupBoxFans
            // 
            this.groupBoxFans.BackColor = System.Drawing.Color.Gainsboro;
            this.groupBoxFans.Controls.Add(this.upDownFan2RxRunUntil);
            this.groupBoxFans.Controls.Add(this.checkBoxFan2RxRun);
            this.groupBoxFans.Controls.Add(this.upDownFan1RxRunUntil);
            this.groupBoxFans.Controls.Add(this.checkBoxFan1RxRun);
            this.groupBoxFans.Controls.Add(this.checkBoxFanTxRun);
            this.groupBoxFans.Location = new System.Drawing.Point(5, 271);
            this.groupBoxFans.Name = "groupBoxFans";
            this.groupBoxFans.Size = new System.Drawing.Size(372, 94);
            this.groupBoxFans.TabIndex = 15;
            this.groupBoxFans.TabStop = false;
            this.groupBoxFans.Text = "FANticipator";
            // 
            // upDownFan2RxRunUntil
            // 
            this.upDownFan2RxRunUntil.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.upDownFan2RxRunUntil.Location = new System.Drawing.Point(324, 40);
            this.upDownFan2RxRunUntil.Maximum = new decimal(new int[] {
            55,
            0,
            0,
            0});
            this.upDownFan2RxRunUntil.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownFan2RxRunUntil.Name = "upDownFan2RxRunUntil";
            this.upDownFan2RxRunUntil.Size = new System.Drawing.Size(40, 24);
            this.upDownFan2RxRunUntil.TabIndex = 21;
            this.upDownFan2RxRunUntil.Value = new decimal(new int[] {
            55,
            0,
            0,
            0});
            this.upDownFan2RxRunUntil.ValueChanged += new System.EventHandler(this.upDownFan2RxRunUntil_ValueChanged);
            // 
            // checkBoxFan2RxRun
            // 
            this.checkBoxFan2RxRun.AutoSize = true;
            this.checkBoxFan2RxRun.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.checkBoxFan2RxRun.Location = new System.Drawing.Point(51, 45);
            this.checkBoxFan2RxRun.Name = "checkBoxFan2RxRun";
            this.checkBoxFan2RxRun.Size = new System.Drawing.Size(255, 17);
            this.checkBoxFan2RxRun.TabIndex = 20;
            this.checkBoxFan2RxRun.Text = "After Tx, continue to run at setting #2 until below";
            this.checkBoxFan2RxRun.UseVisualStyleBackColor = true;
            this.checkBoxFan2RxRun.CheckedChanged += new System.EventHandler(this.checkBoxFan2RxRun_CheckedChanged);
            // 
            // upDownFan1RxRunUntil
            // 
            this.upDownFan1RxRunUntil.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.upDownFan1RxRunUntil.Location = new System.Drawing.Point(324, 66);
            this.upDownFan1RxRunUntil.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.upDownFan1RxRunUntil.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.upDownFan1RxRunUntil.Name = "upDownFan1RxRunUntil";
            this.upDownFan1RxRunUntil.Size = new System.Drawing.Size(40, 24);
            this.upDownFan1RxRunUntil.TabIndex = 19;
            this.upDownFan1RxRunUntil.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.upDownFan1RxRunUntil.ValueChanged += new System.EventHandler(this.upDownFan1RxRunUntil_ValueChanged);
            // 
            // checkBoxFanTxRun
            // 
            this.checkBoxFanTxRun.AutoSize = true;
            this.checkBoxFanTxRun.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxFanTxRun.Location = new System.Drawing.Point(51, 19);
            this.checkBoxFanTxRun.Name = "checkBoxFanTxRun";
            this.checkBoxFanTxRun.Size = new System.Drawing.Size(307, 17);
            this.checkBoxFanTxRun.TabIndex = 11;
            this.checkBoxFanTxRun.Text = "During Tx, override fan menu settings and run at settings +1";
            this.checkBoxFanTxRun.UseVisualStyleBackColor = true;
            this.checkBoxFanTxRun.CheckedChanged += new System.EventHandler(this.checkBoxFanTxRun_CheckedChanged);
            // 
            // textBoxFanMinimum
            // 
            this.textBoxFanMinimum.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxFanMinimum.ForeColor = System.Drawing.SystemColors.InfoText;
            this.textBoxFanMinimum.Location = new System.Drawing.Point(146, 139);
            this.textBoxFanMinimum.Name = "textBoxFanMinimum";
            this.textBoxFanMinimum.ReadOnly = true;
            this.textBoxFanMinimum.Size = new System.Drawing.Size(26, 24);
            this.textBoxFanMinimum.TabIndex = 22;
            this.textBoxFanMinimum.TabStop = false;
            this.textBoxFanMinimum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxTemp
            // 
            this.textBoxTemp.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxTemp.ForeColor = System.Drawing.SystemColors.InfoText;
            this.textBoxTemp.Location = new System.Drawing.Point(51, 139);
            this.textBoxTemp.Name = "textBoxTemp";
            this.textBoxTemp.ReadOnly = true;
            this.textBoxTemp.Size = new System.Drawing.Size(38, 24);
            this.textBoxTemp.TabIndex = 0;
            this.textBoxTemp.TabStop = false;
            this.textBoxTemp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelTemp
            // 
            this.labelTemp.AutoSize = true;
            this.labelTemp.Location = new System.Drawing.Point(14, 146);
            this.labelTemp.Name = "labelTemp";
            this.labelTemp.Size = new System.Drawing.Size(34, 13);
            this.labelTemp.TabIndex = 17;
            this.labelTemp.Text = "Temp";
            this.labelTemp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxReadings
            // 
            this.groupBoxReadings.BackColor = System.Drawing.Color.Gainsboro;
            this.groupBoxReadings.Controls.Add(this.labelWOL);
            this.groupBoxReadings.Controls.Add(this.textBoxAmpEfficiency);
            this.groupBoxReadings.Controls.Add(this.labelRfEfficiency);
            this.groupBoxReadings.Controls.Add(this.labelRfReflected);
            this.groupBoxReadings.Controls.Add(this.textBoxRfReflected);
            this.groupBoxReadings.Controls.Add(this.pxBoxHelp);
            this.groupBoxReadings.Controls.Add(this.pixBoxEditConfig);
            this.groupBoxReadings.Controls.Add(this.labelProgressBar);
            this.groupBoxReadings.Controls.Add(this.labelFault);
            this.groupBoxReadings.Controls.Add(this.labelOvr);
            this.groupBoxReadings.Controls.Add(this.textBoxFanMinimum);
            this.groupBoxReadings.Controls.Add(this.labelSWR4);
            this.groupBoxReadings.Controls.Add(this.labelW750);
            this.groupBoxReadings.Controls.Add(this.textBoxFanNow);
            this.groupBoxReadings.Controls.Add(this.labelFanCurrent);
            this.groupBoxReadings.Controls.Add(this.labelSWR5);
            this.groupBoxReadings.Controls.Add(this.labelSWR3);
            this.groupBoxReadings.Controls.Add(this.textBoxTemp);
            this.groupBoxReadings.Controls.Add(this.textBoxDcVolts);
            this.groupBoxReadings.Controls.Add(this.labelFanSetting);
            this.groupBoxReadings.Controls.Add(this.labelTemp);
            this.groupBoxReadings.Controls.Add(this.labelSWR20);
            this.groupBoxReadings.Controls.Add(this.labelDcVolts);
            this.groupBoxReadings.Controls.Add(this.labelDcAmps);
            this.groupBoxReadings.Controls.Add(this.labelSWR15);
            this.groupBoxReadings.Controls.Add(this.textBoxDcAmps);
            this.groupBoxReadings.Controls.Add(this.labelSWR10);
            this.groupBoxReadings.Controls.Add(this.labelW1000);
            this.groupBoxReadings.Controls.Add(this.labelW500);
            this.groupBoxReadings.Controls.Add(this.labelW1700);
            this.groupBoxReadings.Controls.Add(this.labelW1500);
            this.groupBoxReadings.Controls.Add(this.labelW250);
            this.groupBoxReadings.Controls.Add(this.labelW100);
            this.groupBoxReadings.Controls.Add(this.labelRxTx);
            this.groupBoxReadings.Controls.Add(this.textBoxBand);
            this.groupBoxReadings.Controls.Add(this.labelBand);
            this.groupBoxReadings.Controls.Add(this.progressBarSwr);
            this.groupBoxReadings.Controls.Add(this.progressBarRf);
            this.groupBoxReadings.Controls.Add(this.labelSwrATU);
            this.groupBoxReadings.Controls.Add(this.textBoxSwrATU);
            this.groupBoxReadings.Controls.Add(this.labelRfOutput);
            this.groupBoxReadings.Controls.Add(this.textBoxRfOutput);
            this.groupBoxReadings.Controls.Add(this.labelRfInput);
            this.groupBoxReadings.Controls.Add(this.textBoxRfInput);
            this.groupBoxReadings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxReadings.Location = new System.Drawing.Point(5, 5);
            this.groupBoxReadings.Name = "groupBoxReadings";
            this.groupBoxReadings.Size = new System.Drawing.Size(372, 168);
            this.groupBoxReadings.TabIndex = 16;
            this.groupBoxReadings.TabStop = false;
            this.groupBoxReadings.Text = "Establishing connection...";
            // 
            // labelWOL
            // 
            this.labelWOL.AutoSize = true;
            this.labelWOL.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWOL.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.labelWOL.Location = new System.Drawing.Point(95, 23);
            this.labelWOL.Name = "labelWOL";
            this.labelWOL.Size = new System.Drawing.Size(172, 20);
            this.labelWOL.TabIndex = 50;
            this.labelWOL.Text = "Sending WOL packet...";
            this.labelWOL.Visible = false;
            // 
            // textBoxAmpEfficiency
            // 
            this.textBoxAmpEfficiency.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxAmpEfficiency.ForeColor = System.Drawing.SystemColors.InfoText;
            this.textBoxAmpEfficiency.Location = new System.Drawing.Point(324, 139);
            this.textBoxAmpEfficiency.Name = "textBoxAmpEfficiency";
            this.textBoxAmpEfficiency.ReadOnly = true;
            this.textBoxAmpEfficiency.Size = new System.Drawing.Size(38, 24);
            this.textBoxAmpEfficiency.TabIndex = 49;
            this.textBoxAmpEfficiency.TabStop = false;
            this.textBoxAmpEfficiency.Text = "0";
            this.textBoxAmpEfficiency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelRfEfficiency
            // 
            this.labelRfEfficiency.AutoSize = true;
            this.labelRfEfficiency.Location = new System.Drawing.Point(275, 146);
            this.labelRfEfficiency.Name = "labelRfEfficiency";
            this.labelRfEfficiency.Size = new System.Drawing.Size(48, 13);
            this.labelRfEfficiency.TabIndex = 48;
            this.labelRfEfficiency.Text = "RF Eff %";
            this.labelRfEfficiency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelRfReflected
            // 
            this.labelRfReflected.AutoSize = true;
            this.labelRfReflected.Location = new System.Drawing.Point(275, 115);
            this.labelRfReflected.Name = "labelRfReflected";
            this.labelRfReflected.Size = new System.Drawing.Size(43, 13);
            this.labelRfReflected.TabIndex = 47;
            this.labelRfReflected.Text = "RF Refl";
            this.labelRfReflected.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRfReflected
            // 
            this.textBoxRfReflected.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxRfReflected.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxRfReflected.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxRfReflected.Location = new System.Drawing.Point(324, 108);
            this.textBoxRfReflected.Name = "textBoxRfReflected";
            this.textBoxRfReflected.ReadOnly = true;
            this.textBoxRfReflected.ShortcutsEnabled = false;
            this.textBoxRfReflected.Size = new System.Drawing.Size(38, 24);
            this.textBoxRfReflected.TabIndex = 46;
            this.textBoxRfReflected.TabStop = false;
            this.textBoxRfReflected.Text = "0";
            this.textBoxRfReflected.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // pxBoxHelp
            // 
            this.pxBoxHelp.Image = ((System.Drawing.Image)(resources.GetObject("pxBoxHelp.Image")));
            this.pxBoxHelp.Location = new System.Drawing.Point(344, 21);
            this.pxBoxHelp.Name = "pxBoxHelp";
            this.pxBoxHelp.Size = new System.Drawing.Size(20, 20);
            this.pxBoxHelp.TabIndex = 45;
            this.pxBoxHelp.TabStop = false;
            this.pxBoxHelp.Click += new System.EventHandler(this.pxBoxHelp_Click);
            // 
            // pixBoxEditConfig
            // 
            this.pixBoxEditConfig.Image = ((System.Drawing.Image)(resources.GetObject("pixBoxEditConfig.Image")));
            this.pixBoxEditConfig.Location = new System.Drawing.Point(318, 21);
            this.pixBoxEditConfig.Name = "pixBoxEditConfig";
            this.pixBoxEditConfig.Size = new System.Drawing.Size(20, 20);
            this.pixBoxEditConfig.TabIndex = 44;
            this.pixBoxEditConfig.TabStop = false;
            this.pixBoxEditConfig.Click += new System.EventHandler(this.pixBoxEditConfig_Click);
            // 
            // labelProgressBar
            // 
            this.labelProgressBar.AutoSize = true;
            this.labelProgressBar.Location = new System.Drawing.Point(317, 0);
            this.labelProgressBar.Name = "labelProgressBar";
            this.labelProgressBar.Size = new System.Drawing.Size(13, 13);
            this.labelProgressBar.TabIndex = 43;
            this.labelProgressBar.Text = ">";
            this.labelProgressBar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelFault
            // 
            this.labelFault.AutoSize = true;
            this.labelFault.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFault.ForeColor = System.Drawing.Color.Silver;
            this.labelFault.Location = new System.Drawing.Point(190, 18);
            this.labelFault.Name = "labelFault";
            this.labelFault.Size = new System.Drawing.Size(65, 25);
            this.labelFault.TabIndex = 42;
            this.labelFault.Text = "Fault";
            this.labelFault.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelFault.Visible = false;
            // 
            // labelOvr
            // 
            this.labelOvr.AutoSize = true;
            this.labelOvr.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOvr.ForeColor = System.Drawing.Color.Silver;
            this.labelOvr.Location = new System.Drawing.Point(135, 18);
            this.labelOvr.Name = "labelOvr";
            this.labelOvr.Size = new System.Drawing.Size(49, 25);
            this.labelOvr.TabIndex = 41;
            this.labelOvr.Text = "Ovr";
            this.labelOvr.Visible = false;
            // 
            // labelSWR4
            // 
            this.labelSWR4.AutoSize = true;
            this.labelSWR4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWR4.Location = new System.Drawing.Point(217, 105);
            this.labelSWR4.Name = "labelSWR4";
            this.labelSWR4.Size = new System.Drawing.Size(9, 9);
            this.labelSWR4.TabIndex = 40;
            this.labelSWR4.Text = "4";
            // 
            // labelW750
            // 
            this.labelW750.AutoSize = true;
            this.labelW750.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW750.Location = new System.Drawing.Point(195, 73);
            this.labelW750.Name = "labelW750";
            this.labelW750.Size = new System.Drawing.Size(17, 9);
            this.labelW750.TabIndex = 39;
            this.labelW750.Text = "750";
            // 
            // labelSWR5
            // 
            this.labelSWR5.AutoSize = true;
            this.labelSWR5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWR5.Location = new System.Drawing.Point(251, 105);
            this.labelSWR5.Name = "labelSWR5";
            this.labelSWR5.Size = new System.Drawing.Size(9, 9);
            this.labelSWR5.TabIndex = 38;
            this.labelSWR5.Text = "5";
            // 
            // labelSWR3
            // 
            this.labelSWR3.AutoSize = true;
            this.labelSWR3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWR3.Location = new System.Drawing.Point(181, 105);
            this.labelSWR3.Name = "labelSWR3";
            this.labelSWR3.Size = new System.Drawing.Size(9, 9);
            this.labelSWR3.TabIndex = 37;
            this.labelSWR3.Text = "3";
            // 
            // textBoxDcVolts
            // 
            this.textBoxDcVolts.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDcVolts.Location = new System.Drawing.Point(324, 46);
            this.textBoxDcVolts.Name = "textBoxDcVolts";
            this.textBoxDcVolts.ReadOnly = true;
            this.textBoxDcVolts.ShortcutsEnabled = false;
            this.textBoxDcVolts.Size = new System.Drawing.Size(38, 24);
            this.textBoxDcVolts.TabIndex = 0;
            this.textBoxDcVolts.TabStop = false;
            this.textBoxDcVolts.Text = "0";
            this.textBoxDcVolts.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelSWR20
            // 
            this.labelSWR20.AutoSize = true;
            this.labelSWR20.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWR20.Location = new System.Drawing.Point(142, 105);
            this.labelSWR20.Name = "labelSWR20";
            this.labelSWR20.Size = new System.Drawing.Size(9, 9);
            this.labelSWR20.TabIndex = 36;
            this.labelSWR20.Text = "2";
            // 
            // labelDcVolts
            // 
            this.labelDcVolts.AutoSize = true;
            this.labelDcVolts.Location = new System.Drawing.Point(275, 53);
            this.labelDcVolts.Name = "labelDcVolts";
            this.labelDcVolts.Size = new System.Drawing.Size(48, 13);
            this.labelDcVolts.TabIndex = 9;
            this.labelDcVolts.Text = "DC Volts";
            this.labelDcVolts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelDcAmps
            // 
            this.labelDcAmps.AutoSize = true;
            this.labelDcAmps.Location = new System.Drawing.Point(181, 53);
            this.labelDcAmps.Name = "labelDcAmps";
            this.labelDcAmps.Size = new System.Drawing.Size(51, 13);
            this.labelDcAmps.TabIndex = 10;
            this.labelDcAmps.Text = "DC Amps";
            this.labelDcAmps.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelSWR15
            // 
            this.labelSWR15.AutoSize = true;
            this.labelSWR15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWR15.Location = new System.Drawing.Point(113, 105);
            this.labelSWR15.Name = "labelSWR15";
            this.labelSWR15.Size = new System.Drawing.Size(15, 9);
            this.labelSWR15.TabIndex = 35;
            this.labelSWR15.Text = "1.5";
            // 
            // textBoxDcAmps
            // 
            this.textBoxDcAmps.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDcAmps.Location = new System.Drawing.Point(238, 46);
            this.textBoxDcAmps.Name = "textBoxDcAmps";
            this.textBoxDcAmps.ReadOnly = true;
            this.textBoxDcAmps.ShortcutsEnabled = false;
            this.textBoxDcAmps.Size = new System.Drawing.Size(26, 24);
            this.textBoxDcAmps.TabIndex = 0;
            this.textBoxDcAmps.TabStop = false;
            this.textBoxDcAmps.Text = "0";
            this.textBoxDcAmps.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelSWR10
            // 
            this.labelSWR10.AutoSize = true;
            this.labelSWR10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSWR10.Location = new System.Drawing.Point(96, 105);
            this.labelSWR10.Name = "labelSWR10";
            this.labelSWR10.Size = new System.Drawing.Size(9, 9);
            this.labelSWR10.TabIndex = 34;
            this.labelSWR10.Text = "1";
            // 
            // labelW1000
            // 
            this.labelW1000.AutoSize = true;
            this.labelW1000.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW1000.Location = new System.Drawing.Point(228, 73);
            this.labelW1000.Name = "labelW1000";
            this.labelW1000.Size = new System.Drawing.Size(21, 9);
            this.labelW1000.TabIndex = 33;
            this.labelW1000.Text = "1000";
            // 
            // labelW500
            // 
            this.labelW500.AutoSize = true;
            this.labelW500.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW500.Location = new System.Drawing.Point(161, 73);
            this.labelW500.Name = "labelW500";
            this.labelW500.Size = new System.Drawing.Size(17, 9);
            this.labelW500.TabIndex = 32;
            this.labelW500.Text = "500";
            // 
            // labelW1700
            // 
            this.labelW1700.AutoSize = true;
            this.labelW1700.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW1700.Location = new System.Drawing.Point(335, 73);
            this.labelW1700.Name = "labelW1700";
            this.labelW1700.Size = new System.Drawing.Size(21, 9);
            this.labelW1700.TabIndex = 31;
            this.labelW1700.Text = "1700";
            // 
            // labelW1500
            // 
            this.labelW1500.AutoSize = true;
            this.labelW1500.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW1500.Location = new System.Drawing.Point(280, 73);
            this.labelW1500.Name = "labelW1500";
            this.labelW1500.Size = new System.Drawing.Size(21, 9);
            this.labelW1500.TabIndex = 30;
            this.labelW1500.Text = "1500";
            // 
            // labelW250
            // 
            this.labelW250.AutoSize = true;
            this.labelW250.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW250.Location = new System.Drawing.Point(128, 73);
            this.labelW250.Name = "labelW250";
            this.labelW250.Size = new System.Drawing.Size(17, 9);
            this.labelW250.TabIndex = 29;
            this.labelW250.Text = "250";
            // 
            // labelW100
            // 
            this.labelW100.AutoSize = true;
            this.labelW100.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelW100.Location = new System.Drawing.Point(103, 73);
            this.labelW100.Name = "labelW100";
            this.labelW100.Size = new System.Drawing.Size(17, 9);
            this.labelW100.TabIndex = 28;
            this.labelW100.Text = "100";
            // 
            // labelRxTx
            // 
            this.labelRxTx.AutoSize = true;
            this.labelRxTx.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRxTx.ForeColor = System.Drawing.Color.Green;
            this.labelRxTx.Location = new System.Drawing.Point(270, 18);
            this.labelRxTx.Name = "labelRxTx";
            this.labelRxTx.Size = new System.Drawing.Size(40, 25);
            this.labelRxTx.TabIndex = 26;
            this.labelRxTx.Text = "Rx";
            this.labelRxTx.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelRxTx.Visible = false;
            // 
            // textBoxBand
            // 
            this.textBoxBand.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxBand.ForeColor = System.Drawing.SystemColors.InfoText;
            this.textBoxBand.Location = new System.Drawing.Point(51, 18);
            this.textBoxBand.Name = "textBoxBand";
            this.textBoxBand.ReadOnly = true;
            this.textBoxBand.Size = new System.Drawing.Size(38, 24);
            this.textBoxBand.TabIndex = 0;
            this.textBoxBand.TabStop = false;
            this.textBoxBand.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // progressBarSwr
            // 
            this.progressBarSwr.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.progressBarSwr.ForeColor = System.Drawing.Color.LightGray;
            this.progressBarSwr.Location = new System.Drawing.Point(97, 107);
            this.progressBarSwr.Maximum = 50;
            this.progressBarSwr.Minimum = 10;
            this.progressBarSwr.Name = "progressBarSwr";
            this.progressBarSwr.Size = new System.Drawing.Size(167, 25);
            this.progressBarSwr.TabIndex = 16;
            this.progressBarSwr.Value = 10;
            // 
            // progressBarRf
            // 
            this.progressBarRf.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.progressBarRf.ForeColor = System.Drawing.SystemColors.Desktop;
            this.progressBarRf.Location = new System.Drawing.Point(97, 76);
            this.progressBarRf.Maximum = 2000;
            this.progressBarRf.Name = "progressBarRf";
            this.progressBarRf.Size = new System.Drawing.Size(267, 25);
            this.progressBarRf.Step = 25;
            this.progressBarRf.TabIndex = 13;
            // 
            // labelSwrATU
            // 
            this.labelSwrATU.AutoSize = true;
            this.labelSwrATU.Location = new System.Drawing.Point(15, 115);
            this.labelSwrATU.Name = "labelSwrATU";
            this.labelSwrATU.Size = new System.Drawing.Size(33, 13);
            this.labelSwrATU.TabIndex = 7;
            this.labelSwrATU.Text = "SWR";
            this.labelSwrATU.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxSwrATU
            // 
            this.textBoxSwrATU.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxSwrATU.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSwrATU.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxSwrATU.Location = new System.Drawing.Point(51, 108);
            this.textBoxSwrATU.Name = "textBoxSwrATU";
            this.textBoxSwrATU.ReadOnly = true;
            this.textBoxSwrATU.ShortcutsEnabled = false;
            this.textBoxSwrATU.Size = new System.Drawing.Size(38, 24);
            this.textBoxSwrATU.TabIndex = 0;
            this.textBoxSwrATU.TabStop = false;
            this.textBoxSwrATU.Text = "0";
            this.textBoxSwrATU.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelRfOutput
            // 
            this.labelRfOutput.AutoSize = true;
            this.labelRfOutput.Location = new System.Drawing.Point(7, 85);
            this.labelRfOutput.Name = "labelRfOutput";
            this.labelRfOutput.Size = new System.Drawing.Size(41, 13);
            this.labelRfOutput.TabIndex = 3;
            this.labelRfOutput.Text = "RF Out";
            this.labelRfOutput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRfOutput
            // 
            this.textBoxRfOutput.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxRfOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxRfOutput.Location = new System.Drawing.Point(51, 78);
            this.textBoxRfOutput.Name = "textBoxRfOutput";
            this.textBoxRfOutput.ReadOnly = true;
            this.textBoxRfOutput.ShortcutsEnabled = false;
            this.textBoxRfOutput.Size = new System.Drawing.Size(38, 24);
            this.textBoxRfOutput.TabIndex = 0;
            this.textBoxRfOutput.TabStop = false;
            this.textBoxRfOutput.Text = "0";
            this.textBoxRfOutput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelRfInput
            // 
            this.labelRfInput.AutoSize = true;
            this.labelRfInput.Location = new System.Drawing.Point(15, 53);
            this.labelRfInput.Name = "labelRfInput";
            this.labelRfInput.Size = new System.Drawing.Size(33, 13);
            this.labelRfInput.TabIndex = 1;
            this.labelRfInput.Text = "RF In";
            this.labelRfInput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRfInput
            // 
            this.textBoxRfInput.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textBoxRfInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxRfInput.Location = new System.Drawing.Point(51, 46);
            this.textBoxRfInput.Name = "textBoxRfInput";
            this.textBoxRfInput.ReadOnly = true;
            this.textBoxRfInput.ShortcutsEnabled = false;
            this.textBoxRfInput.Size = new System.Drawing.Size(38, 24);
            this.textBoxRfInput.TabIndex = 0;
            this.textBoxRfInput.TabStop = false;
            this.textBoxRfInput.Text = "0";
            this.textBoxRfInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // timerTcpPacket
            // 
            this.timerTcpPacket.Interval = 5000;
            this.timerTcpPacket.Tick += new System.EventHandler(this.timerTcpPacket_Tick);
            // 
            // timerFanMinimum
            // 
            this.timerFanMinimum.Interval = 4000;
            this.timerFanMinimum.Tick += new System.EventHandler(this.timerFanMinimum_Tick);
            // 
            // textBoxTest
            // 
            this.textBoxTest.Location = new System.Drawing.Point(6, 372);
            this.textBoxTest.Name = "textBoxTest";
            this.textBoxTest.Size = new System.Drawing.Size(370, 20);
            this.textBoxTest.TabIndex = 17;
            this.textBoxTest.Visible = false;
            // 
            // form_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(383, 369);
            this.Controls.Add(this.textBoxTest);
            this.Controls.Add(this.groupBoxReadings);
            this.Controls.Add(this.groupBoxFans);
            this.Controls.Add(this.groupBoxSettings);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "form_main";
            this.Text = "KPA1500 FANticipator by BELVOVO - v2.5";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form_main_FormClosing);
            this.groupBoxMode.ResumeLayout(false);
            this.groupBoxMode.PerformLayout();
            this.groupBoxAntenna.ResumeLayout(false);
            this.groupBoxAntenna.PerformLayout();
            this.groupBoxATU.ResumeLayout(false);
            this.groupBoxATU.PerformLayout();
            this.groupBoxSettings.ResumeLayout(false);
            this.groupBoxFans.ResumeLayout(false);
            this.groupBoxFans.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownFan2RxRunUntil)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upDownFan1RxRunUntil)).EndInit();
            this.groupBoxReadings.ResumeLayout(false);
            this.groupBoxReadings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pxBoxHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pixBoxEditConfig)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Wakes a sleeping amplifier with a magic packet: six 0xFF bytes, then the MAC's six bytes
        /// sixteen times, by UDP to port 9 of the amplifier's subnet broadcast (its address with
        /// the last number 255), since a sleeping amplifier has no address of its own to answer
        /// on. Returns the count of bytes sent; 0 when sending failed.
        /// </summary>
        public int sendWakeOnLanPacket(string localMACAddress)
        {
            // Six bytes of 0xFF plus sixteen copies of the six-byte MAC make 102 bytes.
            byte[] packet = new byte[102];
            int index = 0;
            // For index 6 the MAC offset is 0, for index 11 it is 15, and index 12 starts over at
            // 0.
            do
            {
                // Each MAC byte is two hex digits followed by a colon, so byte n starts at 3 * n.
                packet[index] = (index < 6) ? (byte)0xFF : Convert.ToByte(localMACAddress.Substring(((index - 6) % 6) * 3, 2), 16);
                index++;
            }
            while (index < packet.Length);
            string broadcastAddress = this.strKPAIPAddress.Substring(0, this.strKPAIPAddress.LastIndexOf(".") + 1) + "255";
            try
            {
                UdpClient client = new UdpClient();
                try
                {
                    client.EnableBroadcast = true;
                    // Send returns the byte count, 102 when the whole packet went out.
                    return client.Send(packet, packet.Length, broadcastAddress, 9);
                }
                finally
                {
                    client.Close();
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// One poll of the amplifier over one TCP connection: the GETs go out together and the
        /// answers are read until all are in or about a second has passed, so a command the
        /// amplifier ignores only leaves its box as it was. Returns -1 when an amplifier that had
        /// answered stops answering, which ends the program, else 0. While the program closes it
        /// only sends the turn-off command.
        /// </summary>
        public int queryTcpServer(string localAddress, string localPort)
        {
            string sets = "";
            // Ten GETs, each ending in ';', read below as band, temperature, volts and amps,
            // output and SWR, drive, fan, fault, mode, antenna and ATU.
            string gets = "^BN;^TM;^VI;^WS;^PWI;^FC;^FL;^OS;^AN;^AI;";
            string reply = "";
            if (this.isFANticipatorClosing)
            {
                // Closing sends only the turn-off SET with no GETs, so the reading loop below does
                // not run and the method returns before parsing.
                sets = "^ON0;";
                gets = "";
            }
            else
            {
                // A button the user picked goes out as its SET before the GETs; the flags are
                // cleared once the answers are in.
                if (this.isModeOperateChanged)
                {
                    // Operate sends ^OS1, otherwise ^OS0; the antenna and ATU SETs follow the same
                    // pattern.
                    sets = sets + (this.radioButtonOperate.Checked ? "^OS1;" : "^OS0;");
                }
                if (this.isAnt1Ant2Changed)
                {
                    sets = sets + (this.radioButtonAnt2.Checked ? "^AN2;" : "^AN1;");
                }
                if (this.isRadioButtonATUChanged)
                {
                    // Tune wins over In and Bypass; the same poll's ^AI answer then checks In or
                    // Bypass, so Tune does not stay selected.
                    sets = sets + (this.radioButtonTune.Checked ? "^FT;" : (this.radioButtonIn.Checked ? "^AI1;" : "^AI0;"));
                }
                // fanShown is the level the amplifier reported in the previous poll; until a ^FC
                // answer fills the box TryParse fails and no fan command goes out.
                int fanShown;
                // First contact adds ^SN and skips the fan rule, since no temperature or fan level
                // has been read yet.
                if (!this.isAmpConnected)
                {
                    // The serial number is asked on first contact only, for the readings title.
                    gets = gets + "^SN;";
                }
                else if ((this.intKPAFanMinimum == 0) && int.TryParse(this.textBoxFanNow.Text, out fanShown))
                {
                    // The fans run ahead of the heat, from the last poll's temperature and keying:
                    // the set thresholds raise the level, transmitting adds one more. A new level
                    // holds at least until timerFanMinimum ticks.
                    int level = 0;
                    if (this.checkBoxFan1RxRun.Checked && (this.intKPAFanTemp >= this.upDownFan1RxRunUntil.Value))
                    {
                        level = 1;
                    }
                    if (this.checkBoxFan2RxRun.Checked && (this.intKPAFanTemp >= this.upDownFan2RxRunUntil.Value))
                    {
                        level = 2;
                    }
                    // With 45 degrees and #1 at 40 and #2 at 55 both checked, the level is 1;
                    // while transmitting with the Tx box checked it becomes 2, and 6 is the
                    // ceiling.
                    if (this.isAmpTx && this.checkBoxFanTxRun.Checked)
                    {
                        level = Math.Min(level + 1, 6);
                    }
                    // For example, shown 0 and wanted 2 sends "^FC2;" and blocks further changes
                    // for timerFanMinimum's 4 seconds.
                    if ((level != fanShown) && !this.isFanTimerRunning)
                    {
                        sets = sets + "^FC" + Convert.ToString(level) + ";";
                        this.isFanTimerRunning = true;
                        this.timerFanMinimum.Start();
                    }
                }
            }
            try
            {
                TcpClient client = new TcpClient();
                try
                {
                    // The connect waits at most one second; a refused connect throws inside Wait
                    // and lands in the catch, leaving reply empty.
                    if (client.ConnectAsync(localAddress, Convert.ToInt32(localPort)).Wait(1000))
                    {
                        NetworkStream stream = client.GetStream();
                        byte[] buffer = Encoding.ASCII.GetBytes(sets + gets);
                        stream.Write(buffer, 0, buffer.Length);
                        // The send buffer is replaced by a 1024-byte receive buffer; a reply can
                        // arrive in several reads and is appended until complete.
                        buffer = new byte[1024];
                        // The ten GETs split into 11 parts, and 12 with ^SN; the reply is complete
                        // when it splits into as many.
                        DateTime deadline = DateTime.Now.AddMilliseconds(1000);
                        // Each answer ends with ';' like its GET, and a SET gets no answer, so all
                        // answers are in once the reply holds as many ';' as the GETs.
                        while ((reply.Split(';').Length < gets.Split(';').Length) && (DateTime.Now < deadline))
                        {
                            // Each Read waits no longer than the time left until the deadline, at
                            // least 1 ms; a time-out throws and ends the reading.
                            stream.ReadTimeout = Math.Max(1, (int)(deadline - DateTime.Now).TotalMilliseconds);
                            int count = stream.Read(buffer, 0, buffer.Length);
                            // A read of 0 bytes means the amplifier closed the connection.
                            if (count == 0)
                            {
                                break;
                            }
                            reply = reply + Encoding.ASCII.GetString(buffer, 0, count);
                        }
                    }
                }
                finally
                {
                    client.Close();
                }
            }
            catch (Exception)
            {
                // A refused connection or a read time-out ends the reading; the answers that came
                // are still used.
            }
            // The turn-off command gets no answer to read, and the readings are left as they are.
            if (this.isFANticipatorClosing)
            {
                return 0;
            }
            // No ';' at all means no answer; only an amplifier that had answered before is treated
            // as lost.
            if (reply.IndexOf(";") == -1)
            {
                if (this.isAmpConnected)
                {
                    MessageBox.Show("The KPA1500 at address " + localAddress + ":" + localPort + " no longer answers. FANticipator will close.", "FANticipator ERROR: KPA1500 not answering");
                    return -1;
                }
                // Before the first answer the timer keeps retrying, so a waking amplifier has time.
                this.groupBoxReadings.Text = "Establishing connection...";
                return 0;
            }
            // The first answer shows the status labels, hides the Wake-on-LAN notice and puts the
            // serial number in the title; isAmpConnected then keeps ^SN from being asked again.
            if (!this.isAmpConnected)
            {
                this.isAmpConnected = true;
                this.gKPASerialString = this.getAmpAnswer(reply, "^SN");
                this.labelWOL.Visible = false;
                this.labelRxTx.Visible = true;
                this.labelOvr.Visible = true;
                this.labelFault.Visible = true;
                this.groupBoxReadings.Text = "Readings from KPA1500 #" + this.gKPASerialString + " at " + localAddress + " on port " + localPort;
            }
            int band = this.getAmpValue(reply, "^BN", 0);
            // Band codes 0 to 10 index the table, so "^BN05;" shows 20m; any other code leaves the
            // box as it was.
            if ((band >= 0) && (band <= 10))
            {
                this.textBoxBand.Text = new string[] { "160", "80", "60", "40", "30", "20", "17", "15", "12", "10", "6" }[band] + "m";
            }
            int temperature = this.getAmpValue(reply, "^TM", 0);
            if (temperature >= 0)
            {
                // Kept as a number for the next poll's fan rule.
                this.intKPAFanTemp = temperature;
                this.textBoxTemp.Text = Convert.ToString(temperature);
            }
            // Volts and amps come in tenths.
            int volts = this.getAmpValue(reply, "^VI", 0);
            int amps = this.getAmpValue(reply, "^VI", 1);
            if ((volts >= 0) && (amps >= 0))
            {
                // Answers of 612 and 123 show as 61.2 and 12.3.
                this.textBoxDcVolts.Text = (volts / 10.0).ToString("0.0");
                this.textBoxDcAmps.Text = (amps / 10.0).ToString("0.0");
            }
            // SWR comes in tenths too, and is 000 while receiving.
            int watts = this.getAmpValue(reply, "^WS", 0);
            int swr = this.getAmpValue(reply, "^WS", 1);
            if ((watts >= 0) && (swr >= 0))
            {
                // Any output power counts as transmitting, which the fan rule reads on the next
                // poll.
                this.isAmpTx = watts > 0;
                this.textBoxRfOutput.Text = Convert.ToString(watts);
                this.textBoxSwrATU.Text = (swr / 10.0).ToString("0.0");
                // Both bars are held to their ranges, so the SWR of 000 while receiving shows at
                // the bar's minimum of 10 instead of throwing.
                this.progressBarRf.Value = Math.Min(watts, this.progressBarRf.Maximum);
                this.progressBarSwr.Value = Math.Max(this.progressBarSwr.Minimum, Math.Min(swr, this.progressBarSwr.Maximum));
                // Reflected power is out x ((SWR - 1) / (SWR + 1))^2; with SWR in tenths the
                // ratio is (swr - 10) / (swr + 10).
                double reflection = (swr - 10.0) / (swr + 10.0);
                // For 1000 W at an SWR of 15 the ratio is 5 / 25 = 0.2 and the reflected power
                // 1000 × 0.04 = 40 W; while receiving the output is 0, so it shows 0.
                this.textBoxRfReflected.Text = Convert.ToString((int)Math.Round(watts * reflection * reflection));
                // Efficiency is out / (volts x amps) x 100; both come in tenths, hence 10000.
                // Without current there is nothing to divide by, and it shows 0.
                this.intAmpEfficiency = ((volts > 0) && (amps > 0)) ? (int)Math.Round(watts * 10000.0 / (volts * amps)) : 0;
                // For 1000 W at 612 and 300 tenths the result is 1000 × 10000 / 183600 ≈ 54.47,
                // rounded to 54.
                this.strAmpEfficiency = Convert.ToString(this.intAmpEfficiency);
                this.textBoxAmpEfficiency.Text = this.strAmpEfficiency;
                this.labelRxTx.Text = this.isAmpTx ? "Tx" : "Rx";
                this.labelRxTx.ForeColor = this.isAmpTx ? Color.Red : Color.Green;
            }
            int drive = this.getAmpValue(reply, "^PWI", 0);
            if (drive >= 0)
            {
                this.textBoxRfInput.Text = Convert.ToString(drive);
            }
            int fanNow = this.getAmpValue(reply, "^FC", 0);
            if (fanNow >= 0)
            {
                this.textBoxFanNow.Text = Convert.ToString(fanNow);
                // A fan minimum above the configured one is the program's override.
                this.labelOvr.ForeColor = (fanNow > this.intKPAFanMinimum) ? Color.Red : Color.Silver;
            }
            // The minimum box always shows the config's value, not an amplifier reading.
            this.textBoxFanMinimum.Text = this.strKPAFanMinimum;
            int fault = this.getAmpValue(reply, "^FL", 0);
            if (fault >= 0)
            {
                // Any fault code above 0 turns the label red.
                this.labelFault.ForeColor = (fault > 0) ? Color.Red : Color.Silver;
            }
            // The buttons show the amplifier's state, with the SETs of this poll taken.
            int mode = this.getAmpValue(reply, "^OS", 0);
            // Mode 1 is Operate and anything else Standby; antenna 2 is Antenna2 and anything else
            // Antenna1; ATU 1 is In and anything else Bypass.
            if (mode >= 0)
            {
                ((mode == 1) ? this.radioButtonOperate : this.radioButtonStandby).Checked = true;
            }
            int antenna = this.getAmpValue(reply, "^AN", 0);
            if (antenna >= 0)
            {
                ((antenna == 2) ? this.radioButtonAnt2 : this.radioButtonAnt1).Checked = true;
            }
            int atu = this.getAmpValue(reply, "^AI", 0);
            if (atu >= 0)
            {
                ((atu == 1) ? this.radioButtonIn : this.radioButtonBypass).Checked = true;
            }
            // Showing the state raises the flags again through the CheckedChanged handlers;
            // clearing them keeps it from being sent back.
            this.isModeOperateChanged = false;
            this.isAnt1Ant2Changed = false;
            this.isRadioButtonATUChanged = false;
            return 0;
        }

        /// <summary>
        /// The timer is stopped while the poll runs, which can take about two seconds of connect
        /// and read, so no tick comes in meanwhile, not even while a message box from the poll is
        /// open; restarting it counts a full interval from the end of the poll.
        /// </summary>
        private void timerTcpPacket_Tick(object sender, EventArgs e)
        {
            this.timerTcpPacket.Stop();
            if (queryTcpServer(strKPAIPAddress, strKPAPort) == -1)
            {
                Application.Exit();
                Module1.exit(1);
            }
            // The label gains a dash per tick, 11 at most; the tick that finds intProgressPtr at
            // 11 starts it over as ">".
            short previous = this.intProgressPtr;
            this.intProgressPtr++;
            if (previous > 10)
            {
                this.intProgressPtr = 0;
                this.labelProgressBar.Text = ">";
            }
            else
            {
                this.labelProgressBar.Text = "-" + this.labelProgressBar.Text;
            }
            this.timerTcpPacket.Stop();
            this.timerTcpPacket.Start();
        }

        /// <summary>
        /// One-shot: the first tick after a fan command stops the timer and lets queryTcpServer
        /// send the next change.
        /// </summary>
        private void timerFanMinimum_Tick(object sender, EventArgs e)
        {
            this.timerFanMinimum.Stop();
            this.isFanTimerRunning = false;
        }

        /// <summary>
        /// Runs on every close: stops polling, saves the window's place and size into the config
        /// string, writes the whole config, which also carries the fan settings the handlers put
        /// there, and then decides about the amplifier.
        /// </summary>
        private void form_main_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timerTcpPacket.Stop();
            // Convert.ToString gives a Point as "{X=100,Y=100}" and a Size as "{Width=400,
            // Height=410}", the texts the constructor parses back.
            this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "FORM", "LOCATION", Convert.ToString(this.Location));
            this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "FORM", "SIZE", Convert.ToString(this.Size));
            if (this.writeXMLFile(this.gXmlConfigFileName, this.gXmlConfigString) != 0)
            {
                MessageBox.Show("The fanticipator.xml config file could not be written. The window's location and size and the fan settings were not saved.", "FANticipator ERROR - configuration file fanticipator.xml");
            }
            if (this.isAmpConnected)
            {
                // The prompt is shown only when prompting is on and the program is not already
                // closing on purpose; Yes becomes the NO action, which turns the amplifier off.
                if (this.isPromptAtShutDown && !this.isFANticipatorClosing && (MessageBox.Show("Should FANticipator turn off the amplifier when closing?\r\r\r\n" + "[ Control this prompt with <PromptAtShutDown> in Setup ]\r\n" + "[ show prompt=YES, turn amp off=NO, leave amp on=KEEP ]\r\n", "PROGRAM CLOSE - Turn off the KPA1500?", MessageBoxButtons.YesNo) == DialogResult.Yes))
                {
                    this.strActionAtShutDown = "NO";
                }
                // With <PromptAtShutDown> NO the amplifier is turned off without a question; KEEP,
                // FALSE or No at the prompt leave it on.
                if (this.strActionAtShutDown == "NO")
                {
                    // The flag makes this poll send only the turn-off command.
                    this.isFANticipatorClosing = true;
                    this.queryTcpServer(this.strKPAIPAddress, this.strKPAPort);
                }
            }
            Module1.WSACleanup();
            Module1.exit(1);
        }

        /// <summary>
        /// Mirrors the box into FanTxRun as ON or OFF, which the constructor reads back with
        /// extracttoupper; nothing reaches the disk until the form closes.
        /// </summary>
        private void checkBoxFanTxRun_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxFanTxRun.Checked)
            {
                this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "FanTxRun", "ON");
            }
            else
            {
                this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "FanTxRun", "OFF");
            }
        }

        /// <summary>
        /// Mirrors the box into Fan1RxRun as ON or OFF, saved at close.
        /// </summary>
        private void checkBoxFan1RxRun_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxFan1RxRun.Checked)
            {
                this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "Fan1RxRun", "ON");
            }
            else
            {
                this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "Fan1RxRun", "OFF");
            }
        }

        /// <summary>
        /// Keeps #1 below #2: when #1 reaches #2 it is lowered by 1, which fires this handler
        /// again. With #2 at 30 and #1 raised to 30, #1 becomes 29, the inner call writes 29, and
        /// the outer call writes 29 again.
        /// </summary>
        private void upDownFan1RxRunUntil_ValueChanged(object sender, EventArgs e)
        {
            if (this.upDownFan2RxRunUntil.Value <= this.upDownFan1RxRunUntil.Value)
            {
                this.upDownFan1RxRunUntil.Value = this.upDownFan1RxRunUntil.Value - 1;
            }
            this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "Fan1RxRunUntil", Convert.ToString(this.upDownFan1RxRunUntil.Value));
        }

        /// <summary>
        /// Mirrors the box into Fan2RxRun as ON or OFF, saved at close.
        /// </summary>
        private void checkBoxFan2RxRun_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxFan2RxRun.Checked)
            {
                this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "Fan2RxRun", "ON");
            }
            else
            {
                this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "Fan2RxRun", "OFF");
            }
        }

        /// <summary>
        /// Keeps #2 above #1 the same way by raising #2: with #1 at 40 and #2 set to 40, #2 becomes
        /// 41 and 41 is written.
        /// </summary>
        private void upDownFan2RxRunUntil_ValueChanged(object sender, EventArgs e)
        {
            if (this.upDownFan2RxRunUntil.Value <= this.upDownFan1RxRunUntil.Value)
            {
                this.upDownFan2RxRunUntil.Value = this.upDownFan2RxRunUntil.Value + 1;
            }
            this.gXmlConfigString = this.simpleXML("modify", this.gXmlConfigString, "KPAsettings", "Fan2RxRunUntil", Convert.ToString(this.upDownFan2RxRunUntil.Value));
        }

        /// <summary>
        /// Fires when Standby is checked or cleared, which covers a click on Operate too, so either
        /// choice queues an ^OS SET.
        /// </summary>
        private void radioButtonStandby_CheckedChanged(object sender, EventArgs e)
        {
            this.isModeOperateChanged = true;
        }

        /// <summary>
        /// Fires on either side of an antenna change, queuing an ^AN SET for Antenna1 or Antenna2.
        /// </summary>
        private void radioButtonAnt1_CheckedChanged(object sender, EventArgs e)
        {
            this.isAnt1Ant2Changed = true;
        }

        /// <summary>
        /// Each ATU handler raises the flag only for the button being checked, not for the one
        /// being cleared.
        /// </summary>
        private void radioButtonIn_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonIn.Checked)
            {
                this.isRadioButtonATUChanged = true;
            }
        }

        private void radioButtonTune_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonTune.Checked)
            {
                this.isRadioButtonATUChanged = true;
            }
        }

        private void radioButtonBypass_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonBypass.Checked)
            {
                this.isRadioButtonATUChanged = true;
            }
        }

        /// <summary>
        /// OK opens the config in a text editor and closes the program; isFANticipatorClosing is
        /// set first so FormClosing skips the turn-off prompt.
        /// </summary>
        private void pixBoxEditConfig_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Use the text editor to change the values for:\r\n" + "IP Address, MAC Address, Port Number, Polling Interval\r\n" + "and Prompt At Shutdown.\r\n\r\n" + "Press <OK> to open Notepad and edit those values. The program\r\n" + "will close and you can restart FANticipator with the new settings.\r\n\r\n\r\n" + "All other settings in FANticipator are updated and saved\r\n" + "when you make program changes.\r\n" + "Press <Cancel> to return to the program.\r\n", "FANticipator EDIT SETTINGS - in fanticipator.xml", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                Process.Start("Notepad", this.gXmlConfigFileName);
                this.isFANticipatorClosing = true;
                Module1.WSACleanup();
                Application.Exit();
            }
        }

        /// <summary>
        /// The help icon explains the window in a message box, as the edit icon explains the
        /// config file, so no manual is needed beside the program.
        /// </summary>
        private void pxBoxHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show("FANticipator polls the KPA1500 and runs its fans ahead of the heat.\r\n\r\n" + "Readings: band, RF in, out and reflected, SWR, RF efficiency, DC volts and amps,\r\n" + "temperature, the fan minimum of the config (Min) and the one the amp runs (Now).\r\n" + "Tx/Rx, Ovr (FANticipator raised the fan) and Fault show the amp's state.\r\n\r\n" + "Settings: Mode, Antenna and ATU change the amplifier.\r\n\r\n" + "FANticipator: during Tx, run the fans one setting higher; after Tx, keep them at\r\n" + "setting #2 or #1 until the temperature falls below the value beside each.\r\n" + "FANticipator controls the fans only with <FanMinimum> 0 in the config.\r\n\r\n" + "The icon beside this one opens fanticipator.xml to change the address, MAC\r\n" + "address, port, poll interval and shutdown prompt.", "FANticipator HELP");
        }

        /// <summary>
        /// With disposing true the components container, which holds both timers, is disposed
        /// before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// components stays null when InitializeComponent never ran, so there is then nothing to
        /// dispose.
        /// </summary>
        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }
    }
}
