/*
 * Main builds each model twice, once per culture, after setting the static english flag that
 * text() reads while the strings are made. That order makes every name, description and option
 * list come out in that folder's language. register() turns a bilingual label and range into a
 * Register and adds it to the device. list() derives the range from its option count. readOnly()
 * narrows a register after it is made. transmitter() lays out the UST-100 registers by input and
 * output number. programmableController() adds registers and constant parameters.
 */
using System;
using System.IO;
using DevLib;
using EvtaDex.Utilities;

namespace EvtaDex.Definitions
{
    /// <summary>
    /// Writes the definitions of the models the program serves into the language folders, as
    /// <c>&lt;folder&gt;/&lt;culture&gt;/ordvc/&lt;code&gt;.oddf</c>: each file is a DevLib.Device
    /// serialized by IOHelper.SerializeToFile, named in that language.
    /// Usage: mono MakeDeviceDefinitions.exe &lt;program folder&gt;
    /// </summary>
    public static class DeviceDefinitions
    {
        /// <summary>
        /// Shared state that Main sets before each round of builders. text() reads it when called,
        /// so a Device keeps the language that was set when it was built.
        /// </summary>
        private static bool english;

        /// <summary>
        /// "Turkish|English" gives the part of the language being written; text without "|" is
        /// the same in both.
        /// </summary>
        private static string text(string turkishAndEnglish)
        {
            // With english set, "Ofset|Offset" gives "Offset". "TC K" has no bar and gives "TC K"
            // in both. Parts after a second bar are ignored.
            string[] parts = turkishAndEnglish.Split('|');
            return english && parts.Length > 1 ? parts[1] : parts[0];
        }

        private static Register register(Device device, int address, string name, int pageNo, int valueType,
            int minimum, int maximum, int decimalPoint, params string[] parameters)
        {
            Register register = new Register();
            register.Address = address;
            register.Name = text(name);
            // Both descriptions are filled whatever the current language: the first part and the
            // last part, which are the same text when there is no bar.
            register.TurkishDescription = name.Split('|')[0];
            register.EnglishDescription = name.Split('|')[name.Split('|').Length - 1];
            register.Description = register.Name;
            register.PageNo = pageNo;
            register.ValueType = valueType;
            register.MinimumValue = minimum;
            register.MaximumValue = maximum;
            register.DecimalPoint = decimalPoint;
            register.CanRead = true;
            register.CanWrite = true;
            // Page 5 holds the calibration registers and every other page holds configuration;
            // readOnly may override this afterwards.
            register.GeneralType = pageNo == 5 ? Register.EGeneralType.Calibration : Register.EGeneralType.Configuration;
            for (int i = 0; i < parameters.Length; i++)
                register.ParameterList.Add(new Parameter { Id = i, Value = i, Name = text(parameters[i]) });
            device.AddRegister(register);
            return register;
        }

        private static Register list(Device device, int address, string name, int pageNo, params string[] parameters)
        {
            // A list has value type 1 and range 0 to options minus 1; the 19 input types give a
            // maximum of 18.
            return register(device, address, name, pageNo, 1, 0, parameters.Length - 1, 0, parameters);
        }

        private static void readOnly(Register register)
        {
            // Must run after register(), whose CanWrite and GeneralType it overwrites.
            register.CanWrite = false;
            register.GeneralType = Register.EGeneralType.Operation;
        }

