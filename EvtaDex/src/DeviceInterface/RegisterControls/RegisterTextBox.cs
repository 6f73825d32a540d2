/*
 * A TextBox bound to a device register through properties for the register object, address,
 * decimal places and coefficients. Setting VisibleValue replaces Text with the raw short value
 * multiplied by MulCoefficient and formatted to DecimalPoint fractional digits; nothing in this
 * class reads Text back, so edits the user types are not converted to a register value here.
 */
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevLib;

namespace EvtaDex.DeviceInterface.RegisterControls
{
    public class RegisterTextBox : TextBox
    {
        #region Variables

        private Register connectedRegister = null;
        private short registerAddress = 0;
        private byte decimalPoint = 0;
        private decimal mulCoefficient = 1;
        private decimal addCoefficient = 0;
        #endregion

        #region Property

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
        public byte DecimalPoint
        {
            get { return decimalPoint; }
            set { decimalPoint = value; }
        }
        public decimal MulCoefficient
        {
            get { return mulCoefficient; }
            set { mulCoefficient = value; }
        }
        public decimal AddCoefficient
        {
            get { return addCoefficient; }
            set { addCoefficient = value; }
        }
        public short VisibleValue
        {
            set
            {
                // The format grows one '0' per decimal place, e.g. DecimalPoint 3 yields "#0.000";
                // '#0' guarantees a leading digit, so 0.25 shows as "0.250".
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("#0.");
                for (int i = 0; i < decimalPoint; i++)
                {
                    stringBuilder.Append("0");
                }
                // Casting to decimal before multiplying keeps the product exact: value -150 with
                // MulCoefficient 0.1 and DecimalPoint 1 gives exactly -15.0 and the text "-15.0".
                this.Text = ((decimal)value * mulCoefficient).ToString(stringBuilder.ToString());
            }
        }

        #endregion
        #region Code Generation Variables

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Normal Behavior

        public RegisterTextBox()
        {
            InitializeComponent();
        }
        #endregion
        #region Designer Codes
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void  Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }   
        #endregion
    }
}
