/*
 * Declares private nested types for the UST100Interface form, a partial class: enums classifying
 * register-bound controls and calibration kinds, an immutable write request holding device
 * address, register address and value, a holder pairing a register with its address and control
 * type, and two delegate signatures for status and control updates.
 */
using System.Windows.Forms;
using DevLib;
using CommLib;
using EvtaDex.DeviceInterface.RegisterControls;
using EvtaDex.DeviceInterface.UserFiles;
using EvtaDex.DataBase;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Bu sınıfta tüm UST-100 projesi için olan C# kodu var 
    /// BU SINIFIN DİĞERLERİNDEN FARKLI TUTULMASININ NEDENİ ise Bir çok kez Excel alanlarında değişiklikler yapıldığı 
    /// FARKLI PROJELERDE TEKRAR KULLANABİLECEĞİMİZ CORE CLASSLAR Olmasi( Excel versiyonlari da degistirilebilir )
    /// </summary>
    public partial class UST100Interface : Form
    {
        #region Enums

        private enum RegisterControlType
        {
            NonRegisterControl,
            RegisterTextBox,
            RegisterLabel,
            RegisterComboBox,
            RegisterNumericUpDown
        };

        /// <summary>
        /// Members carry explicit values 0 to 2 so conversions to and from integers stay fixed even
        /// if the members are reordered.
        /// </summary>
        private enum KalibrasyonTipleri
        {
            KalibrasyonYok = 0,
            InputKalibrasyonu = 1,
            OutputKalibrasyonu = 2,
        };

        #endregion

        #region Writepacket Class

        /// <summary>
        /// Fields are readonly and assigned only in the constructor, so a packet cannot change
        /// after it is created.
        /// </summary>
        private class WritePacket
        {
            public readonly byte deviceAddress;
            /// <summary>
            /// Unsigned here while the controls' RegisterAddress is a signed short, so a cast
            /// between them maps negatives to the top of the range, e.g. -1 becomes 65535.
            /// </summary>
            public readonly ushort regAddress;
            public readonly short regValue;

            public WritePacket(byte dA, ushort rA, short rV)
            {
                deviceAddress = dA;
                regAddress = rA;
                regValue = rV;
            }
        }

        #endregion

        #region registerControl Sınıfı

        private class RegisterProperties
        {
            private Register connectedRegister;
            private short registerAddress;
            private RegisterControlType controlType;

            public Register ConnectedRegister
            {
                get { return connectedRegister; }
                set { connectedRegister = value; }
            }
            public short RegisterAddress
            {
                get { return registerAddress; }
                set { registerAddress = value; }
            }
            public RegisterControlType ControlType
            {
                get { return controlType; }
                set { controlType = value; }
            }
        }

        #endregion

        #region Callback Delagates

        private delegate void UpdateComStatusCallback(bool status, string message);
        private delegate void UpdateRegisterControlCallback(Control control, Register register);
        #endregion
    }
}