        /// <summary>
        /// A UST-100 transmitter. Register 9 is the software version; input n starts at 10 or
        /// 19, output n at 28 or 36 with its fault current at 44 or 45; calibration registers
        /// are 100 to 103 for the inputs and 104 to 107 for the outputs. Pages: 1 and 2 the
        /// inputs, 3 and 4 the outputs, 5 calibration.
        /// </summary>
        private static Device transmitter(int code, int inputs, int outputs)
        {
            // The English name adds a plural s only above one: (2, 2) gives "UST-100 (2 inputs, 2
            // outputs)" and (1, 1) gives "UST-100 (1 input, 1 output)".
            Device device = new Device(code,
                text(string.Format("UST-100 ({0} giriş, {1} çıkış)|UST-100 ({0} input{2}, {1} output{3})",
                    inputs, outputs, inputs > 1 ? "s" : "", outputs > 1 ? "s" : "")),
                text("Sıcaklık Transmitteri|Temperature Transmitter"));
            readOnly(register(device, 9, "Yazılım sürümü|Software version", 0, 0, 0, 32767, 0));
            for (int n = 1; n <= inputs; n++)
            {
                // Each input takes nine registers, first to first + 8: input 1 uses 10 to 18 and
                // input 2 uses 19 to 27, on pages 1 and 2.
                int first = n == 1 ? 10 : 19;
                list(device, first, "Giriş tipi|Input type", n, "4-20 mA", "mV", "TC B", "TC E", "TC J", "TC K", "TC L",
                    "TC N", "TC R", "TC S", "TC T", "TC U", "Pt-50", "0-10 V", "Pt-100", "Pt-500", "Pt-1000", "Ni-100", "Ni-1000");
                register(device, first + 1, "Düşük skala|Low scale", n, 0, -32768, 32767, 0);
                register(device, first + 2, "Yüksek skala|High scale", n, 0, -32768, 32767, 0);
                list(device, first + 3, "Sensör kopukluğu|Sensor break", n, "Yukarı|Upscale", "Aşağı|Downscale");
                register(device, first + 4, "Filtre (sn)|Filter (s)", n, 0, 0, 60, 0);
                list(device, first + 5, "Sıcaklık birimi|Temperature unit", n, "°C", "°F");
                list(device, first + 6, "Soğuk nokta|Cold junction", n, "Dahili|Internal", "Kapalı|Off");
                register(device, first + 7, "Ofset|Offset", n, 2, -200, 1000, 1);
                readOnly(register(device, first + 8, "Ölçülen değer|Measured value", n, 2, -32768, 32767, 1));
                // Two calibration registers per input: input 1 gets 100 and 101, input 2 gets 102
                // and 103.
                register(device, 98 + 2 * n, string.Format("Giriş {0} sıfır|Input {0} zero", n), 5, 0, -32768, 32767, 0);
                register(device, 99 + 2 * n, string.Format("Giriş {0} kazanç|Input {0} span", n), 5, 0, -32768, 32767, 0);
            }
            for (int n = 1; n <= outputs; n++)
            {
                // Each output takes first to first + 7, so output 1 uses 28 to 35 and output 2
                // uses 36 to 43. The fault current at 43 + n then lands on 44 or 45, and the page
                // is n + 2.
                int first = n == 1 ? 28 : 36;
                list(device, first, "Çıkış tipi|Output type", n + 2, "Doğrusal|Linear", "Karesel|Quadratic",
                    "Karekök|Square root", "Üstel|Exponential", "Logaritmik|Logarithmic", "Kübik|Cubic");
                for (int c = 1; c <= 4; c++)
                    register(device, first + c, "c" + c, n + 2, 2, -32000, 32000, 3);
                register(device, first + 5, "Çıkış alt (mA)|Output low (mA)", n + 2, 2, 0, 2400, 2);
                register(device, first + 6, "Çıkış üst (mA)|Output high (mA)", n + 2, 2, 0, 2400, 2);
                register(device, first + 7, "Sönümleme (sn)|Damping (s)", n + 2, 0, 0, 60, 0);
                list(device, 43 + n, "Hata akımı|Fault current", n + 2, "3.6 mA", "21 mA");
                // Output calibration follows the inputs' four: output 1 gets 104 and 105, output 2
                // gets 106 and 107.
                register(device, 102 + 2 * n, string.Format("Çıkış {0} 4 mA|Output {0} 4 mA", n), 5, 0, -32768, 32767, 0);
                register(device, 103 + 2 * n, string.Format("Çıkış {0} 20 mA|Output {0} 20 mA", n), 5, 0, -32768, 32767, 0);
            }
            return device;
        }

        private static void constant(Device device, string name, int value, string explanation = null)
        {
            // Explanation stays null unless given; only TimeUnit passes one here.
            device.AddConstParameter(new ConstParameter { Name = name, Value = value, Explanation = explanation });
        }

        /// <summary>
        /// A programmable controller with 4 profile programs of 8 steps, kept from register 10000
        /// on (duration, set value, relays per step).
        /// </summary>
        private static Device programmableController()
        {
            Device device = new Device(30, text("PRG-10 Programlı Kontrol Cihazı|PRG-10 Programmable Controller"),
                text("Kontrol Cihazı|Controller"));
            device.IsProgrammable = true;
            readOnly(register(device, 0, "Ölçülen değer|Process value", 0, 2, -1999, 9999, 1));
            register(device, 1, "Set değeri|Set value", 0, 2, -1999, 9999, 1);
            list(device, 2, "Kontrol tipi|Control mode", 0, "Aç-Kapa|On-off", "PID");
            register(device, 3, "Oransal band|Proportional band", 0, 2, 0, 9999, 1);
            register(device, 4, "İntegral süresi (sn)|Integral time (s)", 0, 0, 0, 3600, 0);
            register(device, 5, "Türev süresi (sn)|Derivative time (s)", 0, 0, 0, 3600, 0);
            register(device, 6, "Histerezis|Hysteresis", 0, 2, 0, 1000, 1);
            register(device, 7, "Aktif program|Active program", 0, 0, 0, 3, 0);
            list(device, 8, "Program durumu|Program state", 0, "Dur|Stop", "Çalış|Run", "Beklet|Hold");
            list(device, 9, "Giriş tipi|Input type", 0, "TC J", "TC K", "Pt-100");
            // Constants are stored by name, so these strings are the keys the device's table is
            // read with.
            constant(device, "ProgramCount", 4);
            constant(device, "StepCount", 8);
            constant(device, "DecimalPoint", 1);
            constant(device, "DurationDecimalPoint", 1);
            constant(device, "TimeUnit", 0, text("dk|min"));
            return device;
        }

        public static void Main(string[] args)
        {
            // english is set first, so every string built in this pass matches the culture folder
            // it is written to.
            foreach (string culture in new[] { "tr-TR", "en-US" })
            {
                english = culture == "en-US";
                // For args[0] "/data" this is "/data/en-US/ordvc". CreateDirectory makes missing
                // parents and does nothing if the folder exists. With no argument, args[0] throws
                // IndexOutOfRangeException.
                string folder = Path.Combine(args[0], culture, "ordvc");
                Directory.CreateDirectory(folder);
                // The devices are rebuilt inside the loop, so each culture's files come from
                // freshly built text; files are named from device.Code, such as 19.oddf.
                foreach (Device device in new[] { transmitter(19, 1, 1), transmitter(20, 2, 2), programmableController() })
                    IOHelper.SerializeToFile(Path.Combine(folder, device.Code + ".oddf"), device);
            }
        }
    }
}
