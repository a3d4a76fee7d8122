/*
 * The start and the Tools and Help menus (issue "Build, start and CI"), against the stand-in.
 */
using System.Drawing;
using System.IO;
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
                app.WaitOpened();
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                Assert.Equal("BGAN Upgrader", app.Form.Text);
                Assert.Equal("127.0.0.1", app.Text("lblIPAddress"));
                Assert.Equal("2.06.101", app.Text("tb1New"));
                Assert.Equal("2.06.100", app.Text("tb1Curr"));
                Assert.Equal("1.2.3.5", app.Text("tb2New"));
                Assert.Equal(Color.LawnGreen, app.Read(() => app.Form.Controls.Find("connectionLED", true)[0].BackColor));
                Assert.Contains("VERSION_RESPONSE", Harness.Log());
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
            Harness.Prepare(Samples, new string[0]);
            using (var app = new App())
            {
                App.Answer("Software version request failed", "OK");
                app.WaitFor("lblUpgradeStatus", "Connection timeout. ", 30);
                Assert.Equal("UNKNOWN", app.Text("tb1Curr"));
            }
        }
    }
}
