/*
 * A TabControl subclass that adds only the designer container and its disposal, so it behaves like
 * a standard TabControl.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace EvtaDex.DeviceInterface.UserFiles
{
    public class ExtendedTabControl : TabControl
    {
        #region Designer Codes

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Normal Behavior

        public ExtendedTabControl()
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
            // Disposes the container only during explicit disposal, not from a finalizer, before
            // the base class releases the tab control.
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
   #endregion
}
