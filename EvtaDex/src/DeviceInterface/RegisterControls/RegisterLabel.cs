/*
 * A Label bound to a device register by properties for the register object, its address, decimal
 * places and coefficients. Writing VisibleValue scales the raw 16-bit value by MulCoefficient and
 * shows it with exactly DecimalPoint fractional digits; the property has no getter, so the shown
 * text is the only record of the value.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevLib;
 
namespace EvtaDex.DeviceInterface.RegisterControls
{
    public class RegisterLabel : Label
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
        public Int16 RegisterAddress
        {
            get { return registerAddress; }
            set { registerAddress = value; }
        }
        public byte DecimalPoint
        {
            get { return decimalPoint; }
            set { decimalPoint = value; }
        }
        public Decimal MulCoefficient
        {
            get { return mulCoefficient; }
            set { mulCoefficient = value; }
        }
        public Decimal AddCoefficient
        {
            get { return addCoefficient; }
            set { addCoefficient = value; }
        }
        public Int16 VisibleValue
        {
            set{
                // Builds a custom format such as "#0.00" for DecimalPoint 2: '#0' keeps at least
                // one integer digit and each appended '0' forces one fractional digit; with
                // DecimalPoint 0 the result is rounded to a whole number.
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("#0.");
                for( int i = 0 ; i < decimalPoint; i ++)
                {
                    stringBuilder.Append("0");
                }
                // Example: value 1234, MulCoefficient 0.001 and DecimalPoint 2 give 1.234, rounded
                // to "1.23", written with the current culture's decimal separator.
                this.Text = ((decimal)value * mulCoefficient).ToString(stringBuilder.ToString());
            }
        }

        #endregion

        #region Userform Export Variables

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Normal Behavior

        public RegisterLabel()
        {
            InitializeComponent();
        }
        #endregion
        #region Designer Codes
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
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
