/*
 * The start and the Tools and Help menus (issue "Build, start and CI"), against the stand-in.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UpgraderPlus.Tests
{
    public class StartTests
    {
        private static readonly string[] Samples = { "bganx_2_06_101.bin", "pic_1_2_3_5.s19" };

        [Fact]
        public void Start_ShowsTheTerminalsVersionsAndLogs()
        {
            Harness.Prepare(Samples);
            using (new Terminal())
            using (var app = new App())
            {
                // Waiting for the PIC version, which is asserted last, lets the other fields be
                // checked without further waits.
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                Assert.Equal("BGAN Upgrader", app.Form.Text);
                Assert.Equal("127.0.0.1", app.Text("lblIPAddress"));
                Assert.Equal("2.06.101", app.Text("tb1New"));
                Assert.Equal("2.06.100", app.Text("tb1Curr"));
                Assert.Equal("1.2.3.5", app.Text("tb2New"));
                // The LED colour is read through app.Read, not straight off the control, so it is
                // taken while the form is running.
                Assert.Equal(Color.LawnGreen, app.Read(() => app.Form.Controls.Find("connectionLED", true)[0].BackColor));
                Assert.Contains("VERSION_RESPONSE", Harness.Log());
            }
        }

        [Fact]
        public void GetSoftwareVersion_FetchesBothVersionsAgain()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var first = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                first.Dispose();
                using (new Terminal("2.06.100", "--pic 1.2.3.9", flash: first.Flash))
                {
                    app.Click("getSoftwareVersionToolStripMenuItem");
                    app.WaitFor("tb2Curr", "1.2.3.9", 30);
                    Assert.Equal("2.06.100", app.Text("tb1Curr"));
                }
            }
        }

        [Fact]
        public void ConfigureModemInterface_UsesTheNewAddress_AndAsksForOneWhenEmpty()
        {
            Harness.Prepare(Samples, new string[0]);
            using (new Terminal())
            using (new Terminal("2.06.099", "--pic 1.2.3.1", "127.0.0.2"))
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                app.Click("configureModemInterfaceToolStripMenuItem");
                App.Answer("Configure Modem Interface", "OK", fill: form => App.Controls(form).OfType<TextBox>().Single().Text = "127.0.0.2");
                app.WaitFor("tb2Curr", "1.2.3.1", 30);
                Assert.Equal("127.0.0.2", app.Text("lblIPAddress"));
                Assert.Equal("2.06.099", app.Text("tb1Curr"));

                app.Click("configureModemInterfaceToolStripMenuItem");
                // Submitting an empty address must raise the prompt asking for the terminal's IP
                // address, which is answered on the next line.
                App.Answer("Configure Modem Interface", "OK", fill: form => App.Controls(form).OfType<TextBox>().Single().Text = "");
                App.Answer("Please enter terminal's IP address.", "OK");
                // Finding the menu strip again shows that the main form still responds after both
                // dialogs are closed.
                Harness.Wait(() => app.Read(() => app.Form.Controls.Find("menuStrip1", true).Length > 0), 5, "menu");
            }
        }

        [Fact]
        public void ResetModem_TerminalBootsAgainAndVersionsAreFetchedAfterTheDelay()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                // The boot count is taken before the reset so the wait can require exactly one
                // more boot.
                int boots = terminal.Boots;
                app.Click("resetModemToolStripMenuItem");
                Harness.Wait(() => terminal.Boots == boots + 1, 15, "the terminal to boot again");
                // Straight after the reboot the current version reads UNKNOWN, and the real value
                // only returns after a delay, hence the longer wait.
                Assert.Equal("UNKNOWN", app.Text("tb1Curr"));
                app.WaitFor("tb1Curr", "2.06.100", 60);
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
            }
        }

        [Fact]
        public void About_ShowsTheVersions_AndExit_EndsTheProgram()
        {
            Harness.Prepare(Samples, new string[0]);
            using (new Terminal())
            {
                // Driver.Run takes clicks and expected dialog texts, each followed by the button
                // to press, and returns a pair: Item1 is the end result and Item2 is the captured
                // output.
                var run = Driver.Run("click", "aboutUpgraderToolStripMenuItem", "Software version: 2.06.101", "OK",
                    "click", "exitToolStripMenuItem");
                Assert.Contains("Software version: 2.06.101", run.Item2);
            }
        }

        [Fact]
        public void Start_WithoutSoftwareFile_EndsTheProgram()
        {
            Harness.Prepare(new string[0]);
            using (new Terminal())
            {
                var run = Driver.Run("Unable to find the binary file", "OK");
                Assert.Contains("Unable to find the binary file", run.Item2);
                Assert.Equal(1, run.Item1);
            }
        }

        [Fact]
        public void Start_TerminalOfAnotherReleaseSeries_EndsTheProgram()
        {
            Harness.Prepare(Samples);
            // A terminal on 2.05.001 has no sample file in its release series, because both sample
            // files carry 2.06 or PIC versions.
            using (new Terminal("2.05.001"))
            {
                var run = Driver.Run("Unable to find binary file with release series match", "OK");
                Assert.Contains("release series match", run.Item2);
                Assert.Equal(1, run.Item1);
            }
        }

        [Fact]
        public void Start_NoTerminalListening_ReportsTheFailedVersionRequest()
        {
            // No Terminal is created here, so the version request has nothing to answer it and
            // must fail.
            Harness.Prepare(Samples, new string[0]);
            using (var app = new App())
            {
                App.Answer("Software version request failed", "OK");
                Assert.Equal("UNKNOWN", app.Text("tb1Curr"));
            }
        }
    }
}
