using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CommLib;
using DevLib;
using EvtaDex.FileIO;
using EvtaDex.Localization;
using EvtaDex.Settings;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Start window: searches a serial line for devices with DeviceFinder, lists what it finds and
    /// opens the form of a listed device. DeviceFinder reports back through the four callbacks,
    /// from its own thread.
    /// </summary>
    public partial class PreloadInterface : Form
    {
        /// <summary>
        /// The order must match the items of baudRateList, since a checked index picks its rate
        /// here directly.
        /// </summary>
        private static readonly uint[] baudRateChoices = { 2400, 4800, 9600, 19200 };

        private readonly DeviceFinder finder = new DeviceFinder();
        private DeviceFactory factory;
        private Thread searchThread;

        public PreloadInterface()
        {
            InitializeComponent();
            finder.Owner = this;
            // If the factory fails, it stays null, and CreateDeviceForm then reports every device
            // as unknown instead of throwing.
            try
            {
                factory = new DeviceFactory();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            fillCompanyTable();
            fillPortNames();
        }

        private static void fillCompanyTable()
        {
            string[] fileNames = new FileReader().CompanySpecificFileNames;
            if (fileNames == null)
                return;
            // The table is keyed by file name without extension, so a later file with the same
            // name replaces the earlier entry.
            foreach (string fileName in fileNames)
                ProgramProperties.companyTable[Path.GetFileNameWithoutExtension(fileName)] = fileName;
        }

        private void fillPortNames()
        {
            portComboBox.Items.Clear();
            portComboBox.Items.AddRange(ModbusSerialBase.AvailablePorts);
        }

        private void refreshPortsButton_Click(object sender, EventArgs e)
        {
            // The flag is set before fillPortNames reads AvailablePorts again.
            ModbusSerialBase.refreshPortNames = true;
            fillPortNames();
        }

        internal bool Searching
        {
            get { return searchThread != null && searchThread.IsAlive; }
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            // Only one search runs at a time, and a click during a search is ignored.
            if (Searching)
                return;

            List<uint> bauds = new List<uint>();
            foreach (int index in baudRateList.CheckedIndices)
                bauds.Add(baudRateChoices[index]);
            // The list index is DeviceFinder's parity code: 0 even, 1 odd, 2 none.
            List<int> parities = new List<int>();
            foreach (int index in parityList.CheckedIndices)
                parities.Add(index);
            List<byte> addresses = new List<byte>();
            // A single address is used as is. Otherwise the range is inclusive: start 1 and end 3
            // give 1, 2 and 3, and a start above the end adds no address.
            if (addressTextBox.Single)
                addresses.Add(addressTextBox.CertainValue);
            else
                for (int address = addressTextBox.StartValue; address <= addressTextBox.EndValue; address++)
                    addresses.Add((byte)address);
            string port = portComboBox.Text.Trim();

            deviceListView.Items.Clear();
            finder.ResetFinder();
            // The flag stays set after an abort or a close, so it is cleared before the new search
            // starts.
            finder.AbortRequested = false;
            finder.LoadParameters(new[] { port }, bauds.ToArray(), parities.ToArray(), addresses.ToArray());
            // resetProgressBar restores these two buttons when DeviceFinder calls it at the end of
            // the search.
            searchButton.Enabled = false;
            abortButton.Enabled = true;
            searchThread = new Thread(() => finder.findDevices());
            // A background thread does not keep the process alive after the window closes.
            searchThread.IsBackground = true;
            searchThread.Start();
        }

        private void abortButton_Click(object sender, EventArgs e)
        {
            // This only raises the flag, and the search stops when DeviceFinder sees it.
            finder.AbortRequested = true;
        }

        public void startProgressBar(int total)
        {
            this.InvokeEx(form =>
            {
                form.progressBar.Minimum = 0;
                form.progressBar.Maximum = total;
                form.progressBar.Value = 0;
            });
        }

        public void updateProgressBar(int progress)
        {
            this.InvokeEx(form => form.progressBar.Value = progress);
        }

        public void updateDeviceList(Device device)
        {
            this.InvokeEx(form => form.addDevice(device));
        }

        public void resetProgressBar()
        {
            this.InvokeEx(form =>
            {
                form.progressBar.Value = 0;
                form.searchButton.Enabled = true;
                form.abortButton.Enabled = false;
            });
        }

        private void addDevice(Device device)
        {
            // The parity column shows the localized parityList text at the index parityCode gives,
            // so both must keep the order even, odd, none.
            ListViewItem item = new ListViewItem(new[]
            {
                device.Name,
                device.Category,
                device.Address.ToString(),
                device.SerialCommunicationSettings.PortName,
                device.SerialCommunicationSettings.BaudRate.ToString(),
                (string)parityList.Items[parityCode(device.SerialCommunicationSettings.Parity)]
            });
            // openDevice reads the Device back from Tag.
            item.Tag = device;
            deviceListView.Items.Add(item);
        }

        private static int parityCode(SerialCommunicationBase.Parity parity)
        {
            switch (parity)
            {
                case SerialCommunicationBase.Parity.Odd:
                    return 1;
                case SerialCommunicationBase.Parity.None:
                    return 2;
                default:
                    // Even and any other value map to 0.
                    return 0;
            }
        }

        /// <summary>
        /// The form for a found device: its full definition from the factory, with the address and
        /// line settings it was found at. Transmitter models open in UST100Interface, any other
        /// defined model in EvtaDexInterface; a model with no definition is not opened.
        /// </summary>
        internal Form CreateDeviceForm(Device found)
        {
            if (factory == null || !factory.SupportedDevices.ContainsKey(found.Code))
            {
                MessageBox.Show(this, SLocale.GetString("UnknownDeviceError"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            Device device = factory.GetCreatedDevice(found.Code);
            device.Address = found.Address;
            device.SerialCommunicationSettings = found.SerialCommunicationSettings;
            if (Enum.IsDefined(typeof(CommunicationAddress), (ushort)device.Code))
                return new UST100Interface(device);
            return new EvtaDexInterface(device);
        }

        private void openDevice(object sender, EventArgs e)
        {
            // The search holds the port while it runs.
            if (Searching || deviceListView.SelectedItems.Count == 0)
                return;
            // CreateDeviceForm may return null, which using accepts. The form is disposed after
            // its modal dialog closes.
            using (Form form = CreateDeviceForm((Device)deviceListView.SelectedItems[0].Tag))
            {
                if (form != null)
                    form.ShowDialog(this);
            }
        }

        private void saveLanguage(string language)
        {
            // Only the setting is stored, and this form's texts stay as they are.
            Properties.Settings.Default.Language = language;
            Properties.Settings.Default.Save();
        }

        private void turkeyFlagPictureBox_Click(object sender, EventArgs e)
        {
            saveLanguage("tr-TR");
        }

        private void ukFlagPictureBox_Click(object sender, EventArgs e)
        {
            saveLanguage("en-US");
        }

        private void PreloadInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing does not wait for the search thread. It only asks it to stop.
            finder.AbortRequested = true;
        }
    }
}
