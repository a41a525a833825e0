/*
 * Asks for an activation code, checks it against a trimmed MAC address of this machine and, on a
 * match, records activation through DatabaseHelper and closes. The MAC comes from WMI's first
 * IP-enabled adapter and is read twice: when the form opens, for display, and again on click, for
 * validation. A valid code has four dash-separated parts, with fixed first and last parts and a
 * third part equal to the trimmed MAC.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management; // Needed for Mac detection

namespace POS3
{
    public class ActivationForm : Form
    {
        private Label lblInfo, lblMac, lblEmail, lblCode;
        private TextBox txtMac, txtEmail, txtCode;
        private Button btnActivate;
        private System.ComponentModel.IContainer components;

        public ActivationForm()
        {
            this.Text = "VELMETRA BEE POS 1.0 - Activation";
            this.Size = new Size(550, 350);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;

            lblInfo = new Label()
            {
                Text = "🔐 Enter activation code to unlock VELMETRA BEE POS 1.0",
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                AutoSize = false,
                Size = new Size(480, 40),
                Location = new Point(30, 20)
            };

            lblMac = new Label() { Text = "MAC ID", Location = new Point(30, 70), Width = 100 };

            // Auto Detect and Fill Mac
            txtMac = new TextBox()
            {
                Location = new Point(140, 70),
                Width = 350,
                ReadOnly = true
            };

            // The MAC is shown read-only so the user can quote it, and it reads UNKNOWN when
            // detection fails.
            txtMac.Text = GetMacIdTrimmed(); // Auto paste MAC if available

            lblEmail = new Label() { Text = "Email", Location = new Point(30, 110), Width = 100 };
            txtEmail = new TextBox() { Location = new Point(140, 110), Width = 350 };

            lblCode = new Label() { Text = "Activation Code", Location = new Point(30, 150), Width = 120 };
            txtCode = new TextBox() { Location = new Point(160, 150), Width = 330 };

            btnActivate = new Button()
            {
                Text = "Activate",
                Location = new Point(200, 200),
                Width = 120,
                Height = 40,
                BackColor = Color.LightGreen
            };
            btnActivate.Click += BtnActivate_Click;

            this.Controls.Add(lblInfo);
            this.Controls.Add(lblMac);
            this.Controls.Add(txtMac);
            this.Controls.Add(lblEmail);
            this.Controls.Add(txtEmail);
            this.Controls.Add(lblCode);
            this.Controls.Add(txtCode);
            this.Controls.Add(btnActivate);
        }

        private void BtnActivate_Click(object sender, EventArgs e)
        {
            string activationCode = txtCode.Text.Trim();
            // The MAC is detected again at click time rather than taken from txtMac, so validation
            // always uses a fresh reading.
            string autoMac = GetMacIdTrimmed();

            if (ValidateActivationCode(activationCode, autoMac))
            {
                // Activation is saved only after the code validates, and only success closes the
                // form. A failure leaves the form open for another attempt.
                DatabaseHelper.SaveActivationStatus("Yes");
                MessageBox.Show("🎉 Activation Successful!", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                this.Close();
            }
            else
            {
                MessageBox.Show("❌ Invalid activation code.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the MAC of the first IP-enabled adapter WMI lists, with colons removed and its
        /// first and last characters dropped. For example, 00:1A:2B:3C:4D:5E becomes 001A2B3C4D5E
        /// and then 01A2B3C4D5. Any exception during the query yields UNKNOWN.
        /// </summary>
        private string GetMacIdTrimmed()
        {
            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE");
                foreach (ManagementObject mo in mos.Get())
                {
                    string fullMac = mo["MACAddress"].ToString().Replace(":", "");
                    if (fullMac.Length > 2)
                        return fullMac.Substring(1, fullMac.Length - 2); // Remove first and last character
                }
            }
            catch { }
            return "UNKNOWN";
        }

        private bool ValidateActivationCode(string code, string mac)
        {
            string[] parts = code.Split('-');
            // Each failed format check shows its own message before returning false, so the user
            // then also sees the caller's generic error.
            if (parts.Length != 4)
            {
                MessageBox.Show("❌ Code format wrong.");
                return false;
            }
            if (parts[0] != "VELMETRA")
            {
                MessageBox.Show("❌ Code prefix wrong.");
                return false;
            }
            if (parts[3] != "HB")
            {
                MessageBox.Show("❌ Code suffix wrong.");
                return false;
            }

            string userMac = parts[1];
            string serverMac = parts[2];

            MessageBox.Show("Entered MAC: " + serverMac + "\nExpected MAC: " + mac);

            // Only the third part is matched, using ordinal string comparison, so it must equal
            // the trimmed MAC exactly, including letter case.
            return (serverMac == mac);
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
            this.Text = "ActivationForm";
        }
    }
}
