// Stand-in for the company plug-in: the about handler loads this assembly from the language
// folder's cinf/ and shows the form Cinf1.CompanyInformation. It only shows the program's name.
using System.Windows.Forms;

namespace Cinf1
{
    public class CompanyInformation : Form
    {
        public CompanyInformation()
        {
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.Text = "EvtaDex";
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Button closeButton = new Button();
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Dock = DockStyle.Bottom;
            closeButton.Name = "closeButton";
            closeButton.Text = "OK";
            Controls.Add(label);
            Controls.Add(closeButton);
            AcceptButton = closeButton;
            ClientSize = new System.Drawing.Size(260, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "EvtaDex";
        }
    }
}
