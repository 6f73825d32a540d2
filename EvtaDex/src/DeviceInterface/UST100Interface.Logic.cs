using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommLib;
using DevLib;
using EvtaDex.DeviceInterface.RegisterControls;
using EvtaDex.DeviceInterface.UserFiles;
using EvtaDex.Localization;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Builds the register rows from the device's definition and talks to the device: a
    /// communication thread sends the queued writes, then reads the configuration registers
    /// (9 to 45) and the calibration registers into the device and from there into the controls.
    /// </summary>
    public partial class UST100Interface
    {
        #region Register map

        private const ushort ConfigurationStart = 9;
        private const ushort ConfigurationCount = 37;
        /// <summary>
        /// Calibration registers: 100 to 103 calibrate the inputs, 104 to 107 the outputs.
        /// </summary>
        private const ushort CalibrationStart = 100;
        private const ushort CalibrationCount = 8;
        private const ushort OutputCalibrationStart = 104;
        private const int RowHeight = 28;

        /// <summary>
        /// Per input type index: minimum, maximum, default low, default high (°C for the
        /// thermocouple and resistance types) and decimal places.
        /// </summary>
        private static readonly decimal[,] sicaklikDizisi =
        {
            { 0, 20, 4, 20, 3 },            // 0  4-20 mA
            { -10, 60, 0, 50, 3 },          // 1  mV
            { 0, 1820, 0, 1800, 1 },        // 2  TC B
            { -200, 1000, 0, 1000, 1 },     // 3  TC E
            { -210, 1200, 0, 1200, 1 },     // 4  TC J
            { -200, 1372, 0, 1300, 1 },     // 5  TC K
            { -200, 900, 0, 900, 1 },       // 6  TC L
            { -200, 1300, 0, 1300, 1 },     // 7  TC N
            { -50, 1768, 0, 1700, 1 },      // 8  TC R
            { -50, 1768, 0, 1700, 1 },      // 9  TC S
            { -200, 400, 0, 400, 1 },       // 10 TC T
            { -200, 600, 0, 600, 1 },       // 11 TC U
            { -200, 850, 0, 100, 1 },       // 12 Pt-50
            { 0, 10, 0, 10, 3 },            // 13 0-10 V
            { -200, 850, 0, 100, 1 },       // 14 Pt-100
            { -200, 850, 0, 100, 1 },       // 15 Pt-500
            { -200, 850, 0, 100, 1 },       // 16 Pt-1000
            { -60, 250, 0, 100, 1 },        // 17 Ni-100
            { -60, 250, 0, 100, 1 }         // 18 Ni-1000
        };

        /// <summary>
        /// Per output type index: the default coefficients c1 to c4 of its formula.
        /// </summary>
        private static readonly decimal[,] katsayiDizisi =
        {
            { 0, 0, 0, 0 },
            { 0, 1, 0, 0 },
            { 1, 1, 0, 0 },
            { 1, 0, 0, 0 },
            { 1, 1, 0, 0 },
            { 0, 0, 1, 0 }
        };

        private static readonly string[] outputFormulas =
        {
            "y = x",
            "y = c1·x² + c2·x + c3",
            "y = c1·√(c2·x) + c3",
            "y = c1·e^(c2·x) + c3",
            "y = c1·ln(c2·x) + c3",
            "y = c1·x³ + c2·x² + c3·x + c4"
        };

        #endregion

        private readonly Device device;
        /// <summary>
        /// Register control of every register on the window, keyed by its Int16 address.
        /// </summary>
        private readonly Hashtable registerControlsWithAddressKey = new Hashtable();
        private readonly Dictionary<Control, int> rowsOfContainer = new Dictionary<Control, int>();
        private readonly ConcurrentQueue<WritePacket> oncelikliYazmaPaketKuyrugu = new ConcurrentQueue<WritePacket>();
        private bool firstReadFinished;
        private int calibrationBufferLabelValue;
        private ConnectedButton lastClickedCalibrationButton;
        private readonly DeviceConnection connection;

        public UST100Interface(Device device)
        {
            this.device = device;
            connection = new DeviceConnection(device.SerialCommunicationSettings, exchange, reportComStatus);
            InitializeComponent();
            Text = device.Name;
            deviceLabel.Text = device.Name + "  (" + SLocale.GetString("Address") + " " + device.Address + ")";
            buildRegisterControls();
            // Tabs follow the model: a one-input or one-output model has no rows on the second tab.
            foreach (TabPage page in new[] { input2Tab, output2Tab })
                if (!rowsOfContainer.ContainsKey(page))
                    extendedTabControl1.TabPages.Remove(page);
        }

        #region Register controls

        private void buildRegisterControls()
        {
            List<int> addresses = new List<int>();
            foreach (int address in device.RegisterAddressTable.Keys)
                addresses.Add(address);
            addresses.Sort();
            foreach (int address in addresses)
            {
                Register register = device.GetRegisterByAddress(address);
                bool calibration = register.PageNo == 5;
                if (!calibration && (address < ConfigurationStart || address >= ConfigurationStart + ConfigurationCount))
                    continue;
                Control control = calibration ? createCalibrationRow(register) : createRegisterRow(register);
                registerControlsWithAddressKey[(Int16)address] = control;
            }
        }

        /// <summary>
        /// Where a register's row goes: page 0 is the header, 1 and 2 the inputs, 3 and 4 the
        /// outputs; an output's coefficients go into its coefficient group.
        /// </summary>
        private Control containerOf(Register register)
        {
            if (register.Address >= 29 && register.Address <= 32)
                return output1CoefGroup;
            if (register.Address >= 37 && register.Address <= 40)
                return output2CoefGroup;
            switch (register.PageNo)
            {
                case 1: return input1Tab;
                case 2: return input2Tab;
                case 3: return output1Tab;
                case 4: return output2Tab;
                default: return headerPanel;
            }
        }

        private Label unitLabelOf(int address)
        {
            switch (address)
            {
                case 11: return input1TULabel1;
                case 12: return input1TULabel2;
                case 17: return input1TULabel3;
                case 20: return input2TULabel1;
                case 21: return input2TULabel2;
                case 26: return input2TULabel3;
                default: return null;
            }
        }

        /// <summary>
        /// A row panel with the register's name and its control: a label for a read-only
        /// register, a combo box for a list of parameters, else a numeric box.
        /// </summary>
        private Control createRegisterRow(Register register)
        {
            Control container = containerOf(register);
            int row;
            rowsOfContainer.TryGetValue(container, out row);
            rowsOfContainer[container] = row + 1;

            Panel rowPanel = new Panel();
            rowPanel.Size = new Size(330, RowHeight);
            if (container == headerPanel)
                rowPanel.Location = new Point(340, 2);
            else if (container is GroupBox)
                rowPanel.Location = new Point(6, 42 + row * RowHeight);
            else
                rowPanel.Location = new Point(6, 8 + row * RowHeight);
            Label nameLabel = new Label();
            nameLabel.Location = new Point(4, 4);
            nameLabel.Size = new Size(170, 20);
            nameLabel.Text = register.Name;
            rowPanel.Controls.Add(nameLabel);

            decimal mulCoefficient = 1 / (decimal)Math.Pow(10, register.DecimalPoint);
            Control control;
            if (!register.CanWrite)
            {
                RegisterLabel label = new RegisterLabel();
                label.ConnectedRegister = register;
                label.RegisterAddress = (Int16)register.Address;
                label.DecimalPoint = (byte)register.DecimalPoint;
                label.MulCoefficient = mulCoefficient;
                label.TextAlign = ContentAlignment.MiddleRight;
                control = label;
            }
            else if (register.ValueType == 1)
            {
                RegisterComboBox combo = new RegisterComboBox();
                combo.ConnectedRegister = register;
                combo.RegisterAddress = (Int16)register.Address;
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (Parameter parameter in register.ParameterList)
                    combo.Items.Add(parameter.Name);
                combo.SelectedIndexChanged += registerComboBox_SelectedIndexChanged;
                control = combo;
            }
            else
            {
                RegisterNumericUpDown numeric = new RegisterNumericUpDown();
                numeric.ConnectedRegister = register;
                numeric.RegisterAddress = (Int16)register.Address;
                numeric.MulCoefficient = mulCoefficient;
                numeric.DecimalPlaces = register.DecimalPoint;
                numeric.Increment = mulCoefficient;
                numeric.Minimum = register.MinimumValue * mulCoefficient;
                numeric.Maximum = register.MaximumValue * mulCoefficient;
                control = numeric;
            }
            control.Location = new Point(176, 2);
            control.Size = new Size(110, 21);
            rowPanel.Controls.Add(control);

            Label unitLabel = unitLabelOf(register.Address);
            if (unitLabel != null)
            {
                unitLabel.Location = new Point(290, 4);
                unitLabel.Size = new Size(36, 20);
                rowPanel.Controls.Add(unitLabel);
            }
            container.Controls.Add(rowPanel);
            return control;
        }

        /// <summary>
        /// A calibration register shows its value in a text box, chosen with the button beside it.
        /// </summary>
        private Control createCalibrationRow(Register register)
        {
            int row;
            rowsOfContainer.TryGetValue(calibrationTab, out row);
            rowsOfContainer[calibrationTab] = row + 1;

            RegisterTextBox textBox = new RegisterTextBox();
            textBox.ConnectedRegister = register;
            textBox.RegisterAddress = (Int16)register.Address;
            textBox.ReadOnly = true;
            textBox.Location = new Point(196, 12 + row * RowHeight);
            textBox.Size = new Size(90, 20);

            ConnectedButton button = new ConnectedButton();
            button.ConnectedRegisterUserControl = textBox;
            button.ButtonType = register.Address >= OutputCalibrationStart
                ? (int)KalibrasyonTipleri.OutputKalibrasyonu
                : (int)KalibrasyonTipleri.InputKalibrasyonu;
            button.Location = new Point(10, 10 + row * RowHeight);
            button.Size = new Size(180, 24);
            button.Text = register.Name;
            button.Click += calibrationButton_Click;

            calibrationTab.Controls.Add(button);
            calibrationTab.Controls.Add(textBox);
            return textBox;
        }

        private void updateRegisterControl(Control control, Register register)
        {
            if (control is RegisterComboBox)
            {
                RegisterComboBox combo = (RegisterComboBox)control;
                if (register.Value < combo.Items.Count)
                    combo.VisibleValue = register.Value;
            }
            else if (control is RegisterNumericUpDown)
                ((RegisterNumericUpDown)control).VisibleValue = register.Value;
            else if (control is RegisterLabel)
                ((RegisterLabel)control).VisibleValue = register.Value;
            else if (control is RegisterTextBox)
                ((RegisterTextBox)control).VisibleValue = register.Value;
        }

        /// <summary>
        /// The first read fills every control: the combo boxes first, since the input and output
        /// types decide the scale, ranges and units of the numeric boxes.
        /// </summary>
        private void showConfiguration()
        {
            foreach (DictionaryEntry entry in registerControlsWithAddressKey)
                if (entry.Value is RegisterComboBox)
                    updateRegisterControl((Control)entry.Value, ((RegisterComboBox)entry.Value).ConnectedRegister);
            if (registerControlsWithAddressKey.ContainsKey((Int16)10))
                inputTypeChanged2(1, false);
            if (registerControlsWithAddressKey.ContainsKey((Int16)19))
                inputTypeChanged2(2, false);
            if (registerControlsWithAddressKey.ContainsKey((Int16)28))
                changeOutputCoefVisibility(((RegisterComboBox)registerControlsWithAddressKey[(Int16)28]).SelectedIndex, output1CoefGroup, registerRow(32), output1FormulaLabel);
            if (registerControlsWithAddressKey.ContainsKey((Int16)36))
                changeOutputCoefVisibility(((RegisterComboBox)registerControlsWithAddressKey[(Int16)36]).SelectedIndex, output2CoefGroup, registerRow(40), output2FormulaLabel);
            foreach (DictionaryEntry entry in registerControlsWithAddressKey)
                if (entry.Value is RegisterNumericUpDown)
                    updateRegisterControl((Control)entry.Value, ((RegisterNumericUpDown)entry.Value).ConnectedRegister);
        }

        private Control registerRow(short address)
        {
            return ((Control)registerControlsWithAddressKey[address]).Parent;
        }

        /// <summary>
        /// The temperature unit and offset rows apply to thermocouple and resistance inputs, the
        /// cold junction row to thermocouples only.
        /// </summary>
        private void changeInputTypeVisibility(int sensorNumber, short inputType)
        {
            short first = (short)(sensorNumber == 1 ? 10 : 19);
            bool temperature = inputType != 0 && inputType != 1 && inputType != 13;
            registerRow((short)(first + 5)).Visible = temperature;
            registerRow((short)(first + 6)).Visible = inputType >= 2 && inputType <= 11;
            registerRow((short)(first + 7)).Visible = temperature;
        }

        private void registerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            RegisterComboBox combo = (RegisterComboBox)sender;
            if (combo.RegisterAddress == 28)
            {
                outputTypesChanged(combo.SelectedIndex, output1CoefGroup, registerRow(32), output1FormulaLabel, 29, 30, 31, 32);
                return;
            }
            if (combo.RegisterAddress == 36)
            {
                outputTypesChanged(combo.SelectedIndex, output2CoefGroup, registerRow(40), output2FormulaLabel, 37, 38, 39, 40);
                return;
            }
            // Until the first read the combo boxes show the device's values, not a user's choice.
            if (!firstReadFinished)
                return;
            // An input type takes its ranges from the table; a unit change converts what is shown.
            if (combo.RegisterAddress == 10 || combo.RegisterAddress == 19)
                inputTypeChanged2(combo.RegisterAddress == 10 ? 1 : 2, false);
            else if (combo.RegisterAddress == 15 || combo.RegisterAddress == 24)
                inputTypeChanged2(combo.RegisterAddress == 15 ? 1 : 2, true);
        }

        #endregion

        #region Calibration

        private void calibrationButton_Click(object sender, EventArgs e)
        {
            lastClickedCalibrationButton = (ConnectedButton)sender;
            Register register = lastClickedCalibrationButton.ConnectedRegisterUserControl.ConnectedRegister;
            selectedCalibrationLabel.Text = register.Name;
            degiskenDeger.Value = register.Value;
            outputCalibrationNumericUpDown.Enabled = lastClickedCalibrationButton.ButtonType == (int)KalibrasyonTipleri.OutputKalibrasyonu;
            if (outputCalibrationNumericUpDown.Enabled)
                outputCalibrationNumericUpDown.Value = register.Value;
            saveCalibrationButton.Enabled = true;
        }

        private void spinUpButton_MouseDown(object sender, MouseEventArgs e)
        {
            degiskenDeger.StartSpin(1);
        }

        private void spinDownButton_MouseDown(object sender, MouseEventArgs e)
        {
            degiskenDeger.StartSpin(-1);
        }

        private void spinButton_MouseUp(object sender, MouseEventArgs e)
        {
            degiskenDeger.StopSpin();
        }

        #endregion

        #region Communication

        private void UST100Interface_Load(object sender, EventArgs e)
        {
            connection.Start();
        }

        private void UST100Interface_FormClosing(object sender, FormClosingEventArgs e)
        {
            connection.Stop();
        }

        /// <summary>
        /// Sends the queued writes first, so the read that follows shows them.
        /// </summary>
        private void exchange(ModbusSerialBase rtu)
        {
            WritePacket packet;
            while (oncelikliYazmaPaketKuyrugu.TryDequeue(out packet))
                rtu.WriteSingleRegister(packet.deviceAddress, packet.regAddress, packet.regValue);
            short[] configuration = rtu.ReadMultipleHoldingRegisters(device.Address, ConfigurationStart, ConfigurationCount);
            short[] calibration = rtu.ReadMultipleHoldingRegisters(device.Address, CalibrationStart, CalibrationCount);
            this.BeginInvokeEx(form => form.registersRead(configuration, calibration));
        }

        private void reportComStatus(bool status, string message)
        {
            UpdateComStatusCallback callback = updateComStatus;
            this.BeginInvokeEx(form => callback(status, message));
        }

        private void updateComStatus(bool status, string message)
        {
            comStatusLabel.ForeColor = status ? Color.DarkGreen : Color.DarkRed;
            comStatusLabel.Text = message;
        }

        /// <summary>
        /// Puts the values read into the device's registers. The first read fills every control;
        /// later reads refresh only the read-only ones, so the user's edits stay until written.
        /// </summary>
        private void registersRead(short[] configuration, short[] calibration)
        {
            for (int i = 0; i < configuration.Length; i++)
                device.SetRegisterValue(ConfigurationStart + i, configuration[i]);
            for (int i = 0; i < calibration.Length; i++)
                device.SetRegisterValue(CalibrationStart + i, calibration[i]);
            if (!firstReadFinished)
            {
                showConfiguration();
                firstReadFinished = true;
            }
            foreach (DictionaryEntry entry in registerControlsWithAddressKey)
            {
                Control control = (Control)entry.Value;
                if (control is RegisterLabel)
                    updateRegisterControl(control, ((RegisterLabel)control).ConnectedRegister);
                else if (control is RegisterTextBox)
                    updateRegisterControl(control, ((RegisterTextBox)control).ConnectedRegister);
            }
        }

        #endregion
    }
}
