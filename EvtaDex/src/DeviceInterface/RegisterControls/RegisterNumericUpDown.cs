using System;
using System.Windows.Forms;
using DevLib;

namespace EvtaDex.DeviceInterface.RegisterControls
{
    /// <summary>
    /// NumericUpDown bound to a device register. It shows the raw register value multiplied by
    /// MulCoefficient, and ReSendValue gives the raw value back for writing.
    /// </summary>
    public class RegisterNumericUpDown : NumericUpDown
    {
        private Register connectedRegister = null;
        private short registerAddress = 0;
        private decimal mulCoefficient = 1;

        public Register ConnectedRegister
        {
            get { return connectedRegister; }
            set { connectedRegister = value; }
        }
        public Int16 RegisterAddress
        {
            get { return registerAddress; }
            set { registerAddress = value; }
        }
        public Decimal MulCoefficient
        {
            get { return mulCoefficient; }
            set { mulCoefficient = value; }
        }
        /// <summary>
        /// Shows a raw value, held within Minimum..Maximum.
        /// </summary>
        public Int16 VisibleValue
        {
            set { this.Value = Math.Min(Maximum, Math.Max(Minimum, (decimal)value * mulCoefficient)); }
        }
        /// <summary>
        /// The shown value as a raw register value: 12.5 with MulCoefficient 0.1 gives 125.
        /// </summary>
        public short ReSendValue
        {
            get { return Convert.ToInt16(this.Value / mulCoefficient); }
        }
    }
}
