/*
 * Runs serial command exchanges with the device through the shared gObj. StartPDCReader launches a
 * background loop that, only while pdcResponsePending is set, gathers port text and hands each
 * line to InvokeRefreshStatus. waitPDCCommand, run on the UI thread, waits for any earlier
 * exchange, sets the pending flag, writes the command, then pumps messages until the flag clears
 * or time runs out and returns g.response. StopPDCReader must run before the port closes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace PDC
{    
    public class pdcIO
    {
        gObj g;
        Thread ReadThread;
        public bool _continue;
        char[] colon =  {':'};

        public pdcIO(gObj value) { g = value; }

        public void StartPDCReader()
        {
            // Set before Start so the new loop does not exit at once.
            _continue = true;
            ReadThread = new Thread(new ThreadStart(readPDC));
            ReadThread.Start();
        }

        public void StopPDCReader()
        {
            // The loop sees the cleared flag after its current sleep of at most 100 ms, so Join
            // returns soon after.
            _continue = false;
            ReadThread.Join();
            ReadThread.Abort();
        }

        /// <summary>
        /// waitTime is in milliseconds and restarts for the second wait, so a call may block about
        /// twice as long: 500 gives up to roughly 1 s. Returns an empty string when the port is
        /// closed.
        /// </summary>
        public string waitPDCCommand(string cmd, double waitTime)
        {
            DateTime end = DateTime.Now.AddMilliseconds(waitTime);
            string s = "";

            if (g.comm.IsOpen)
            {
                // On timeout the earlier exchange is abandoned, the device is marked not ready,
                // and this command is still sent.
                while (g.pdcResponsePending)                
                {
                    Application.DoEvents();
                    if (DateTime.Now > end)
                    {
                        g.pdcIsReady = false;
                        g.pdcResponsePending = false;
                        g.needPDCSetup = false;
                        break;
                    }
                }

                // Setting the flag before writing lets the reader collect the reply as soon as it
                // arrives; clearing response keeps an earlier reply from being returned.
                g.pdcResponsePending = true;
                g.response = "";

                try
                {
                    g.comm.WriteLine(cmd);
                }

                catch (Exception) 
                {
                    g.pdcIsReady = false;
                    g.pdcResponsePending = false;
                    g.needPDCSetup = false;

                    if (g.comm.IsOpen)
                    {
                        // The reader is stopped before Close so its loop is finished when the port
                        // goes away.
                        g.IO.StopPDCReader();

                        try
                        {
                            g.comm.Close();
                        }
                        catch
                        { }
                    }

                    MessageBox.Show("The PDC has become disconnected\nPlease re-connect the PDC and restart this program", "Unable to communicate");
                    g.cap.Clear();
                    Application.Exit();
                }

                end = DateTime.Now.AddMilliseconds(waitTime);

                while (g.pdcResponsePending)
                {
                    Application.DoEvents();
                    if (DateTime.Now > end)
                    {
                        g.pdcIsReady = false;
                        g.pdcResponsePending = false;
                        g.needPDCSetup = false;
                        break;
                    }
                }

                s = g.response;
            }

            return s;
        }

        public void readPDC()
        {
            while (_continue)
            {
                // Bytes that arrive while no command is pending stay in the port's buffer and are
                // read with the next reply.
                if (g.comm.IsOpen && g.pdcResponsePending)
                {
                    try
                    {
                        if (g.comm.BytesToRead > 0)
                        {
                            g.resultString += g.comm.ReadExisting();
                            // Text after the first CRLF in the same chunk is dropped: OK, CRLF, X
                            // passes OK to the callback and discards X.
                            if (g.resultString.Contains("\r\n"))
                            {
                                int index = g.resultString.IndexOf("\r\n");
                                string tmp = g.resultString.Remove(index);
                                g.resultString = "";

								// The callback runs on this reader thread, not the UI thread.
								g.InvokeRefreshStatus(tmp);
                            }
                        }
                        else
                        {
                            Thread.Sleep(20); // no data so sleep for a bit to free up cycles
                        }
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(20); // a failed read or refresh loses this line; keep reading
                    }
                }
                else
                {
                    Thread.Sleep(100); // nothing to do so free up the thread
                }
            }
        }
    }
}
