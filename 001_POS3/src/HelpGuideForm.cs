/*
 * Maximised window showing a fixed, read-only user guide in a rich text box that fills the form.
 * It reads no settings or data, so its text changes only when the string below is edited.
 */
using System.Windows.Forms;
using System.Drawing;

namespace POS3
{
    public class HelpGuideForm : Form
    {
        private System.ComponentModel.IContainer components;

        public HelpGuideForm()
        {
            InitializeComponent();

            // Replaces the placeholder title set by InitializeComponent.
            this.Text = "🆘 User Help Guide - VELMETRA BEE POS";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            SetupLayout();
        }

        private void SetupLayout()
        {
            RichTextBox helpText = new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                Font = new Font("Segoe UI", 12),
                BackColor = Color.White,
                BorderStyle = BorderStyle.None,
                ScrollBars = RichTextBoxScrollBars.Vertical,
            };

            // A verbatim string, so line breaks and indentation appear exactly as typed, including
            // the empty first line after the opening quote. The colour key here describes
            // GetColorForStatus in Form1, and the payment, login and role lines describe other
            // forms, so this text must be updated when those behaviours change.
            helpText.Text = @"
🍯 Welcome to VELMETRA BEE POS - User Guide 🍯

🧭 MAIN WINDOW (Form1.cs):
- Table Buttons: Click on any table to open Order Window.
- Delivery / Takeaway / Outsider: For non-table customers.
- Color Indicators:
  🟩 Green - Vacant
  🟨 Yellow - Occupied
  🟥 Red - Ordered, Not Paid
  🟦 Blue - Paid

📋 ORDER FORM:
- Select Category -> Item -> Add to Bill
- Use ➕ or ➖ buttons to change quantity
- Cancel ❌ button to remove an item
- Print KOT 🖨️ sends to Kitchen Printer
- Print Bill 🧾 to generate customer bill

💵 PAYMENT:
- Choose payment method: Cash / Bank / Split
- Splits allow partial payments
- Paid bills will free the table

🧾 REPORTS:
- Sales Report: Shows day-wise billing
- Accounts Summary: Shows credits (sales) & debits (expenses)

💼 BUSINESS INFO:
- Update shop name, address, phone, GST
- Upload your logo (shows on bills and reports)

💸 LEDGER:
- Add Credit or Debit entries
- Tracks external payments or expenses

⚙️ SETTINGS:
- Add/Edit Items & Categories
- Change Currency symbol (₹, $, etc.)
- User Management (only for Boss)

🔐 LOGIN:
- Admin: Full access
- Staff: Limited access (no accounts, reports)

Need more help?
📞 Contact us at: support@jaldaria.com

Thank you for choosing VELMETRA BEE POS 🐝
";

            // Because the box is docked to fill the form, the guide scrolls vertically inside the
            // window.
            Controls.Add(helpText);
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
            this.Text = "HelpGuideForm";
        }
    }
}
