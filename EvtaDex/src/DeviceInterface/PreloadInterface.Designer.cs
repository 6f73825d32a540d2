using EvtaDex.Localization;

namespace EvtaDex.DeviceInterface
{
    partial class PreloadInterface
    {
        private System.ComponentModel.IContainer components = null;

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
            this.portLabel = new System.Windows.Forms.Label();
            this.portComboBox = new System.Windows.Forms.ComboBox();
            this.refreshPortsButton = new System.Windows.Forms.Button();
            this.baudLabel = new System.Windows.Forms.Label();
            this.baudRateList = new System.Windows.Forms.CheckedListBox();
            this.parityLabel = new System.Windows.Forms.Label();
            this.parityList = new System.Windows.Forms.CheckedListBox();
            this.addressLabel = new System.Windows.Forms.Label();
            this.addressTextBox = new EvtaDex.DeviceInterface.UserFiles.AddressTextBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.abortButton = new System.Windows.Forms.Button();
            this.progressBar = new ProgressBars.Basic.BasicProgressBar();
            this.deviceListView = new System.Windows.Forms.ListView();
            this.openButton = new System.Windows.Forms.Button();
            this.turkeyFlagPictureBox = new System.Windows.Forms.PictureBox();
            this.ukFlagPictureBox = new System.Windows.Forms.PictureBox();
            this.bannerPictureBox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // portLabel
            // 
            this.portLabel.Location = new System.Drawing.Point(12, 15);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(90, 20);
            this.portLabel.Text = SLocale.GetString("Port");
            // 
            // portComboBox
            // 
            this.portComboBox.Location = new System.Drawing.Point(110, 12);
            this.portComboBox.Name = "portComboBox";
            this.portComboBox.Size = new System.Drawing.Size(120, 21);
            this.portComboBox.TabIndex = 0;
            // 
            // refreshPortsButton
            // 
            this.refreshPortsButton.Location = new System.Drawing.Point(240, 11);
            this.refreshPortsButton.Name = "refreshPortsButton";
            this.refreshPortsButton.Size = new System.Drawing.Size(90, 23);
            this.refreshPortsButton.TabIndex = 1;
            this.refreshPortsButton.Text = SLocale.GetString("Refresh");
            this.refreshPortsButton.Click += new System.EventHandler(this.refreshPortsButton_Click);
            // 
            // baudLabel
            // 
            this.baudLabel.Location = new System.Drawing.Point(12, 45);
            this.baudLabel.Name = "baudLabel";
            this.baudLabel.Size = new System.Drawing.Size(90, 20);
            this.baudLabel.Text = SLocale.GetString("BaudRate");
            // 
            // baudRateList
            // 
            this.baudRateList.CheckOnClick = true;
            this.baudRateList.Items.AddRange(new object[] { "2400", "4800", "9600", "19200" });
            this.baudRateList.Location = new System.Drawing.Point(110, 42);
            this.baudRateList.Name = "baudRateList";
            this.baudRateList.Size = new System.Drawing.Size(120, 68);
            this.baudRateList.TabIndex = 2;
            this.baudRateList.SetItemChecked(2, true);
            this.baudRateList.SetItemChecked(3, true);
            // 
            // parityLabel
            // 
            this.parityLabel.Location = new System.Drawing.Point(250, 45);
            this.parityLabel.Name = "parityLabel";
            this.parityLabel.Size = new System.Drawing.Size(80, 20);
            this.parityLabel.Text = SLocale.GetString("Parity");
            // 
            // parityList
            // 
            this.parityList.CheckOnClick = true;
            this.parityList.Items.AddRange(new object[] { SLocale.GetString("ParityEven"), SLocale.GetString("ParityOdd"), SLocale.GetString("ParityNone") });
            this.parityList.Location = new System.Drawing.Point(330, 42);
            this.parityList.Name = "parityList";
            this.parityList.Size = new System.Drawing.Size(120, 52);
            this.parityList.TabIndex = 3;
            this.parityList.SetItemChecked(0, true);
            this.parityList.SetItemChecked(2, true);
            // 
            // addressLabel
            // 
            this.addressLabel.Location = new System.Drawing.Point(12, 120);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(90, 20);
            this.addressLabel.Text = SLocale.GetString("Address");
            // 
            // addressTextBox
            // 
            this.addressTextBox.Location = new System.Drawing.Point(110, 117);
            this.addressTextBox.Name = "addressTextBox";
            this.addressTextBox.Size = new System.Drawing.Size(120, 20);
            this.addressTextBox.TabIndex = 4;
            // 
            // searchButton
            // 
            this.searchButton.Location = new System.Drawing.Point(250, 115);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(95, 25);
            this.searchButton.TabIndex = 5;
            this.searchButton.Text = SLocale.GetString("Search");
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // abortButton
            // 
            this.abortButton.Enabled = false;
            this.abortButton.Location = new System.Drawing.Point(355, 115);
            this.abortButton.Name = "abortButton";
            this.abortButton.Size = new System.Drawing.Size(95, 25);
            this.abortButton.TabIndex = 6;
            this.abortButton.Text = SLocale.GetString("Abort");
            this.abortButton.Click += new System.EventHandler(this.abortButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 150);
            this.progressBar.Name = "progressBar";
            this.progressBar.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.progressBar.Size = new System.Drawing.Size(566, 22);
            this.progressBar.TextStyle = ProgressBars.Basic.BasicProgressBar.TextStyleType.ValueOverMaximum;
            this.progressBar.Value = 0;
            // 
            // deviceListView
            // 
            this.deviceListView.Columns.Add(SLocale.GetString("DeviceName"), 170);
            this.deviceListView.Columns.Add(SLocale.GetString("Category"), 130);
            this.deviceListView.Columns.Add(SLocale.GetString("Address"), 60);
            this.deviceListView.Columns.Add(SLocale.GetString("Port"), 60);
            this.deviceListView.Columns.Add(SLocale.GetString("BaudRate"), 60);
            this.deviceListView.Columns.Add(SLocale.GetString("Parity"), 60);
            this.deviceListView.FullRowSelect = true;
            this.deviceListView.HideSelection = false;
            this.deviceListView.Location = new System.Drawing.Point(12, 180);
            this.deviceListView.MultiSelect = false;
            this.deviceListView.Name = "deviceListView";
            this.deviceListView.Size = new System.Drawing.Size(566, 180);
            this.deviceListView.TabIndex = 7;
            this.deviceListView.View = System.Windows.Forms.View.Details;
            this.deviceListView.DoubleClick += new System.EventHandler(this.openDevice);
            // 
            // openButton
            // 
            this.openButton.Location = new System.Drawing.Point(483, 366);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(95, 25);
            this.openButton.TabIndex = 8;
            this.openButton.Text = SLocale.GetString("Open");
            this.openButton.Click += new System.EventHandler(this.openDevice);
            // 
            // turkeyFlagPictureBox
            // 
            this.turkeyFlagPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.turkeyFlagPictureBox.Image = Properties.Resources.TurkeyFlag;
            this.turkeyFlagPictureBox.Location = new System.Drawing.Point(510, 12);
            this.turkeyFlagPictureBox.Name = "turkeyFlagPictureBox";
            this.turkeyFlagPictureBox.Size = new System.Drawing.Size(30, 20);
            this.turkeyFlagPictureBox.Click += new System.EventHandler(this.turkeyFlagPictureBox_Click);
            // 
            // ukFlagPictureBox
            // 
            this.ukFlagPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ukFlagPictureBox.Image = Properties.Resources.UKFlag;
            this.ukFlagPictureBox.Location = new System.Drawing.Point(548, 12);
            this.ukFlagPictureBox.Name = "ukFlagPictureBox";
            this.ukFlagPictureBox.Size = new System.Drawing.Size(30, 20);
            this.ukFlagPictureBox.Click += new System.EventHandler(this.ukFlagPictureBox_Click);
            // 
            // bannerPictureBox
            // 
            this.bannerPictureBox.Image = Properties.Resources.BottomBanner;
            this.bannerPictureBox.Location = new System.Drawing.Point(12, 400);
            this.bannerPictureBox.Name = "bannerPictureBox";
            this.bannerPictureBox.Size = new System.Drawing.Size(566, 40);
            this.bannerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // PreloadInterface
            // 
            this.ClientSize = new System.Drawing.Size(590, 450);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.portComboBox);
            this.Controls.Add(this.refreshPortsButton);
            this.Controls.Add(this.baudLabel);
            this.Controls.Add(this.baudRateList);
            this.Controls.Add(this.parityLabel);
            this.Controls.Add(this.parityList);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.addressTextBox);
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.abortButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.deviceListView);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.turkeyFlagPictureBox);
            this.Controls.Add(this.ukFlagPictureBox);
            this.Controls.Add(this.bannerPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "PreloadInterface";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = SLocale.GetString("SearchTitle");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PreloadInterface_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.ComboBox portComboBox;
        private System.Windows.Forms.Button refreshPortsButton;
        private System.Windows.Forms.Label baudLabel;
        private System.Windows.Forms.CheckedListBox baudRateList;
        private System.Windows.Forms.Label parityLabel;
        private System.Windows.Forms.CheckedListBox parityList;
        private System.Windows.Forms.Label addressLabel;
        private EvtaDex.DeviceInterface.UserFiles.AddressTextBox addressTextBox;
        private System.Windows.Forms.Button searchButton;
        private System.Windows.Forms.Button abortButton;
        private ProgressBars.Basic.BasicProgressBar progressBar;
        private System.Windows.Forms.ListView deviceListView;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.PictureBox turkeyFlagPictureBox;
        private System.Windows.Forms.PictureBox ukFlagPictureBox;
        private System.Windows.Forms.PictureBox bannerPictureBox;
    }
}
