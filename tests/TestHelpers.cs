using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FANticipator;
using Xunit;

// The form's tests share its config file beside the test assembly, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FANticipator.Tests
{
    /// <summary>
    /// Writes the config file the form reads, closes the message boxes it shows, and finds its
    /// controls by name.
    /// </summary>
    public static class TestHelpers
    {
        public static readonly string RepoRoot = FindRepoRoot();

        private static string FindRepoRoot()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "stubs", "kpa1500.py")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd('/', '\\'));
            }
            return folder;
        }

        /// <summary>
        /// The try config from stubs/, with each given child's value replaced, beside the tests.
        /// </summary>
        public static void WriteConfig(params string[] childrenAndValues)
        {
            string config = File.ReadAllText(Path.Combine(RepoRoot, "stubs", "fanticipator.xml"));
            for (int index = 0; index < childrenAndValues.Length; index += 2)
            {
                string open = "<" + childrenAndValues[index] + ">";
                int start = config.IndexOf(open) + open.Length;
                int end = config.IndexOf("</" + childrenAndValues[index] + ">");
                config = config.Substring(0, start) + childrenAndValues[index + 1] + config.Substring(end);
            }
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fanticipator.xml"), config);
        }

        /// <summary>
        /// Runs action while a timer closes every message box it shows; returns their titles.
        /// </summary>
        public static List<string> CloseMessageBoxes(Action action)
        {
            List<string> titles = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => !(form is form_main)).ToArray())
                {
                    titles.Add(box.Text);
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return titles;
        }

        public static T Find<T>(form_main form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static form_main NewForm()
        {
            form_main form = null;
            Assert.Empty(CloseMessageBoxes(() => form = new form_main()));
            // The tests poll themselves: a tick of the form's own poll inside a message box would
            // end the test host once the stand-in is gone.
            PollTimer(form).Stop();
            return form;
        }

        /// <summary>
        /// A form on the stand-in's port that has polled it once. The first poll ends with ^SN;:
        /// once that is read, so is all that poll sent.
        /// </summary>
        public static form_main PolledForm(AmpStandIn amp)
        {
            WriteConfig("Port", amp.Port);
            form_main form = NewForm();
            form.queryTcpServer("127.0.0.1", amp.Port);
            amp.WaitFor("^SN;");
            return form;
        }

        public static System.Windows.Forms.Timer PollTimer(form_main form)
        {
            return (System.Windows.Forms.Timer)typeof(form_main).GetField("timerTcpPacket", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }

    /// <summary>
    /// Runs stubs/kpa1500.py on a free port of 127.0.0.1, keeps what it prints, and types into it.
    /// </summary>
    public sealed class AmpStandIn : IDisposable
    {
        public readonly string Port;
        private readonly Process process;
        private readonly List<string> lines = new List<string>();

        public AmpStandIn(string arguments = "")
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.Port = Convert.ToString(((IPEndPoint)listener.LocalEndpoint).Port);
            listener.Stop();
            ProcessStartInfo start = new ProcessStartInfo("python3", "-u stubs/kpa1500.py --port " + this.Port + " " + arguments);
            start.WorkingDirectory = TestHelpers.RepoRoot;
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            this.process = Process.Start(start);
            this.process.OutputDataReceived += (sender, e) =>
            {
                lock (this.lines)
                {
                    this.lines.Add(e.Data);
                }
            };
            this.process.BeginOutputReadLine();
            this.WaitFor(arguments.Length == 0 ? "listening" : "asleep");
        }

        public List<string> Lines
        {
            get
            {
                lock (this.lines)
                {
                    return this.lines.ToList();
                }
            }
        }

        public bool HasExited
        {
            get { return this.process.WaitForExit(5000); }
        }

        public void WaitFor(string start)
        {
            for (int tries = 0; tries < 100 && !this.Lines.Any(line => line != null && line.StartsWith(start)); tries++)
            {
                Thread.Sleep(50);
            }
            Assert.Contains(this.Lines, line => line != null && line.StartsWith(start));
        }

        /// <summary>
        /// Sends commands straight to the stand-in, as the amplifier's own panel would change it.
        /// </summary>
        public void Send(string commands)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", Convert.ToInt32(this.Port)))
            {
                client.GetStream().Write(Encoding.ASCII.GetBytes(commands), 0, commands.Length);
            }
            this.WaitFor(commands.Substring(commands.LastIndexOf('^')));
        }

        /// <summary>
        /// Types a line into the stand-in and gives it time to take it before the next poll.
        /// </summary>
        public void Type(string line)
        {
            this.process.StandardInput.WriteLine(line);
            this.process.StandardInput.Flush();
            Thread.Sleep(300);
        }

        public void Dispose()
        {
            if (!this.process.HasExited)
            {
                this.process.Kill();
                this.process.WaitForExit();
            }
        }
    }
}
