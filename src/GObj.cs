/*
 * Shared state passed to pdcIO and the rest of the program: the serial port, settings, capture
 * list and the flags through which a command sender and the serial reader thread hand off each
 * reply.
 */
using System;
using System.Collections.ObjectModel;
using SpreadsheetGear;

namespace PDC
{
    public delegate void ProcessDataDelegate(string s);
    public delegate void Refresher();

    public class gObj
    {
        public System.IO.Ports.SerialPort comm;
        public Settings settings;
        public Crypt crypt;
        public pdcIO IO;
        public Collection<Capture> cap;
        public bool pdcResponsePending;
        public bool pdcIsReady;
        public byte pdcStatus;
        public string thisSerial;
        public bool pdcHasValidSerial;
        public bool commPortSelected;
        public bool haveValidKey;
        public IWorkbook workbook;
        public string resultString;
        public string response;
		/// <summary>
		/// Called by the reader thread with each received line; while null, the call throws inside
		/// readPDC's catch and the line is dropped.
		/// </summary>
		public ProcessDataDelegate InvokeRefreshStatus = null;
        public bool needPDCSetup;
        public bool needReset;
        public bool needQCmnd;
        public DateTime cmdTime;
        public bool evaluation = true;
        public string localDecimalSeperator = ".";
        public string evaluationSeedKey = "EVALUATION_SEED_KEY_HERE";
        public string releaseSeedKey = "RELEASE_SEED_KEY_HERE_00";
    }
}
