/*
 * Checks Settings against the registry under HKCU. A first run with the key tree gone creates the
 * key with its defaults, and values saved by one Settings object are read by a new one. Both tests
 * use the same key, so the assembly attribute runs tests one at a time.
 */
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PDC.Tests
{
    // The test run's HOME is a new folder, and Mono keeps HKCU under it.
    public class SettingsTests
    {
        [Fact]
        public void FirstRunCreatesTheKeyWithDefaults()
        {
            // The false argument means no exception is thrown when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Talbelia", false);

            Settings settings = new Settings(new gObj());

            Assert.NotNull(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Talbelia\PDC"));
            Assert.Equal("", settings.TemplatePath);
            Assert.False(settings.UseTemplate);
            Assert.Equal("Sample", settings.AKPlot);
            Assert.Equal("No", settings.AutoConnect);
            Assert.Equal("Off", settings.InactivityTimeout);
            Assert.Equal("Manual", settings.CaptureInterval);
            Assert.Equal(0, settings.SelectedTabControl);
            Assert.Equal(100, settings.SGZoom);
        }

        [Fact]
        public void SavedSettingsAreReadBack()
        {
            Settings settings = new Settings(new gObj());
            settings.TemplatePath = "/data/templates";
            settings.UseTemplate = true;
            settings.DAPPlot = "Time";
            settings.SerialNos = "1234,5678";
            settings.SelectedTabControl = 2;
            settings.SGZoom = 75;
            settings.SaveSettings();

            // A fresh object reads from the registry, not from the one that saved.
            Settings read = new Settings(new gObj());

            Assert.Equal("/data/templates", read.TemplatePath);
            Assert.True(read.UseTemplate);
            Assert.Equal("Time", read.DAPPlot);
            Assert.Equal("1234,5678", read.SerialNos);
            Assert.Equal(2, read.SelectedTabControl);
            Assert.Equal(75, read.SGZoom);
        }
    }
}
