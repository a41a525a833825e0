/*
 * Shows a fixed dialog where the user picks a currency symbol from a list or types one, then saves
 * it. Text in the custom box takes precedence over any list selection. A list entry is reduced to
 * the text before its hyphen. The chosen symbol goes to DatabaseHelper.SaveCurrency and the form
 * closes. If neither input gives a symbol, a warning is shown, nothing is saved and the form stays
 * open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class CurrencyForm : Form
    {
        private ComboBox cmbCurrency;
        private Button btnSave;
        private TextBox txtCustom;
        private System.ComponentModel.IContainer components;

        public CurrencyForm()
        {
            InitializeComponent();
            SetupLayout();
        }

        private void SetupLayout()
        {
            this.Text = "Select Currency Symbol";
            this.Size = new Size(500, 300);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;

            Label lblInfo = new Label()
            {
                Text = "Choose your currency symbol or enter manually",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                AutoSize = true,
                Location = new Point(30, 30)
            };

            cmbCurrency = new ComboBox()
            {
                Location = new Point(30, 80),
                Width = 400,
                Font = new Font("Segoe UI", 12),
                DropDownStyle = ComboBoxStyle.DropDownList
            };

            // Each entry follows the pattern "symbol - name", and the save handler relies on it by
            // splitting at the first hyphen to recover the symbol.
            cmbCurrency.Items.AddRange(new object[] {
                "₹ - Indian Rupee",
                "$ - US Dollar",
                "€ - Euro",
                "£ - British Pound",
                "¥ - Japanese Yen",
                "₩ - South Korean Won",
                "₽ - Russian Ruble",
                "₺ - Turkish Lira",
                "R$ - Brazilian Real",
                "₪ - Israeli Shekel",
                "₱ - Philippine Peso",
                "₫ - Vietnamese Dong"
            });

            Label lblCustom = new Label()
            {
                Text = "Or type your own:",
                Location = new Point(30, 130),
                Font = new Font("Segoe UI", 12),
                AutoSize = true
            };

            txtCustom = new TextBox()
            {
                Location = new Point(30, 160),
                Width = 200,
                Font = new Font("Segoe UI", 12)
            };

            btnSave = new Button()
            {
                Text = "💾 Save Currency",
                Location = new Point(250, 160),
                Width = 180,
                Height = 35,
                BackColor = Color.MediumSeaGreen,
                Font = new Font("Segoe UI", 11, FontStyle.Bold)
            };
            btnSave.Click += BtnSave_Click;

            this.Controls.Add(lblInfo);
            this.Controls.Add(cmbCurrency);
            this.Controls.Add(lblCustom);
            this.Controls.Add(txtCustom);
            this.Controls.Add(btnSave);
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // The symbol starts empty, so the check below catches the case where neither the text
            // box nor the list gives a value.
            string symbol = "";

            // A non-blank custom entry wins even when a list item is also selected.
            if (!string.IsNullOrWhiteSpace(txtCustom.Text))
            {
                symbol = txtCustom.Text.Trim();
            }
            else if (cmbCurrency.SelectedItem != null)
            {
                // Split takes the text before the first hyphen and Trim removes the space: "R$ -
                // Brazilian Real" gives "R$ " and then "R$".
                symbol = cmbCurrency.SelectedItem.ToString().Split('-')[0].Trim();
            }

            // This check applies to both sources, so a blank custom box with no list selection
            // shows the warning and saves nothing.
            if (string.IsNullOrWhiteSpace(symbol))
            {
                MessageBox.Show("Please select or enter a currency symbol.", "Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DatabaseHelper.SaveCurrency(symbol);
            MessageBox.Show("Currency set to " + symbol + " ✅", "Saved", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The dialog closes only after SaveCurrency returns and the confirmation is dismissed.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Text = "CurrencyForm";
        }
    }
}
