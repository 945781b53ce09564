/*
 * Keeps the program's user preferences in public fields and persists them under a PDC key in the
 * current user's registry hive. The constructor stores the shared gObj and loads saved values at
 * once, so the fields hold either registry data or the defaults given in LoadPreviousSettings.
 * SaveSettings writes the same values back. Both methods open or create the key the same way and
 * close it after use. The three PDC fields are never written to the registry; LoadPDCSettings
 * fills them from device replies through g.IO when the device is ready.
 */
namespace PDC
{
using System;
using Microsoft.Win32;
using System.Windows.Forms;

    public class Settings
    {
        public string ComPort; 
        public string AutoConnect;
        public string InactivityTimeout;
        public string CaptureInterval;
        public string AKPlot;
        public string DAPPlot;
        public string SerialNos;
        public int SelectedTabControl;
        public int SGZoom;

        public bool UseTemplate;
        public string TemplateName;
        public string TemplatePath;

        // PDC Saved Settings
        public string PDCAutoReset = "Unset";
        public string PDCAutoPwrOff = "Unset";
        public string PDCBrightness = "Unset";

        /// <summary>
        /// Shared object that supplies the device readiness flag and the IO channel used by
        /// LoadPDCSettings.
        /// </summary>
        private gObj g;
        public Settings(gObj value)
        {
            this.g = value;
            LoadPreviousSettings();
        }

        public void LoadPreviousSettings()
        {
            RegistryKey RK = null;
            try
            {
                // OpenSubKey returns null when a key is missing, so the next chained call throws
                // NullReferenceException; that exception is the signal to create the path instead.
                // A missing PDC key alone is created by its CreateSubKey.
                RK =  Registry.CurrentUser.OpenSubKey("SOFTWARE", RegistryKeyPermissionCheck.ReadWriteSubTree).OpenSubKey("Talbelia", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("PDC", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (NullReferenceException)
            {
                try 
                { 
                    // CreateSubKey opens a level that already exists and creates one that doesn't,
                    // so this chain succeeds whichever of the three levels were missing.
                    RK = Registry.CurrentUser.CreateSubKey("SOFTWARE", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("Talbelia", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("PDC", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("LoadPreviousSettings: Unable to create registry key\n" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Any other failure leaves RK null, so nothing is loaded and the fields keep null,
                // false and 0.
                MessageBox.Show("LoadPreviousSettings: Unable to access registry key\n" + ex.Message);
            }

            // RK is null only when both opening and creating failed, and in that case the user has
            // already seen a message.
            if (RK != null)
            {
                //strings
                TemplatePath = RK.GetValue("TemplatePath", "").ToString();
                TemplateName = RK.GetValue("TemplateName", "").ToString();
                // UseTemplate is saved as the text True or False, which Convert.ToBoolean parses
                // back; the default string gives false.
                UseTemplate = Convert.ToBoolean(RK.GetValue("UseTemplate", "False"));
                SerialNos = RK.GetValue("RegisteredSerialNumbers", "").ToString();
                AKPlot = RK.GetValue("AKPlot", "Sample").ToString();
                DAPPlot = RK.GetValue("DAPPlot", "Sample").ToString();
                AutoConnect = RK.GetValue("AutoConnect", "No").ToString();
                InactivityTimeout = RK.GetValue("InactivityTimeout", "Off").ToString();
                CaptureInterval = RK.GetValue("CaptureInterval", "Manual").ToString();

                //int's
                SelectedTabControl = Convert.ToInt16(RK.GetValue("SelectedTabControl", "0"));
                SGZoom = Convert.ToInt16(RK.GetValue("SGZoom", "100"));
                RK.Close();
            }
        }

        public void SaveSettings()
        {
            RegistryKey RK = null;
            try
            {
                // Same open-or-create sequence as LoadPreviousSettings, so saving also works on a
                // first run when the key path is absent.
                RK = Registry.CurrentUser.OpenSubKey("SOFTWARE", RegistryKeyPermissionCheck.ReadWriteSubTree).OpenSubKey("Talbelia", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("PDC", RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (NullReferenceException)
            {
                try 
                { 
                    RK = Registry.CurrentUser.CreateSubKey("SOFTWARE", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("Talbelia", RegistryKeyPermissionCheck.ReadWriteSubTree).CreateSubKey("PDC", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("SaveSettings: Unable to create registry key\n" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("SaveSettings: Unable to access registry key\n" + ex.Message);
            }
            
            if (RK != null)
            {
                RK.SetValue("TemplatePath", TemplatePath);
                RK.SetValue("TemplateName", TemplateName);
                // The bool is stored as its string form, which is what LoadPreviousSettings parses
                // on the next load.
                RK.SetValue("UseTemplate", UseTemplate);
                RK.SetValue("RegisteredSerialNumbers", SerialNos);
                RK.SetValue("AKPlot", AKPlot);
                RK.SetValue("DAPPlot", DAPPlot);
                RK.SetValue("AutoConnect", AutoConnect);
                RK.SetValue("InactivityTimeout", InactivityTimeout);
                RK.SetValue("CaptureInterval", CaptureInterval);

                // Int values are stored as DWORDs, so GetValue returns them as int on the next
                // load.
                RK.SetValue("SelectedTabControl", SelectedTabControl);
                RK.SetValue("SGZoom", SGZoom);
                RK.Close();
            }
        }


        public void LoadPDCSettings()
        {
            // When the device isn't ready, the PDC fields keep their previous values, which start
            // as Unset.
            if (g.pdcIsReady)
            {
                // Each query waits up to 500 ms for its answer, and they run one after another.
                PDCAutoReset = g.IO.waitPDCCommand("Xsg", 500);
                PDCAutoPwrOff = g.IO.waitPDCCommand("Xsj", 500);
                PDCBrightness = g.IO.waitPDCCommand("Xsw", 500);
            }
        }

    
    }
}
