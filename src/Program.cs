/*
 * Reads and shows a PDC's settings over the serial port named on the command line. Main calls
 * Connect, which builds the shared gObj that every part is given, opens the port and starts the
 * reader. It then calls LoadPDCSettings, then Disconnect, which stops the reader, closes the port
 * and saves the settings.
 */
using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Windows.Forms;

namespace PDC
{
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Without a port argument only the usage text is shown, and nothing is opened or
            // saved.
            if (args.Length < 1)
            {
                MessageBox.Show("Usage: PDC.exe PORT\nPORT is the serial port of the PDC, such as COM3 or /dev/ttyUSB0", "PDC");
                return;
            }

            // SerialPort.Open throws if the port cannot be opened, and Main then ends with that
            // exception.
            gObj g = Connect(args[0]);
            g.settings.LoadPDCSettings();

            // A lost PDC has already been reported, and the program ends.
            if (g.comm.IsOpen)
                MessageBox.Show("Auto reset: " + g.settings.PDCAutoReset +
                    "\nAuto power off: " + g.settings.PDCAutoPwrOff + "\n" + Properties.Resources.DataWillBeLost +
                    "Brightness: " + g.settings.PDCBrightness, "PDC settings");

            Disconnect(g);
        }

        /// <summary>
        /// Creates the program's parts, opens the PDC's port and starts the reader; each line the
        /// PDC answers ends the pending command of waitPDCCommand.
        /// </summary>
        public static gObj Connect(string port)
        {
            gObj g = new gObj();
            g.settings = new Settings(g);
            g.crypt = new Crypt();
            g.IO = new pdcIO(g);
            g.cap = new Collection<Capture>();

            g.settings.ComPort = port;
            g.comm = new SerialPort(port);
            g.commPortSelected = true;
            g.InvokeRefreshStatus = delegate(string s)
            {
                // The line is stored before the pending flag is cleared, so it is in place by the
                // time the flag reads false.
                g.response = s;
                g.pdcResponsePending = false;
            };

            g.comm.Open();
            g.IO.StartPDCReader();
            g.pdcIsReady = true;
            return g;
        }

        public static void Disconnect(gObj g)
        {
            // The reader is stopped before the port closes, and settings are saved whether or not
            // the port was open.
            if (g.comm.IsOpen)
            {
                g.IO.StopPDCReader();
                g.comm.Close();
            }
            g.settings.SaveSettings();
        }
    }
}
