/*
 * Round-trips the device manager's config and calibration blocks and its sensor packets through
 * BinaryReader and BinaryWriter. It also checks the lookup tables and name conversions of
 * CALBERIASensorData and drives BasicProgressBar's range rules and painting. Every byte array is
 * built in memory and read back through Reader, so each expected field or piece of text can be
 * traced to the bytes written here. The progress bar is painted onto an off-screen bitmap through
 * the PaintedBar subclass and checked pixel by pixel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyDeviceManager;
using ProgressBars.Basic;
using Xunit;

namespace EvtaDex.Tests
{
    public class MyDeviceManagerTests
    {
        /// <summary>
        /// Each call wraps the array in a fresh MemoryStream, so every read starts at byte 0.
        /// BinaryReader reads multi-byte values low byte first, which the byte-order checks below
        /// rely on.
        /// </summary>
        static BinaryReader Reader(byte[] bytes)
        {
            return new BinaryReader(new MemoryStream(bytes));
        }

        [Fact]
        public void ConfigAndCalibrationBlocksReadBackFieldForField()
        {
            // Negative values in signed fields such as minValue, offset, RTC1 and RVC1 show that
            // the round trip keeps the sign. The filter value 0x1234 has two distinct bytes, so
            // its byte order can be seen.
            CALBERIADeviceConfig config = new CALBERIADeviceConfig
            {
                sensorType = 1, sensorID = 9, modbusAdress = 17, bitConfig = 3,
                minValue = -200, maxValue = 1200, offset = -1, filter = 0x1234,
                _4maValue = 4000, _20maValue = 20000, RRC1 = 1, RRC2 = 2, RRC3 = 3, RRC4 = 4,
                RTC1 = -5, RTC2 = 6, RVC1 = -7, RVC2 = 8
            };

            byte[] configBytes = config.toByteArrayConfig();
            byte[] calibrationBytes = config.toByteArrayCalibration();
            // A fresh object is filled from both streams. Comparing its re-serialised blocks with
            // the source blocks checks every field at once, and the spot checks below cover signed
            // fields and the console text.
            CALBERIADeviceConfig read = new CALBERIADeviceConfig();
            read.readFromByteStreamConfig(Reader(configBytes));
            read.readFromByteStreamCalibration(Reader(calibrationBytes));

            Assert.Equal(12, configBytes.Length);
            // The filter occupies the last two bytes of the 12-byte config block and is written
            // low byte first, so 0x1234 becomes 0x34, 0x12.
            Assert.Equal(new byte[] { 0x34, 0x12 }, new[] { configBytes[10], configBytes[11] });
            Assert.Equal(20, calibrationBytes.Length);
            Assert.Equal(config.toByteArrayConfig(), read.toByteArrayConfig());
            Assert.Equal(config.toByteArrayCalibration(), read.toByteArrayCalibration());
            Assert.Equal(-200, read.minValue);
            Assert.Equal(-7, read.RVC1);
            Assert.Contains("ModbusAddr:\t17", read.toConsoleStringConfig());
            Assert.Contains("RTC1:\t-5\tRTC2:\t6", read.toConsoleStringCalibration());
        }

        [Fact]
        public void ShortConfigStreamThrowsAfterUpdatingTheFieldsItHad()
        {
            CALBERIADeviceConfig config = new CALBERIADeviceConfig();

            // Three bytes cover only the first three byte fields, and the reader throws on the
            // field after them. The fields already read keep their new values, so a short stream
            // leaves the object partly updated.
            Assert.Throws<EndOfStreamException>(() => config.readFromByteStreamConfig(Reader(new byte[] { 2, 5, 7 })));
            Assert.Equal(new byte[] { 2, 5, 7 }, new[] { config.sensorType, config.sensorID, config.modbusAdress });
        }

        /// <summary>
        /// Builds a 20-byte sensor packet, written low byte first: the sensor ID byte, the byte 4
        /// that the text shows as pga:4, then nine 16-bit words.
        /// </summary>
        static byte[] SensorPacket(byte sensorId)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(sensorId);
            writer.Write((byte)4);
            writer.Write((short)-12);
            writer.Write((short)300);
            writer.Write((short)4567);
            writer.Write((ushort)10000);
            writer.Write((short)2050);
            writer.Write((ushort)1000);
            writer.Write((short)253);
            writer.Write((short)-105);
            writer.Write((ushort)12000);
            return stream.ToArray();
        }

        [Fact]
        public void SensorPacketIsParsedIntoAConsoleLine()
        {
            CALBERIASensorData data = new CALBERIASensorData();
            data.readFromByteStream(Reader(SensorPacket(CALBERIASensorData.SENSOR_ID_TC_K)));

            // Code 0x90 selects the data line with the [DALL] prefix. The expected text pairs the
            // last three words written, 253, -105 and 12000, with chipTemp 25.3, calcTemp -10.5
            // and outputCurrent 12.000.
            string line = data.toConsoleString(0x90);

            Assert.StartsWith("[DALL]: SensorID: 9RefRes:    -12chipTemp:    300\tSens:  4567", line);
            Assert.Contains("TC-K\tpga:4\tRTD:100.00ohm\tTC:4.100mV", line);
            // Decimal text follows the current culture, which may use a comma, so commas are
            // turned into points before comparing.
            Assert.EndsWith("chipTemp:25.3\tcalcTemp:-10.5\toutputCurrent:12.000", line.Replace(',', '.'));
        }

        [Fact]
        public void UnknownPacketsAndSensorIdsGiveErrorText()
        {
            CALBERIASensorData data = new CALBERIASensorData();
            data.readFromByteStream(Reader(SensorPacket(200)));

            // Sensor ID 200 matches no known ID. With code 0x91 the line carries both the
            // unknown-packet text and the wrong-device-ID text.
            Assert.Equal("[ERROR]: Device config UNKNOW PACKET\tWRONG DEVICE ID", data.toConsoleString(0x91));
            data.readJustDataConfigStream(Reader(new byte[] { 1, 2 }));
            // The two bytes are read as one word, low byte first, so 1, 2 gives 0x0201.
            Assert.Equal(0x0201, data.ADCData_sensor);
            // Three bytes hold the ID, the pga byte and only half of the first 16-bit word, so the
            // read throws.
            Assert.Throws<EndOfStreamException>(() => data.readFromByteStream(Reader(new byte[3])));
        }

        [Fact]
        public void SensorTypesNamesAndTablesAreLookedUp()
        {
            Assert.Equal(CALBERIASensorData.SENSOR_TYPE_RTD, CALBERIASensorData.getSensorTypeFromID(CALBERIASensorData.SENSOR_ID_pt_500));
            // The 0-10 V input is classified with the thermocouple type, and an ID outside the
            // known set, such as 250, gives the unknown type.
            Assert.Equal(CALBERIASensorData.SENSOR_TYPE_TC, CALBERIASensorData.getSensorTypeFromID(CALBERIASensorData.SENSOR_ID_0_10V));
            Assert.Equal(CALBERIASensorData.SENSOR_TYPE_UNKOWN, CALBERIASensorData.getSensorTypeFromID(250));
            Assert.Equal("Ω", CALBERIASensorData.getSensorTypePostfix(CALBERIASensorData.SENSOR_TYPE_RTD));
            Assert.Equal("", CALBERIASensorData.getSensorTypePostfix(7));
            // pt_1000 returns the very same table_PT100 instance. The 4-20 mA input gets a
            // two-element table of zeros.
            Assert.Same(CALBERIASensorData.table_PT100, CALBERIASensorData.getLookupTableForSensor(CALBERIASensorData.SENSOR_ID_pt_1000));
            Assert.Equal(new short[2], CALBERIASensorData.getLookupTableForSensor(CALBERIASensorData.SENSOR_ID_4_20mA));
            short[] typeB = CALBERIASensorData.getLookupTableForSensor(CALBERIASensorData.SENSOR_ID_TC_B);
            // Each entry of the type B table is checked against the one before it, from index 1
            // on, and must be strictly larger.
            Assert.All(Enumerable.Range(1, typeB.Length - 1), i => Assert.True(typeB[i] > typeB[i - 1], "entry " + i));
            Assert.Equal(CALBERIASensorData.SENSOR_ID_NiFe_507, CALBERIASensorData.GetSensorIDFromString("NiFe-507.5"));
            // Lowercase "tc-k" is not recognised and gives 0.
            Assert.Equal(0, CALBERIASensorData.GetSensorIDFromString("tc-k"));
        }

        /// <summary>
        /// Exposes the protected OnPaint so a test can paint the bar onto any Graphics, with the
        /// bar's ClientRectangle as the area to paint.
        /// </summary>
        class PaintedBar : BasicProgressBar
        {
            public void PaintOn(Graphics graphics)
            {
                OnPaint(new PaintEventArgs(graphics, ClientRectangle));
            }
        }

        [Fact]
        public void ProgressBarValueWidensTheRangeAndReportsEveryAssignment()
        {
            BasicProgressBar bar = new BasicProgressBar();
            int reported = -1, events = 0;
            bar.ValueChanged += (sender, e) => { reported = e.Value; events++; };

            // A value above Maximum raises Maximum to that value, and one below Minimum lowers
            // Minimum to it. Assigning the same 150 again still raises ValueChanged, so three
            // assignments give three events.
            bar.Value = 150;
            bar.Value = 150;
            bar.Value = -5;

            Assert.Equal(new[] { 150, -5, -5 }, new[] { bar.Maximum, bar.Minimum, reported });
            Assert.Equal(3, events);
            // Raising Minimum above the current Maximum of 150 pushes Maximum up to 200 as well.
            bar.Minimum = 200;
            Assert.Equal(200, bar.Maximum);
        }

        [Fact]
        public void ProgressBarPaintsAndLogsPaintErrors()
        {
            using (Bitmap bitmap = new Bitmap(200, 40))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (PaintedBar bar = new PaintedBar { Size = new Size(200, 40), TextStyle = BasicProgressBar.TextStyleType.Percentage })
            {
                // The bar is painted with its default orientation. Pixel (50, 30) must lie in the
                // foreground fill, and no error may have been logged.
                bar.Value = 50;
                bar.PaintOn(graphics);
                Assert.False(bar.HasErrors, bar.ErrorLog);
                Assert.Equal(bar.ForeColor.ToArgb(), bitmap.GetPixel(50, 30).ToArgb());

                bar.Orientation = Orientation.Horizontal;
                // The bar is now horizontal with Minimum 50 and Value 75, painted on a cleared
                // white background. x = 60 must fall inside the fill and x = 140 outside it.
                bar.Minimum = 50;
                bar.Value = 75;
                graphics.Clear(Color.White);
                bar.PaintOn(graphics);
                Assert.Equal(bar.ForeColor.ToArgb(), bitmap.GetPixel(60, 30).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(140, 30).ToArgb());

                // Maximum 0 below Minimum 50 makes painting fail with an OverflowException.
                // PaintOn does not throw; the error is recorded in ErrorLog instead, and
                // ClearErrors empties the log again.
                bar.Maximum = 0;
                bar.PaintOn(graphics);
                Assert.True(bar.HasErrors);
                Assert.Contains("OverflowException", bar.ErrorLog);
                bar.ClearErrors();
                Assert.Equal("", bar.ErrorLog);
            }
        }
    }
}
