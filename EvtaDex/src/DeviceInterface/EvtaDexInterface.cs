/*
 * Shows one device's holding registers, and for a programmable device its profile programs, over a
 * serial Modbus link. The constructor sorts the register addresses, adds one grid row per address
 * in that order and groups the addresses into read blocks. Edits and snapshot loads only enqueue
 * WritePackets; exchange, called through DeviceConnection, empties the queue, reads the programs
 * once and then the blocks, and hands the results to registersRead and programsRead through
 * BeginInvokeEx. The connection starts on Load and stops on FormClosing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommLib;
using DevLib;
using EvtaDex.Localization;
using EvtaDex.ProfileControlProgram;
using EvtaDex.Utilities;
using EvtaDexInterface;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Generic device form: the device's registers in a grid, edited one at a time in
    /// SingleRegisterForm, and for a programmable device its profile programs, edited a step at a
    /// time in ProfileControlProgramForm. A communication thread sends the queued writes and reads
    /// the registers; the programs are read once, from register 10000 on (three per step).
    /// </summary>
    public partial class EvtaDexInterface : Form
    {
        /// <summary>
        /// First program register: step writes at or above it are mirrored into the manager, and
        /// readPrograms reads from here on.
        /// </summary>
        private const ushort ProgramStart = 10000;
        /// <summary>
        /// Largest count in one read request, used both for register runs and for program chunks.
        /// </summary>
        private const int MaxRegistersPerRead = 120;

        private readonly Device device;
        /// <summary>
        /// Sorted ascending, and an address's index here is its grid row index, which registersRead
        /// relies on.
        /// </summary>
        private readonly List<int> registerAddresses = new List<int>();
        /// <summary>
        /// Filled on the UI side and emptied by exchange, hence a concurrent queue.
        /// </summary>
        private readonly ConcurrentQueue<WritePacket> yazmaPaketKuyrugu = new ConcurrentQueue<WritePacket>();
        /// <summary>
        /// Null until programsRead runs or a snapshot with programs is loaded; saveSnapshot passes
        /// it on even when null.
        /// </summary>
        private ProfileControlProgramManager manager;
        private readonly DeviceConnection connection;
        /// <summary>
        /// Each pair is a start address and a register count, computed once.
        /// </summary>
        private readonly List<KeyValuePair<int, int>> readBlocks;
        /// <summary>
        /// Starts true only for a programmable device; exchange clears it after the first program
        /// read.
        /// </summary>
        private bool programsToRead;

        public EvtaDexInterface(Device device)
        {
            this.device = device;
            InitializeComponent();
            Text = device.Name + "  (" + SLocale.GetString("Address") + " " + device.Address + ")";
            foreach (int address in device.RegisterAddressTable.Keys)
                registerAddresses.Add(address);
            registerAddresses.Sort();
            foreach (int address in registerAddresses)
            {
                Register register = device.GetRegisterByAddress(address);
                // Only the culture name "en-US" picks the English text; every other culture gets
                // the Turkish one.
                string description = SLocale.Cinfo.Name == "en-US" ? register.EnglishDescription : register.TurkishDescription;
                // The value cell stays empty until the first registersRead.
                registerGrid.Rows.Add(address, register.Name, "", description);
            }
            if (!device.IsProgrammable)
                tabControl.TabPages.Remove(programsTab);
            // Must follow the sort, since consecutiveRuns only merges ascending neighbours.
            readBlocks = consecutiveRuns();
            programsToRead = device.IsProgrammable;
            // Built here but not started until the form loads.
            connection = new DeviceConnection(device.SerialCommunicationSettings, exchange, reportComStatus);
        }

        #region Writes

        /// <summary>
        /// Only queues the write; it is sent at the start of the next exchange.
        /// </summary>
        public void yazmaPaketiEkle(byte deviceAddress, ushort registerAddress, short value)
        {
            yazmaPaketKuyrugu.Enqueue(new WritePacket(deviceAddress, registerAddress, value));
        }

        /// <summary>
        /// Queues a program step's three registers (duration, set value, relays); the programs
        /// shown take the step as it is written.
        /// </summary>
        public void yazmaPaketiEkle(WritePacket[] packets)
        {
            foreach (WritePacket packet in packets)
                yazmaPaketKuyrugu.Enqueue(packet);
            // Mirroring happens only for exactly three packets whose first address is in the
            // program area, so the grid shows the step before the device has received it.
            if (manager != null && packets.Length == 3 && packets[0].regAddress >= ProgramStart)
                manager.SetStepFromAddress(packets[0].regAddress, packets[0].regValue, packets[1].regValue, packets[2].regValue);
        }

        #endregion

        #region Registers

        private static string valueText(Register register)
        {
            // For ValueType 1 the raw value indexes ParameterList: with three parameters, 2 shows
            // the third name, while 5 or -1 shows as a plain number.
            if (register.ValueType == 1)
                return register.Value >= 0 && register.Value < register.ParameterList.Count
                    ? register.ParameterList[register.Value].Name
                    : register.Value.ToString();
            // E.g. DecimalPoint 1 gives format "F1", so a screen value of 23.5 shows as "23.5".
            return register.ScreenValue.ToString("F" + register.DecimalPoint);
        }

        private void registersRead(Dictionary<int, short> values)
        {
            // Raw values go into the device model first; the loop below reads them back from
            // there.
            foreach (KeyValuePair<int, short> value in values)
                device.SetRegisterValue(value.Key, value.Value);
            for (int row = 0; row < registerAddresses.Count; row++)
            {
                Register register = device.GetRegisterByAddress(registerAddresses[row]);
                // Every row is recomputed, not just those read: Value 235 with DecimalPoint 1
                // gives 23.5.
                register.ScreenValue = register.Value / (decimal)Math.Pow(10, register.DecimalPoint);
                registerGrid.Rows[row].Cells["Deger"].Value = valueText(register);
            }
        }

        /// <summary>
        /// Double-click opens the register in SingleRegisterForm; the values it queues while
        /// moving between registers are written, and so is the shown one when it closes with OK.
        /// </summary>
        private void registerGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            using (SingleRegisterForm form = new SingleRegisterForm(device, registerGrid, registerGrid.Rows[e.RowIndex]))
            {
                // A write is queued only on OK and only when the chosen value differs from the
                // register's current value.
                if (form.ShowDialog(this) == DialogResult.OK && form.Value != form.Register.Value)
                    yazmaPaketiEkle(device.Address, (ushort)form.Register.Address, form.Value);
            }
        }

        #endregion

        #region Profile programs

        private int constant(string name)
        {
            return device.GetConstParameter(name).Value;
        }

        private void programsRead(short[] values)
        {
            manager = new ProfileControlProgramManager(constant("ProgramCount"), constant("StepCount"), 0, values,
                (byte)constant("DecimalPoint"), device.GetConstParameter("TimeUnit").Explanation);
            // Set after construction; stepText divides durations by ten to this power.
            manager.DurationDecimalPoint = constant("DurationDecimalPoint");
            showPrograms();
        }

        private void showPrograms()
        {
            // Rebuilt from scratch each time so a new manager or another step count replaces the
            // old layout.
            programGrid.Columns.Clear();
            programGrid.Rows.Clear();
            // The rows stay in program order: a row's index is its program number.
            for (int step = 0; step < manager.NumberofStepsPerProgram; step++)
                programGrid.Columns[programGrid.Columns.Add("Step" + step, SLocale.GetString("Step") + " " + (step + 1))]
                    .SortMode = DataGridViewColumnSortMode.NotSortable;
            foreach (ProfileProgram program in manager.ProgramList)
            {
                int row = programGrid.Rows.Add();
                // Program numbers are zero-based in the manager and shown one-based.
                programGrid.Rows[row].HeaderCell.Value = SLocale.GetString("ProgramNum") + (program.ProgramNumber + 1);
                for (int step = 0; step < program.StepList.Count; step++)
                    programGrid.Rows[row].Cells[step].Value = stepText(program.StepList[step]);
            }
        }

        private string stepText(Step step)
        {
            // The flags are checked in this order, so a step with several set shows only the
            // first.
            if (step.APR)
                return "APR";
            if (step.HLD)
                return "HLD";
            if (step.END)
                return "END";
            // E.g. Duration 15 with DurationDecimalPoint 1 gives 1.5, shown as "1.5 <time unit> /
            // <set value>".
            decimal duration = step.Duration / (decimal)Math.Pow(10, manager.DurationDecimalPoint);
            return duration + " " + manager.TimeUnit + " / " + step.SetValue;
        }

        private void programGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // The form works on the shared manager; the grid is redrawn from it afterwards
            // whatever the dialog result.
            using (ProfileControlProgramForm form = new ProfileControlProgramForm(device, manager, e.RowIndex, e.ColumnIndex))
            {
                form.ShowDialog(this);
            }
            showPrograms();
        }

        #endregion

        #region Snapshot

        private void saveSnapshotMenuItem_Click(object sender, EventArgs e)
        {
            if (snapshotSaveDialog.ShowDialog(this) == DialogResult.OK)
                saveSnapshot(snapshotSaveDialog.FileName);
        }

        private void loadSnapshotMenuItem_Click(object sender, EventArgs e)
        {
            if (snapshotLoadDialog.ShowDialog(this) == DialogResult.OK)
                loadSnapshot(snapshotLoadDialog.FileName);
        }

        /// <summary>
        /// The device's registers and programs, as a SaveBlock of its device code.
        /// </summary>
        private void saveSnapshot(string fileName)
        {
            SaveBlock block = new SaveBlock(manager, device.Code);
            foreach (int address in registerAddresses)
                block.AddRegisterBlock(address, device.GetRegisterByAddress(address).Value);
            try
            {
                IOHelper.SerializeToFile(fileName, block);
            }
            catch (Exception ex)
            {
                // A serialization failure is reported in a message box instead of propagating.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Queues the writable registers and the programs of a snapshot; a snapshot of another
        /// device code is refused.
        /// </summary>
        private void loadSnapshot(string fileName)
        {
            SaveBlock block = IOHelper.DeSerializeFromFile(fileName) as SaveBlock;
            // The "as" cast yields null for any other object type, so that case gets the same
            // warning as a device code mismatch.
            if (block == null || block.DeviceCode != device.Code)
            {
                MessageBox.Show(this, SLocale.GetString("DeviceMatchError"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (Block register in block.RegisterList)
                if (device.GetRegisterByAddress(register.Address) != null && device.GetRegisterByAddress(register.Address).CanWrite)
                    yazmaPaketiEkle(device.Address, (ushort)register.Address, register.Value);
            if (block.ProgramManager != null)
            {
                foreach (ProfileProgram program in block.ProgramManager.ProgramList)
                    foreach (Step step in program.StepList)
                        yazmaPaketiEkle(block.ProgramManager.getStepPackages(device.Address, program.ProgramNumber, step));
                // The loaded programs replace the shown ones at once, before any of the queued
                // writes has been sent.
                manager = block.ProgramManager;
                showPrograms();
            }
        }

        #endregion

        #region Communication

        private void EvtaDexInterface_Load(object sender, EventArgs e)
        {
            connection.Start();
        }

        private void EvtaDexInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            connection.Stop();
        }

        /// <summary>
        /// Runs of consecutive addresses, read with one request each.
        /// </summary>
        private List<KeyValuePair<int, int>> consecutiveRuns()
        {
            List<KeyValuePair<int, int>> blocks = new List<KeyValuePair<int, int>>();
            foreach (int address in registerAddresses)
            {
                int last = blocks.Count - 1;
                // A run grows only while the next address is exactly start plus count and the run
                // is under 120: addresses 1, 2, 3, 5 give (1, 3) and (5, 1), and 130 addresses
                // from 0 give (0, 120) and (120, 10).
                if (last >= 0 && blocks[last].Key + blocks[last].Value == address && blocks[last].Value < MaxRegistersPerRead)
                    blocks[last] = new KeyValuePair<int, int>(blocks[last].Key, blocks[last].Value + 1);
                else
                    blocks.Add(new KeyValuePair<int, int>(address, 1));
            }
            return blocks;
        }

        private short[] readPrograms(ModbusSerialBase rtu)
        {
            // Three registers per step: 4 programs of 25 steps give 300 registers, read as 120,
            // 120 and 60 from 10000, 10120 and 10240.
            int count = constant("ProgramCount") * constant("StepCount") * 3;
            short[] values = new short[count];
            for (int start = 0; start < count; start += MaxRegistersPerRead)
            {
                int length = Math.Min(MaxRegistersPerRead, count - start);
                // Each chunk is copied at its own offset, so values ends up as one flat array from
                // the program start.
                rtu.ReadMultipleHoldingRegisters(device.Address, (ushort)(ProgramStart + start), (ushort)length).CopyTo(values, start);
            }
            return values;
        }

        /// <summary>
        /// Sends the queued writes, reads the programs once, then the registers.
        /// </summary>
        private void exchange(ModbusSerialBase rtu)
        {
            WritePacket packet;
            // Writes go out before any read, so the reads in the same call already see them.
            while (yazmaPaketKuyrugu.TryDequeue(out packet))
                rtu.WriteSingleRegister(packet.deviceAddress, packet.regAddress, packet.regValue);
            if (programsToRead)
            {
                short[] programs = readPrograms(rtu);
                this.BeginInvokeEx(form => form.programsRead(programs));
                // Cleared only after the read returns; an exception thrown by readPrograms leaves
                // it set.
                programsToRead = false;
            }
            // A new dictionary each call, keyed by absolute register address, since the closure
            // below hands it to the UI thread.
            Dictionary<int, short> values = new Dictionary<int, short>();
            foreach (KeyValuePair<int, int> block in readBlocks)
            {
                short[] read = rtu.ReadMultipleHoldingRegisters(device.Address, (ushort)block.Key, (ushort)block.Value);
                for (int i = 0; i < read.Length; i++)
                    values[block.Key + i] = read[i];
            }
            this.BeginInvokeEx(form => form.registersRead(values));
        }

        private void reportComStatus(bool status, string message)
        {
            // Green when status is true, red otherwise; the label text is the message as given.
            this.BeginInvokeEx(form =>
            {
                form.comStatusLabel.ForeColor = status ? Color.DarkGreen : Color.DarkRed;
                form.comStatusLabel.Text = message;
            });
        }

        #endregion

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which stops the connection.
            Close();
        }
    }
}
