/*
 * A Label showing a short value that can be stepped once or repeatedly with acceleration.
 * StartSpin arms a 100 ms Windows Forms timer whose ticks each apply one step, and StopSpin halts
 * it; a start and stop shorter than one tick still apply a single step. Each step keeps the value
 * within minimum and maximum, snapping to the bound when the next step would pass it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvtaDex.DeviceInterface.UserFiles
{
    public class NumericLabel : Label
    {
        #region Global variables

        private short value = 0;
        private int decimalPoint = 0;
        private short increment = 1;
        private int numberOfTicks = 0;
        private short minimum = short.MinValue;
        private short maximum = short.MaxValue;
        private System.Windows.Forms.Timer internalTimer = new System.Windows.Forms.Timer();

        #endregion

        #region Userform Export Variables
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Normal Behavior
        public NumericLabel()
        {
            InitializeComponent();

            internalTimer.Interval = 100;
            internalTimer.Enabled = false;
            internalTimer.Tick += new EventHandler(internalTimer_Tick);
        }
        private void internalTimer_Tick(object sender, EventArgs e)
        {
            numberOfTicks++;
            spinValue();
        }
        #endregion
        #region Property

        public short Value
        {
            get { return value; }
            set
            {
                this.value = value;
                this.Text = value.ToString();
            }
        }

        #endregion
        #region Spin Code Methods
        public void StartSpin(short inc)
        {
            this.numberOfTicks = 0;
            this.increment = inc;
            internalTimer.Enabled = true;
        }
        public void StopSpin()
        {
            internalTimer.Enabled = false;
            // No tick yet means the spin lasted under 100 ms, so one step is applied here to make
            // a quick click count.
            if (numberOfTicks == 0)
            {
                spinValue();
            }
            else
            {
               numberOfTicks = 0;
            }
        }
        private void spinValue()
        {
            // The increment is multiplied by ten at ticks 29, 59 and 89, about every three
            // seconds, so a step of 1 becomes 10, 100 and finally 1000; the grown increment stays
            // in the field until the next StartSpin replaces it.
            if (numberOfTicks % 30 == 29 && numberOfTicks < 90)
            {
                increment *= 10;
            }
            // The sum is computed as int, so it cannot wrap: value 32000 plus 1000 is 33000, over
            // the maximum 32767, so the value snaps to 32767.
            if (value + increment <= maximum && value + increment >= minimum)
            {
                this.Value += increment;
            }
            else if (value > 0 && value != maximum)
            {
                this.Value = maximum;
            }
            else if (value < 0 && value != minimum)
            {
                this.Value = minimum;
            }
        }
        #endregion
        #region Global Property Values
        public int DecimalPoint
        {
            get { return decimalPoint; }
            set { decimalPoint = value; }
        }
        public short Increment
        {
            get { return increment; }
            set { increment = value; }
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
            if (disposing)
            {
                internalTimer.Dispose();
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
