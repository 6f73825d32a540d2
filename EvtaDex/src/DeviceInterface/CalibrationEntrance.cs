/*
 * Builds its three controls in code, without a designer file, and takes every shown text from
 * SLocale. The dialog ends by button DialogResult alone, with no click handlers, so the caller
 * reads the choice from the result of ShowDialog.
 */
using System.Windows.Forms;
using EvtaDex.Localization;

namespace EvtaDex.DeviceInterface
{
    /// <summary>
    /// Asks before the calibration tab opens; returns OK or Cancel.
    /// </summary>
    public class CalibrationEntrance : Form
    {
        private readonly Label warningLabel = new Label();
        private readonly Button okButton = new Button();
        private readonly Button cancelButton = new Button();

        public CalibrationEntrance()
        {
            warningLabel.Location = new System.Drawing.Point(12, 12);
            warningLabel.Size = new System.Drawing.Size(316, 50);
            warningLabel.Text = SLocale.GetString("CalibrationWarning");
            okButton.Location = new System.Drawing.Point(152, 70);
            okButton.Name = "okButton";
            okButton.Text = SLocale.GetString("OK");
            // A button with a DialogResult closes a modal form with that result when clicked, with
            // no handler needed.
            okButton.DialogResult = DialogResult.OK;
            cancelButton.Location = new System.Drawing.Point(240, 70);
            cancelButton.Name = "cancelButton";
            cancelButton.Text = SLocale.GetString("Cancel");
            cancelButton.DialogResult = DialogResult.Cancel;
            // Enter presses OK and Esc presses Cancel, so the keyboard gives the same two results
            // as the buttons.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(340, 105);
            Controls.AddRange(new Control[] { warningLabel, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // CenterParent centers over the owner only when the form is shown with ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            Text = SLocale.GetString("CalibrationTitle");
        }
    }
}
