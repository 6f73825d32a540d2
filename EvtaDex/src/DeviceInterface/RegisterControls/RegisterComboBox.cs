/*
 * A ComboBox that carries a device register binding (register object, address, decimal places,
 * multiply and add coefficients) and shows a register value by selecting the item at that index.
 * It raises SelectedIndexChanged only when the index actually differs from the last one it saw, so
 * selecting the same item again produces no event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevLib;

namespace EvtaDex.DeviceInterface.RegisterControls
{
    public class RegisterComboBox : ComboBox
    {
        private Register connectedRegister = null;
        private short registerAddress = 0;
        private byte decimalPoint = 0;
        private decimal mulCoefficient = 1;
        private decimal addCoefficient = 0;
        /// <summary>
        /// Last index seen by OnSelectedIndexChanged; it starts at -1, the index an unselected
        /// ComboBox reports, so an initial -1 notification is swallowed.
        /// </summary>
        private int selectedIdx = -1;

        #region Normal Userform behavior
        public RegisterComboBox()
        {
            InitializeComponent();
        }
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
            // The register value is used directly as the item index, e.g. 2 selects the third
            // item; a value outside -1 to Items.Count - 1 makes the ComboBox setter throw
            // ArgumentOutOfRangeException.
            set { this.SelectedIndex = value; }
        }

        #endregion
        #region Clicked Software Behaviors

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (selectedIdx != this.SelectedIndex)
            {
                base.OnSelectedIndexChanged(e);
            }
            selectedIdx = this.SelectedIndex;
        }

        #endregion
        #region Designer Codes

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
