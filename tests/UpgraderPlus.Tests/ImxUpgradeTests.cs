/*
 * Software upgrade of a terminal running an 8.x (iMX) release (issue "Software upgrade of a
 * terminal running an 8.x release"), against the stand-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace UpgraderPlus.Tests
{
    public class ImxUpgradeTests
    {
        [Fact]
        public void ImxUpgrade_InstallsTheHifAndFetchesTheVersionOverTelnet()
        {
            Harness.Prepare(new string[0], new string[0]);
            // Only this .hif is offered, so the program should read its version from the name and
            // show 8.02.004 as the new release.
            File.WriteAllText(Path.Combine(Harness.Home, "bganx_8_02_004.hif"), "stand-in software image 8.02.004\nbootcomp=1      \r\n");
            using (var terminal = new Terminal("8.02.003"))
            using (var app = new App())
            {
                app.WaitFor("tb1Curr", "8.02.003", 30);
                Assert.Equal("8.02.004", app.Text("tb1New"));
                app.Click("btnUpgrade");
                App.Answer("Upgrade Selection", "OK", fill: form => App.Check(form, "Software"));
                App.Answer("Do you want to proceed upgrading the following items?", "Yes");
                // The upgrade counts as done once the current-version box shows the new release.
                // The 150 s allow for the upload and the terminal's restart.
                app.WaitFor("tb1Curr", "8.02.004", 150);
                // The preparation closed its telnet session before the upload, so the terminal's restart ends none.
                Assert.Throws<TimeoutException>(() => App.Answer("Telnet Connection timeout", "OK", 1));
                string log = Harness.Log();
                // A missing entry gives -1. That fails the chain, as does any other order than
                // chkdsk, then the change to /ram0/, then the upload.
                int chkdsk = log.IndexOf("chkdsk"), cd = log.IndexOf("cd \"/ram0/\""), upload = log.IndexOf("Proceeding with hif upload");
                Assert.True(0 <= chkdsk && chkdsk < cd && cd < upload);
                Assert.Equal("/tffs0/bin/bganx_8_02_004.hif", terminal.Read("/tffs0/image.txt"));
                Assert.False(File.Exists(terminal.Local("/ram0/swupgrade/done.txt")));

                // Counts the release fetches made so far, so that the wait below is met only by a
                // fetch that happens after the reset.
                int fetches = Regex.Matches(Harness.Log(), "print_release").Count;
                app.Click("resetModemToolStripMenuItem");
                // Re-reads the whole log on every poll until one more print_release line shows up.
                Harness.Wait(() => Regex.Matches(Harness.Log(), "print_release").Count > fetches, 30, "a version fetch over telnet");
                app.WaitFor("tb1Curr", "8.02.004", 30);
            }
        }
    }
}
