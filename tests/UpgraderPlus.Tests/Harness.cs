/*
 * Test harness: runs the upgrader's main window in a message loop of its own, as Program.Main
 * does, against the terminal stand-in (stubs/terminal.py), and answers the program's dialogs as a
 * user would: it waits for the open window that shows a text and clicks one of its buttons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpgraderPlus.Tests
{
    public static class Harness
    {
        /// <summary> The program's folder: its files, Backup/ and logs/ are here. </summary>
        public static readonly string Home = Path.GetDirectoryName(typeof(FormUpgrader).Assembly.Location);

        public static readonly string Repo = FindRepo(Home);

        private static string FindRepo(string folder)
        {
            while (!File.Exists(Path.Combine(folder, "stubs", "terminal.py")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder;
        }

        /// <summary>
        /// Lays out the program's folder: no software or PIC files but the samples named, and
        /// Backup/ with the files given (none: an empty Backup/; null: no Backup/, a first run).
        /// </summary>
        public static void Prepare(string[] samples, params string[] backups)
        {
            foreach (string pattern in new[] { "bganx_*", "pic_*", "factory.txt" })
            {
                foreach (string file in Directory.GetFiles(Home, pattern))
                {
                    File.Delete(file);
                }
            }
            foreach (string sample in samples)
            {
                File.Copy(Path.Combine(Repo, "samples", sample), Path.Combine(Home, sample));
            }
            string backup = Path.Combine(Home, TerminalPlatform.STR_BACKUP_FOLDER_NAME);
            if (Directory.Exists(backup))
            {
                Directory.Delete(backup, true);
            }
            if (backups != null)
            {
                Directory.CreateDirectory(backup);
                foreach (string name in backups)
                {
                    File.WriteAllText(Path.Combine(backup, name), "backed-up release");
                }
            }
        }

        public static void Wait(Func<bool> condition, int seconds, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("Timed out waiting for " + what);
                }
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// The newest log file the program wrote, read by another process, since the program holds
        /// it open unshared.
        /// </summary>
        public static string Log()
        {
            string file = Directory.GetFiles(Path.Combine(Home, "logs")).OrderBy(File.GetLastWriteTime).Last();
            var cat = Process.Start(new ProcessStartInfo("cat", "\"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = cat.StandardOutput.ReadToEnd();
            cat.WaitForExit();
            return text;
        }
    }

    /// <summary>
    /// Runs the program as its own process would, through Program.Main, for the paths that end the
    /// process: each pair of arguments names a text to wait for in a window and the button to click
    /// on it; the text is printed once the window shows it.
    /// </summary>
    public static class Driver
    {
        public static void Main(string[] args)
        {
            new Thread(() =>
            {
                for (int i = 0; i + 1 < args.Length; i += 2)
                {
                    string text = args[i];
                    if (text == "click")
                    {
                        Form main = null;
                        Harness.Wait(() => (main = Application.OpenForms.OfType<FormUpgrader>().FirstOrDefault(f => f.Visible)) != null, 60, "the main window");
                        App.Click(main, args[i + 1]);
                        continue;
                    }
                    App.Answer(text, args[i + 1], 60, form => { Console.WriteLine(text); Console.Out.Flush(); });
                }
            }) { IsBackground = true }.Start();
            typeof(FormUpgrader).Assembly.GetType("UpgraderPlus.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary> Runs the driver; gives its exit code and what it printed. </summary>
        public static Tuple<int, string> Run(params string[] answers)
        {
            var info = new ProcessStartInfo("mono", "\"" + typeof(Driver).Assembly.Location + "\" " +
                string.Join(" ", answers.Select(a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["UPGRADER_TERMINAL_IP"] = "127.0.0.1";
            using (Process process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    Assert.Fail("the program did not end");
                }
                return Tuple.Create(process.ExitCode, output.Result);
            }
        }
    }

    /// <summary> The stand-in terminal on one loopback address, keeping its state in a flash folder. </summary>
    public sealed class Terminal : IDisposable
    {
        private readonly Process process;
        private readonly List<string> output = new List<string>();
        public readonly string Flash;

        public Terminal(string release = "2.06.100", string options = "", string host = "127.0.0.1", string flash = null)
        {
            Flash = flash ?? Path.Combine(Path.GetTempPath(), "flash-" + Guid.NewGuid().ToString("N"));
            string script = Path.Combine(Harness.Repo, "stubs", "terminal.py");
            process = Process.Start(new ProcessStartInfo("python3",
                $"\"{script}\" --flash \"{Flash}\" --release {release} --host {host} {options}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (sender, e) => { lock (output) { if (e.Data != null) output.Add(e.Data); } };
            process.BeginOutputReadLine();
            Harness.Wait(() => Output.Any(line => line.StartsWith("stand-in terminal on")), 20, "the stand-in");
        }

        public string[] Output { get { lock (output) { return output.ToArray(); } } }

        public int Boots => Output.Count(line => line.StartsWith("boot:"));

        public string Local(string path) => Path.Combine(Flash, path.TrimStart('/'));

        public string Read(string path) => File.ReadAllText(Local(path));

        /// <summary> Stops the stand-in's process: a terminal that no longer answers. </summary>
        public void Freeze() => Process.Start("kill", "-STOP " + process.Id).WaitForExit();

        public void Dispose()
        {
            try
            {
                process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            process.WaitForExit(5000);
        }
    }

    /// <summary>
    /// The program's main window. Windows Forms under Mono serves one GUI thread well, so every
    /// test's window runs in one message loop that lives as long as the test run.
    /// </summary>
    public sealed class App : IDisposable
    {
        /// <summary>
        /// Work for the loop's thread. A call posted from another thread with BeginInvoke can get
        /// lost in Mono's X11 loop, so a timer of the loop takes the work from this queue.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentQueue<Action> Work =
            new System.Collections.Concurrent.ConcurrentQueue<Action>();
        private static readonly bool Started = StartLoop();
        private volatile bool closed;
        public FormUpgrader Form;

        private static bool StartLoop()
        {
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    while (Work.TryDequeue(out Action action))
                    {
                        action();
                    }
                };
                timer.Start();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        /// <summary> Runs <paramref name="action"/> on the loop's thread and waits for it, 30 s at most. </summary>
        public static object Run(Func<object> action)
        {
            object result = null;
            Exception failure = null;
            var done = new ManualResetEvent(false);
            Work.Enqueue(() =>
            {
                try
                {
                    result = action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                done.Set();
            });
            if (!done.WaitOne(30000))
            {
                throw new TimeoutException("The window did not answer");
            }
            if (failure != null)
            {
                throw failure;
            }
            return result;
        }

        private static string lastStart;

        public App()
        {
            Environment.SetEnvironmentVariable("UPGRADER_TERMINAL_IP", "127.0.0.1");
            // The log file is named by the second it was opened in; one program a second.
            while (DateTime.Now.ToString("HH-mm-ss") == lastStart)
            {
                Thread.Sleep(50);
            }
            Run(() =>
            {
                Form = new FormUpgrader();
                Form.FormClosed += (sender, e) => closed = true;
                Form.Show();
                return null;
            });
            lastStart = DateTime.Now.ToString("HH-mm-ss");
        }

        /// <summary> true once the main window has closed. </summary>
        public bool Ended => closed;

        private static object Field(Form form, string name) =>
            typeof(FormUpgrader).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private object Field(string name) => Field(Form, name);

        public T Read<T>(Func<T> read) => (T)Run(() => read());

        public string Text(string control) => Read(() => ((Control)Field(control)).Text);

        public bool Enabled(string control) => Read(() => ((Control)Field(control)).Enabled);

        /// <summary> Clicks a button or menu item of the main window, as a user does. </summary>
        public void Click(string name) => Work.Enqueue(() => PerformClick(Form, name));

        public static void Click(Form form, string name) => form.BeginInvoke((MethodInvoker)(() => PerformClick(form, name)));

        private static void PerformClick(Form form, string name)
        {
            object item = Field(form, name);
            if (item is ToolStripMenuItem menu) menu.PerformClick(); else ((Button)item).PerformClick();
        }

        /// <summary> Waits until the control shows the text. </summary>
        public void WaitFor(string control, string text, int seconds) =>
            Harness.Wait(() => Text(control) == text, seconds, control + " showing " + text + " (shows " + Text(control) + ")");

        /// <summary>
        /// Waits for a window other than the main one whose text holds <paramref name="text"/>, lets
        /// <paramref name="fill"/> act on it, clicks <paramref name="button"/> and gives the window's text.
        /// </summary>
        public static string Answer(string text, string button, int seconds = 60, Action<Form> fill = null)
        {
            Form dialog = null;
            string shown = null;
            Harness.Wait(() => (dialog = FindWindow(text, out shown)) != null, seconds, "a window showing " + text);
            dialog.BeginInvoke((MethodInvoker)(() =>
            {
                fill?.Invoke(dialog);
                Controls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
            }));
            Harness.Wait(() => !dialog.Visible || dialog.IsDisposed, 10, "the window to close");
            return shown;
        }

        /// <summary> Ticks the check box of a dialog that shows <paramref name="text"/>. </summary>
        public static void Check(Form dialog, string text) =>
            Controls(dialog).OfType<CheckBox>().Single(c => c.Text == text).Checked = true;

        public static IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        private static Form FindWindow(string text, out string shown)
        {
            Form[] forms;
            try
            {
                forms = Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                forms = new Form[0];
            }
            foreach (Form form in forms.Where(f => !(f is FormUpgrader) && f.Visible))
            {
                shown = WindowText(form);
                if (shown.Contains(text))
                {
                    return form;
                }
            }
            shown = null;
            return null;
        }

        /// <summary> The title, the controls' texts and, for a message box, its message. </summary>
        private static string WindowText(Form form)
        {
            var texts = new List<string> { form.Text };
            texts.AddRange(Controls(form).Select(c => c.Text));
            for (Type type = form.GetType(); type != typeof(Form); type = type.BaseType)
            {
                texts.AddRange(type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)));
            }
            return string.Join("\n", texts.Where(t => t != null));
        }

        public void Dispose()
        {
            if (Form != null && !Ended)
            {
                // A test that failed mid-upgrade must not leave the refusal to close behind. Each
                // test runs in a process of its own, so the close is not waited for.
                Work.Enqueue(() =>
                {
                    ((System.Timers.Timer)Field("tmrFetchUI")).Stop();
                    typeof(FormUpgrader).GetField("isUpgrading", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, false);
                    Form.Close();
                });
            }
        }
    }
}
