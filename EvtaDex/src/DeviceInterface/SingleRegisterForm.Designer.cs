namespace EvtaDex.DeviceInterface
{
    partial class SingleRegisterForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleRegisterForm));
            this.cikisButton = new System.Windows.Forms.Button();
            this.tamamButton = new System.Windows.Forms.Button();
            this.aciklama = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.isim = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.adres = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.registerGroup = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ilkRegisterButton = new System.Windows.Forms.Button();
            this.oncekiRegisterButton = new System.Windows.Forms.Button();
            this.sonrakiRegisterButton = new System.Windows.Forms.Button();
            this.sonRegisterButton = new System.Windows.Forms.Button();
            this.registerGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // cikisButton
            // 
            this.cikisButton.AccessibleDescription = null;
            this.cikisButton.AccessibleName = null;
            resources.ApplyResources(this.cikisButton, "cikisButton");
            this.cikisButton.BackgroundImage = null;
            this.cikisButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cikisButton.Font = null;
            this.cikisButton.Name = "cikisButton";
            this.cikisButton.UseVisualStyleBackColor = true;
            // 
            // tamamButton
            // 
            this.tamamButton.AccessibleDescription = null;
            this.tamamButton.AccessibleName = null;
            resources.ApplyResources(this.tamamButton, "tamamButton");
            this.tamamButton.BackgroundImage = null;
            this.tamamButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.tamamButton.Font = null;
            this.tamamButton.Name = "tamamButton";
            this.tamamButton.UseVisualStyleBackColor = true;
            // 
            // aciklama
            // 
            this.aciklama.AccessibleDescription = null;
            this.aciklama.AccessibleName = null;
            resources.ApplyResources(this.aciklama, "aciklama");
            this.aciklama.BackColor = System.Drawing.Color.Transparent;
            this.aciklama.Name = "aciklama";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Name = "label3";
            // 
            // isim
            // 
            this.isim.AccessibleDescription = null;
            this.isim.AccessibleName = null;
            resources.ApplyResources(this.isim, "isim");
            this.isim.BackColor = System.Drawing.Color.Transparent;
            this.isim.Name = "isim";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Name = "label2";
            // 
            // adres
            // 
            this.adres.AccessibleDescription = null;
            this.adres.AccessibleName = null;
            resources.ApplyResources(this.adres, "adres");
            this.adres.BackColor = System.Drawing.Color.Transparent;
            this.adres.Name = "adres";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Name = "label1";
            // 
            // registerGroup
            // 
            this.registerGroup.AccessibleDescription = null;
            this.registerGroup.AccessibleName = null;
            resources.ApplyResources(this.registerGroup, "registerGroup");
            this.registerGroup.BackgroundImage = null;
            this.registerGroup.Controls.Add(this.panel1);
            this.registerGroup.Controls.Add(this.label4);
            this.registerGroup.Controls.Add(this.label3);
            this.registerGroup.Controls.Add(this.isim);
            this.registerGroup.Controls.Add(this.label2);
            this.registerGroup.Controls.Add(this.adres);
            this.registerGroup.Controls.Add(this.label1);
            this.registerGroup.Controls.Add(this.aciklama);
            this.registerGroup.Font = null;
            this.registerGroup.Name = "registerGroup";
            this.registerGroup.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = null;
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // ilkRegisterButton
            // 
            this.ilkRegisterButton.AccessibleDescription = null;
            this.ilkRegisterButton.AccessibleName = null;
            resources.ApplyResources(this.ilkRegisterButton, "ilkRegisterButton");
            this.ilkRegisterButton.BackgroundImage = null;
            this.ilkRegisterButton.Name = "ilkRegisterButton";
            this.ilkRegisterButton.UseVisualStyleBackColor = true;
            this.ilkRegisterButton.Click += new System.EventHandler(this.ilkRegisterButton_Click);
            // 
            // oncekiRegisterButton
            // 
            this.oncekiRegisterButton.AccessibleDescription = null;
            this.oncekiRegisterButton.AccessibleName = null;
            resources.ApplyResources(this.oncekiRegisterButton, "oncekiRegisterButton");
            this.oncekiRegisterButton.BackgroundImage = null;
            this.oncekiRegisterButton.Name = "oncekiRegisterButton";
            this.oncekiRegisterButton.UseVisualStyleBackColor = true;
            this.oncekiRegisterButton.Click += new System.EventHandler(this.oncekiRegisterButton_Click);
            // 
            // sonrakiRegisterButton
            // 
            this.sonrakiRegisterButton.AccessibleDescription = null;
            this.sonrakiRegisterButton.AccessibleName = null;
            resources.ApplyResources(this.sonrakiRegisterButton, "sonrakiRegisterButton");
            this.sonrakiRegisterButton.BackgroundImage = null;
            this.sonrakiRegisterButton.Name = "sonrakiRegisterButton";
            this.sonrakiRegisterButton.UseVisualStyleBackColor = true;
            this.sonrakiRegisterButton.Click += new System.EventHandler(this.sonrakiRegisterButton_Click);
            // 
            // sonRegisterButton
            // 
            this.sonRegisterButton.AccessibleDescription = null;
            this.sonRegisterButton.AccessibleName = null;
            resources.ApplyResources(this.sonRegisterButton, "sonRegisterButton");
            this.sonRegisterButton.BackgroundImage = null;
            this.sonRegisterButton.Name = "sonRegisterButton";
            this.sonRegisterButton.UseVisualStyleBackColor = true;
            this.sonRegisterButton.Click += new System.EventHandler(this.sonRegisterButton_Click);
            // 
            // SingleRegisterForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.sonRegisterButton);
            this.Controls.Add(this.sonrakiRegisterButton);
            this.Controls.Add(this.oncekiRegisterButton);
            this.Controls.Add(this.ilkRegisterButton);
            this.Controls.Add(this.registerGroup);
            this.Controls.Add(this.cikisButton);
            this.Controls.Add(this.tamamButton);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "SingleRegisterForm";
            this.registerGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button cikisButton;
        private System.Windows.Forms.Button tamamButton;
        private System.Windows.Forms.Label aciklama;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label isim;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label adres;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox registerGroup;
        private System.Windows.Forms.Button ilkRegisterButton;
        private System.Windows.Forms.Button oncekiRegisterButton;
        private System.Windows.Forms.Button sonrakiRegisterButton;
        private System.Windows.Forms.Button sonRegisterButton;
        private System.Windows.Forms.Panel panel1;
    }
}
