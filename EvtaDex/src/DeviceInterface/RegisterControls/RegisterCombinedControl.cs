using System.Windows.Forms;
using DevLib;

namespace EvtaDex.DeviceInterface.RegisterControls
{
    /// <summary>
    /// Editor for a register with a decimal point (value type 2): a NumericUpDown that keeps the
    /// register it edits.
    /// </summary>
    public class RegisterCombinedControl : NumericUpDown
    {
        private Register connectedRegister = null;

        public Register ConnectedRegister
        {
            get { return connectedRegister; }
            set { connectedRegister = value; }
        }
    }
}
