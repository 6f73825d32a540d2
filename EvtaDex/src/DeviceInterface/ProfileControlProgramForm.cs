/*
 * Edits one step of a profile program held by a ProfileControlProgramManager, then queues the
 * edited step to the device as three register writes. The constructor sets the ranges of the two
 * numeric inputs from the manager's decimal-point settings and shows the requested step. Each
 * navigation button and the OK button first call registerYaz on the current step, and only then
 * does showStepValues load another step. registerYaz turns the form state into a duration code, a
 * scaled set value and a relay bit mask, updates the Step, passes three WritePacket objects to the
 * owning form and marks the program dirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO.Ports;
using DevLib;
using EvtaDex.ProfileControlProgram;
using EvtaDexInterface;
using EvtaDex.Localization;
namespace EvtaDex.DeviceInterface
{
	public class ProfileControlProgramForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label ProgramNoLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown stepSure;
		private System.Windows.Forms.NumericUpDown stepSetDegeri;
		private System.Windows.Forms.Label stepNo;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button sonRegisterButton;
		private System.Windows.Forms.Button sonrakiRegisterButton;
		private System.Windows.Forms.Button oncekiRegisterButton;
		private System.Windows.Forms.Button ilkRegisterButton;
		private System.Windows.Forms.Button cikisButton;
		private System.Windows.Forms.Button tamamButton;
		private System.Windows.Forms.CheckBox stepEND;
		private System.Windows.Forms.CheckBox stepHLD;
		private System.Windows.Forms.CheckBox stepAPR;
		private System.Windows.Forms.CheckBox R4CheckBox;
		private System.Windows.Forms.CheckBox R3CheckBox;
		private System.Windows.Forms.CheckBox R2CheckBox;
		private System.Windows.Forms.CheckBox R1CheckBox;

		private ProfileControlProgramManager manager = null;
		private Device device = null;
		private ProfileProgram profileProgram = null;
		/// <summary>
		/// The step being edited; showStepValues replaces it, and registerYaz writes into it.
		/// </summary>
		private Step step = null;
		private System.ComponentModel.IContainer components = null;

		public ProfileControlProgramForm()
		{
			InitializeComponent();
		}
		public ProfileControlProgramForm(Device _device, ProfileControlProgramManager _manager, int programIndex, int stepIndex)
			:this()
		{
			device = _device;
			manager = _manager;
			ProgramNoLabel.Text = SLocale.GetString("ProgramNum") + (programIndex+1).ToString();

			stepSure.DecimalPlaces = manager.DurationDecimalPoint;
			stepSure.Minimum = 0;
			// The duration range is 0 to 3600 raw units, scaled for display; with
			// DurationDecimalPoint 1 the input runs from 0 to 360.0 in steps of 0.1.
			stepSure.Maximum = 3600/(decimal)Math.Pow(10, manager.DurationDecimalPoint);
			stepSure.Increment = (decimal)(1/Math.Pow(10, manager.DurationDecimalPoint));
			// The set value range is -1999 to 9999 raw units; with DecimalPoint 1 the input shows
			// -199.9 to 999.9.
			stepSetDegeri.Minimum = (-1999)/(decimal)Math.Pow(10, manager.DecimalPoint);
			stepSetDegeri.Maximum = (9999)/(decimal)Math.Pow(10, manager.DecimalPoint);
			stepSetDegeri.DecimalPlaces = manager.DecimalPoint;
			stepSetDegeri.Increment = ((decimal)1/(decimal)Math.Pow(10, manager.DecimalPoint));
			profileProgram = manager.ProgramList[programIndex];
			step = profileProgram.StepList[stepIndex];
			showStepValues(step);

		}
		private void showStepValues(Step stepPar)
		{
			// This only disables the first/previous or last/next pair; the navigation handlers
			// re-enable the opposite pair before moving.
			if (stepPar.StepNo == 0)
			{
				ilkRegisterButton.Enabled = false;
				oncekiRegisterButton.Enabled = false;
			}
			else if (stepPar.StepNo == profileProgram.StepList.Count-1)
			{
				sonRegisterButton.Enabled = false;
				sonrakiRegisterButton.Enabled = false;
			}
			stepNo.Text = (stepPar.StepNo+1).ToString();
			stepAPR.Checked = stepPar.APR;
			stepHLD.Checked = stepPar.HLD;
			stepEND.Checked = stepPar.END;
			// The duration is loaded only for a plain timed step; otherwise the input keeps its
			// previous value. It is clamped because NumericUpDown.Value throws when set outside
			// Minimum and Maximum.
			if (!stepPar.APR && !stepPar.HLD && !stepPar.END)
			{
				decimal value = stepPar.Duration/(decimal)Math.Pow(10, manager.DurationDecimalPoint);
				if (value > stepSure.Maximum)
					stepSure.Value = stepSure.Maximum;
				else if (value < stepSure.Minimum)
					stepSure.Value = stepSure.Minimum;
				else stepSure.Value = value;
			}
			R1CheckBox.Checked = stepPar.Relay1;
			R2CheckBox.Checked = stepPar.Relay2;
			R3CheckBox.Checked = stepPar.Relay3;
			R4CheckBox.Checked = stepPar.Relay4;
			stepSetDegeri.Value = stepPar.SetValue;
			// Any later registerYaz call now writes into this step.
			step = stepPar;
		}

		/// <summary>
		/// A shared handler for APR, HLD and END keeps them mutually exclusive. Unchecking the
		/// others here raises this handler again with Checked false, and the duration input is
		/// re-enabled only once none of the three is checked.
		/// </summary>
		private void stepAPR_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckBox selected = (CheckBox)sender;
			string checkBoxName = selected.Name;
			if (selected.Checked)
			{
				stepSure.Enabled = false;
				if (checkBoxName == stepAPR.Name)
				{
					stepHLD.Checked = false; 
					stepEND.Checked = false;
				}
				else if (checkBoxName == stepHLD.Name)
				{
					stepAPR.Checked = false; 
					stepEND.Checked = false;
				}
				else
				{
					stepAPR.Checked = false;
					stepHLD.Checked = false;
				}
			}
			else//Checked = false
			{
				if (!(stepAPR.Checked || stepHLD.Checked || stepEND.Checked))
				{
					stepSure.Enabled = true;
				}
			}
		}
        

		/// <summary>
		/// This writes into the current step, so it must run before showStepValues replaces it.
		/// Owner must be an EvtaDexInterface.
		/// </summary>
		private void registerYaz()
		{
			step.APR = stepAPR.Checked;
			step.HLD = stepHLD.Checked;
			step.END = stepEND.Checked;
			// A mode flag replaces the duration with a code: -1 for APR, -2 for HLD, -3 for END.
			// Otherwise the value is scaled to raw units, so 12.5 with DurationDecimalPoint 1
			// becomes 125.
			short duration = 0;
			if (step.APR)
			{
				duration = -1;
			}
			else if (step.HLD)
			{
				duration = -2;
			}
			else if (step.END)
			{
				duration = -3;
			}
			else
			{
				duration = (Convert.ToInt16(stepSure.Value*(decimal)Math.Pow(10, manager.DurationDecimalPoint)));
			}
			// The relays form a bit mask: R1 is 1, R2 is 2, R3 is 4 and R4 is 8, so R1 plus R3
			// gives 5.
			short cikislar = 0;
			if (R1CheckBox.Checked)
			{
				cikislar +=1;
			}
			if (R2CheckBox.Checked)
			{
				cikislar +=2;
			}
			if (R3CheckBox.Checked)
			{
				cikislar +=4;
			}
			if (R4CheckBox.Checked)
			{
				cikislar +=8;
			}

			step.Duration = duration;
			step.SetValue = stepSetDegeri.Value;
			// The value is scaled back to raw units, so 25.3 with DecimalPoint 1 becomes 253.
			short setDegeri = Convert.ToInt16(stepSetDegeri.Value * (decimal)Math.Pow(10, manager.DecimalPoint));
			// Each step takes three consecutive registers from 10000. Program 1 with 10 steps per
			// program and step 2 gives 1*10*3 + 2*3 + 10000 = 10036.
			ushort register = (ushort)(profileProgram.ProgramNumber * manager.NumberofStepsPerProgram * 3 + step.StepNo * 3 + 10000);
			// The packets go in register order: duration, set value, then the relay mask.
			WritePacket[] packet = new WritePacket[3];
			packet[0] = new WritePacket(device.Address, register, duration);
			packet[1] = new WritePacket(device.Address, (ushort)(register + 1), setDegeri);
			packet[2] = new WritePacket(device.Address, (ushort)(register + 2), cikislar);
			((EvtaDexInterface)Owner).yazmaPaketiEkle(packet);
			profileProgram.Dirty = true;
		}

		/// <summary>
		/// The current step is saved before jumping, so its edits are queued before step 0 replaces
		/// it.
		/// </summary>
		private void ilkRegisterButton_Click(object sender, System.EventArgs e)
		{
			sonrakiRegisterButton.Enabled = true;
			sonRegisterButton.Enabled = true;
			registerYaz();
			Step newStep = profileProgram.StepList[0];
			showStepValues(newStep);

		}

		private void oncekiRegisterButton_Click(object sender, System.EventArgs e)
		{
			sonrakiRegisterButton.Enabled = true;
			sonRegisterButton.Enabled = true;
			// This guard keeps the index from going to -1 when already on the first step.
			if (step.StepNo != 0)
			{
				registerYaz();
				Step newStep = profileProgram.StepList[(step.StepNo-1)];
				showStepValues(newStep);
			}

		}

		private void sonrakiRegisterButton_Click(object sender, System.EventArgs e)
		{
			oncekiRegisterButton.Enabled = true;
			ilkRegisterButton.Enabled = true;
			// This guard keeps the index within the list on the last step.
			if (step.StepNo != (profileProgram.StepList.Count-1))
			{
				registerYaz();
				Step newStep = profileProgram.StepList[(step.StepNo+1)];
				showStepValues(newStep);
			}

		}

		private void sonRegisterButton_Click(object sender, System.EventArgs e)
		{
			oncekiRegisterButton.Enabled = true;
			ilkRegisterButton.Enabled = true;
			registerYaz();
			Step newStep = profileProgram.StepList[(profileProgram.StepList.Count-1)];
			showStepValues(newStep);
		}

		private void tamamButton_Click(object sender, System.EventArgs e)
		{
			// The OK button's DialogResult closes the form after this writes the step being shown.
			// Cancel writes nothing, but steps left through navigation are already queued.
			registerYaz();
		}
		/// <summary>
		/// Kullanılmakta olan tüm kaynakları temizleyin.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary>
		/// Designer desteği için gerekli bir metot - bu metodun
		/// içeriğini kod düzenleyici ile değiştirmeyin.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileControlProgramForm));
			ProgramNoLabel = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			stepSure = new System.Windows.Forms.NumericUpDown();
			stepSetDegeri = new System.Windows.Forms.NumericUpDown();
			stepNo = new System.Windows.Forms.Label();
			groupBox1 = new System.Windows.Forms.GroupBox();
			R4CheckBox = new System.Windows.Forms.CheckBox();
			R3CheckBox = new System.Windows.Forms.CheckBox();
			R2CheckBox = new System.Windows.Forms.CheckBox();
			R1CheckBox = new System.Windows.Forms.CheckBox();
			stepEND = new System.Windows.Forms.CheckBox();
			stepHLD = new System.Windows.Forms.CheckBox();
			stepAPR = new System.Windows.Forms.CheckBox();
			sonRegisterButton = new System.Windows.Forms.Button();
			sonrakiRegisterButton = new System.Windows.Forms.Button();
			oncekiRegisterButton = new System.Windows.Forms.Button();
			ilkRegisterButton = new System.Windows.Forms.Button();
			cikisButton = new System.Windows.Forms.Button();
			tamamButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(stepSure)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(stepSetDegeri)).BeginInit();
			groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ProgramNoLabel
			// 
			ProgramNoLabel.AccessibleDescription = null;
			ProgramNoLabel.AccessibleName = null;
			resources.ApplyResources(ProgramNoLabel, "ProgramNoLabel");
			ProgramNoLabel.Name = "ProgramNoLabel";
			// 
			// label1
			// 
			label1.AccessibleDescription = null;
			label1.AccessibleName = null;
			resources.ApplyResources(label1, "label1");
			label1.Font = null;
			label1.Name = "label1";
			// 
			// label2
			// 
			label2.AccessibleDescription = null;
			label2.AccessibleName = null;
			resources.ApplyResources(label2, "label2");
			label2.Font = null;
			label2.Name = "label2";
			// 
			// label3
			// 
			label3.AccessibleDescription = null;
			label3.AccessibleName = null;
			resources.ApplyResources(label3, "label3");
			label3.Font = null;
			label3.Name = "label3";
			// 
			// stepSure
			// 
			stepSure.AccessibleDescription = null;
			stepSure.AccessibleName = null;
			resources.ApplyResources(stepSure, "stepSure");
			stepSure.Font = null;
			stepSure.Name = "stepSure";
			// 
			// stepSetDegeri
			// 
			stepSetDegeri.AccessibleDescription = null;
			stepSetDegeri.AccessibleName = null;
			resources.ApplyResources(stepSetDegeri, "stepSetDegeri");
			stepSetDegeri.Font = null;
			stepSetDegeri.Name = "stepSetDegeri";
			// 
			// stepNo
			// 
			stepNo.AccessibleDescription = null;
			stepNo.AccessibleName = null;
			resources.ApplyResources(stepNo, "stepNo");
			stepNo.BackColor = System.Drawing.Color.Transparent;
			stepNo.Name = "stepNo";
			// 
			// groupBox1
			// 
			groupBox1.AccessibleDescription = null;
			groupBox1.AccessibleName = null;
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.BackgroundImage = null;
			groupBox1.Controls.Add(this.R4CheckBox);
			groupBox1.Controls.Add(this.R3CheckBox);
			groupBox1.Controls.Add(this.R2CheckBox);
			groupBox1.Controls.Add(this.R1CheckBox);
			groupBox1.Controls.Add(this.stepEND);
			groupBox1.Controls.Add(this.stepHLD);
			groupBox1.Controls.Add(this.stepAPR);
			groupBox1.Controls.Add(stepNo);
			groupBox1.Controls.Add(stepSetDegeri);
			groupBox1.Controls.Add(stepSure);
			groupBox1.Controls.Add(label3);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(label1);
			groupBox1.Font = null;
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// R4CheckBox
			// 
			this.R4CheckBox.AccessibleDescription = null;
			this.R4CheckBox.AccessibleName = null;
			resources.ApplyResources(this.R4CheckBox, "R4CheckBox");
			this.R4CheckBox.BackgroundImage = null;
			this.R4CheckBox.Font = null;
			this.R4CheckBox.Name = "R4CheckBox";
			this.R4CheckBox.UseVisualStyleBackColor = true;
			// 
			// R3CheckBox
			// 
			this.R3CheckBox.AccessibleDescription = null;
			this.R3CheckBox.AccessibleName = null;
			resources.ApplyResources(this.R3CheckBox, "R3CheckBox");
			this.R3CheckBox.BackgroundImage = null;
			this.R3CheckBox.Font = null;
			this.R3CheckBox.Name = "R3CheckBox";
			this.R3CheckBox.UseVisualStyleBackColor = true;
			// 
			// R2CheckBox
			// 
			this.R2CheckBox.AccessibleDescription = null;
			this.R2CheckBox.AccessibleName = null;
			resources.ApplyResources(this.R2CheckBox, "R2CheckBox");
			this.R2CheckBox.BackgroundImage = null;
			this.R2CheckBox.Font = null;
			this.R2CheckBox.Name = "R2CheckBox";
			this.R2CheckBox.UseVisualStyleBackColor = true;
			// 
			// R1CheckBox
			// 
			this.R1CheckBox.AccessibleDescription = null;
			this.R1CheckBox.AccessibleName = null;
			resources.ApplyResources(this.R1CheckBox, "R1CheckBox");
			this.R1CheckBox.BackgroundImage = null;
			this.R1CheckBox.Font = null;
			this.R1CheckBox.Name = "R1CheckBox";
			this.R1CheckBox.UseVisualStyleBackColor = true;
			// 
			// stepEND
			// 
			this.stepEND.AccessibleDescription = null;
			this.stepEND.AccessibleName = null;
			resources.ApplyResources(this.stepEND, "stepEND");
			this.stepEND.BackgroundImage = null;
			this.stepEND.Font = null;
			this.stepEND.Name = "stepEND";
			this.stepEND.UseVisualStyleBackColor = true;
			this.stepEND.CheckedChanged += new System.EventHandler(this.stepAPR_CheckedChanged);
			// 
			// stepHLD
			// 
			this.stepHLD.AccessibleDescription = null;
			this.stepHLD.AccessibleName = null;
			resources.ApplyResources(this.stepHLD, "stepHLD");
			this.stepHLD.BackgroundImage = null;
			this.stepHLD.Font = null;
			this.stepHLD.Name = "stepHLD";
			this.stepHLD.UseVisualStyleBackColor = true;
			this.stepHLD.CheckedChanged += new System.EventHandler(this.stepAPR_CheckedChanged);
			// 
			// stepAPR
			// 
			this.stepAPR.AccessibleDescription = null;
			this.stepAPR.AccessibleName = null;
			resources.ApplyResources(this.stepAPR, "stepAPR");
			this.stepAPR.BackgroundImage = null;
			this.stepAPR.Font = null;
			this.stepAPR.Name = "stepAPR";
			this.stepAPR.UseVisualStyleBackColor = true;
			this.stepAPR.CheckedChanged += new System.EventHandler(this.stepAPR_CheckedChanged);
			// 
			// sonRegisterButton
			// 
			sonRegisterButton.AccessibleDescription = null;
			sonRegisterButton.AccessibleName = null;
			resources.ApplyResources(sonRegisterButton, "sonRegisterButton");
			sonRegisterButton.BackgroundImage = null;
			sonRegisterButton.Name = "sonRegisterButton";
			sonRegisterButton.UseVisualStyleBackColor = true;
			sonRegisterButton.Click += new System.EventHandler(this.sonRegisterButton_Click);
			// 
			// sonrakiRegisterButton
			// 
			sonrakiRegisterButton.AccessibleDescription = null;
			sonrakiRegisterButton.AccessibleName = null;
			resources.ApplyResources(sonrakiRegisterButton, "sonrakiRegisterButton");
			sonrakiRegisterButton.BackgroundImage = null;
			sonrakiRegisterButton.Name = "sonrakiRegisterButton";
			sonrakiRegisterButton.UseVisualStyleBackColor = true;
			sonrakiRegisterButton.Click += new System.EventHandler(this.sonrakiRegisterButton_Click);
			// 
			// oncekiRegisterButton
			// 
			oncekiRegisterButton.AccessibleDescription = null;
			oncekiRegisterButton.AccessibleName = null;
			resources.ApplyResources(oncekiRegisterButton, "oncekiRegisterButton");
			oncekiRegisterButton.BackgroundImage = null;
			oncekiRegisterButton.Name = "oncekiRegisterButton";
			oncekiRegisterButton.UseVisualStyleBackColor = true;
			oncekiRegisterButton.Click += new System.EventHandler(this.oncekiRegisterButton_Click);
			// 
			// ilkRegisterButton
			// 
			ilkRegisterButton.AccessibleDescription = null;
			ilkRegisterButton.AccessibleName = null;
			resources.ApplyResources(ilkRegisterButton, "ilkRegisterButton");
			ilkRegisterButton.BackgroundImage = null;
			ilkRegisterButton.Name = "ilkRegisterButton";
			ilkRegisterButton.UseVisualStyleBackColor = true;
			ilkRegisterButton.Click += new System.EventHandler(this.ilkRegisterButton_Click);
			// 
			// cikisButton
			// 
			cikisButton.AccessibleDescription = null;
			cikisButton.AccessibleName = null;
			resources.ApplyResources(cikisButton, "cikisButton");
			cikisButton.BackgroundImage = null;
			cikisButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cikisButton.Font = null;
			cikisButton.Name = "cikisButton";
			cikisButton.UseVisualStyleBackColor = true;
			// 
			// tamamButton
			// 
			tamamButton.AccessibleDescription = null;
			tamamButton.AccessibleName = null;
			resources.ApplyResources(tamamButton, "tamamButton");
			tamamButton.BackgroundImage = null;
			tamamButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			tamamButton.Font = null;
			tamamButton.Name = "tamamButton";
			tamamButton.UseVisualStyleBackColor = true;
			tamamButton.Click += new System.EventHandler(this.tamamButton_Click);
			// 
			// ProfileControlProgramForm
			// 
			this.AcceptButton = tamamButton;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.CancelButton = cikisButton;
			this.Controls.Add(sonRegisterButton);
			this.Controls.Add(sonrakiRegisterButton);
			this.Controls.Add(oncekiRegisterButton);
			this.Controls.Add(ilkRegisterButton);
			this.Controls.Add(cikisButton);
			this.Controls.Add(tamamButton);
			this.Controls.Add(groupBox1);
			this.Controls.Add(ProgramNoLabel);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = null;
			this.Name = "ProfileControlProgramForm";
			((System.ComponentModel.ISupportInitialize)(stepSure)).EndInit();
			((System.ComponentModel.ISupportInitialize)(stepSetDegeri)).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
