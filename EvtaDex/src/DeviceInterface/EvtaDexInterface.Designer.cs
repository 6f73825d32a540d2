using EvtaDex.Localization;

namespace EvtaDex.DeviceInterface
{
    partial class EvtaDexInterface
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSnapshotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadSnapshotMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.registersTab = new System.Windows.Forms.TabPage();
            this.registerGrid = new System.Windows.Forms.DataGridView();
            this.programsTab = new System.Windows.Forms.TabPage();
            this.programGrid = new System.Windows.Forms.DataGridView();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.comStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.snapshotSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.snapshotLoadDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.registerGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.programGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileMenuItem });
            this.menuStrip.Name = "menuStrip";
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.saveSnapshotMenuItem, this.loadSnapshotMenuItem, this.exitMenuItem });
            this.fileMenuItem.Text = SLocale.GetString("FileMenu");
            this.saveSnapshotMenuItem.Text = SLocale.GetString("SaveSnapshot");
            this.saveSnapshotMenuItem.Click += new System.EventHandler(this.saveSnapshotMenuItem_Click);
            this.loadSnapshotMenuItem.Text = SLocale.GetString("LoadSnapshot");
            this.loadSnapshotMenuItem.Click += new System.EventHandler(this.loadSnapshotMenuItem_Click);
            this.exitMenuItem.Text = SLocale.GetString("Exit");
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.registersTab);
            this.tabControl.Controls.Add(this.programsTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.registersTab.Controls.Add(this.registerGrid);
            this.registersTab.Name = "registersTab";
            this.registersTab.Text = SLocale.GetString("Registers");
            this.programsTab.Controls.Add(this.programGrid);
            this.programsTab.Name = "programsTab";
            this.programsTab.Text = SLocale.GetString("Programs");
            // 
            // registerGrid: double-click edits the register
            // 
            this.registerGrid.AllowUserToAddRows = false;
            this.registerGrid.AllowUserToDeleteRows = false;
            this.registerGrid.Columns.Add("Adres", SLocale.GetString("Address"));
            this.registerGrid.Columns.Add("Isim", SLocale.GetString("RegName"));
            this.registerGrid.Columns.Add("Deger", SLocale.GetString("RegValue"));
            this.registerGrid.Columns.Add("Aciklama", SLocale.GetString("Explanation"));
            // The rows stay in register order: a refresh writes each value by row index.
            foreach (System.Windows.Forms.DataGridViewColumn column in this.registerGrid.Columns)
                column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.registerGrid.Columns[0].Width = 60;
            this.registerGrid.Columns[1].Width = 160;
            this.registerGrid.Columns[2].Width = 100;
            this.registerGrid.Columns[3].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.registerGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.registerGrid.MultiSelect = false;
            this.registerGrid.Name = "registerGrid";
            this.registerGrid.ReadOnly = true;
            this.registerGrid.RowHeadersVisible = false;
            this.registerGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.registerGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.registerGrid_CellDoubleClick);
            // 
            // programGrid: a row per program, a column per step; double-click edits the step
            // 
            this.programGrid.AllowUserToAddRows = false;
            this.programGrid.AllowUserToDeleteRows = false;
            this.programGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.programGrid.MultiSelect = false;
            this.programGrid.Name = "programGrid";
            this.programGrid.ReadOnly = true;
            this.programGrid.RowHeadersWidth = 110;
            this.programGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.programGrid_CellDoubleClick);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.comStatusLabel });
            this.statusStrip.Name = "statusStrip";
            this.comStatusLabel.Name = "comStatusLabel";
            // 
            // snapshot file dialogs
            // 
            this.snapshotSaveDialog.DefaultExt = "sbk";
            this.snapshotSaveDialog.Filter = SLocale.GetString("SnapshotFileFilter");
            this.snapshotLoadDialog.DefaultExt = "sbk";
            this.snapshotLoadDialog.Filter = SLocale.GetString("SnapshotFileFilter");
            // 
            // EvtaDexInterface
            // 
            this.ClientSize = new System.Drawing.Size(720, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "EvtaDexInterface";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.EvtaDexInterface_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EvtaDexInterface_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.registerGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.programGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSnapshotMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadSnapshotMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage registersTab;
        private System.Windows.Forms.DataGridView registerGrid;
        private System.Windows.Forms.TabPage programsTab;
        private System.Windows.Forms.DataGridView programGrid;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel comStatusLabel;
        private System.Windows.Forms.SaveFileDialog snapshotSaveDialog;
        private System.Windows.Forms.OpenFileDialog snapshotLoadDialog;
    }
}
