/*
 * Shows a dialog for editing one device register at a time, starting from a row picked in a grid
 * and stepping to the first, previous, next or last row. Each row's Adres cell is looked up on the
 * device, and initRegisterScreen rebuilds the editor in panel1 by the register's ValueType: a
 * NumericUpDown for 0, a ComboBox of parameter names for 1, a RegisterCombinedControl for 2.
 * Before every move, registerYaz turns the editor's content back into a raw short through Value
 * and, if it differs, hands it to the owner form's write queue. The constructor must store device
 * and grid before loading the first row, since the load reads both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevLib;
using EvtaDex.DeviceInterface.RegisterControls;

namespace EvtaDex.DeviceInterface
{
    public partial class SingleRegisterForm : Form
    {

        private Register register=null;
        /// <summary>
        /// Only the editor matching the current register's ValueType is rebuilt on each load; the
        /// other two fields keep their earlier references.
        /// </summary>
        private NumericUpDown upDown=null;
        private ComboBox combo = null;
        private RegisterCombinedControl upDownCombined = null;
        private Device device = null;
        private DataGridView grid = null;
        /// <summary>
        /// The row now shown; navigation handlers replace it only after yeniSatiraGit has loaded
        /// the new row, so their index checks use the row being left.
        /// </summary>
        private DataGridViewRow selectedRow = null;

        public SingleRegisterForm(Device _device, DataGridView _grid, DataGridViewRow _selectedRow)
        {
            this.InitializeComponent();
            this.device = _device;
            this.grid = _grid;
            this.selectedRow = _selectedRow;
            yeniSatiraGit(_selectedRow);
        }



        private void yeniSatiraGit(DataGridViewRow _selectedRow)
        {
            // The register is found through the row's Adres cell, not through the row's position
            // in the grid.
            this.register = device.GetRegisterByAddress(Convert.ToInt32(_selectedRow.Cells["Adres"].Value));
            
            // Disables the buttons that would move past the grid's ends; with a single row only
            // this first branch runs, because the else-if is skipped.
            if (_selectedRow.Index == 0)
            {
                this.ilkRegisterButton.Enabled = false;
                this.oncekiRegisterButton.Enabled = false;
            }
            else if(_selectedRow.Index == this.grid.Rows.Count-1)
            {
                this.sonRegisterButton.Enabled = false;
                this.sonrakiRegisterButton.Enabled = false;
            }

            this.initRegisterScreen();
        }

        private void initRegisterScreen()
        {
            // Disposes and removes the previous register's editor when navigating.
            for (int i = this.panel1.Controls.Count - 1; i >= 0; i--)
                this.panel1.Controls[i].Dispose();
            this.panel1.Controls.Clear();

            this.adres.Text = this.register.Address.ToString();
            this.isim.Text = this.register.Name;
            this.aciklama.Text = this.register.TurkishDescription;

            if (register.ValueType == 0)
            {
                this.upDown = new NumericUpDown();
                // Raw limits are scaled down by 10^DecimalPoint: with MaximumValue 500 and
                // DecimalPoint 1, Maximum becomes 50.0 and Increment 0.1.
                this.upDown.Maximum = (decimal)this.register.MaximumValue / (decimal)Math.Pow(10, this.register.DecimalPoint);
                this.upDown.Minimum = (decimal)this.register.MinimumValue / (decimal)Math.Pow(10, this.register.DecimalPoint);
                this.upDown.DecimalPlaces = this.register.DecimalPoint;
                this.upDown.Increment = 1 / (decimal)Math.Pow(10, this.register.DecimalPoint);
                this.upDown.Location = new System.Drawing.Point(10, 10);
                this.upDown.Size = new System.Drawing.Size(150, 20);
                // Set after Maximum and Minimum, because NumericUpDown throws when Value falls
                // outside its current range.
                this.upDown.Value = this.register.ScreenValue;

                this.panel1.Controls.Add(this.upDown);
            }
            else if (register.ValueType == 1)
            {
                this.combo = new ComboBox();
                for (int i = 0; i < register.ParameterList.Count; i++)
                {
                    this.combo.Items.Add(register.ParameterList[i].Name);
                }
                this.combo.Location = new System.Drawing.Point(10, 10);
                this.combo.Size = new System.Drawing.Size(150, 20);
                this.combo.DropDownStyle = ComboBoxStyle.DropDownList;
                // The raw register value is used directly as the list index, so it must lie
                // between 0 and ParameterList.Count - 1.
                this.combo.SelectedIndex = this.register.Value;

                this.panel1.Controls.Add(this.combo);
            }
            else if (register.ValueType == 2)
            {
                this.upDownCombined = new RegisterCombinedControl();

                // Unlike the other two editors, this one is also given the register itself.
                this.upDownCombined.ConnectedRegister = this.register;

                this.upDownCombined.Maximum = (decimal)this.register.MaximumValue / (decimal)Math.Pow(10, this.register.DecimalPoint);
                this.upDownCombined.Minimum = (decimal)this.register.MinimumValue / (decimal)Math.Pow(10, this.register.DecimalPoint);
                this.upDownCombined.DecimalPlaces = this.register.DecimalPoint;
                this.upDownCombined.Increment = 1 / (decimal)Math.Pow(10, this.register.DecimalPoint);
                this.upDownCombined.Location = new System.Drawing.Point(10, 10);
                this.upDownCombined.Size = new System.Drawing.Size(150, 20);
                this.upDownCombined.Value = this.register.ScreenValue;

                this.panel1.Controls.Add(this.upDownCombined);
            }
        }

        public Register Register
        {
            get { return this.register;}    
        }

        /// <summary>
        /// Converts the editor back to the raw register value by undoing the display scaling: 12.3
        /// with DecimalPoint 1 gives 123. Convert.ToInt16 rounds and throws if the result falls
        /// outside the short range. Returns -1 when ValueType is none of 0, 1 or 2.
        /// </summary>
        public short Value
        {
            get
            {
                short value = -1;

                if(this.register.ValueType == 0)
                {   
                    value = Convert.ToInt16(this.upDown.Value * (decimal)Math.Pow(10, this.register.DecimalPoint));
                }
                else if(this.register.ValueType == 1)
                {
                    value = Convert.ToInt16(this.combo.SelectedIndex);
                }
                else if (this.register.ValueType == 2)
                {
                    value = Convert.ToInt16(this.upDownCombined.Value * (decimal)Math.Pow(10, this.register.DecimalPoint));
                }

                return value;
            }
        }
        
        /// <summary>
        /// Must run before yeniSatiraGit, because loading another row replaces register and
        /// disposes the editor that Value reads.
        /// </summary>
        private void registerYaz()
        {
            // Only changed values are queued. The owner form must be a EvtaDexInterface for the
            // cast below.
            if(this.register.Value != this.Value)
            {
                ((EvtaDexInterface)base.Owner).yazmaPaketiEkle(this.device.Address, (ushort)this.register.Address,this.Value);
            }
        }

        /// <summary>
        /// Re-enables the backward buttons, since moving forward leaves the first row behind; on
        /// the last row the handler does nothing else.
        /// </summary>
        private void sonrakiRegisterButton_Click(object sender, EventArgs e)
        {
            this.oncekiRegisterButton.Enabled = true;
            this.ilkRegisterButton.Enabled = true;

            if (this.selectedRow.Index != this.grid.Rows.Count - 1)
            {
                this.registerYaz();

                DataGridViewRow row = this.grid.Rows[this.selectedRow.Index + 1];
                this.yeniSatiraGit(row);
                this.selectedRow = row;
            }
        }

        /// <summary>
        /// Mirror of the next-row handler: re-enables the forward buttons and, unless on row 0,
        /// writes the edit and loads the row above.
        /// </summary>
        private void oncekiRegisterButton_Click(object sender, EventArgs e)
        {
            this.sonrakiRegisterButton.Enabled = true;
            this.sonRegisterButton.Enabled = true;

            if (this.selectedRow.Index != 0)
            {
                this.registerYaz();

                DataGridViewRow row = this.grid.Rows[this.selectedRow.Index - 1];
                this.yeniSatiraGit(row);
                this.selectedRow = row;
                
            }
        }

        /// <summary>
        /// Jumps to row 0 even when it is already shown, still writing the current edit first.
        /// </summary>
        private void ilkRegisterButton_Click(object sender, EventArgs e)
        {
            this.sonrakiRegisterButton.Enabled = true;
            this.sonRegisterButton.Enabled = true;

            if (this.grid.Rows.Count != 0)
            {
                this.registerYaz();

                DataGridViewRow row = this.grid.Rows[0];
                this.yeniSatiraGit(row);
                this.selectedRow = row;
            }
        }

        private void sonRegisterButton_Click(object sender, EventArgs e)
        {
            this.oncekiRegisterButton.Enabled = true;
            this.ilkRegisterButton.Enabled = true;

            // Only guards against an empty grid; the write and reload also happen when the last
            // row is already shown.
            if (this.grid.Rows.Count != 0)
            {
                this.registerYaz();

                DataGridViewRow row = this.grid.Rows[this.grid.Rows.Count - 1];
                this.yeniSatiraGit(row);
                this.selectedRow = row;
            }
        }

    }
}
