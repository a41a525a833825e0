using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class UserManagementForm : Form
    {
        private TextBox txtUsername, txtPassword;
        private ComboBox cmbRole;
        private DataGridView dgvUsers;
        private Button btnAdd, btnDelete, btnChangePassword, btnClose;
        private System.ComponentModel.IContainer components;

        public UserManagementForm()
        {
            InitializeComponent();
            SetupForm();
            LoadUsers();
        }

        private void SetupForm()
        {
            this.Text = "User Management";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            Label title = new Label()
            {
                Text = "USER MASTER",
                Font = new Font("Segoe UI", 24, FontStyle.Bold),
                Location = new Point(50, 30),
                AutoSize = true
            };
            this.Controls.Add(title);

            this.Controls.Add(new Label() { Text = "User Name:", Font = new Font("Segoe UI", 16), Location = new Point(50, 100), AutoSize = true });
            txtUsername = new TextBox() { Font = new Font("Segoe UI", 16), Location = new Point(230, 100), Width = 300 };
            this.Controls.Add(txtUsername);

            this.Controls.Add(new Label() { Text = "Password:", Font = new Font("Segoe UI", 16), Location = new Point(50, 150), AutoSize = true });
            txtPassword = new TextBox() { Font = new Font("Segoe UI", 16), Location = new Point(230, 150), Width = 300, UseSystemPasswordChar = true };
            this.Controls.Add(txtPassword);

            this.Controls.Add(new Label() { Text = "Role:", Font = new Font("Segoe UI", 16), Location = new Point(50, 200), AutoSize = true });
            cmbRole = new ComboBox() { Font = new Font("Segoe UI", 16), Location = new Point(230, 200), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbRole.Items.AddRange(new[] { "Admin", "Staff" });
            cmbRole.SelectedIndex = 1;
            this.Controls.Add(cmbRole);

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

            btnChangePassword = new Button()
            {
                Text = "🔁 Change My Password",
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                Location = new Point(550, 195),
                Size = new Size(240, 50),
                BackColor = Color.LightSkyBlue
            };
            btnChangePassword.Click += (s, e) => { using (var form = new ChangePasswordForm()) form.ShowDialog(); };
            this.Controls.Add(btnChangePassword);

            dgvUsers = new DataGridView()
            {
                Location = new Point(50, 270),
                Width = this.ClientSize.Width - 100,
                Height = this.ClientSize.Height - 370,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                Font = new Font("Segoe UI", 14),
                RowTemplate = { Height = 40 },
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            this.Controls.Add(dgvUsers);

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

        private void LoadUsers()
        {
            dgvUsers.DataSource = null;
            dgvUsers.DataSource = DatabaseHelper.GetUsers();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            string username = txtUsername.Text.Trim();
            string password = txtPassword.Text;
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(password))
            {
                MessageBox.Show("Please enter a user name and password.");
                return;
            }

            DatabaseHelper.AddUser(username, password, cmbRole.SelectedItem.ToString());
            LoadUsers();
            txtUsername.Clear();
            txtPassword.Clear();
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            if (dgvUsers.SelectedRows.Count > 0)
            {
                string selected = dgvUsers.SelectedRows[0].Cells["Username"].Value.ToString();
                DatabaseHelper.DeleteUser(selected);
                LoadUsers();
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
            this.Text = "UserManagementForm";
        }
    }
}
