/*
 * Drives the generic device form for model 30 at address 2. Register values are given before the
 * form opens, and the form reads them. Each test then edits through the register grid, the
 * single-register editor, the program step form or snapshot files. It then checks the form's write
 * queue and the register values afterwards. With keeps the common order: show the form, wait until
 * the manager exists and register 0 has text, run the test, wait for the queue to drain, then
 * close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevLib;
using EvtaDex.DeviceInterface;
using EvtaDex.DeviceInterface.RegisterControls;
using EvtaDex.Localization;
using EvtaDex.ProfileControlProgram;
using EvtaDex.Utilities;
using Xunit;
using DeviceForm = EvtaDex.DeviceInterface.EvtaDexInterface;
using WritePacket = EvtaDexInterface.WritePacket;

namespace EvtaDex.Tests
{
    /// <summary>
    /// The generic device form (DeviceForm) as PreloadInterface opens it, for the simulated
    /// programmable controller (model 30: 4 programs of 8 steps from register 10000, one decimal
    /// in set values and durations) at COM3 address 2.
    /// </summary>
    public class GenericDeviceTests
    {
        /// <summary>
        /// The name of the form's write-packet queue member, given as text, so renaming that member
        /// breaks these tests.
        /// </summary>
        const string Queue = "yazmaPaketKuyrugu";

        static DeviceForm Create()
        {
            return (DeviceForm)Ui.OpenDevice(30, 2);
        }

        /// <summary>
        /// Shows the form, waits for its programs and registers to be read, runs the test and
        /// closes the form once its writes are sent, which closes the port.
        /// </summary>
        static void With(DeviceForm form, Action<DeviceForm> test)
        {
            try
            {
                form.Show();
                // The test runs only once the first read has filled the grid, not against empty
                // cells.
                Ui.WaitFor(() => Ui.Get<ProfileControlProgramManager>(form, "manager") != null && Cell(form, 0) != "");
                test(form);
                // Draining the queue before closing lets the queued writes reach the device, and
                // the checks after With rely on that.
                Ui.WaitFor(() => Ui.Get<ICollection>(form, Queue).Count == 0);
            }
            finally
            {
                // In finally, so that a failed assertion still closes the form and releases its
                // port before the next test runs.
                form.Close();
                form.Dispose();
            }
        }

        static DataGridView Grid(Form form)
        {
            return Ui.Get<DataGridView>(form, "registerGrid");
        }

        static string Cell(Form form, int address)
        {
            // Single throws when no row, or more than one row, has the address; Adres holds an int
            // and Deger holds the shown text.
            DataGridViewRow row = Grid(form).Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells["Adres"].Value == address);
            return (string)row.Cells["Deger"].Value;
        }

        static List<WritePacket> Queued(Form form)
        {
            return ((IEnumerable<WritePacket>)Ui.Get<object>(form, Queue)).ToList();
        }

        [Fact]
        public void GridListsTheRegistersWithTheValuesReadFromTheDevice()
        {
            Ui.Write(2, 1, 255, 1);
            With(Create(), form =>
            {
                Assert.Equal(Enumerable.Range(0, 10), Grid(form).Rows.Cast<DataGridViewRow>().Select(row => (int)row.Cells["Adres"].Value));
                // Commas are replaced because the decimal separator follows the culture, so 25.5
                // may show as 25,5; the raw 255 appears with one decimal.
                Assert.Equal(new[] { "25.5", "PID" }, new[] { Cell(form, 1), Cell(form, 2) }.Select(text => text.Replace(',', '.')));
                Assert.Equal(new[] { "registersTab", "programsTab" }, Ui.Get<TabControl>(form, "tabControl").TabPages.Cast<TabPage>().Select(page => page.Name));
            });
        }

        [Fact]
        public void HeaderClicksKeepEachValueBesideItsRegisterAndProgram()
        {
            Ui.Write(2, 1, 0);
            Ui.Write(2, 10000, -2);
            With(Create(), form =>
            {
                DataGridView programs = Ui.Get<DataGridView>(form, "programGrid");
                // Both grids are sorted by a header click first, so every check after this runs on
                // rows that may have moved.
                Ui.Call(Grid(form), "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(1, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                Ui.Call(programs, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                form.yazmaPaketiEkle(2, 1, 555);
                // 555 at one decimal is 55.5; the expected text is built with F1 in the current
                // culture so that it matches the grid's text.
                string shown = 55.5m.ToString("F1");
                Ui.WaitFor(() => Grid(form).Rows.Cast<DataGridViewRow>().Any(row => (string)row.Cells["Deger"].Value == shown));

                // The row is found by address rather than by position, so the value must stay
                // beside register 1 in whatever order the rows are.
                Assert.Equal(shown, Cell(form, 1));
                Assert.Equal(Enumerable.Range(1, 4).Select(number => SLocale.GetString("ProgramNum") + number), programs.Rows.Cast<DataGridViewRow>().Select(row => (string)row.HeaderCell.Value));
            });
        }

        [Fact]
        public void SingleRegisterFormQueuesOnlyChangedValuesAndTheyReachTheDevice()
        {
            Ui.Write(2, 3, 0, 0, 0);
            DeviceForm form = Create();
            DataGridView grid = Grid(form);
            // Before the form shows, nothing sends the queue: it shows what the editor queued.
            using (SingleRegisterForm editor = new SingleRegisterForm(Ui.Get<Device>(form, "device"), grid, grid.Rows[3]))
            {
                editor.Owner = form;
                editor.Show();
                Panel panel = Ui.Get<Panel>(editor, "panel1");
                ((RegisterCombinedControl)panel.Controls[0]).Value = 12.3m;
                Ui.Click(Ui.Get<Button>(editor, "sonrakiRegisterButton"));
                Ui.Click(Ui.Get<Button>(editor, "sonrakiRegisterButton"));
                ((NumericUpDown)panel.Controls[0]).Value = 42;
                Ui.Click(Ui.Get<Button>(editor, "ilkRegisterButton"));
                Assert.Equal(0, editor.Register.Address);
            }

            // Register 4 was passed over without being changed, so only registers 3 and 5 are
            // queued.
            Assert.Equal(new[] { "3=123", "5=42" }, Queued(form).Select(packet => packet.regAddress + "=" + packet.regValue));
            // Once shown, the form sends the queue, and the device is expected to hold 123, 0 and
            // 42 in registers 3 to 5.
            With(form, shown => Ui.WaitFor(() => Cell(shown, 5) == "42"));
            Assert.Equal(new short[] { 123, 0, 42 }, Ui.Read(2, 3, 3));
        }

        [Fact]
        public void ProgramStepEditWritesTheThreeRegistersOfItsStep()
        {
            Ui.Write(2, 10030, 0, 0, 0);
            WritePacket[] expected = null;
            With(Create(), form =>
            {
                ProfileControlProgramManager manager = Ui.Get<ProfileControlProgramManager>(form, "manager");
                // This is program index 1, step index 2. With 8 steps of three registers each from
                // 10000, its first register is 10000 + 1 × 24 + 2 × 3 = 10030.
                using (ProfileControlProgramForm stepForm = new ProfileControlProgramForm(Ui.Get<Device>(form, "device"), manager, 1, 2))
                {
                    stepForm.Owner = form;
                    stepForm.Show();
                    CheckBox apr = Ui.Get<CheckBox>(stepForm, "stepAPR"), hld = Ui.Get<CheckBox>(stepForm, "stepHLD"), end = Ui.Get<CheckBox>(stepForm, "stepEND");
                    NumericUpDown duration = Ui.Get<NumericUpDown>(stepForm, "stepSure");

                    apr.Checked = true;
                    end.Checked = true;
                    // Checking END is expected to clear APR and disable the duration, and clearing
                    // END enables it again.
                    Assert.Equal(new[] { false, false, true, false }, new[] { apr.Checked, hld.Checked, end.Checked, duration.Enabled });
                    end.Checked = false;
                    Assert.True(duration.Enabled);

                    duration.Value = 12.5m;
                    Ui.Get<NumericUpDown>(stepForm, "stepSetDegeri").Value = 30.5m;
                    Ui.Get<CheckBox>(stepForm, "R2CheckBox").Checked = true;
                    Ui.Get<CheckBox>(stepForm, "R4CheckBox").Checked = true;
                    // Moving to the next step and back must keep the unsaved duration and relay
                    // boxes.
                    Ui.Click(Ui.Get<Button>(stepForm, "sonrakiRegisterButton"));
                    Ui.Click(Ui.Get<Button>(stepForm, "oncekiRegisterButton"));
                    Assert.Equal(12.5m, duration.Value);
                    Assert.True(Ui.Get<CheckBox>(stepForm, "R4CheckBox").Checked);

                    hld.Checked = true;
                    Ui.Click(Ui.Get<Button>(stepForm, "tamamButton"));
                }
                Step step = manager.ProgramList[1].StepList[2];
                // getStepPackages takes 2 and then 1 for the same step that the form opened as 1,
                // 2.
                expected = manager.getStepPackages(2, 1, step);
                Ui.WaitFor(() => Ui.Get<ICollection>(form, Queue).Count == 0);
            });

            Assert.Equal(10030, expected[0].regAddress);
            // 30.5 at one decimal becomes 305. The 12.5 duration typed earlier is not among the
            // values once HLD is checked.
            Assert.Equal(new short[] { -2, 305, 10 }, expected.Select(packet => packet.regValue));
            Assert.Equal(new short[] { -2, 305, 10 }, Ui.Read(2, 10030, 3));
        }

        [Fact]
        public void SnapshotRestoresTheDeviceAndAnotherDeviceCodeIsRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), "evtadex-" + Guid.NewGuid() + ".sbk");
            string other = Path.Combine(Path.GetTempPath(), "evtadex-" + Guid.NewGuid() + ".sbk");
            // A snapshot for device code 19 rather than 30, used to check that loading it is
            // refused.
            IOHelper.SerializeToFile(other, new SaveBlock(null, 19));
            Ui.Write(2, 4, 100);
            Ui.Write(2, 10000, -1, 200, 3);
            With(Create(), form =>
            {
                Ui.Call(form, "saveSnapshot", file);
                // Saving into a folder that does not exist is expected to fail with a single
                // message box, not an exception.
                List<Form> failed = Ui.WithDialogs(() => Ui.Call(form, "saveSnapshot", Path.Combine(file + ".missing", "x.sbk")), dialog => dialog.Close());
                Assert.Equal("MessageBoxForm", failed.Single().GetType().Name);
                // These changes come after the save, so loading the snapshot has something to
                // undo.
                form.yazmaPaketiEkle(2, 4, 7);
                form.yazmaPaketiEkle(2, 10000, 50);
                Ui.WaitFor(() => Cell(form, 4) == "7");

                // Loading is expected to restore register 4 to 100 and register 10000 from 50 back
                // to -1; the second value is checked after With.
                Ui.Call(form, "loadSnapshot", file);
                Ui.WaitFor(() => Cell(form, 4) == "100");

                // Loading the code-19 snapshot is expected to show DeviceMatchError and queue
                // nothing.
                List<Form> shown = Ui.WithDialogs(() => Ui.Call(form, "loadSnapshot", other), dialog => dialog.Close());
                Assert.Equal(SLocale.GetString("DeviceMatchError"), Ui.MessageText(shown.Single()));
                Assert.Empty(Queued(form));
            });
            Assert.Equal(new short[] { -1, 200, 3 }, Ui.Read(2, 10000, 3));
            File.Delete(file);
            File.Delete(other);
        }
    }
}
