/*
 * Drives the start window, PreloadInterface, as a user would: it fills the search fields, clicks
 * buttons and reads the found devices back from the list view's item Tags. SetSearch must run
 * before Search, because a search uses whatever port, address range, baud rates and parities the
 * fields hold at the click. Search waits on the window's Searching flag, so results are read only
 * after the search has ended. Further tests cover unknown models, definition files that fail to
 * load, abort, bad address text, and the language that a flag click saves and the program's Main
 * applies at the next start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommLib;
using DevLib;
using EvtaDex.DeviceInterface;
using EvtaDex.DeviceInterface.UserFiles;
using EvtaDex.Localization;
using EvtaDex.Utilities;
using ProgressBars.Basic;
using Xunit;

namespace EvtaDex.Tests
{
    /// <summary>
    /// The start window and its device search (DeviceFinder), on the simulated devices of test.sh:
    /// COM3 addresses 1 (model 19) and 2 (model 30) at 9600 even; COM4 address 7 answers model 99,
    /// which has no definition, at 19200 with no parity.
    /// </summary>
    public class SearchTests
    {
        /// <summary>
        /// The address box parses its text only in OnLeave, so OnLeave is called through reflection
        /// after Text is set. Baud rates and parities are chosen by list index, each item checked
        /// exactly when its index is in the given array.
        /// </summary>
        static void SetSearch(PreloadInterface window, string port, string addresses, int[] bauds, int[] parities)
        {
            Ui.Get<ComboBox>(window, "portComboBox").Text = port;
            AddressTextBox addressBox = Ui.Get<AddressTextBox>(window, "addressTextBox");
            addressBox.Text = addresses;
            Ui.Call(addressBox, "OnLeave", EventArgs.Empty);
            CheckedListBox baudList = Ui.Get<CheckedListBox>(window, "baudRateList");
            CheckedListBox parityList = Ui.Get<CheckedListBox>(window, "parityList");
            for (int i = 0; i < baudList.Items.Count; i++)
                baudList.SetItemChecked(i, bauds.Contains(i));
            for (int i = 0; i < parityList.Items.Count; i++)
                parityList.SetItemChecked(i, parities.Contains(i));
        }

        static List<Device> Search(PreloadInterface window)
        {
            Ui.Click(Ui.Get<Button>(window, "searchButton"));
            // Searching stays true until the search has finished, so the list is complete when it
            // is read. Each item's Tag holds the Device found.
            Ui.WaitFor(() => !window.Searching);
            return Ui.Get<ListView>(window, "deviceListView").Items.Cast<ListViewItem>().Select(item => (Device)item.Tag).ToList();
        }

        [Fact]
        public void SearchListsEachDeviceOnceByItsDefinitionNameAgainAndAgain()
        {
            DeviceFactory factory = new DeviceFactory();
            using (PreloadInterface window = new PreloadInterface())
            {
                window.Show();
                SetSearch(window, "COM3", "1-5", new[] { 2, 3 }, new[] { 0, 2 });

                // A second search with the same settings must list the same two devices, once
                // each, so results from the first run are neither kept nor doubled.
                for (int search = 0; search < 2; search++)
                {
                    List<Device> found = Search(window);

                    Assert.Equal(new[] { 1, 2 }, found.Select(device => (int)device.Address));
                    Assert.Equal(new[] { ((Device)factory.SupportedDevices[19]).Name, ((Device)factory.SupportedDevices[30]).Name }, found.Select(device => device.Name));
                    // Parity indices 0 and 2 are both searched, yet each unit appears only once,
                    // with the even parity it answered at.
                    Assert.All(found, device => Assert.Equal(SerialCommunicationBase.Parity.Even, device.SerialCommunicationSettings.Parity));
                    Assert.Equal(9600u, found[0].SerialCommunicationSettings.BaudRate);
                    // Sub-item 3 of a row is the port the device was found on.
                    Assert.Equal("COM3", Ui.Get<ListView>(window, "deviceListView").Items[0].SubItems[3].Text);
                }
                // one port, two baud rates, two parities, five addresses
                Assert.Equal(20, Ui.Get<BasicProgressBar>(window, "progressBar").Maximum);
            }
        }

        [Fact]
        public void ModelWithoutDefinitionIsListedAsUnknownAndNotOpened()
        {
            using (PreloadInterface window = new PreloadInterface())
            {
                window.Show();
                SetSearch(window, "COM4", "7", new[] { 3 }, new[] { 2 });

                // Model 99 has no definition, yet the unit is still listed, under the localized
                // "Unknown" name.
                Device found = Search(window).Single();
                Form opened = null;
                // Opening the unknown device shows a single message box and returns no form. The
                // handler closes each dialog so the modal call can return.
                List<Form> dialogs = Ui.WithDialogs(() => opened = window.CreateDeviceForm(found), dialog => dialog.Close());

                Assert.Equal(SLocale.GetString("Unknown"), found.Name);
                Assert.Null(opened);
                Assert.Equal(SLocale.GetString("UnknownDeviceError"), Ui.MessageText(dialogs.Single()));
            }
        }

        /// <summary>
        /// Runs one search of COM3 addresses 1 and 2 with a single baud item and a single parity
        /// item, then returns the names in list order. Each call uses a new window, so every search
        /// starts from freshly loaded definitions.
        /// </summary>
        static List<string> SearchNames()
        {
            using (PreloadInterface window = new PreloadInterface())
            {
                window.Show();
                SetSearch(window, "COM3", "1-2", new[] { 2 }, new[] { 0 });
                return Search(window).Select(device => device.Name).ToList();
            }
        }

        [Fact]
        public void DefinitionsThatFailToLoadLeaveTheOthersAndEveryUnitListed()
        {
            // The definitions folder is changed on disk, so every original file's bytes are saved
            // first and written back in finally, whatever the asserts do.
            string folder = PathInformation.DeviceDataFilePath, moved = folder + ".moved";
            Hashtable definitions = new DeviceFactory().SupportedDevices;
            Dictionary<string, byte[]> original = Directory.GetFiles(folder).ToDictionary(file => file, File.ReadAllBytes);
            Func<int, byte[]> definition = code => File.ReadAllBytes(Path.Combine(folder, code + ".oddf"));
            // Contents are assigned by position in GetFiles order, and the loop needs no more
            // files than the four entries. The two files that come first both get model 19's
            // definition, so one of them is a duplicate, whichever files they are.
            byte[][] contents = { definition(19), definition(19), definition(20), definition(30) };
            try
            {
                // A second file of the code that is read first, whatever the order of the files.
                File.WriteAllBytes(Path.Combine(folder, "copy.oddf"), new byte[0]);
                string[] files = Directory.GetFiles(folder);
                for (int i = 0; i < files.Length; i++)
                    File.WriteAllBytes(files[i], contents[i]);
                // Despite the duplicate and the empty copy, the units at addresses 1 and 2 still
                // get the names of models 19 and 30.
                Assert.Equal(new[] { ((Device)definitions[19]).Name, ((Device)definitions[30]).Name }, SearchNames());

                Directory.Move(folder, moved);
                // With no definitions folder at all, the search still lists both units, each under
                // the "Unknown" name.
                Assert.Equal(new[] { SLocale.GetString("Unknown"), SLocale.GetString("Unknown") }, SearchNames());
            }
            finally
            {
                // The folder is moved back first, so that the extra file can then be deleted and
                // every original rewritten with its saved bytes.
                if (Directory.Exists(moved))
                    Directory.Move(moved, folder);
                File.Delete(Path.Combine(folder, "copy.oddf"));
                foreach (KeyValuePair<string, byte[]> file in original)
                    File.WriteAllBytes(file.Key, file.Value);
            }
        }

        [Fact]
        public void AbortEndsTheSearch()
        {
            using (PreloadInterface window = new PreloadInterface())
            {
                window.Show();
                // 250 addresses, four baud rates and three parities make a long search, so it is
                // still running when abort is clicked after a few steps.
                SetSearch(window, "COM3", "1-250", new[] { 0, 1, 2, 3 }, new[] { 0, 1, 2 });
                BasicProgressBar progress = Ui.Get<BasicProgressBar>(window, "progressBar");

                Ui.Click(Ui.Get<Button>(window, "searchButton"));
                Ui.WaitFor(() => progress.Value > 3);
                Ui.Click(Ui.Get<Button>(window, "abortButton"));
                Ui.WaitFor(() => !window.Searching, 3000);

                // Aborting resets the progress bar to 0 and re-enables the search button.
                Assert.Equal(0, progress.Value);
                Assert.True(Ui.Get<Button>(window, "searchButton").Enabled);
            }
        }

        [Fact]
        public void BadAddressTextShowsItsErrorAndKeepsTheRange()
        {
            using (PreloadInterface window = new PreloadInterface())
            {
                window.Show();
                AddressTextBox addressBox = Ui.Get<AddressTextBox>(window, "addressTextBox");

                // A range with two dashes, an address of 300 and a non-numeric start each raise
                // exactly one dialog titled "HATA".
                foreach (string text in new[] { "1-2-3", "300", "x-4" })
                {
                    addressBox.Text = text;
                    List<Form> dialogs = Ui.WithDialogs(() => Ui.Call(addressBox, "OnLeave", EventArgs.Empty), dialog => dialog.Close());
                    Assert.Equal("HATA", dialogs.Single().Text);
                }
                // After the errors the box still holds the range 1 to 5, which none of the texts
                // set, and is not in single-address mode.
                Assert.Equal(new[] { 1, 5 }, new[] { (int)addressBox.StartValue, addressBox.EndValue });
                Assert.False(addressBox.Single);
            }
        }

        [Fact]
        public void LanguageFlagIsSavedAndUsedAtTheNextStart()
        {
            // EvtaDex.Program is not public, so both it and its non-public static Main are reached
            // by reflection.
            Type program = typeof(PreloadInterface).Assembly.GetType("EvtaDex.Program");
            try
            {
                using (PreloadInterface window = new PreloadInterface())
                    Ui.Click(Ui.Get<PictureBox>(window, "ukFlagPictureBox"));
                Assert.Equal("en-US", new Properties.Settings().Language);

                // Main reads the saved language, sets SLocale's culture and shows the start
                // window. The handler closes that window so Main returns.
                List<Form> shown = Ui.WithDialogs(() => program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null), form => form.Close());

                Assert.Equal("en-US", SLocale.Cinfo.Name);
                Assert.IsType<PreloadInterface>(shown.Single());
                Assert.Equal("Device Search", shown[0].Text);
            }
            finally
            {
                // Clicking the Turkish flag saves tr-TR again, and SLocale's culture and the
                // thread's UI culture are reset, so later tests see the Turkish texts.
                using (PreloadInterface window = new PreloadInterface())
                    Ui.Click(Ui.Get<PictureBox>(window, "turkeyFlagPictureBox"));
                SLocale.Cinfo = new CultureInfo("tr-TR");
                Thread.CurrentThread.CurrentUICulture = SLocale.Cinfo;
            }
            Assert.Equal("tr-TR", new Properties.Settings().Language);
        }
    }
}
