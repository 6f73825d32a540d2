/*
 * Tests the transmitter form, UST100Interface, end to end against a simulated unit. Register
 * values are written with Ui.Write before the form opens, the form is driven through its controls,
 * private handlers and menu items, and registers are read back with Ui.Read after it closes. With
 * keeps that order: open, wait for the first read, run the test, close. WaitWritten makes a test
 * wait until the form's write queue has drained before the unit is checked. Controls are looked up
 * by register address in the form's own table, so each check names the register it concerns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommLib;
using CommLib.Settings;
using EvtaDex.DeviceInterface;
using EvtaDex.DeviceInterface.RegisterControls;
using EvtaDex.DeviceInterface.UserFiles;
using EvtaDex.Localization;
using Xunit;

namespace EvtaDex.Tests
{
    /// <summary>
    /// The transmitter form (UST100Interface) as PreloadInterface opens it, for the simulated
    /// model 19 (one input, one output) at COM3 address 1, or model 20 (two inputs, two outputs)
    /// at COM4 address 3.
    /// </summary>
    public class TransmitterTests
    {
        /// <summary>
        /// Opens the form, waits for its first read, runs the test on it and closes it, which
        /// closes the port.
        /// </summary>
        static void With(Action<UST100Interface> test, Form opened = null)
        {
            // Without a given form, With opens model 19 at address 1 on the default line. The test
            // that needs model 20 passes in a form opened on COM4.
            UST100Interface form = (UST100Interface)(opened ?? Ui.OpenDevice(19, 1));
            try
            {
                form.Show();
                // firstReadFinished is a private field of the form. The values the form shows are
                // checked only once it is true.
                Ui.WaitFor(() => Ui.Get<bool>(form, "firstReadFinished"));
                test(form);
            }
            finally
            {
                form.Close();
                form.Dispose();
            }
        }

        static void WaitWritten(Form form)
        {
            // The writes a button queues collect in the oncelikliYazmaPaketKuyrugu field. An empty
            // queue is taken to mean that all of them have been sent.
            Ui.WaitFor(() => Ui.Get<ICollection>(form, "oncelikliYazmaPaketKuyrugu").Count == 0);
        }

        static T Control<T>(Form form, int address)
        {
            // The table's keys are boxed shorts, so the address is cast to short first. A boxed
            // int key never equals a boxed short, and the lookup would return null.
            return (T)Ui.Get<Hashtable>(form, "registerControlsWithAddressKey")[(short)address];
        }

        static void Select(Form form, string tab)
        {
            Ui.Get<ExtendedTabControl>(form, "extendedTabControl1").SelectedTab = Ui.Get<TabPage>(form, tab);
            // DoEvents lets the tab switch be processed, so Visible reflects the page now shown.
            Application.DoEvents();
        }

        [Fact]
        public void FormShowsTheValuesReadFromTheDevice()
        {
            // Registers 9 to 12 of unit 1 get 7, 5, 100 and 5000. Next, 15 to 17 get 0, 0 and 15,
            // and registers 28 and 29 get 2 and 1500.
            Ui.Write(1, 9, 7, 5, 100, 5000);
            Ui.Write(1, 15, 0, 0, 15);
            Ui.Write(1, 28, 2, 1500);
            With(form =>
            {
                Assert.Equal(new[] { "input1Tab", "output1Tab" }, Ui.Get<ExtendedTabControl>(form, "extendedTabControl1").TabPages.Cast<TabPage>().Select(page => page.Name));
                Assert.Equal("7", Control<RegisterLabel>(form, 9).Text);
                Assert.Equal(5, Control<RegisterComboBox>(form, 10).SelectedIndex);
                // Registers 11, 12 and 17 hold tenths, so the raw 100, 5000 and 15 show as 10.0,
                // 500.0 and 1.5.
                Assert.Equal(new[] { 10.0m, 500.0m, 1.5m }, new[] { 11, 12, 17 }.Select(address => Control<RegisterNumericUpDown>(form, address).Value));
                Assert.Equal("°C", Ui.Get<Label>(form, "input1TULabel2").Text);
                Select(form, "output1Tab");
                Assert.True(Ui.Get<GroupBox>(form, "output1CoefGroup").Visible);
                // Coefficient register 29 holds thousandths, so 1500 shows as 1.5. Output type 2
                // brings the coefficient group and the square-root formula.
                Assert.Equal(1.5m, Control<RegisterNumericUpDown>(form, 29).Value);
                Assert.Equal("y = c1·√(c2·x) + c3", Ui.Get<Label>(form, "output1FormulaLabel").Text);
            });
        }

        [Fact]
        public void InputTypeAndUnitChangesAreWrittenToTheDevice()
        {
            // Input type 0 with unit 0 gives the milliamp input, whose low limit range is 0 to 20.
            Ui.Write(1, 10, 0);
            Ui.Write(1, 15, 0);
            With(form =>
            {
                RegisterNumericUpDown low = Control<RegisterNumericUpDown>(form, 11), high = Control<RegisterNumericUpDown>(form, 12);
                Label unit = Ui.Get<Label>(form, "input1TULabel1");
                Assert.Equal(new[] { 0m, 20m }, new[] { low.Minimum, low.Maximum });
                Assert.Equal("mA", unit.Text);

                // Choosing type 5 switches the limits to -200 and 1372 and resets the low and high
                // values to 0 and 1300, all in °C.
                Control<RegisterComboBox>(form, 10).SelectedIndex = 5;
                Assert.Equal(new[] { -200m, 1372m, 0m, 1300m }, new[] { low.Minimum, low.Maximum, low.Value, high.Value });
                Assert.Equal("°C", unit.Text);
                Select(form, "input1Tab");
                Assert.True(Control<RegisterComboBox>(form, 16).Visible);

                // Unit 1 converts the shown values to °F: 0 becomes 32, 1300 becomes 2372, and the
                // limit 1372 becomes 2501.6 (1372 × 1.8 + 32).
                Control<RegisterComboBox>(form, 15).SelectedIndex = 1;
                Assert.Equal(new[] { 32m, 2372m, 2501.6m }, new[] { low.Value, high.Value, low.Maximum });
                Assert.Equal("°F", unit.Text);

                Ui.Click(Ui.Get<Button>(form, "writeConfigurationButton"));
                WaitWritten(form);
            });
            // After the form closes, register 10 holds type 5 and register 15 holds unit 1. The
            // written 160 and 11860 are each five times the shown 32 and 2372.
            Assert.Equal(new short[] { 5, 160, 11860 }, Ui.Read(1, 10, 3));
            Assert.Equal(new short[] { 1 }, Ui.Read(1, 15, 1));
        }

        [Fact]
        public void WritesGoToTheAddressTheTransmitterWasFoundAt()
        {
            // Model 20 at address 3 answers on COM4 at 19200 without parity. The same line
            // settings serve both the form and the read afterwards.
            SerialConnectionSettings line = Ui.Line("COM4", 19200, SerialCommunicationBase.Parity.None);
            With(form =>
            {
                Control<RegisterComboBox>(form, 19).SelectedIndex = 4;
                Ui.Click(Ui.Get<Button>(form, "writeConfigurationButton"));
                WaitWritten(form);
            }, Ui.OpenDevice(20, 3, line));
            short[] inputType = null;
            // The read runs after the form has closed, so it sees what the unit stored rather than
            // what the form displays.
            Ui.OnLine(master => inputType = master.ReadMultipleHoldingRegisters(3, 19, 1), line);
            Assert.Equal(new short[] { 4 }, inputType);
        }

        [Fact]
        public void FahrenheitOffsetReadsBackAsWritten()
        {
            Ui.Write(1, 10, 5);
            // Unit 1 (°F) with 160 in offset register 17 shows 32, and the offset range becomes -4
            // to 212.
            Ui.Write(1, 15, 1, 0, 160);
            With(form =>
            {
                RegisterNumericUpDown offset = Control<RegisterNumericUpDown>(form, 17);
                Assert.Equal(new[] { 32m, -4m, 212m }, new[] { offset.Value, offset.Minimum, offset.Maximum });
            });
        }

        [Fact]
        public void OutputTypeSetsItsCoefficientsAndFormula()
        {
            Ui.Write(1, 28, 0);
            With(form =>
            {
                Select(form, "output1Tab");
                GroupBox coefficients = Ui.Get<GroupBox>(form, "output1CoefGroup");
                RegisterComboBox type = Control<RegisterComboBox>(form, 28);
                Assert.False(coefficients.Visible);

                // Type 5 is the cubic output. Its four coefficients are set to 0, 0, 1 and 0,
                // which gives y = x, and the fourth box is shown.
                type.SelectedIndex = 5;
                Assert.Equal(new[] { 0m, 0m, 1m, 0m }, new[] { 29, 30, 31, 32 }.Select(address => Control<RegisterNumericUpDown>(form, address).Value));
                Assert.True(Control<RegisterNumericUpDown>(form, 32).Visible);
                Assert.Equal("y = c1·x³ + c2·x² + c3·x + c4", Ui.Get<Label>(form, "output1FormulaLabel").Text);

                // Type 1 keeps the coefficient group visible but hides the fourth box, and c2 at
                // register 30 becomes 1.
                type.SelectedIndex = 1;
                Assert.True(coefficients.Visible);
                Assert.False(Control<RegisterNumericUpDown>(form, 32).Visible);
                Assert.Equal(1m, Control<RegisterNumericUpDown>(form, 30).Value);
            });
        }

        [Fact]
        public void CalibrationOpensOnlyWhenConfirmedAndSavesTheChosenRegister()
        {
            // Register 100 starts at 41 and register 101 at 32735, which is 32 below the largest
            // short.
            Ui.Write(1, 100, 41, 32735);
            With(form =>
            {
                TabControl.TabPageCollection pages = Ui.Get<ExtendedTabControl>(form, "extendedTabControl1").TabPages;
                TabPage calibration = Ui.Get<TabPage>(form, "calibrationTab");
                KeyEventArgs ctrlAltO = new KeyEventArgs(Keys.O | Keys.Control | Keys.Alt);

                // Ctrl+Alt+O goes through the form's private key handler. The confirmation dialog
                // adds the calibration tab only when OK is clicked.
                Ui.WithDialogs(() => Ui.Call(form, "UST100Interface_KeyDown", form, ctrlAltO), dialog => Ui.Click(dialog.Controls.Find("cancelButton", true)[0]));
                Assert.DoesNotContain(calibration, pages.Cast<TabPage>());
                Ui.WithDialogs(() => Ui.Call(form, "UST100Interface_KeyDown", form, ctrlAltO), dialog => Ui.Click(dialog.Controls.Find("okButton", true)[0]));
                Assert.Contains(calibration, pages.Cast<TabPage>());

                List<ConnectedButton> buttons = calibration.Controls.OfType<ConnectedButton>().ToList();
                NumericLabel value = Ui.Get<NumericLabel>(form, "degiskenDeger");
                NumericUpDown outputValue = Ui.Get<NumericUpDown>(form, "outputCalibrationNumericUpDown");
                // Each ConnectedButton loads its register into the value label. For register 100
                // only the spin buttons change the value, so the output box stays disabled.
                Ui.Click(buttons.Single(button => button.ConnectedRegisterUserControl.RegisterAddress == 100));
                Assert.Equal(41, value.Value);
                Assert.False(outputValue.Enabled);
                // A press and release with no timer tick gives a single step, from 41 to 42, which
                // is checked on the unit after the form closes.
                Ui.Call(form, "spinUpButton_MouseDown", null, null);
                Ui.Call(form, "spinButton_MouseUp", null, null);
                Ui.Click(Ui.Get<Button>(form, "saveCalibrationButton"));

                // For register 104 the output box is enabled, and whatever it holds is copied
                // straight into the value label.
                Ui.Click(buttons.Single(button => button.ConnectedRegisterUserControl.RegisterAddress == 104));
                Assert.True(outputValue.Enabled);
                outputValue.Value = 1234;
                Assert.Equal(1234, value.Value);
                Ui.Click(Ui.Get<Button>(form, "saveCalibrationButton"));

                Ui.WaitFor(() => Control<RegisterTextBox>(form, 104).Text == "1234");

                // A spin held near the top: the tenfold step at tick 29 stops at the maximum.
                Ui.Click(buttons.Single(button => button.ConnectedRegisterUserControl.RegisterAddress == 101));
                Ui.Call(form, "spinUpButton_MouseDown", null, null);
                // Ticks are fired directly through the label's private timer handler instead of
                // waiting for real time.
                for (int tick = 0; tick < 30; tick++)
                    Ui.Call(value, "internalTimer_Tick", null, EventArgs.Empty);
                Ui.Call(form, "spinButton_MouseUp", null, null);
                // The value is held at 32767. This register is not saved, so only registers 100
                // and 104 are read back below.
                Assert.Equal(32767, value.Value);
            });
            Assert.Equal(new short[] { 42 }, Ui.Read(1, 100, 1));
            Assert.Equal(new short[] { 1234 }, Ui.Read(1, 104, 1));
        }

        [Fact]
        public void ConfigurationFileLoadsBackAndAnotherDeviceCodeIsRefused()
        {
            // Unique temporary names keep runs apart. The second file holds only the integer 20 as
            // four bytes from BitConverter, which the form refuses as not matching the open
            // device.
            string file = Path.Combine(Path.GetTempPath(), "evtadex-" + Guid.NewGuid() + ".cfg");
            string other = Path.Combine(Path.GetTempPath(), "evtadex-" + Guid.NewGuid() + ".cfg");
            File.WriteAllBytes(other, BitConverter.GetBytes(20));
            With(form =>
            {
                RegisterComboBox type = Control<RegisterComboBox>(form, 10), output = Control<RegisterComboBox>(form, 28);
                RegisterNumericUpDown low = Control<RegisterNumericUpDown>(form, 11), c1 = Control<RegisterNumericUpDown>(form, 29);
                // Values are moved away from what the unit holds, so the reload can be told apart
                // from a device read.
                type.SelectedIndex = 4;
                low.Value = 25.5m;
                output.SelectedIndex = 2;
                c1.Value = 2.5m;

                Ui.WithDialogs(() => Ui.Call(form, "konfigürasyonuDosyayaYazToolStripMenuItem_Click", null, EventArgs.Empty),
                    dialog => Ui.ChooseFile(Ui.Get<SaveFileDialog>(form, "konfigurasyonKayitDialog"), file));
                // Type and output are reset before loading, so the restored 4 and 2 can only come
                // from the file.
                type.SelectedIndex = 0;
                output.SelectedIndex = 0;
                Ui.WithDialogs(() => Ui.Call(form, "dosyadaKonfigürasyonuOkuToolStripMenuItem_Click", null, EventArgs.Empty),
                    dialog => Ui.ChooseFile(Ui.Get<OpenFileDialog>(form, "konfigurasyonYukleDialog"), file));

                Assert.Equal(new[] { 4, 2 }, new[] { type.SelectedIndex, output.SelectedIndex });
                Assert.Equal(new[] { 25.5m, 2.5m }, new[] { low.Value, c1.Value });

                type.SelectedIndex = 1;
                List<Form> shown = Ui.WithDialogs(() => Ui.Call(form, "dosyadaKonfigürasyonuOkuToolStripMenuItem_Click", null, EventArgs.Empty),
                    dialog =>
                    {
                        // Loading the other file shows the open dialog and then a message box. The
                        // open dialog gets the file; the message box, the last dialog shown, is
                        // closed.
                        if (dialog.GetType().Name == "MessageBoxForm")
                            dialog.Close();
                        else
                            Ui.ChooseFile(Ui.Get<OpenFileDialog>(form, "konfigurasyonYukleDialog"), other);
                    });
                Assert.Equal(SLocale.GetString("DeviceMatchError"), Ui.MessageText(shown.Last()));
                // The refused file leaves the form unchanged, so the type stays at 1.
                Assert.Equal(1, type.SelectedIndex);
            });
            File.Delete(file);
            File.Delete(other);
        }

        [Fact]
        public void PrintPageListsTheRegistersAndPreviewAndAboutOpen()
        {
            With(form =>
            {
                using (Bitmap page = new Bitmap(800, 1000))
                using (Graphics graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    // The private page handler draws onto the bitmap, with margins from (50, 50)
                    // on an 800 by 1000 page.
                    Ui.Call(form, "pDoc_PrintPage", null, new PrintPageEventArgs(graphics, new Rectangle(50, 50, 700, 900), new Rectangle(0, 0, 800, 1000), null));
                    // A row counts as drawn when any pixel from x 80 to 379, 8 pixels below the
                    // row's top, is not white.
                    Func<int, bool> rowDrawn = y => Enumerable.Range(80, 300).Any(x => page.GetPixel(x, y + 8).ToArgb() != Color.White.ToArgb());
                    // The header is at 120, the rule at 145 and the registers from 160 on, 20 apart:
                    // the combo boxes and numeric boxes of addresses 9 to 45.
                    Assert.True(rowDrawn(120));
                    // Of 30 possible row positions, 17 are drawn, one for each register control
                    // printed.
                    Assert.Equal(17, Enumerable.Range(0, 30).Count(row => rowDrawn(160 + 20 * row)));
                }

                List<Form> preview = Ui.WithDialogs(() => Ui.Call(form, "yazdırToolStripMenuItem_Click", null, EventArgs.Empty), dialog => dialog.Close());
                List<Form> about = Ui.WithDialogs(() => Ui.Call(form, "programHakkındaToolStripMenuItem_Click", null, EventArgs.Empty), dialog => dialog.Close());

                Assert.IsType<PrintPreviewDialog>(preview.Single());
                // The about menu opens a form whose type is checked by its full name,
                // Cinf1.CompanyInformation.
                Assert.Equal("Cinf1.CompanyInformation", about.Single().GetType().FullName);
            });
        }
    }
}
