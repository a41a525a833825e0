/*
 * Asks for a username and password and checks them with DatabaseHelper.ValidateLogin. On success
 * it stores the user and the returned role in Program's static fields, hides itself and opens
 * Form1. Every control is built directly in the constructor. Cancel exits the whole application,
 * while a failed attempt only shows a red status message and leaves the form open for another try.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class LoginForm : Form
    {
        private TextBox txtUsername, txtPassword;
        private Label lblStatus;
        private System.ComponentModel.IContainer components;

        public LoginForm()
        {
            this.Text = "Login - CORNER MART POS 1.0";
            this.Size = new Size(400, 250);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            // ✅ Input fields
            Label lblUsername = new Label { Text = "Username:", Location = new Point(30, 30), Font = new Font("Segoe UI", 12), AutoSize = true };
            txtUsername = new TextBox { Location = new Point(150, 30), Width = 180, Font = new Font("Segoe UI", 12) };

            Label lblPassword = new Label { Text = "Password:", Location = new Point(30, 80), Font = new Font("Segoe UI", 12), AutoSize = true };
            // The password characters are masked with the system password character.
            txtPassword = new TextBox { Location = new Point(150, 80), Width = 180, Font = new Font("Segoe UI", 12), UseSystemPasswordChar = true };

            // ✅ Buttons
            Button btnLogin = new Button
            {
                Text = "🔓 Login",
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Location = new Point(150, 130),
                Size = new Size(80, 35),
                BackColor = Color.LightGreen
            };
            btnLogin.Click += BtnLogin_Click;

            Button btnCancel = new Button
            {
                Text = "❌ Cancel",
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Location = new Point(250, 130),
                Size = new Size(80, 35),
                BackColor = Color.LightCoral
            };
            // Application.Exit closes every open form and ends the message loop, not just this
            // dialog.
            btnCancel.Click += (s, e) => Application.Exit();

            // ✅ Status label
            lblStatus = new Label
            {
                Location = new Point(30, 180),
                Width = 320,
                ForeColor = Color.Red,
                Font = new Font("Segoe UI", 10)
            };

            this.Controls.Add(lblUsername);
            this.Controls.Add(txtUsername);
            this.Controls.Add(lblPassword);
            this.Controls.Add(txtPassword);
            this.Controls.Add(btnLogin);
            this.Controls.Add(btnCancel);
            this.Controls.Add(lblStatus);
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            string username = txtUsername.Text.Trim();
            // Only the username is trimmed, so spaces at either end of the password count as part
            // of it.
            string password = txtPassword.Text;

            string role;
            // The out parameter fills the role only when the call succeeds, and that role is used
            // only in the success branch.
            if (DatabaseHelper.ValidateLogin(username, password, out role))
            {
                // The user and role are stored before Form1 is created, so the main form can read
                // them as soon as it is constructed.
                Program.CurrentUser = username;
                Program.CurrentRole = role;

                // The form is hidden rather than closed, so the LoginForm object stays alive while
                // Form1 is shown.
                this.Hide();
                new Form1().Show();
            }
            else
            {
                // The message stays in place until the next attempt, and nothing is cleared from
                // the inputs, so the user can retry right away.
                lblStatus.Text = "❌ Invalid credentials!";
            }
        }

        /// <summary>
        /// components is disposed only if it was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.Text = "LoginForm";
        }
        #endregion
    }
}
