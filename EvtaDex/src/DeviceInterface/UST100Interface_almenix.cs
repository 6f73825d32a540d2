/*
 * Configures the register-bound controls for one or two sensor inputs and outputs, and moves their
 * values to the device, a binary file or a printed page. Every path finds its controls through
 * registerControlsWithAddressKey, keyed by Int16 register address. Changing the input type resets
 * the range, MulCoefficient, decimal places and unit labels of the low, high and offset controls
 * from rows of sicaklikDizisi, converting between Celsius and Fahrenheit where needed. Changing
 * the output type loads four coefficients from katsayiDizisi. Device writes go onto
 * oncelikliYazmaPaketKuyrugu as WritePacket entries, while file save and load walk the register
 * addresses from 10 up to a per-device ending index.
 */
using DevLib;
using EvtaDex.DeviceInterface.UserFiles;
using EvtaDex.Utilities;
using System;
using System.Reflection;
using System.Windows.Forms;
using EvtaDex.Localization;
using System.IO;
using EvtaDex.Settings;
using EvtaDex.DeviceInterface.RegisterControls;
using System.Diagnostics;

namespace EvtaDex.DeviceInterface
{
    public partial class UST100Interface : Form
    {
        #region Form Ayarlayıcı Fonksiyonları
        /// <summary>
        /// Sensor 1 uses the controls at addresses 10, 11, 12, 17 and 15, and any other
        /// sensorNumber uses 19, 20, 21, 26 and 24. The selected input type picks a row of
        /// sicaklikDizisi, read as column 0 min, 1 max, 2 default low, 3 default high and 4 decimal
        /// places. For temperature types, isDefault true means the current control values are
        /// converted to the other unit instead of loading the table defaults.
        /// </summary>
        private void inputTypeChanged2(int sensorNumber, bool isDefault)
        {
            RegisterComboBox inputTypeReg;
            RegisterNumericUpDown lowValueReg, highValueReg, offsetReg; 
            Label unitLabel1, unitLabel2, unitLabel3;
            RegisterComboBox TempControlType;

            if (sensorNumber == 1)
            {
                inputTypeReg = (RegisterComboBox)registerControlsWithAddressKey[Convert.ToInt16(10)];
                lowValueReg = (RegisterNumericUpDown)registerControlsWithAddressKey[Convert.ToInt16(11)];
                highValueReg = (RegisterNumericUpDown)registerControlsWithAddressKey[Convert.ToInt16(12)];
                offsetReg = (RegisterNumericUpDown)registerControlsWithAddressKey[Convert.ToInt16(17)];
                TempControlType = (RegisterComboBox)registerControlsWithAddressKey[Convert.ToInt16(15)];
                unitLabel1 = input1TULabel1;
                unitLabel2 = input1TULabel2;
                unitLabel3 = input1TULabel3;
                // Visibility is switched from the input type's SelectedIndex before any range or
                // value changes below.
                changeInputTypeVisibility(1, Convert.ToInt16(inputTypeReg.SelectedIndex));
            }
            else
            {
                inputTypeReg = (RegisterComboBox)registerControlsWithAddressKey[Convert.ToInt16(19)];
                lowValueReg = (RegisterNumericUpDown)registerControlsWithAddressKey[Convert.ToInt16(20)];
                highValueReg = (RegisterNumericUpDown)registerControlsWithAddressKey[Convert.ToInt16(21)];
                offsetReg = (RegisterNumericUpDown)registerControlsWithAddressKey[Convert.ToInt16(26)];
                TempControlType = (RegisterComboBox)registerControlsWithAddressKey[Convert.ToInt16(24)];
                unitLabel1 = input2TULabel1;
                unitLabel2 = input2TULabel2;
                unitLabel3 = input2TULabel3;
                changeInputTypeVisibility(2, Convert.ToInt16(inputTypeReg.SelectedIndex));
            }

            decimal minValue;
            decimal maxValue;
            decimal currenttLowValue;
            decimal currentHighValue;

            // Indexes 0, 1 and 13 are the electrical types and every other index is handled as a
            // temperature type. The three electrical branches differ only in MulCoefficient and
            // unit text, and they leave unitLabel3 and the offset control untouched.
            if (inputTypeReg.SelectedIndex == 0) //4-20 mA
            {
                minValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 0];
                maxValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 1];
                currenttLowValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 2];
                currentHighValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 3];

                highValueReg.MulCoefficient = Convert.ToDecimal(0.001);
                lowValueReg.MulCoefficient = Convert.ToDecimal(0.001);

                unitLabel1.Text = "mA";
                unitLabel2.Text = "mA";
            }
            else if (inputTypeReg.SelectedIndex == 1)
            {
                minValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 0];
                maxValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 1];
                currenttLowValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 2];
                currentHighValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 3];

                highValueReg.MulCoefficient = Convert.ToDecimal(0.002);
                lowValueReg.MulCoefficient = Convert.ToDecimal(0.002);

                unitLabel1.Text = "mV";
                unitLabel2.Text = "mV";
            }
            else if (inputTypeReg.SelectedIndex == 13) //0-10 V
            {
                minValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 0];
                maxValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 1];
                currenttLowValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 2];
                currentHighValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 3];

                highValueReg.MulCoefficient = Convert.ToDecimal(0.0005);
                lowValueReg.MulCoefficient = Convert.ToDecimal(0.0005);

                unitLabel1.Text = "V";
                unitLabel2.Text = "V";
            }
            else //TC, RTD
            {
                // TempControlType index 0 is handled as Celsius and any other index as Fahrenheit.
                // In the Celsius branch with isDefault false, the table values are used as they
                // are and the offset control's bounds are not changed.
                if (TempControlType.SelectedIndex == 0) //Celcius
                {
                    highValueReg.MulCoefficient = Convert.ToDecimal(0.1);
                    lowValueReg.MulCoefficient = Convert.ToDecimal(0.1);

                    if (!isDefault)
                    {
                        minValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 0];
                        maxValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 1];
                        currenttLowValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 2];
                        currentHighValue = sicaklikDizisi[inputTypeReg.SelectedIndex, 3];
                    }
                    else
                    {
                        // Both min and max come from lowValueReg's bounds, which hold Fahrenheit
                        // values at this point, so they are converted together with the two
                        // current values.
                        minValue = GeneralFunctions.FahrenheitToCelcius(lowValueReg.Minimum);
                        maxValue = GeneralFunctions.FahrenheitToCelcius(lowValueReg.Maximum);
                        currenttLowValue = GeneralFunctions.FahrenheitToCelcius(lowValueReg.Value);
                        currentHighValue = GeneralFunctions.FahrenheitToCelcius(highValueReg.Value);

                        // The offset is read before its bounds are reset, so the conversion uses
                        // the value as it stood under the old limits.
                        decimal offset = offsetReg.Value;

                        offsetReg.Minimum = -20m;
                        offsetReg.Maximum = 100m;
                        offsetReg.MulCoefficient = Convert.ToDecimal(0.1);
                        offsetReg.Value = GeneralFunctions.FahrenheitToCelcius(offset);
                    }

                    unitLabel1.Text = "°C";
                    unitLabel2.Text = "°C";
                    unitLabel3.Text = "°C";


                }
                else // Farenheit
                {
                    // The table holds Celsius values, so in this branch every value taken from
                    // sicaklikDizisi is passed through CelciusToFahrenheit. The offset bounds of
                    // -4 to 212 are set in both sub-branches.
                    highValueReg.MulCoefficient = Convert.ToDecimal(0.2);
                    lowValueReg.MulCoefficient = Convert.ToDecimal(0.2);

                    if (!isDefault)
                    {
                        minValue = GeneralFunctions.CelciusToFahrenheit(sicaklikDizisi[inputTypeReg.SelectedIndex, 0]);
                        maxValue = GeneralFunctions.CelciusToFahrenheit(sicaklikDizisi[inputTypeReg.SelectedIndex, 1]);
                        currenttLowValue = GeneralFunctions.CelciusToFahrenheit(sicaklikDizisi[inputTypeReg.SelectedIndex, 2]);
                        currentHighValue = GeneralFunctions.CelciusToFahrenheit(sicaklikDizisi[inputTypeReg.SelectedIndex, 3]);
                        offsetReg.Minimum = -4m;
                        offsetReg.Maximum = 212m;
                        offsetReg.MulCoefficient = Convert.ToDecimal(0.2);
                    }
                    else
                    {
                        // This is the same pattern as the Celsius default path in reverse: the
                        // current bounds and values, which are in Celsius, become Fahrenheit.
                        minValue = GeneralFunctions.CelciusToFahrenheit(lowValueReg.Minimum);
                        maxValue = GeneralFunctions.CelciusToFahrenheit(lowValueReg.Maximum);
                        currenttLowValue = GeneralFunctions.CelciusToFahrenheit(lowValueReg.Value);
                        currentHighValue = GeneralFunctions.CelciusToFahrenheit(highValueReg.Value);

                        decimal offset = offsetReg.Value;

                        offsetReg.Minimum = -4m;
                        offsetReg.Maximum = 212m;
                        offsetReg.MulCoefficient = Convert.ToDecimal(0.2);
                        offsetReg.Value = GeneralFunctions.CelciusToFahrenheit(offset);
                    }
                    unitLabel1.Text = "°F";
                    unitLabel2.Text = "°F";
                    unitLabel3.Text = "°F";
                }
            }

            // The new range is assigned before the values, so each value is set against the bounds
            // of the new type rather than the old one.
            lowValueReg.Minimum = minValue;
            lowValueReg.Maximum = maxValue;

            highValueReg.Minimum = minValue;
            highValueReg.Maximum = maxValue;

            // The decimal places come from column 4 of the input type's row whatever the
            // temperature unit, so Celsius and Fahrenheit show the same precision.
            lowValueReg.DecimalPlaces = Convert.ToInt16(sicaklikDizisi[inputTypeReg.SelectedIndex, 4]);
            highValueReg.DecimalPlaces = Convert.ToInt16(sicaklikDizisi[inputTypeReg.SelectedIndex, 4]);


            lowValueReg.Value = currenttLowValue;
            highValueReg.Value = currentHighValue;

        }

        /// <summary>
        /// Until firstReadFinished is set, this method changes neither visibility nor coefficient
        /// values. After that, c1 to c4 are the register addresses of four coefficient controls,
        /// filled from columns 0 to 3 of the katsayiDizisi row for the selected output type.
        /// </summary>
        private void outputTypesChanged(int index, Control coefGroup, Control coef4Group, Control formula, short c1, short c2, short c3, short c4)
        {
            if (!firstReadFinished)
            {
                return;
            }
            changeOutputCoefVisibility(index, coefGroup, coef4Group, formula);

            ((RegisterNumericUpDown)registerControlsWithAddressKey[c1]).Value = katsayiDizisi[index, 0];
            ((RegisterNumericUpDown)registerControlsWithAddressKey[c2]).Value = katsayiDizisi[index, 1];
            ((RegisterNumericUpDown)registerControlsWithAddressKey[c3]).Value = katsayiDizisi[index, 2];
            ((RegisterNumericUpDown)registerControlsWithAddressKey[c4]).Value = katsayiDizisi[index, 3];

        }

        /// <summary>
        /// Index 0 hides coefGroup, and indexes 1 to 4 hide coef4Group. For example, index 2 shows
        /// coefGroup and hides coef4Group, while index 5 shows both. The formula text is
        /// outputFormulas[index], so index must be within that array.
        /// </summary>
        private void changeOutputCoefVisibility(int index, Control coefGroup, Control coef4Group, Control formula)
        {
            if (index == 0)
            {
                coefGroup.Visible = false;
            }
            else
            {
                coefGroup.Visible = true;
            }

            if (index >= 1 && index <= 4)
            {
                coef4Group.Visible = false;
            }
            else
            {
                coef4Group.Visible = true;
            }

            formula.Text = outputFormulas[index];
        } 

        #endregion

        #region Event Metodları

        /// <summary>
        /// Only two device codes enqueue anything here; any other code leaves the queue unchanged.
        /// The single device writes the input1 and output1 tabs, and the dual one writes both
        /// inputs and both outputs.
        /// </summary>
        private void saveCurrentConfiguration()
        {
            switch (device.Code)
            {
                case (ushort)CommunicationAddress.UST100_TEK:
                    writeConfigurationRegistersFromScreen(input1Tab);
                    writeConfigurationRegistersFromScreen(output1Tab);
                    break;
                case (ushort)CommunicationAddress.UST100_CIFT_2CAP:
                    writeConfigurationRegistersFromScreen(input1Tab);
                    writeConfigurationRegistersFromScreen(input2Tab);
                    writeConfigurationRegistersFromScreen(output1Tab);
                    writeConfigurationRegistersFromScreen(output2Tab);
                    break;
            }
        }
        private void writeConfigurationButton_Click(object sender, EventArgs e)
        {
            saveCurrentConfiguration();
        }
        /// <summary>
        /// Walks the control tree depth-first, and matches the exact runtime type, so a subclass of
        /// either register control is not written. The parent's packet is enqueued before its
        /// children's, so packets follow the tree order.
        /// </summary>
        private void writeConfigurationRegistersFromScreen(Control control)
        {
            if (control.GetType() == typeof(RegisterComboBox))
            {
                RegisterComboBox registerCombo = (RegisterComboBox) control;
                // A combo box sends its SelectedIndex as the register value, which is -1 when
                // nothing is selected.
                this.oncelikliYazmaPaketKuyrugu.Enqueue(new WritePacket(device.Address, (ushort) registerCombo.ConnectedRegister.Address, Convert.ToInt16(registerCombo.SelectedIndex)));
            }
            else if (control.GetType() == typeof(RegisterNumericUpDown))
            {
                RegisterNumericUpDown registerNumeric = (RegisterNumericUpDown) control;
                // A numeric control sends ReSendValue rather than its displayed Value.
                this.oncelikliYazmaPaketKuyrugu.Enqueue(new WritePacket(device.Address, (ushort) registerNumeric.ConnectedRegister.Address, registerNumeric.ReSendValue));
            }
            foreach (Control child in control.Controls)
            {
                writeConfigurationRegistersFromScreen(child);
            }
        }

        private void saveCalibrationButtonClick(object sender, EventArgs e)
        {
            // lastClickedCalibrationButton must have been set by an earlier button click before
            // this runs, because its connected register gives the target address.
            short address = (short)lastClickedCalibrationButton.ConnectedRegisterUserControl.ConnectedRegister.Address;

            // Empty text sends nothing, and so does any integer outside -32768 to 32767. Text that
            // is not an integer makes Convert.ToInt32 throw a FormatException before anything is
            // queued.
            if (degiskenDeger.Text != "" && !(Convert.ToInt32(degiskenDeger.Text) > short.MaxValue || Convert.ToInt32(degiskenDeger.Text) < short.MinValue))
            {
                short value = Convert.ToInt16(degiskenDeger.Text);

                this.oncelikliYazmaPaketKuyrugu.Enqueue(
                    new WritePacket(device.Address,
                        (ushort)address,
                        value
                        )
                    );
            }

            
        }

        private void çıkışToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void yazdırToolStripMenuItem_Click(object sender, EventArgs e)
        {
            printInformation();
        }

        /// <summary>
        /// The PrintPage handler is attached before the preview opens, because the preview renders
        /// the page by raising that event. Both the dialog and the document are disposed once the
        /// modal dialog returns.
        /// </summary>
        private void printInformation()
        {
            System.Drawing.Printing.PrintDocument pDoc = new System.Drawing.Printing.PrintDocument();

                PrintPreviewDialog pDialog = new PrintPreviewDialog();
                pDialog.Document = pDoc;
                pDialog.Width = 1024;
                pDialog.Height = 768;
                pDialog.PrintPreviewControl.AutoZoom = true;
                    
                pDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pDoc_PrintPage);
                pDialog.ShowDialog();
                pDialog.Dispose();
                pDoc.Dispose();
        }

        /// <summary>
        /// Row n is drawn at y = 100 + 20·n. The header is at n=1 (y 120), the rule at n=2 (y 145,
        /// five pixels lower), and the first register at n=3 (y 160). HasMorePages is never set, so
        /// everything is drawn on a single page.
        /// </summary>
        void pDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            System.Drawing.Graphics gra = e.Graphics;
            System.Drawing.Font fo = new System.Drawing.Font("Arial", 10);
            System.Drawing.Brush blacklSolid = System.Drawing.Brushes.Black;
            int i = 1;

            gra.DrawString(SLocale.GetString("RegName"), fo, blacklSolid, new System.Drawing.PointF(80, 100 + i * 20));
            gra.DrawString(SLocale.GetString("RegValue"), fo, blacklSolid, new System.Drawing.PointF(180, 100 + i * 20));
            gra.DrawString(SLocale.GetString("Explanation"), fo, blacklSolid, new System.Drawing.PointF(280, 100 + i * 20));
            i++;

            gra.DrawLine(System.Drawing.Pens.Black, new System.Drawing.Point(80, 100 + i * 20 + 5), new System.Drawing.Point(700, 100 + i * 20 + 5));
            i++;


            
            // Addresses 9 to 45 are scanned. Missing controls, and controls that are neither
            // register combo boxes nor register numeric controls, leave regCustom null and print
            // no row, so a row number is used only by a printed register.
            for (int j = 9; j <= 45; j++)
            {
                string regCustomText = "";
                DevLib.Register regCustom = null;

                if (registerControlsWithAddressKey[(Int16) j] == null)
                {
                    continue;
                }
                if (registerControlsWithAddressKey[(Int16) j].GetType() == typeof (RegisterComboBox))
                {
                    // A combo box prints the text of its selected item, while a numeric control
                    // prints its displayed Value; both print the register's Name and
                    // TurkishDescription beside the value.
                    regCustomText =
                        ((RegisterComboBox) registerControlsWithAddressKey[(Int16) j]).SelectedItem.ToString();
                    regCustom = ((RegisterComboBox) registerControlsWithAddressKey[(Int16) j]).ConnectedRegister;
                }
                else if (registerControlsWithAddressKey[(Int16) j].GetType() ==
                         typeof (RegisterNumericUpDown))
                {
                    regCustomText =
                        ((RegisterNumericUpDown) registerControlsWithAddressKey[(Int16) j]).Value.ToString();
                    regCustom = ((RegisterNumericUpDown) registerControlsWithAddressKey[(Int16) j]).ConnectedRegister;
                }

                if (regCustom == null)
                    continue;
                gra.DrawString(regCustom.Name, fo, blacklSolid, new System.Drawing.PointF(80, 100 + i * 20));
                gra.DrawString(regCustomText, fo, blacklSolid, new System.Drawing.PointF(180, 100 + i * 20));
                gra.DrawString(regCustom.TurkishDescription, fo, blacklSolid,
                               new System.Drawing.PointF(280, 100 + i * 20));
                i++;
            }
            fo.Dispose();
        }

        private void programHakkındaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Loads the about form from the assembly file registered under "ALMENIX" and shows it
            // modally.
            string companyFilePath = (string) ProgramProperties.companyTable["ALMENIX"];
            Assembly companyAssembly = Assembly.LoadFrom(companyFilePath);
            // The type is looked up by its full name, and the instance is created from that name
            // with a parameterless constructor and cast to Form before being shown.
            Type mainType = companyAssembly.GetType("Cinf1.CompanyInformation");
            Form cinf1Form = (Form)companyAssembly.CreateInstance(mainType.ToString());

            cinf1Form.ShowDialog();
        }

        private void almeNixWebSayfasıToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The file name is a web address, so starting the process hands it to the system's
            // default handler, usually a browser.
            Process browserProcess = new Process();
            browserProcess.StartInfo.FileName = "http://www.vendor.example";
            browserProcess.Start();
        }
        /// <summary>
        /// The file begins with device.Code, followed by one record per address from 10 to
        /// endingIndex that has a control. Each record is an Int32 register address (4 bytes) and a
        /// decimal value (16 bytes), which makes 20 bytes per record.
        /// </summary>
        private void konfigürasyonuDosyayaYazToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = konfigurasyonKayitDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                using (FileStream fileStream = new FileStream(konfigurasyonKayitDialog.FileName, FileMode.Create,
                                                              FileAccess.Write))
                {
                    using (BinaryWriter writeStream = new BinaryWriter(fileStream))
                    {
                        writeStream.Write(device.Code);
                        int endingIndex = 0;
                        // An unknown device code leaves endingIndex at 0, so the loop never runs
                        // and the file holds only the code.
                        switch (device.Code)
                        {
                            case (ushort) CommunicationAddress.UST100_TEK:
                                endingIndex = 44;
                                break;
                            case (ushort) CommunicationAddress.UST100_TEK_2CAP:
                                endingIndex = 43;
                                break;
                            case (ushort) CommunicationAddress.UST100_CIFT:
                                endingIndex = 43;
                                break;
                            case (ushort) CommunicationAddress.UST100_CIFT_2CAP:
                                endingIndex = 45;
                                break;
                        }


                        for (int i = 10; i <= endingIndex; i++)
                        {
                            Control regUser = (Control) registerControlsWithAddressKey[(Int16) i];

                            if (regUser == null)
                                continue;

                            int regIndex = -1;
                            decimal regNumericValue = -1;

                            // A combo box stores its SelectedIndex as the value and a numeric
                            // control its displayed Value. A control of any other type writes -1
                            // for both fields.
                            if (regUser.GetType() == typeof (RegisterComboBox))
                            {
                                regIndex = ((RegisterComboBox) registerControlsWithAddressKey[(Int16) i]).ConnectedRegister.Address;
                                regNumericValue =
                                    ((RegisterComboBox) registerControlsWithAddressKey[(Int16) i]).SelectedIndex;
                            }
                            else if (regUser.GetType() == typeof (RegisterNumericUpDown))
                            {
                                regIndex = ((RegisterNumericUpDown) registerControlsWithAddressKey[(Int16) i]).ConnectedRegister.Address;
                                regNumericValue = ((RegisterNumericUpDown) registerControlsWithAddressKey[(Int16) i]).Value;
                            }

                            writeStream.Write(regIndex);
                            writeStream.Write(regNumericValue);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loading reads the device code and refuses any file made for another device. It then
        /// reads records in the same address order as the save, for addresses that have a control,
        /// so the file must come from the same set of controls.
        /// </summary>
        private void dosyadaKonfigürasyonuOkuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = konfigurasyonYukleDialog.ShowDialog();

            if (result != DialogResult.OK)
            {
                return;
            }


            using (FileStream fileStream = new FileStream(konfigurasyonYukleDialog.FileName, FileMode.Open, FileAccess.Read))
            {

                using (BinaryReader readStream = new BinaryReader(fileStream))
                {
                    int deviceCodeFromFile, j = 0, endingIndex = 0;
                    Int16 address;

                    deviceCodeFromFile = readStream.ReadInt32();

                    if (deviceCodeFromFile != device.Code)
                    {
                        MessageBox.Show(SLocale.GetString("DeviceMatchError"));
                        return;
                    }

                    switch (device.Code)
                    {
                        case (ushort)CommunicationAddress.UST100_TEK://Tek Sensor, Tek Çıkış
                            endingIndex = 44;
                            break;
                        case (ushort)CommunicationAddress.UST100_TEK_2CAP://Tek Sensor, 2 çıkış
                            endingIndex = 43;
                            break;
                        case (ushort)CommunicationAddress.UST100_CIFT://2 Sensor, 1 Çıkış
                            endingIndex = 43;
                            break;
                        case (ushort)CommunicationAddress.UST100_CIFT_2CAP://2 Sensor, 2 Çıkış
                            endingIndex = 45;
                            break;
                    }

                    // Each array has one slot per address, with slot j holding address j+10. For
                    // example, endingIndex 44 gives 35 slots for addresses 10 to 44.
                    decimal[] setValuesArray = new decimal[endingIndex - 9];
                    Int16[] addressArray = new Int16[endingIndex - 9];
                    int[] registerTypeArray = new int[endingIndex - 9];

                    // j advances even for skipped addresses, which keeps slot and address aligned.
                    // A skipped slot keeps registerTypeArray 0 and is therefore ignored by the
                    // second pass.
                    for (int i = 10; i <= endingIndex; i++, j++)
                    {
                        address = Convert.ToInt16(i);
                        Control regUser = (Control)registerControlsWithAddressKey[address];

                        if (regUser == null)
                            continue;

                        // The address is read from the file, not taken from i. The second pass
                        // uses it to find the numeric control that receives the value.
                        addressArray[j] = Convert.ToInt16(readStream.ReadInt32());
                        setValuesArray[j] = readStream.ReadDecimal();

                        // Combo selections are applied at once while reading, but numeric values
                        // are held back until every selection has been set.
                        if (regUser.GetType() == typeof(RegisterComboBox))
                        {
                            registerTypeArray[j] = 0; //ComboBox
                            ((RegisterComboBox)regUser).SelectedIndex = Convert.ToInt32(setValuesArray[j]);
                        }
                        else if (regUser.GetType() == typeof(RegisterNumericUpDown))
                        {
                            registerTypeArray[j] = 1;//NumericUpDown

                        }
                    }

                    // The second pass assigns the numeric values only after all combo boxes have
                    // taken their new selections.
                    for (int i = 0; i < endingIndex - 9; i++)
                    {
                        if (registerTypeArray[i] != 1)
                            continue;

                        RegisterNumericUpDown regUser = (RegisterNumericUpDown)registerControlsWithAddressKey[addressArray[i]];

                        regUser.Value = setValuesArray[i];
                    }

                }

            }
        }

         private void UST100Interface_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        
        /// <summary>
        /// Ctrl+Alt+O opens CalibrationEntrance, and only a dialog result of OK adds the
        /// calibration tab to the tab control.
        /// </summary>
        private void UST100Interface_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.O && e.Modifiers == (Keys.Alt | Keys.Control))
            {
                CalibrationEntrance CEnt = new CalibrationEntrance();

                if (CEnt.ShowDialog() == DialogResult.OK)
                {
                    extendedTabControl1.TabPages.Add(calibrationTab);
                }
            }
        }
        private void outputCalibrationNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt16 rounds a fractional value to the nearest integer with ties to even,
            // so 2.5 becomes 2 and 3.5 becomes 4; a value outside the Int16 range throws
            // OverflowException.
            degiskenDeger.Value = Convert.ToInt16(outputCalibrationNumericUpDown.Value);
        }

        private void degiskenDeger_TextChanged(object sender, EventArgs e)
        {
            // Keeps calibrationBufferLabelValue equal to the current numeric value of
            // degiskenDeger each time its text changes.
            calibrationBufferLabelValue = Convert.ToInt32(degiskenDeger.Value);
        }

        private void registerNumericUpDown1_ValueChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, and the base form is
            // disposed in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
