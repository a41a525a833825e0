/*
 * Shows a maximized category master with a name box, add and delete buttons, and a read-only grid
 * of category names. The constructor order matters: InitializeComponent sets the starting client
 * size, DatabaseHelper.InitializeDatabase runs next, and SetupForm must create dgvCategories
 * before LoadCategories binds data to it. Adding or deleting calls DatabaseHelper and then reloads
 * the whole list from the database, so the grid shows what is stored and not a locally edited
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class CategoryForm : Form
    {
        private TextBox txtCategoryName;
        private DataGridView dgvCategories;
        private Button btnAdd, btnDelete, btnClose;
        private System.ComponentModel.IContainer components;

        public CategoryForm()
        {
            InitializeComponent();
            DatabaseHelper.InitializeDatabase();
            SetupForm();
            LoadCategories();
        }

        private void SetupForm()
        {
            this.Text = "Manage Categories";
            // Setting Maximized here takes effect when the form is shown. Layout that reads
            // ClientSize below still uses the size from InitializeComponent.
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            Label title = new Label()
            {
                Text = "CATEGORY MASTER",
                Font = new Font("Segoe UI", 24, FontStyle.Bold),
                Location = new Point(50, 30),
                AutoSize = true
            };
            this.Controls.Add(title);

            Label lblName = new Label()
            {
                Text = "Category Name:",
                Font = new Font("Segoe UI", 16),
                Location = new Point(50, 100),
                AutoSize = true
            };
            this.Controls.Add(lblName);

            txtCategoryName = new TextBox()
            {
                Font = new Font("Segoe UI", 16),
                Location = new Point(230, 100),
                Width = 300
            };
            this.Controls.Add(txtCategoryName);

            btnAdd = new Button()
            {
                Text = "➕",
                Font = new Font("Segoe UI", 20),
                Location = new Point(550, 95),
                Size = new Size(60, 50),
                BackColor = Color.LightGreen
            };
            btnAdd.Click += BtnAdd_Click;
            this.Controls.Add(btnAdd);

            btnDelete = new Button()
            {
                Text = "🗑️",
                Font = new Font("Segoe UI", 20),
                Location = new Point(620, 95),
                Size = new Size(60, 50),
                BackColor = Color.IndianRed
            };
            btnDelete.Click += BtnDelete_Click;
            this.Controls.Add(btnDelete);

            // The size comes from the current client size, so 800x450 gives a 700 by 170 grid.
            // With all four anchors it keeps a 50 px right margin and a 100 px bottom margin as
            // the window grows.
            dgvCategories = new DataGridView()
            {
                Location = new Point(50, 180),
                Width = this.ClientSize.Width - 100,
                Height = this.ClientSize.Height - 280,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                Font = new Font("Segoe UI", 14),
                RowTemplate = { Height = 40 },
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            this.Controls.Add(dgvCategories);

            btnClose = new Button()
            {
                Text = "CLOSE",
                Font = new Font("Segoe UI", 16, FontStyle.Bold),
                Width = 150,
                Height = 50,
                Location = new Point(50, this.ClientSize.Height - 80),
                BackColor = Color.LightGray,
                Anchor = AnchorStyles.Left | AnchorStyles.Bottom
            };
            btnClose.Click += (s, e) => this.Close();
            this.Controls.Add(btnClose);
        }

        private void LoadCategories()
        {
            List<string> categories = DatabaseHelper.GetCategories();
            // Clearing DataSource first makes the grid drop its old binding and rebuild its
            // columns from the new list.
            dgvCategories.DataSource = null;
            // Each name is wrapped in an anonymous object with a Name property, so the grid gets a
            // column called Name, which the delete handler reads by that name.
            dgvCategories.DataSource = new BindingSource(categories.ConvertAll(c => new { Name = c }), null);
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // The text is trimmed before the check, so a whitespace-only entry is rejected and
            // stored names have no surrounding spaces.
            string name = txtCategoryName.Text.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBox.Show("Please enter a category name.");
                return;
            }

            DatabaseHelper.AddCategory(name);
            LoadCategories();
            // The box is cleared only after the add and reload, so a rejected empty entry leaves
            // the text in place.
            txtCategoryName.Clear();
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // With no row selected the click does nothing, and a selected row is deleted without a
            // confirmation prompt.
            if (dgvCategories.SelectedRows.Count > 0)
            {
                // FullRowSelect means the first selected row is a whole category, and its Name
                // cell holds the string passed to DeleteCategory.
                string selected = dgvCategories.SelectedRows[0].Cells["Name"].Value.ToString();
                DatabaseHelper.DeleteCategory(selected);
                LoadCategories();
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
            this.Text = "CategoryForm";
        }
    }
}
