/*
 * Shows a small dialog for changing the logged-in user's password. Inputs are checked in order:
 * the two new entries must match, and the new password must not be empty. The database is
 * consulted only after both checks pass. The handler opens data.db in the startup folder itself,
 * reads the stored password for Program.CurrentUser, checks the old password with
 * DatabaseHelper.VerifyPassword, and writes DatabaseHelper.HashPassword of the new one. Results
 * appear in lblStatus rather than in message boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;
using System.IO;

namespace POS3
{
    public class ChangePasswordForm : Form
    {
        private TextBox txtOld, txtNew, txtConfirm;
        private Label lblStatus;
        private System.ComponentModel.IContainer components;

        public ChangePasswordForm()
        {
            this.Text = "Change Password";
            this.Size = new Size(400, 300);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;

            Label lblOld = new Label() { Text = "Old Password:", Location = new Point(30, 30), AutoSize = true, Font = new Font("Segoe UI", 10) };
            // UseSystemPasswordChar masks all three boxes with the system password character.
            txtOld = new TextBox() { Location = new Point(150, 25), Width = 180, UseSystemPasswordChar = true };

            Label lblNew = new Label() { Text = "New Password:", Location = new Point(30, 80), AutoSize = true, Font = new Font("Segoe UI", 10) };
            txtNew = new TextBox() { Location = new Point(150, 75), Width = 180, UseSystemPasswordChar = true };

            Label lblConfirm = new Label() { Text = "Confirm New:", Location = new Point(30, 130), AutoSize = true, Font = new Font("Segoe UI", 10) };
            txtConfirm = new TextBox() { Location = new Point(150, 125), Width = 180, UseSystemPasswordChar = true };

            Button btnChange = new Button()
            {
                Text = "🔁 Change",
                Location = new Point(150, 180),
                Size = new Size(100, 35),
                BackColor = Color.LightSkyBlue,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            btnChange.Click += BtnChange_Click;

            // The status label starts red for error messages. A successful change switches it to
            // green.
            lblStatus = new Label() { Location = new Point(30, 230), Width = 300, ForeColor = Color.Red, Font = new Font("Segoe UI", 10) };

            this.Controls.Add(lblOld);
            this.Controls.Add(txtOld);
            this.Controls.Add(lblNew);
            this.Controls.Add(txtNew);
            this.Controls.Add(lblConfirm);
            this.Controls.Add(txtConfirm);
            this.Controls.Add(btnChange);
            this.Controls.Add(lblStatus);
        }

        private void BtnChange_Click(object sender, EventArgs e)
        {
            // All three values are trimmed, so leading and trailing spaces are dropped both when
            // checking the old password and when storing the new one.
            string oldPass = txtOld.Text.Trim();
            string newPass = txtNew.Text.Trim();
            string confirmPass = txtConfirm.Text.Trim();

            // The mismatch check comes first. If both new boxes are empty they match, so that case
            // falls through to the empty check below.
            if (newPass != confirmPass)
            {
                lblStatus.Text = "❌ New passwords do not match.";
                return;
            }

            if (newPass == "")
            {
                lblStatus.Text = "❌ New password cannot be empty.";
                return;
            }

            string dbPath = Path.Combine(Application.StartupPath, "data.db");
            using (var conn = new SQLiteConnection($"Data Source={dbPath};Version=3;"))
            {
                conn.Open();

                // The lookup and the update both filter on Program.CurrentUser, so only that
                // user's row is read and changed.
                var verifyCmd = new SQLiteCommand("SELECT Password FROM Users WHERE Username = @user", conn);
                verifyCmd.Parameters.AddWithValue("@user", Program.CurrentUser);
                // ExecuteScalar returns null when no row matches, and the null-conditional then
                // passes null to VerifyPassword as the stored value.
                var result = verifyCmd.ExecuteScalar()?.ToString();

                if (!DatabaseHelper.VerifyPassword(oldPass, result))
                {
                    lblStatus.Text = "❌ Old password is incorrect.";
                    return;
                }

                var updateCmd = new SQLiteCommand("UPDATE Users SET Password = @new WHERE Username = @user", conn);
                // The stored value is the output of HashPassword, which is the form that
                // VerifyPassword is given to compare against.
                updateCmd.Parameters.AddWithValue("@new", DatabaseHelper.HashPassword(newPass));
                updateCmd.Parameters.AddWithValue("@user", Program.CurrentUser);
                updateCmd.ExecuteNonQuery();

                lblStatus.ForeColor = Color.Green;
                lblStatus.Text = "✅ Password changed successfully!";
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
            this.Text = "ChangePasswordForm";
        }
    }
}
