/*
 * Drives form_main end to end by writing its config file, building it, and polling the kpa1500.py
 * process by hand through queryTcpServer; the tests then read its controls by name. WriteConfig
 * starts each time from the try config in stubs/, so one test's settings never carry into the
 * next. NewForm also stops the form's own poll timer, so each reading comes only from the test's
 * explicit queryTcpServer calls. AmpStandIn is steered two ways: lines typed on its standard input
 * change what it reports, and commands sent to its port change its state as its panel would. Many
 * checks count only the lines the process printed after a saved index, so earlier traffic is
 * ignored.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using static FANticipator.Tests.TestHelpers;

namespace FANticipator.Tests
{
    /// <summary>
    /// The config file beside the test assembly is shared by every test, which is why the assembly
    /// turns off parallel test runs.
    /// </summary>
    public class FormMainTests
    {
        [Fact]
        public void StartAppliesTheConfigFile()
        {
            // PromptAtShutDown is written in lower case here, and the test expects the form to
            // hold it as "KEEP" with no prompt at shutdown.
            WriteConfig("LOCATION", "{X=120,Y=80}", "SIZE", "{Width=420, Height=430}", "Port", "1600", "PollInterval", "700", "PromptAtShutDown", "keep", "FanTxRun", "ON", "Fan1RxRun", "OFF", "Fan2RxRun", "ON", "Fan1RxRunUntil", "35", "Fan2RxRunUntil", "45");
            using (form_main form = NewForm())
            {
                // Shown, so that the Wake-on-LAN label's Visible tells its own state.
                form.Show();
                Assert.Equal(new Point(120, 80), form.Location);
                Assert.Equal(new Size(420, 430), form.Size);
                Assert.Equal("1600", form.strKPAPort);
                Assert.Equal("Readings from KPA1500 at address 127.0.0.1 on port 1600", Find<GroupBox>(form, "groupBoxReadings").Text);
                Assert.False(form.isPromptAtShutDown);
                Assert.Equal("KEEP", form.strActionAtShutDown);
                Assert.True(Find<CheckBox>(form, "checkBoxFanTxRun").Checked);
                Assert.False(Find<CheckBox>(form, "checkBoxFan1RxRun").Checked);
                Assert.True(Find<CheckBox>(form, "checkBoxFan2RxRun").Checked);
                Assert.Equal(35, Find<NumericUpDown>(form, "upDownFan1RxRunUntil").Value);
                Assert.Equal(45, Find<NumericUpDown>(form, "upDownFan2RxRunUntil").Value);
                // No MACAddress is overridden, so with the try config's value no Wake-on-LAN label
                // shows even on a shown form.
                Assert.False(Find<Label>(form, "labelWOL").Visible);
            }
        }

        [Theory]
        [InlineData("Port", "1024", "FANticipator ERROR: Port number out of range")]
        [InlineData("Address", "127.0.0.one", "FANticipator IP ADDRESS - Config file IP ADDRESS invalid")]
        [InlineData("MACAddress", "00:1A:2B:3C:4D", "FANticipator - Config file MAC ADDRESS invalid")]
        public void StartReportsAWrongEntryAndGoesOn(string child, string value, string title)
        {
            // Only one child is replaced, so each row changes a single entry of the try config.
            WriteConfig(child, value);
            form_main form = null;
            // NewForm cannot be used here because it asserts that no message box opens;
            // CloseMessageBoxes returns the titles in the order the boxes closed, so exactly one
            // box with this title is expected.
            Assert.Equal(new[] { title }, CloseMessageBoxes(() => form = new form_main()));
            using (form)
            {
                form.Show();
                // A bad port becomes 1500, a bad address leaves the window idle, a bad MAC sends no
                // Wake-on-LAN packet.
                Assert.Equal(child == "Address" ? "Establishing connection..." : "Readings from KPA1500 at address 127.0.0.1 on port 1500", Find<GroupBox>(form, "groupBoxReadings").Text);
                Assert.False(Find<Label>(form, "labelWOL").Visible);
            }
        }

        [Theory]
        [InlineData("PollInterval", "fast")]
        [InlineData("FanMinimum", "x")]
        [InlineData("FanMinimum", "7")]
        [InlineData("Fan1RxRunUntil", "45")]
        [InlineData("Fan2RxRunUntil", "hot")]
        public void StartFallsBackFromAWrongNumber(string child, string value)
        {
            // Fan1RxRunUntil is replaced twice for its own row, and the later replacement wins:
            // the file then holds 45 rather than 30.
            WriteConfig("Fan1RxRunUntil", "30", child, value);
            // NewForm asserts no message box, so each of these wrong numbers must fall back
            // silently, unlike the wrong port, address or MAC above.
            using (form_main form = NewForm())
            {
                // The fans stay the program's, with the saved fan options, the poll runs every 500
                // ms, and a wrong threshold keeps its up-down's own 40 or 55.
                Assert.Equal(0, form.intKPAFanMinimum);
                Assert.True(Find<CheckBox>(form, "checkBoxFanTxRun").Checked);
                Assert.True(Find<CheckBox>(form, "checkBoxFan2RxRun").Checked);
                Assert.Equal(500, PollTimer(form).Interval);
                // In the Fan1RxRunUntil row 45 gives way to the up-down's 40; in every other row
                // the 30 from the file holds.
                Assert.Equal(child == "Fan1RxRunUntil" ? 40 : 30, Find<NumericUpDown>(form, "upDownFan1RxRunUntil").Value);
                // Outside the Fan2RxRunUntil row the try config's 50 is expected.
                Assert.Equal(child == "Fan2RxRunUntil" ? 55 : 50, Find<NumericUpDown>(form, "upDownFan2RxRunUntil").Value);
            }
        }

        [Fact]
        public void FanSettingsChangeTheConfigAndKeepThresholdOneBelowTwo()
        {
            WriteConfig("FanTxRun", "OFF", "Fan1RxRunUntil", "30", "Fan2RxRunUntil", "35");
            using (form_main form = NewForm())
            {
                Find<CheckBox>(form, "checkBoxFanTxRun").Checked = true;
                // With threshold two at 35, asking for 40 on threshold one leaves it at 34, one
                // below two.
                Find<NumericUpDown>(form, "upDownFan1RxRunUntil").Value = 40;
                Assert.Equal(34, Find<NumericUpDown>(form, "upDownFan1RxRunUntil").Value);
                // Asking for 20 on threshold two, with threshold one now at 34, leaves it at 35,
                // one above threshold one.
                Find<NumericUpDown>(form, "upDownFan2RxRunUntil").Value = 20;
                Assert.Equal(35, Find<NumericUpDown>(form, "upDownFan2RxRunUntil").Value);
                // The changes land in the in-memory config string straight away, without any save
                // step.
                Assert.Contains("<FanTxRun>ON</FanTxRun>", form.gXmlConfigString);
                Assert.Contains("<Fan1RxRunUntil>34</Fan1RxRunUntil>", form.gXmlConfigString);
                Assert.Contains("<Fan2RxRunUntil>35</Fan2RxRunUntil>", form.gXmlConfigString);
            }
        }

        [Fact]
        public void PollShowsTheAmplifiersReadings()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                WriteConfig("Port", amp.Port);
                using (form_main form = NewForm())
                {
                    // The first poll against a live amplifier returns 0 and marks it connected;
                    // the group box title changes from the address form to one carrying the
                    // amplifier's number.
                    Assert.Equal(0, form.queryTcpServer("127.0.0.1", amp.Port));
                    Assert.True(form.isAmpConnected);
                    Assert.Equal("Readings from KPA1500 #01500 at 127.0.0.1 on port " + amp.Port, Find<GroupBox>(form, "groupBoxReadings").Text);
                    Assert.Equal("Rx", Find<Label>(form, "labelRxTx").Text);
                    Assert.Equal(Color.Silver, Find<Label>(form, "labelFault").ForeColor);
                    // Each Type call waits 300 ms, so all four changes are in place before the
                    // next poll.
                    amp.Type("tx 900");
                    amp.Type("temp 45");
                    amp.Type("fault 12");
                    amp.Type("band 10");
                    Assert.Equal(0, form.queryTcpServer("127.0.0.1", amp.Port));
                    string[] boxes = { "textBoxBand", "textBoxRfInput", "textBoxRfOutput", "textBoxRfReflected", "textBoxSwrATU", "textBoxAmpEfficiency", "textBoxDcVolts", "textBoxDcAmps", "textBoxTemp", "textBoxFanMinimum", "textBoxFanNow" };
                    // The fan boxes read 0 because nothing here raises the fan; the other boxes
                    // follow the typed power, temperature and band.
                    Assert.Equal(new[] { "6m", "45", "900", "36", "1.5", "60", "61.2", "24.5", "45", "0", "0" }, boxes.Select(name => Find<TextBox>(form, name).Text));
                    Assert.Equal(900, Find<ProgressBar>(form, "progressBarRf").Value);
                    // The SWR bar reads 15 while its box reads 1.5.
                    Assert.Equal(15, Find<ProgressBar>(form, "progressBarSwr").Value);
                    Assert.Equal(45, form.intKPAFanTemp);
                    Assert.True(form.isAmpTx);
                    Assert.Equal("Tx", Find<Label>(form, "labelRxTx").Text);
                    // The fault label is silver before the typed fault and red after it.
                    Assert.Equal(Color.Red, Find<Label>(form, "labelFault").ForeColor);
                }
            }
        }

        [Fact]
        public void PollLeavesABoxAsItWasWhenItsAnswerDoesNotCome()
        {
            // Port 0 lets the system pick a free port, which is then read back from the endpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = Convert.ToString(((IPEndPoint)listener.LocalEndpoint).Port);
            // An amplifier that answers the temperature alone and ignores the other commands.
            Task amp = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    // Seven bytes is exactly the length of the answer string, so nothing but the
                    // temperature reply is sent.
                    client.GetStream().Write(Encoding.ASCII.GetBytes("^TM045;"), 0, 7);
                    // Holding the connection open for two seconds leaves the form's other queries
                    // unanswered, rather than meeting a closed socket.
                    Thread.Sleep(2000);
                }
            });
            WriteConfig("Port", port);
            using (form_main form = NewForm())
            {
                Assert.Equal(0, form.queryTcpServer("127.0.0.1", port));
                Assert.Equal("45", Find<TextBox>(form, "textBoxTemp").Text);
                // Boxes without an answer keep their start-up text: empty for the band, "0" for
                // the RF output.
                Assert.Equal("", Find<TextBox>(form, "textBoxBand").Text);
                Assert.Equal("0", Find<TextBox>(form, "textBoxRfOutput").Text);
            }
            // Waiting for the task ensures the accept has finished before the listener stops.
            amp.Wait();
            listener.Stop();
        }

        [Fact]
        public void PollWaitsForAFirstAnswerAndEndsWhenTheAmplifierIsGone()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                WriteConfig("Port", amp.Port);
                using (form_main form = NewForm())
                {
                    // The process is killed before the form has ever had an answer.
                    amp.Dispose();
                    // Before any first answer a failed poll still returns 0, shows no box and
                    // leaves the form waiting.
                    Assert.Empty(CloseMessageBoxes(() => Assert.Equal(0, form.queryTcpServer("127.0.0.1", amp.Port))));
                    Assert.Equal("Establishing connection...", Find<GroupBox>(form, "groupBoxReadings").Text);
                    using (AmpStandIn second = new AmpStandIn())
                    {
                        // A live amplifier on another port gives the form its first answer.
                        Assert.Equal(0, form.queryTcpServer("127.0.0.1", second.Port));
                    }
                    int result = 0;
                    // Once an answer has come, a poll of the dead port shows the error box and
                    // returns -1.
                    Assert.Equal(new[] { "FANticipator ERROR: KPA1500 not answering" }, CloseMessageBoxes(() => result = form.queryTcpServer("127.0.0.1", amp.Port)));
                    Assert.Equal(-1, result);
                }
            }
        }

        [Fact]
        public void ClosingOnlyTurnsTheAmplifierOff()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                using (form_main form = PolledForm(amp))
                {
                    // Counting lines now means only traffic after the first poll is checked.
                    int before = amp.Lines.Count;
                    // The closing flag is set directly instead of closing the form.
                    form.isFANticipatorClosing = true;
                    Assert.Equal(0, form.queryTcpServer("127.0.0.1", amp.Port));
                    // HasExited waits up to five seconds for the process to end after the turn-off
                    // command.
                    Assert.True(amp.HasExited);
                    amp.WaitFor("amplifier turned off");
                    // Nulls are dropped because the output handler adds a null line when the
                    // process's output ends.
                    Assert.Equal(new[] { "^ON0;", "amplifier turned off" }, amp.Lines.Skip(before).Where(line => line != null));
                }
            }
        }

        [Fact]
        public void PickedButtonsReachTheAmplifierOnce()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                using (form_main form = PolledForm(amp))
                {
                    int before = amp.Lines.Count;
                    // Three picks are made before either poll, yet each command must appear only
                    // once.
                    Find<RadioButton>(form, "radioButtonStandby").Checked = true;
                    Find<RadioButton>(form, "radioButtonAnt2").Checked = true;
                    Find<RadioButton>(form, "radioButtonBypass").Checked = true;
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    amp.WaitFor("^AI0;");
                    // Only lines with digits are kept, which leaves out digit-free queries such as
                    // ^SN; and keeps the commands that set state.
                    Assert.Equal(new[] { "^OS0;", "^AN2;", "^AI0;" }, amp.Lines.Skip(before).Where(line => line.Any(char.IsDigit)));
                    Assert.True(Find<RadioButton>(form, "radioButtonStandby").Checked);
                    Assert.True(Find<RadioButton>(form, "radioButtonAnt2").Checked);
                    Assert.True(Find<RadioButton>(form, "radioButtonBypass").Checked);
                    // After a Tune the amplifier reports the ATU in line.
                    Find<RadioButton>(form, "radioButtonTune").Checked = true;
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    amp.WaitFor("^FT;");
                    Assert.True(Find<RadioButton>(form, "radioButtonIn").Checked);
                }
            }
        }

        [Fact]
        public void AmplifiersOwnStateShowsOnTheButtonsAndIsNotSentBack()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                WriteConfig("Port", amp.Port);
                using (form_main form = NewForm())
                {
                    // Send writes to the amplifier's port itself and waits until the last command
                    // has been printed.
                    amp.Send("^OS0;^AN2;^AI0;");
                    int before = amp.Lines.Count;
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    Assert.True(Find<RadioButton>(form, "radioButtonStandby").Checked);
                    Assert.True(Find<RadioButton>(form, "radioButtonAnt2").Checked);
                    Assert.True(Find<RadioButton>(form, "radioButtonBypass").Checked);
                    // Reflecting the amplifier's state on the buttons must not send any
                    // state-setting command back to it.
                    Assert.DoesNotContain(amp.Lines.Skip(before), line => line.Any(char.IsDigit));
                }
            }
        }

        [Fact]
        public void FansRunAheadOfTheHeatAndHoldEachLevel()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                // Thresholds of 40 and 50 divide the temperatures below into three fan levels.
                WriteConfig("Port", amp.Port, "Fan1RxRunUntil", "40", "Fan2RxRunUntil", "50");
                using (form_main form = NewForm())
                {
                    TextBox fanNow = Find<TextBox>(form, "textBoxFanNow");
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    amp.Type("tx 900");
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    // Transmitting at 900 raises the fan to level 1 ahead of any temperature rise,
                    // lights the override label and starts the minimum timer.
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    Assert.Equal("1", fanNow.Text);
                    Assert.Equal(Color.Red, Find<Label>(form, "labelOvr").ForeColor);
                    Assert.True(form.timerFanMinimum.Enabled);
                    // While the timer runs the level holds.
                    amp.Type("rx");
                    amp.Type("temp 52");
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    // At 52 the level would be 2, but it holds at 1 while the timer runs.
                    Assert.Equal("1", fanNow.Text);
                    // Each step polls with the new temperature, clears the timer flag as a tick
                    // would, and polls again: 52 is above 50 so level 2, 45 lies between 40 and 50
                    // so level 1, 35 is below 40 so level 0.
                    foreach (string[] step in new[] { new[] { "52", "2" }, new[] { "45", "1" }, new[] { "35", "0" } })
                    {
                        amp.Type("temp " + step[0]);
                        form.queryTcpServer("127.0.0.1", amp.Port);
                        // What the timer's tick does.
                        form.isFanTimerRunning = false;
                        form.queryTcpServer("127.0.0.1", amp.Port);
                        Assert.Equal(step[1], fanNow.Text);
                    }
                    // Back at level 0 the override label returns to silver.
                    Assert.Equal(Color.Silver, Find<Label>(form, "labelOvr").ForeColor);
                }
            }
        }

        [Fact]
        public void FansAreLeftAloneWithAFanMinimum()
        {
            using (AmpStandIn amp = new AmpStandIn())
            {
                WriteConfig("Port", amp.Port, "FanMinimum", "1");
                form_main form = null;
                // A fan minimum other than 0 brings one message box at start.
                Assert.Equal(new[] { "FANticipator FAN SPEED - MIN is not 0" }, CloseMessageBoxes(() => form = new form_main()));
                using (form)
                {
                    // The amplifier runs its own fan minimum, as set on its panel.
                    amp.Send("^FC1;");
                    int before = amp.Lines.Count;
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    amp.Type("tx 900");
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    form.queryTcpServer("127.0.0.1", amp.Port);
                    // With a fan minimum set, transmitting sends no fan command; the level shown
                    // is the amplifier's own 1 and the override label stays silver.
                    Assert.DoesNotContain(amp.Lines.Skip(before), line => line.Any(char.IsDigit));
                    Assert.Equal("1", Find<TextBox>(form, "textBoxFanNow").Text);
                    Assert.Equal(Color.Silver, Find<Label>(form, "labelOvr").ForeColor);
                }
            }
        }

        [Fact]
        public void StartWakesTheSleepingAmplifier()
        {
            // Given a MAC, the process starts asleep, and the constructor waits for "asleep"
            // instead of "listening".
            using (AmpStandIn amp = new AmpStandIn("--mac 00:1A:2B:3C:4D:5E"))
            {
                // The config holds the MAC in lower case while the process was given upper case,
                // and the wake-up is expected to match anyway.
                WriteConfig("Port", amp.Port, "MACAddress", "00:1a:2b:3c:4d:5e");
                using (form_main form = NewForm())
                {
                    form.Show();
                    Assert.True(Find<Label>(form, "labelWOL").Visible);
                    // The process prints "listening" only once it has been woken.
                    amp.WaitFor("listening");
                    Assert.Equal(0, form.queryTcpServer("127.0.0.1", amp.Port));
                    Assert.True(form.isAmpConnected);
                    // The Wake-on-LAN label hides once the amplifier answers.
                    Assert.False(Find<Label>(form, "labelWOL").Visible);
                }
            }
        }

        [Fact]
        public void HelpIconShowsTheHelp()
        {
            WriteConfig();
            using (form_main form = NewForm())
            {
                // OnClick is protected on Control, so reflection raises the click without any
                // mouse input.
                MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Equal(new[] { "FANticipator HELP" }, CloseMessageBoxes(() => onClick.Invoke(Find<PictureBox>(form, "pxBoxHelp"), new object[] { EventArgs.Empty })));
            }
        }
    }
}
