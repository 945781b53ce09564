/*
 * Runs the program against a Python script that plays the PDC over a temporary link path and
 * answers from the Key=Value list it is given. ReadPDCSettings connects as Main does, loads the
 * PDC settings and disconnects. It then returns the gObj along with what the script printed as
 * sent. The tests check three cases: the three settings commands are sent and parsed, unanswered
 * commands leave empty values, and a PDC not ready is sent nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace PDC.Tests
{
    // Each test starts the PDC stand-in (stubs/pdc_device.py) and joins the program to it as Main does.
    public class PDCTests
    {
        static gObj ReadPDCSettings(string answers, bool ready, out string sent)
        {
            // A new Guid per call keeps runs from sharing a link.
            string link = Path.Combine(Path.GetTempPath(), "pdc-" + Guid.NewGuid().ToString("N"));
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/pdc_device.py");
            ProcessStartInfo info = new ProcessStartInfo("python3", script + " " + link + " " + answers);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process device = Process.Start(info);
            try
            {
                // Waits at most 100 × 50 ms = 5 s for the script to create the link, and Connect
                // runs either way.
                for (int i = 0; i < 100 && !File.Exists(link); i++)
                    Thread.Sleep(50);

                gObj g = Program.Connect(link);
                // This is cleared after Connect, because Connect sets pdcIsReady true.
                if (!ready)
                    g.pdcIsReady = false;
                g.settings.LoadPDCSettings();
                Program.Disconnect(g);
                return g;
            }
            finally
            {
                // ReadToEnd returns only when the output closes, so the script is killed first.
                device.Kill();
                sent = device.StandardOutput.ReadToEnd();
            }
        }

        [Fact]
        public void StartReadsThePDCSettingsAndClosesThePort()
        {
            string sent;
            gObj g = ReadPDCSettings("Xsg=On Xsj=30 Xsw=5", true, out sent);

            Assert.Equal("Xsg\nXsj\nXsw\n", sent);
            Assert.Equal("On", g.settings.PDCAutoReset);
            Assert.Equal("30", g.settings.PDCAutoPwrOff);
            Assert.Equal("5", g.settings.PDCBrightness);
            Assert.True(g.pdcIsReady);
            Assert.False(g.comm.IsOpen);
        }

        [Fact]
        public void UnansweredCommandsGiveEmptyValuesAndAPDCNotReady()
        {
            string sent;
            gObj g = ReadPDCSettings("Xsg=Off", true, out sent);

            Assert.Equal("Off", g.settings.PDCAutoReset);
            Assert.Equal("", g.settings.PDCAutoPwrOff);
            Assert.Equal("", g.settings.PDCBrightness);
            Assert.False(g.pdcIsReady);
        }

        [Fact]
        public void APDCNotReadyIsSentNothing()
        {
            string sent;
            gObj g = ReadPDCSettings("Xsg=On Xsj=30 Xsw=5", false, out sent);

            Assert.Equal("", sent);
            Assert.Equal("Unset", g.settings.PDCAutoReset);
            Assert.Equal("Unset", g.settings.PDCAutoPwrOff);
            Assert.Equal("Unset", g.settings.PDCBrightness);
        }
    }
}
