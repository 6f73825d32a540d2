/*
 * A Button that stores a link to one RegisterTextBox and an integer ButtonType, defaulting to 1;
 * it adds no click handling of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;
using EvtaDex.DeviceInterface.RegisterControls;

namespace EvtaDex.DeviceInterface.UserFiles
{
    public class ConnectedButton : Button
    {
        #region Global Variables

        /// <summary>
        /// Only a reference: Dispose releases the designer container but not this text box, which
        /// the button does not own.
        /// </summary>
        private RegisterTextBox connectedRegisterUserControl = null;
        private int buttonType = 1;

        #endregion

        #region Auto Generated
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion

        #region Property

        public RegisterTextBox ConnectedRegisterUserControl
        {
            get{return connectedRegisterUserControl;}
            set{connectedRegisterUserControl = value;}
        }

        public int ButtonType
        {
            get { return buttonType; }
            set { buttonType = value; }
        }

        #endregion

        public ConnectedButton()
        {
            InitializeComponent();
        }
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
    }  
}
