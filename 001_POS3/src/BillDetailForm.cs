/*
 * Finds one bill by its exact date text and payment method and lists its items, with a total per
 * line, in a read-only grid. The constructor builds the grid and loads the items at once. When no
 * bill matches, it shows a message and closes itself before it is ever shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SQLite;

namespace POS3
{
    public class BillDetailForm : Form
    {
        private DataGridView dgvItems;
        private System.ComponentModel.IContainer components;

        public BillDetailForm(string date, string method)
        {
            this.Text = "Bill Details - " + date + " (" + method + ")";
            this.Size = new System.Drawing.Size(700, 500);
            this.StartPosition = FormStartPosition.CenterParent;
            this.BackColor = System.Drawing.Color.White;

            dgvItems = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                Font = new System.Drawing.Font("Segoe UI", 12),
                AllowUserToAddRows = false
            };

            this.Controls.Add(dgvItems);
            LoadBillItems(date, method);
        }

        private void LoadBillItems(string date, string method)
        {
            using (var conn = new SQLiteConnection("Data Source=data.db;Version=3;"))
            {
                conn.Open();

                // Date must equal the stored text exactly, including any time part, so callers
                // pass the raw Bills.Date value. When several bills share the same date and
                // method, ORDER BY Id DESC LIMIT 1 picks the one with the highest Id.
                string fetchBillId = "SELECT Id FROM Bills WHERE Date = @date AND PaymentMethod = @method ORDER BY Id DESC LIMIT 1";
                SQLiteCommand cmdId = new SQLiteCommand(fetchBillId, conn);
                cmdId.Parameters.AddWithValue("@date", date);
                cmdId.Parameters.AddWithValue("@method", method);
                object result = cmdId.ExecuteScalar();

                if (result != null)
                {
                    int billId = Convert.ToInt32(result);
                    // The Total column is computed per item in SQL; for example, Quantity 3 at
                    // Price 12.50 gives 37.50.
                    string query = "SELECT Name AS Item, Quantity, Price, (Quantity * Price) AS Total FROM BillItems WHERE BillId = @billId";
                    SQLiteCommand cmd = new SQLiteCommand(query, conn);
                    cmd.Parameters.AddWithValue("@billId", billId);

                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    DataTable dt = new DataTable();
                    da.Fill(dt);
                    dgvItems.DataSource = dt;
                }
                else
                {
                    MessageBox.Show("No bill found for this date & method.");
                    this.Close();
                }
            }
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
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "BillDetailForm";
        }
    }
}
