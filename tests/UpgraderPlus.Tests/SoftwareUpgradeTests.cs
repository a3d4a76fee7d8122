/*
 * Software upgrade and restore over FTP, in normal, BOOTROM and factory mode (issue "Software
 * upgrade and restore"), against the stand-in.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;

namespace UpgraderPlus.Tests
{
    public class SoftwareUpgradeTests
    {
        private static readonly string[] Samples = { "bganx_2_06_101.bin", "pic_1_2_3_5.s19" };
        /// <summary>
        /// Prepare creates, empties or removes this folder for each test.
        /// </summary>
        private static readonly string Backup = Path.Combine(Harness.Home, TerminalPlatform.STR_BACKUP_FOLDER_NAME);

        /// <summary> Upgrade button, Software ticked, OK, and the confirmation answered. </summary>
        private static void StartUpgrade(App app, string answer = "Yes")
        {
            app.Click("btnUpgrade");
            App.Answer("Upgrade Selection", "OK", fill: form => App.Check(form, "Software"));
            App.Answer("Do you want to proceed upgrading the following items?", answer);
        }

        [Fact]
        public void FirstStart_ChecksFtpWithATestFile()
        {
            // null means there is no Backup/ folder, as on a program's first run.
            Harness.Prepare(Samples, null);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("lblUpgradeStatus", "Upgrader Initialization Successful. ", 30);
                // The FTP check must leave no test file behind on the terminal.
                Assert.False(File.Exists(terminal.Local("/tffs0/upg_test.txt")));
                // The first start must create Backup/ itself.
                Assert.True(Directory.Exists(Backup));
            }
        }

        [Fact]
        public void Upgrade_InstallsTheNewRelease_BacksUpTheRunningOne_AndRefusesToClose()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                // An older release file on the flash. Once the upgrade is done it must be gone,
                // while the running release stays.
                File.WriteAllText(terminal.Local("/tffs0/bin/bganx_2_05_000.bin"), "obsolete");
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                StartUpgrade(app);
                // LawnGreen on tb1Curr is taken as the sign that the upgrade is running. Only then
                // is closing the window tried.
                Harness.Wait(() => app.Read(() => app.Form.Controls.Find("tb1Curr", true)[0].BackColor) == Color.LawnGreen, 10, "the upgrade");
                // The close is posted to the form's own thread. The refusal box then has to be
                // answered.
                app.Form.BeginInvoke((System.Windows.Forms.MethodInvoker)app.Form.Close);
                App.Answer("Upgrade in Progress... Application cannot be closed!", "OK");

                app.WaitFor("tb1Curr", "2.06.101", 90);
                // Idle means both Upgrade and Restore are enabled again.
                Harness.Wait(() => app.Enabled("btnUpgrade") && app.Enabled("btnRestore"), 30, "an idle window");
                // The refused close must not take effect later either.
                Assert.False(app.Ended);
                Assert.Equal("/tffs0/bin/bganx_2_06_101.bin", terminal.Read("/tffs0/image.txt"));
                Assert.Contains("2.06.101", terminal.Read("/tffs0/bin/bganx_2_06_101.bin"));
                Assert.False(File.Exists(terminal.Local("/tffs0/bin/bganx_2_05_000.bin")));
                Assert.True(File.Exists(terminal.Local("/tffs0/bin/bganx_2_06_100.bin")));
                // The backup holds the terminal's copy of the running release, whose text the test
                // expects to be "release 2.06.100".
                Assert.Equal("release 2.06.100", File.ReadAllText(Path.Combine(Backup, "bganx_2_06_100.bin")));
            }
        }

        [Fact]
        public void Upgrade_DeclinedOrWithNothingChosen_LeavesTheTerminalUntouched()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                StartUpgrade(app, "No");
                // The log is read at once, so the cancel entry must already be written when the
                // dialog closes.
                Assert.Contains("Upgrade Cancelled by User", Harness.Log());

                // The menu item opens the same selection, this time with no box ticked. The
                // confirmation is still asked before the empty choice is rejected.
                app.Click("upgradeSelectionToolStripMenuItem");
                App.Answer("Upgrade Selection", "OK");
                App.Answer("Do you want to proceed upgrading the following items?", "Yes");
                Harness.Wait(() => Harness.Log().Contains("Error, nothing to Upgrade."), 10, "the log");
                Harness.Wait(() => app.Enabled("btnUpgrade"), 10, "an idle window");
                Assert.Equal("/tffs0/bin/bganx_2_06_100.bin", terminal.Read("/tffs0/image.txt"));
                // Neither path may back anything up.
                Assert.Empty(Directory.GetFiles(Backup));
            }
        }

        [Fact]
        public void Upgrade_WithAWrongFtpPassword_ReportsIt()
        {
            Harness.Prepare(Samples, new string[0]);
            // The terminal is given a different password, so the program's FTP login is refused.
            using (var terminal = new Terminal("2.06.100", "--password another"))
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                StartUpgrade(app);
                App.Answer("Incorrect Username or Password!", "OK");
                // The refused request is not reported once more as a timeout.
                Assert.Throws<TimeoutException>(() => App.Answer("Operation failed.", "No", 10));
                Assert.NotEqual(Color.LawnGreen, app.Read(() => app.Form.Controls.Find("tb1Curr", true)[0].BackColor));
                Assert.Equal("/tffs0/bin/bganx_2_06_100.bin", terminal.Read("/tffs0/image.txt"));
            }
        }

        [Fact]
        public void Restore_PutsTheBackedUpReleaseBackOnTheTerminal()
        {
            // One backed-up release, 2.06.100, older than the 2.06.101 the terminal runs.
            Harness.Prepare(Samples, "bganx_2_06_100.bin");
            using (var terminal = new Terminal("2.06.101"))
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                app.Click("btnRestore");
                App.Answer("Restore Selection", "OK", fill: form => App.Check(form, "Software"));
                // The release list is found by the text of its one entry. The first entry starts
                // selected, so OK picks it.
                App.Answer("2.06.100", "OK");
                App.Answer("Do you want to proceed Restoring the Release: 2.06.100", "Yes");
                app.WaitFor("tb1Curr", "2.06.100", 90);
                Assert.Equal("/tffs0/bin/bganx_2_06_100.bin", terminal.Read("/tffs0/image.txt"));
                // The file's text is the one Prepare wrote, which shows the local backup was
                // uploaded.
                Assert.Equal("backed-up release", terminal.Read("/tffs0/bin/bganx_2_06_100.bin"));
            }
        }

        /// <summary> The terminal's flash cannot take a new image.txt, as on a terminal whose flash refuses writes. </summary>
        private static void BlockImageFile(Terminal terminal)
        {
            // A directory with the file's name makes every write to that path fail.
            File.Delete(terminal.Local("/tffs0/image.txt"));
            Directory.CreateDirectory(terminal.Local("/tffs0/image.txt"));
        }

        [Fact]
        public void Upgrade_WhenTheImageFileCannotBeWritten_ReportsItAndDoesNotReset()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                BlockImageFile(terminal);
                StartUpgrade(app);
                // The 90 s cover the program's retries before it reports the failure.
                App.Answer("Cannot connect to terminal.", "OK", 90);
                // Gives any late reset time to happen before the boots are counted.
                Thread.Sleep(8000);
                // Only the terminal's start-up boot may appear, which means the program never
                // reset it.
                Assert.Equal(1, terminal.Boots);
                Assert.NotEqual(Color.LawnGreen, app.Read(() => app.Form.Controls.Find("tb1Curr", true)[0].BackColor));
            }
        }

        [Fact]
        public void Restore_WhenTheImageFileCannotBeWritten_ReportsItAndDoesNotReset()
        {
            Harness.Prepare(Samples, "bganx_2_06_100.bin");
            using (var terminal = new Terminal("2.06.101"))
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                BlockImageFile(terminal);
                app.Click("btnRestore");
                App.Answer("Restore Selection", "OK", fill: form => App.Check(form, "Software"));
                App.Answer("2.06.100", "OK");
                App.Answer("Do you want to proceed Restoring the Release: 2.06.100", "Yes");
                App.Answer("Cannot connect to terminal.", "OK", 90);
                Thread.Sleep(8000);
                Assert.Equal(1, terminal.Boots);
            }
        }

        [Fact]
        public void Restore_WithoutBackup_IsDisabled()
        {
            Harness.Prepare(Samples, new string[0]);
            using (new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                // An empty Backup/ has nothing to restore, so the button stays disabled.
                Assert.False(app.Enabled("btnRestore"));
            }
        }

        [Fact]
        public void Restore_OfAnotherReleaseSeries_IsRefused()
        {
            // A backup of the 2.05 series, while the terminal runs 2.06.100.
            Harness.Prepare(Samples, "bganx_2_05_000.bin");
            using (var terminal = new Terminal())
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                // Goes through the menu item and ticks nothing, yet the list of backups is still
                // offered.
                app.Click("restoreSoftwareToolStripMenuItem");
                App.Answer("Restore Selection", "OK");
                App.Answer("2.05.000", "OK");
                App.Answer("Do you want to proceed Restoring the Release: 2.05.000", "Yes");
                App.Answer("Release Series conflict detected. Restore not possible.", "OK");
                // The conflict must be found before the image pointer is touched.
                Assert.Equal("/tffs0/bin/bganx_2_06_100.bin", terminal.Read("/tffs0/image.txt"));
            }
        }

        /// <summary> A flash whose image pointer names no file: the terminal starts in BOOTROM mode. </summary>
        private static string BootRomFlash()
        {
            string flash = Path.Combine(Path.GetTempPath(), "flash-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(flash, "tffs0", "bin"));
            // Names a file that doesn't exist under bin, so the terminal has no image to start.
            File.WriteAllText(Path.Combine(flash, "tffs0", "image.txt"), "dummy_file_name ");
            return flash;
        }

        [Fact]
        public void BootRom_InstallsTheChosenFileWithoutBackup()
        {
            Harness.Prepare(Samples, new string[0]);
            using (var terminal = new Terminal(flash: BootRomFlash()))
            using (var app = new App())
            {
                // In BOOTROM mode the program asks which file to install at start-up, before the
                // main window shows a version.
                App.Answer("Select the software file to install", "OK");
                app.WaitFor("tb1Curr", "BOOTROM MODE", 30);
                Assert.Equal("2.06.101", app.Text("tb1New"));
                StartUpgrade(app);
                app.WaitFor("tb1Curr", "2.06.101", 90);
                Assert.Equal("/tffs0/bin/bganx_2_06_101.bin", terminal.Read("/tffs0/image.txt"));
                // There is no running release to back up, so Backup/ stays empty.
                Assert.Empty(Directory.GetFiles(Backup));
            }
        }

        [Fact]
        public void BootRom_CancelInTheFileChoice_EndsTheProgram()
        {
            Harness.Prepare(Samples, new string[0]);
            using (new Terminal(flash: BootRomFlash()))
            {
                // Cancel ends the whole process, so the program runs in its own process through
                // Driver. The printed text shows that the dialog appeared.
                var run = Driver.Run("Select the software file to install", "Cancel");
                // Only the output is checked; the exit code is not.
                Assert.Contains("Select the software file to install", run.Item2);
            }
        }

        [Fact]
        public void FactoryMode_AllowsAnUpgradeToAnotherReleaseSeries()
        {
            Harness.Prepare(Samples, new string[0]);
            // An empty factory.txt is enough to switch modes. Prepare deletes it again for the
            // other tests.
            File.WriteAllText(Path.Combine(Harness.Home, "factory.txt"), "");
            // The terminal starts at 2.05.001, a different series from the 2.06.101 sample that
            // gets installed.
            using (var terminal = new Terminal("2.05.001"))
            using (var app = new App())
            {
                app.WaitFor("tb2Curr", "1.2.3.4", 30);
                Assert.Equal("BGAN Upgrader: FACTORY MODE", app.Read(() => app.Form.Text));
                StartUpgrade(app);
                app.WaitFor("tb1Curr", "2.06.101", 90);
                Assert.Equal("/tffs0/bin/bganx_2_06_101.bin", terminal.Read("/tffs0/image.txt"));
            }
        }
    }
}
