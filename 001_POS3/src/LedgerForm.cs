/*
 * Runs a full-screen ledger screen where the user records dated credit and debit entries, sees
 * them in a grid, and reads the credit and debit totals and a profit-or-loss figure. SetupForm
 * builds every control in code and then calls LoadLedger once the grid and both labels exist.
 * Adding and deleting go through DatabaseHelper and then call LoadLedger again. LoadLedger rebinds
 * the grid from a fresh DataTable and recomputes the totals, so the screen is redrawn from stored
 * data after each change. The currency symbol is read once, when the form is created.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class LedgerForm : Form
    {
        private DateTimePicker datePicker;
        private TextBox txtParticular, txtNotes;
        private NumericUpDown numAmount;
        private ComboBox cmbType;
        private Button btnAdd, btnDelete;
        private DataGridView dgvLedger;
        private Label lblTotals, lblPnL;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// As a field initializer this runs before the constructor body, so a symbol changed
        /// elsewhere later is only picked up by a newly opened LedgerForm.
        /// </summary>
        private string currencySymbol = DatabaseHelper.GetCurrency();

        public LedgerForm()
        {
            // SetupForm reads ClientSize to place the profit label and size the grid, so the
            // 800x450 client size set here must already be in place.
            InitializeComponent();
            SetupForm();
        }

        private void SetupForm()
        {
            this.Text = "Ledger Book";
            this.WindowState = FormWindowState.Maximized; // ✅ Fullscreen
            this.BackColor = Color.White;

            // ✅ Header
            Label lblTitle = new Label()
            {
                Text = "ADD LEDGER ENTRY",
                Font = new Font("Segoe UI", 24, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(50, 30)
            };
            this.Controls.Add(lblTitle);

            // ✅ PnL Label at top-right
            lblPnL = new Label()
            {
                Font = new Font("Segoe UI", 20, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(this.ClientSize.Width - 400, 30),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                TextAlign = ContentAlignment.MiddleRight,
                ForeColor = Color.DarkGreen
            };
            // Anchored top-right so it keeps its distance from the right edge when the form
            // resizes; its text and colour are set by LoadLedger.
            this.Controls.Add(lblPnL);

            // ✅ Input fields
            int labelX = 50, inputWidth = 300, fieldY = 100, gap = 50;

            // Each row is a 130 px label plus a 10 px gap, so every input starts at x = 190. Rows
            // step down 50 px from y = 100, so Notes lands at 100 + 4 * 50 = 300.
            Label lblDate = new Label() { Text = "Date:", Location = new Point(labelX, fieldY), Size = new Size(130, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(lblDate);
            datePicker = new DateTimePicker() { Location = new Point(labelX + 130 + 10, fieldY), Size = new Size(inputWidth, 30), Font = new Font("Segoe UI", 14), Format = DateTimePickerFormat.Short };
            this.Controls.Add(datePicker);

            Label lblParticular = new Label() { Text = "Particular:", Location = new Point(labelX, fieldY + gap), Size = new Size(130, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(lblParticular);
            txtParticular = new TextBox() { Location = new Point(labelX + 130 + 10, fieldY + gap), Size = new Size(inputWidth, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(txtParticular);

            Label lblAmount = new Label() { Text = "Amount:", Location = new Point(labelX, fieldY + 2 * gap), Size = new Size(130, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(lblAmount);
            // Minimum 0 lets the reset after an add put the value back to 0. BtnAdd_Click refuses
            // zero, so only amounts from 0.01 to 1,000,000 reach the database.
            numAmount = new NumericUpDown() { Location = new Point(labelX + 130 + 10, fieldY + 2 * gap), Size = new Size(inputWidth, 30), Font = new Font("Segoe UI", 14), DecimalPlaces = 2, Minimum = 0, Maximum = 1000000 };
            this.Controls.Add(numAmount);

            Label lblType = new Label() { Text = "Type:", Location = new Point(labelX, fieldY + 3 * gap), Size = new Size(130, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(lblType);
            cmbType = new ComboBox() { Location = new Point(labelX + 130 + 10, fieldY + 3 * gap), Size = new Size(inputWidth, 30), Font = new Font("Segoe UI", 14), DropDownStyle = ComboBoxStyle.DropDownList };
            // These exact strings are what LoadLedger compares against when colouring rows and
            // summing totals.
            cmbType.Items.AddRange(new[] { "Credit", "Debit" });
            // DropDownList blocks free text, and with index 0 selected SelectedItem has a value
            // when BtnAdd_Click reads it.
            cmbType.SelectedIndex = 0;
            this.Controls.Add(cmbType);

            Label lblNotes = new Label() { Text = "Notes:", Location = new Point(labelX, fieldY + 4 * gap), Size = new Size(130, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(lblNotes);
            txtNotes = new TextBox() { Location = new Point(labelX + 130 + 10, fieldY + 4 * gap), Size = new Size(inputWidth, 30), Font = new Font("Segoe UI", 14) };
            this.Controls.Add(txtNotes);

            // ✅ Buttons
            btnAdd = new Button()
            {
                Text = "➕ Add Entry",
                Location = new Point(labelX + 130 + 10, fieldY + 5 * gap + 10),
                Size = new Size(140, 40),
                BackColor = Color.LightGreen,
                Font = new Font("Segoe UI", 12, FontStyle.Regular)
            };
            btnAdd.Click += BtnAdd_Click;
            this.Controls.Add(btnAdd);

            // The buttons share y = 100 + 5 * 50 + 10 = 360, with left edges at 190, 340 and 540.
            btnDelete = new Button()
            {
                Text = "🗑️ Delete Selected",
                Location = new Point(labelX + 130 + 160, fieldY + 5 * gap + 10),
                Size = new Size(180, 40),
                BackColor = Color.IndianRed,
                Font = new Font("Segoe UI", 12, FontStyle.Regular)
            };
            btnDelete.Click += BtnDelete_Click;
            this.Controls.Add(btnDelete);

            Button btnClose = new Button()
            {
                Text = "❌ Close",
                Location = new Point(labelX + 130 + 360, fieldY + 5 * gap + 10),
                Size = new Size(140, 40),
                BackColor = Color.LightCoral,
                Font = new Font("Segoe UI", 12, FontStyle.Regular)
            };
            btnClose.Click += (s, e) => this.Close();
            this.Controls.Add(btnClose);

            // ✅ DataGridView
            dgvLedger = new DataGridView()
            {
                Location = new Point(50, 420),
                Size = new Size(this.ClientSize.Width - 100, this.ClientSize.Height - 480),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                ReadOnly = true,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                RowTemplate = { Height = 40 },
                BorderStyle = BorderStyle.Fixed3D
            };
            // ReadOnly plus no user-added rows means the grid shows only what LoadLedger binds.
            // Full-row selection is what fills SelectedRows for BtnDelete_Click.
            this.Controls.Add(dgvLedger);

            // ✅ Totals
            lblTotals = new Label()
            {
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(50, dgvLedger.Bottom + 20),
                ForeColor = Color.DarkSlateGray
            };
            this.Controls.Add(lblTotals);

            // This call comes after lblTotals and lblPnL are created because LoadLedger writes to
            // both.
            LoadLedger();

            // The grid keeps 60 px below it for the totals, which follow its bottom edge.
            this.Resize += (s, e) =>
            {
                // Keeps a 50 px margin on each side of the grid.
                dgvLedger.Width = this.ClientSize.Width - 100;
                dgvLedger.Height = this.ClientSize.Height - 480;
                lblTotals.Top = dgvLedger.Bottom + 20;
            };
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            string particular = txtParticular.Text.Trim();
            decimal amount = numAmount.Value;
            string notes = txtNotes.Text.Trim();
            // SelectedItem has a value here because the list is DropDownList and is reset to index
            // 0 after each add.
            string type = cmbType.SelectedItem.ToString();

            // The particular is checked after trimming, so text that is only spaces is refused,
            // and so is an amount of 0.
            if (string.IsNullOrWhiteSpace(particular) || amount <= 0)
            {
                MessageBox.Show("Enter valid particular and amount.");
                return;
            }

            // The picker's Short format hides the time of day, but Value still carries it along
            // with the date.
            DatabaseHelper.AddLedgerEntry(datePicker.Value, particular, amount, type, notes);
            // The grid and totals are reloaded from the database, so the new row appears only as
            // it was stored.
            LoadLedger();

            // Inputs are cleared only after a successful add; when validation fails the user's
            // text stays in place to be corrected.
            txtParticular.Clear();
            numAmount.Value = 0;
            txtNotes.Clear();
            cmbType.SelectedIndex = 0;
        }

        private void LoadLedger()
        {
            DataTable tbl = DatabaseHelper.GetLedgerEntries();
            // The source is cleared first so the grid rebuilds its columns from the new table.
            dgvLedger.DataSource = null;
            dgvLedger.DataSource = tbl;

            // Id is hidden rather than removed because BtnDelete_Click reads it from the selected
            // row's cells.
            if (dgvLedger.Columns.Contains("Id"))
                dgvLedger.Columns["Id"].Visible = false;

            // ✅ Color rows by type
            foreach (DataGridViewRow row in dgvLedger.Rows)
            {
                // The ?. handles a null cell value. Types other than Credit or Debit keep the
                // default text colour.
                var type = row.Cells["Type"].Value?.ToString();
                if (type == "Credit")
                    row.DefaultCellStyle.ForeColor = Color.DarkGreen;
                else if (type == "Debit")
                    row.DefaultCellStyle.ForeColor = Color.DarkRed;
            }

            // Totals are summed from the DataTable rather than the grid rows. For example, credits
            // of 500 and 200 and one debit of 300 give Total Credit 700.00 and Total Debit 300.00.
            // Rows of any other type are left out of both sums.
            decimal totalCredit = 0, totalDebit = 0;
            foreach (DataRow row in tbl.Rows)
            {
                var amt = Convert.ToDecimal(row["Amount"]);
                var type = row["Type"].ToString();

                if (type == "Credit") totalCredit += amt;
                else if (type == "Debit") totalDebit += amt;
            }

            lblTotals.Text = $"💰 Total Credit: {currencySymbol}{totalCredit:N2}     💸 Total Debit: {currencySymbol}{totalDebit:N2}";

            decimal pnl = totalCredit - totalDebit;

            // Zero counts as profit. A loss is negated for display, so a pnl of -150 shows as Loss
            // 150.00 in red.
            if (pnl >= 0)
            {
                lblPnL.Text = $"📈 Profit: {currencySymbol}{pnl:N2}";
                lblPnL.ForeColor = Color.Green;
            }
            else
            {
                lblPnL.Text = $"📉 Loss: {currencySymbol}{-pnl:N2}";
                lblPnL.ForeColor = Color.Red;
            }
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // If no row is selected the click does nothing.
            if (dgvLedger.SelectedRows.Count > 0)
            {
                // Only the first entry in SelectedRows is deleted, even when several rows are
                // selected.
                DataGridViewRow row = dgvLedger.SelectedRows[0];
                // The Id cell is hidden in the grid but is still present in the row's cells.
                int id = Convert.ToInt32(row.Cells["Id"].Value);
                string particular = row.Cells["Particular"].Value.ToString();
                string amount = row.Cells["Amount"].Value.ToString();

                DialogResult result = MessageBox.Show(
                    $"Are you sure you want to delete entry:\n\n{particular} - ₹{amount}?",
                    "Confirm Delete",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);

                // Answering No leaves the entry and the grid unchanged.
                if (result == DialogResult.Yes)
                {
                    DatabaseHelper.DeleteLedgerEntry(id);
                    // The grid, totals and profit label are rebuilt after the delete so they match
                    // the stored entries.
                    LoadLedger();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "LedgerForm";
        }
        #endregion
    }
}
