/*
 * PIC firmware upgrade over FTP and telnet (issue "PIC firmware upgrade"), against the stand-in.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace UpgraderPlus.Tests
{
    public class PicUpgradeTests
    {
        private static readonly string[] Samples = { "bganx_2_06_101.bin", "pic_1_2_3_5.s19" };

        private static void StartPicUpgrade(App app)
        {
            app.WaitFor("tb2Curr", "1.2.3.4", 30);
            app.Click("btnUpgrade");
            App.Answer("Upgrade Selection", "OK", fill: form => App.Check(form, "PIC"));
            App.Answer("Do you want to proceed upgrading the following items?", "Yes");
        }

        [Fact]
        public void PicUpgrade_ReflashesThePicAndShowsItsNewVersion()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                StartPicUpgrade(app);
                // The power-up prompt can take up to 120 s to appear. Answering it lets the
                // program go on and read the PIC's new version.
                App.Answer("Power-up the terminal manually", "OK", 120);
                app.WaitFor("tb2Curr", "1.2.3.5", 60);
                app.WaitFor("lblUpgradeStatus", "Upgrade completed! ", 10);
                Harness.Wait(() => app.Enabled("btnUpgrade"), 10, "an idle window");
                // Only PIC was chosen, so the software release and the image pointer must stay as
                // they were.
                Assert.Equal("2.06.100", app.Text("tb1Curr"));
                Assert.Equal("/tffs0/bin/bganx_2_06_100.bin", terminal.Read("/tffs0/image.txt"));
                // The PIC file on the terminal must match the local .s19 text exactly.
                Assert.Equal(File.ReadAllText(Path.Combine(Harness.Home, "pic_1_2_3_5.s19")), terminal.Read("/tffs0/pic.s19"));
                Assert.False(File.Exists(terminal.Local("/tffs0/uimage.txt")));
            }
        }

        [Fact]
        public void Upgrade_OfSoftwareAndPic_InstallsBoth()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                app.Click("btnUpgrade");
                App.Answer("Upgrade Selection", "OK", fill: form => { App.Check(form, "Software"); App.Check(form, "PIC"); });
                App.Answer("Do you want to proceed upgrading the following items?", "Yes");
                // A longer wait than in the PIC-only test, since two installs come before the
                // prompt.
                App.Answer("Power-up the terminal manually", "OK", 180);
                app.WaitFor("tb2Curr", "1.2.3.5", 60);
                Assert.Equal("2.06.101", app.Text("tb1Curr"));
                Assert.Equal("/tffs0/bin/bganx_2_06_101.bin", terminal.Read("/tffs0/image.txt"));
            }
        }

        [Fact]
        public void PicUpgrade_TerminalStopsAnswering_ReportsTheFailure()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                StartPicUpgrade(app);
                // Freezes the terminal only after the log shows the telnet login. The failure then
                // strikes in the middle of the session, not during the connect.
                Harness.Wait(() => Harness.Log().Contains("picUpgradeState = PIC_UPG_STATE_PREP_LOGGEDIN"), 30, "the telnet login");
                // The process is stopped, not killed, so its connections stay open but go
                // unanswered.
                terminal.Freeze();
                // Up to 260 s for the program's own timeouts to give up and report the failure.
                App.Answer("PIC Upgrade failed. Click 'OK' and try again.", "OK", 260);
                // The program closed the session itself: that is no telnet error.
                Assert.Throws<TimeoutException>(() => App.Answer("Telnet Connection timeout", "OK", 5));
                // The box must not keep LawnGreen, the colour another test waits for as the sign
                // that an upgrade is running.
                Assert.NotEqual(Color.LawnGreen, app.Read(() => app.Form.Controls.Find("tb2Curr", true)[0].BackColor));
            }
        }

        [Fact]
        public void PicUpgrade_WithABattery_StopsAndKeepsTheImagePointer()
        {
            Harness.Prepare(Samples, new string[0]);
            // Starts the terminal with the --battery option, which leads the program to refuse the
            // PIC upgrade.
            using (var terminal = new Terminal("2.06.100", "--battery 1"))
            using (var app = new App())
            {
                StartPicUpgrade(app);
                App.Answer("Battery detected.", "OK");
                Assert.Equal("/tffs0/bin/bganx_2_06_100.bin", terminal.Read("/tffs0/image.txt"));
                Assert.False(File.Exists(terminal.Local("/tffs0/uimage.txt")));
            }
        }

        [Fact]
        public void PicUpgrade_OfAnotherSeries_IsRefused()
        {
            Harness.Prepare(new[] { "bganx_2_06_101.bin" }, new string[0]);
            // A PIC file from series 2, while the terminal runs 1.2.3.4. Its content doesn't
            // matter, because it must never be sent.
            File.WriteAllText(Path.Combine(Harness.Home, "pic_2_0_0_1.s19"), "S9030000FC\n");
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                StartPicUpgrade(app);
                App.Answer("PIC Release Series conflict detected", "OK");
                // No pic.s19 on the flash shows that nothing was uploaded after the refusal.
                Assert.False(File.Exists(terminal.Local("/tffs0/pic.s19")));
            }
        }
    }
}
