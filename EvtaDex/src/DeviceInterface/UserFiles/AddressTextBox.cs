/*
 * A TextBox that parses its text into either one device address or a range of addresses, each a
 * byte from 0 to 255. Parsing runs once in the constructor on the default text "1-5" and again
 * whenever the box loses focus; the results are exposed through read-only properties, with Single
 * telling whether CertainValue or StartValue and EndValue apply.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EvtaDex.DeviceInterface.RegisterControls;

namespace EvtaDex.DeviceInterface.UserFiles
{
    public class AddressTextBox : TextBox
    {
        private byte startValue = 1;
        private byte endValue = 10;
        private byte certainValue = 0;
        private bool single = false;

        #region Designer automatically generated

        private System.ComponentModel.IContainer components = null;

        #endregion
        #region Normal Control Behavior"

        public AddressTextBox()
        {
            InitializeComponent();
            this.Text = "1-5";
            this.initializeControl();
        }

        #endregion
        #region Initialize Control

        protected override void OnLeave(EventArgs e)
        {
            initializeControl();
            base.OnLeave(e);
        }
        /// <summary>
        /// On any parse failure an error box is shown, focus returns to the control and the fields
        /// keep their earlier values, except that text like "7-x" has already stored 7 in
        /// startValue before the second number fails.
        /// </summary>
        private void initializeControl()
        {
            if (!this.Text.Contains("-")) //değer tek adres ise
            {
                try
                {
                    // Convert.ToByte throws on empty text, non-digits and numbers above 255, so
                    // "300" or "" lands in the catch, while "5" gives CertainValue 5.
                    certainValue = Convert.ToByte(this.Text);
                    single = true;
                }
                catch
                {
                    MessageBox.Show(this, "Lütfen değeri tek bir adres olarak ya da \n'-' karakteri ile ayrılmış adres aralığı olarak girin\n\nÖRNEK: [5] ya da [12-44] gibi", "HATA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Focus();
                }
            }
            else // değer bir adres aralığı ise
            {
                string[] addressArray = this.Text.Split('-');
                // Splitting on '-' must give exactly two parts: "12-44" gives 12 and 44, "1-2-3"
                // gives three parts and is refused, and "-5" gives an empty first part that ToByte
                // then rejects.
                if (addressArray.Length != 2)
                {
                    MessageBox.Show(this, "Lütfen değeri tek bir adres olarak ya da \n'-' karakteri ile ayrılmış adres aralığı olarak girin\n\nÖRNEK: [5] ya da [12-44] gibi", "HATA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Focus();
                }
                else
                {
                    try
                    {
                        startValue = Convert.ToByte(addressArray[0]);
                        endValue = Convert.ToByte(addressArray[1]);
                        single = false;
                    }
                    catch
                    {
                        MessageBox.Show(this, "Lütfen değeri tek bir adres olarak ya da \n'-' karakteri ile ayrılmış adres aralığı olarak girin\n\nÖRNEK: [5] ya da [12-44] gibi", "HATA", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.Focus();
                    }
                }
            }
        }
        #endregion
        #region Property

        public byte StartValue
        {
            get { return startValue; }
        }

        public byte EndValue
        {
            get { return endValue; }
        }

        public byte CertainValue
        {
            get { return certainValue; }
        }

        public bool Single
        {
            get { return single; }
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
