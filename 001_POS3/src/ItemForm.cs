/*
 * Screen for adding and deleting menu items within a chosen category, stored through
 * DatabaseHelper. On Load it fills the category list, which selects the first category and shows
 * that category's items in the grid; changing the selection reloads the grid. Add writes a new
 * item with the entered name and price under the selected category. Delete removes the item in the
 * selected grid row by its name, and both actions reload the grid afterwards.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class ItemForm : Form
    {
        private TextBox txtItemName;
        private NumericUpDown numPrice;
        private ComboBox cmbCategory;
        private DataGridView dgvItems;
        private Button btnAdd;
        private Button btnDelete;
        private Button btnClose;
        private System.ComponentModel.IContainer components;

        public ItemForm()
        {
            InitializeComponent();
            // Runs before SetupForm and before the Load handler queries categories and items.
            DatabaseHelper.InitializeDatabase();
            SetupForm();
        }

        private void SetupForm()
        {
            this.Text = "Manage Items";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            // Title Label
            Label lblTitle = new Label
            {
                Text = "ADD ITEM",
                Font = new Font("Segoe UI", 24, FontStyle.Bold),
                Location = new Point(40, 30),
                AutoSize = true
            };
            Controls.Add(lblTitle);

            // Fixed pixel layout: labels at x 50, inputs at x 180, and rows 50 px apart starting
            // at y 100, so the three rows sit at y 100, 150 and 200.
            int leftMargin = 50;
            int labelWidth = 130;
            int inputWidth = 250;
            int rowSpacing = 50;
            int topStart = 100;

            // Item Name Label & TextBox
            Label lblName = new Label
            {
                Text = "Item Name:",
                Font = new Font("Segoe UI", 14),
                Location = new Point(leftMargin, topStart),
                AutoSize = true
            };
            Controls.Add(lblName);

            txtItemName = new TextBox
            {
                Location = new Point(leftMargin + labelWidth, topStart),
                Width = inputWidth,
                Font = new Font("Segoe UI", 14)
            };
            Controls.Add(txtItemName);

            // Price Label & NumericUpDown
            Label lblPrice = new Label
            {
                Text = "Price:",
                Font = new Font("Segoe UI", 14),
                Location = new Point(leftMargin, topStart + rowSpacing),
                AutoSize = true
            };
            Controls.Add(lblPrice);

            // Prices range from 0 to 10000 with two decimal places.
            numPrice = new NumericUpDown
            {
                Location = new Point(leftMargin + labelWidth, topStart + rowSpacing),
                Width = inputWidth,
                Font = new Font("Segoe UI", 14),
                DecimalPlaces = 2,
                Minimum = 0,
                Maximum = 10000
            };
            Controls.Add(numPrice);

            // Category Label & ComboBox
            Label lblCategory = new Label
            {
                Text = "Category:",
                Font = new Font("Segoe UI", 14),
                Location = new Point(leftMargin, topStart + 2 * rowSpacing),
                AutoSize = true
            };
            Controls.Add(lblCategory);

            cmbCategory = new ComboBox
            {
                Location = new Point(leftMargin + labelWidth, topStart + 2 * rowSpacing),
                Width = inputWidth,
                Font = new Font("Segoe UI", 14),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            // Any selection change, including the one LoadCategories makes, reloads the grid.
            cmbCategory.SelectedIndexChanged += (s, e) => LoadItems();
            Controls.Add(cmbCategory);

            // Buttons to the right
            btnAdd = new Button
            {
                Text = "➕ Add",
                Font = new Font("Segoe UI", 14),
                Size = new Size(100, 40),
                Location = new Point(leftMargin + labelWidth + inputWidth + 30, topStart),
                BackColor = Color.LightGreen
            };
            // The buttons sit in a column at x 460 (50 + 130 + 250 + 30) and are staggered at y
            // 100, 160 and 220.
            btnAdd.Click += BtnAdd_Click;
            Controls.Add(btnAdd);

            btnDelete = new Button
            {
                Text = "🗑️ Delete",
                Font = new Font("Segoe UI", 14),
                Size = new Size(120, 40),
                Location = new Point(leftMargin + labelWidth + inputWidth + 30, topStart + rowSpacing + 10),
                BackColor = Color.IndianRed
            };
            btnDelete.Click += BtnDelete_Click;
            Controls.Add(btnDelete);

            btnClose = new Button
            {
                Text = "Close",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                Size = new Size(100, 40),
                Location = new Point(leftMargin + labelWidth + inputWidth + 30, topStart + 2 * rowSpacing + 20),
                BackColor = Color.LightGray
            };
            btnClose.Click += (s, e) => this.Close();
            Controls.Add(btnClose);

            // DataGridView at the bottom
            dgvItems = new DataGridView
            {
                Location = new Point(50, this.Height / 2),
                Size = new Size(this.ClientSize.Width - 100, this.ClientSize.Height / 2 - 60),
                ReadOnly = true,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                Font = new Font("Segoe UI", 14),
                RowTemplate = { Height = 40 },
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            // The grid's first placement uses the size at construction time; the Load handler
            // recomputes its position and size from the client area at that point.
            Controls.Add(dgvItems);

            // Data is loaded in Load, after the window is created. LoadCategories selecting index
            // 0 already triggers LoadItems through SelectedIndexChanged, so the explicit call runs
            // the same query again.
            this.Load += (s, e) =>
            {
                LoadCategories();
                LoadItems();
                dgvItems.Location = new Point(50, this.ClientSize.Height / 2);
                dgvItems.Size = new Size(this.ClientSize.Width - 100, this.ClientSize.Height / 2 - 60);
            };
        }

        private void LoadCategories()
        {
            // The list is cleared first so a reload does not duplicate entries; with no categories
            // nothing is selected and the grid stays unloaded.
            cmbCategory.Items.Clear();
            var categories = DatabaseHelper.GetCategories();
            foreach (var cat in categories)
            {
                cmbCategory.Items.Add(cat);
            }
            if (cmbCategory.Items.Count > 0) cmbCategory.SelectedIndex = 0;
        }

        private void LoadItems()
        {
            string category = cmbCategory.SelectedItem?.ToString();
            // With no selected category there is nothing to show, and the grid keeps its previous
            // contents.
            if (string.IsNullOrEmpty(category)) return;

            var items = DatabaseHelper.GetItems(category);
            // Clearing the source first makes the grid drop its old columns and rebind to the new
            // list.
            dgvItems.DataSource = null;
            dgvItems.DataSource = new BindingSource(items, null);
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            string name = txtItemName.Text.Trim();
            decimal price = numPrice.Value;
            string category = cmbCategory.SelectedItem?.ToString();
            // The name is trimmed first, so a blank or spaces-only name is rejected; a price of 0
            // is accepted.
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(category))
            {
                MessageBox.Show("Please enter item name and select a category.");
                return;
            }
            string kitchen = "Kitchen"; // Fixed kitchen printer assignment
            DatabaseHelper.AddItem(name, price, category, kitchen);
            // The grid refreshes for the category that is still selected, and only the name and
            // price inputs are reset.
            LoadItems();
            txtItemName.Clear();
            numPrice.Value = 0;
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // With no row selected, the click does nothing.
            if (dgvItems.SelectedRows.Count > 0)
            {
                var name = dgvItems.SelectedRows[0].Cells["Name"].Value.ToString();
                DatabaseHelper.DeleteItem(name);
                LoadItems();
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
            this.ClientSize = new Size(800, 450);
            this.Text = "ItemForm";
        }
    }
}
