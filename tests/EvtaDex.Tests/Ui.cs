using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CommLib;
using CommLib.Settings;
using DevLib;
using EvtaDex.DeviceInterface;

namespace EvtaDex.Tests
{
    /// <summary>
    /// Drives the program's windows on the test thread: waits while their messages run, reaches
    /// their private parts, answers their modal dialogs, and talks to the simulated devices.
    /// </summary>
    static class Ui
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static void WaitFor(Func<bool> condition, int timeoutMs = 20000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    throw new TimeoutException("condition not met");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Get<T>(object owner, string field)
        {
            Type type = owner.GetType();
            while (type.GetField(field, Private) == null)
                type = type.BaseType;
            return (T)type.GetField(field, Private).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] arguments)
        {
            try
            {
                return owner.GetType().GetMethod(method, Private).Invoke(owner, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// A click as the user makes it, also on a control of a tab that is not showing.
        /// </summary>
        public static void Click(Control control)
        {
            Call(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Runs action and hands each form it shows to answer. A timer of this thread does it: it
        /// keeps running inside a modal dialog's message loop. Returns the forms shown.
        /// </summary>
        public static List<Form> WithDialogs(Action action, Action<Form> answer)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<Form> shown = new List<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 150;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (form.Visible && seen.Add(form))
                        {
                            shown.Add(form);
                            answer(form);
                        }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        /// <summary>
        /// Answers Mono's file dialog with a file name, as typed and confirmed by the user.
        /// </summary>
        public static void ChooseFile(FileDialog dialog, string fileName)
        {
            Get<ComboBox>(dialog, "fileNameComboBox").Text = fileName;
            Get<Button>(dialog, "openSaveButton").PerformClick();
        }

        public static string MessageText(Form messageBox)
        {
            return Get<string>(messageBox, "msgbox_text");
        }

        public static SerialConnectionSettings Line(string port = "COM3", uint baud = 9600,
            SerialCommunicationBase.Parity parity = SerialCommunicationBase.Parity.Even)
        {
            SerialConnectionSettings settings = new SerialConnectionSettings(port, baud, parity, 300, 300);
            settings.StopBit = parity == SerialCommunicationBase.Parity.Even
                ? SerialCommunicationBase.StopBit.Two : SerialCommunicationBase.StopBit.One;
            return settings;
        }

        /// <summary>
        /// The device form PreloadInterface opens for a unit found at this address and line.
        /// </summary>
        public static Form OpenDevice(int model, byte address, SerialConnectionSettings line = null)
        {
            Device found = new Device(model, "", "");
            found.Address = address;
            found.SerialCommunicationSettings = line ?? Line();
            using (PreloadInterface preload = new PreloadInterface())
                return preload.CreateDeviceForm(found);
        }

        /// <summary>
        /// Reads and writes a simulated device directly, while no form holds its port.
        /// </summary>
        public static void OnLine(Action<ModbusSerialBase> action, SerialConnectionSettings line = null)
        {
            ModbusSerialBase master = new ModbusSerialBase();
            master.OpenProtocol(line ?? Line());
            try
            {
                if (!master.PortOpen)
                    throw new InvalidOperationException("port not open");
                action(master);
            }
            finally
            {
                master.CloseProtocol();
            }
        }

        public static short[] Read(byte address, ushort start, ushort count)
        {
            short[] values = null;
            OnLine(master => values = master.ReadMultipleHoldingRegisters(address, start, count));
            return values;
        }

        public static void Write(byte address, ushort register, params short[] values)
        {
            OnLine(master =>
            {
                for (int i = 0; i < values.Length; i++)
                    master.WriteSingleRegister(address, (ushort)(register + i), values[i]);
            });
        }
    }
}
