/*
 * Shows a checkout screen for one bill: the cashier can take a flat or percentage discount, adjust
 * the amount actually paid, and pick a payment method. Discounts are always computed from
 * originalTotal, so pressing a discount button again replaces the earlier discount rather than
 * adding to it. A payment button reads the payable box, raises PaymentCompleted with the method
 * name and that amount, and then closes the form. Handlers must be attached before the user
 * clicks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class PaymentForm : Form
    {

        private decimal originalTotal;
        /// <summary>
        /// Total after the most recent discount. It starts equal to originalTotal, and the ALL
        /// button copies it back into the payable box.
        /// </summary>
        private decimal discountedTotal;
        private List<BillItem> billItems;
        private Label lblTotal;
        private Label lblDiscount;
        private TextBox txtDiscount;
        private TextBox txtFinalAmount;
        private IContainer components = null;

        /// <summary>
        /// Fetched once in the field initializer, before the constructor body runs. Every label on
        /// this form uses this cached value.
        /// </summary>
        private string currencySymbol = DatabaseHelper.GetCurrency();

        /// <summary>
        /// Carries the method name ("Cash", "Bank Transfer" or "Card") and the parsed payable
        /// amount. That amount can differ from discountedTotal if the cashier typed over the
        /// payable box.
        /// </summary>
        public event Action<string, decimal> PaymentCompleted;

        public PaymentForm(decimal totalAmount, List<BillItem> billItems)
        {
            InitializeComponent();

            this.Text = "PAYMENT";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            // Both totals start at the full amount, so the payable box and the ALL button show the
            // undiscounted total until a discount is applied.
            originalTotal = totalAmount;
            discountedTotal = totalAmount;
            this.billItems = billItems;

            // Must run after the totals are set, because the total label and payable box copy
            // their text from them when created.
            SetupLayout();
        }

        private void SetupLayout()
        {
            // Width is read once, during construction. Later resizing neither moves nor resizes
            // these controls.
            int formWidth = this.ClientSize.Width;

            int halfWidth = formWidth / 2;

            Panel leftPanel = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = Color.White,
                Padding = new Padding(40)
            };

            int yPos = 30;

            // Total
            lblTotal = new Label
            {
                Text = $"Total: {currencySymbol}{originalTotal:N2}",
                Font = new Font("Segoe UI", 22, FontStyle.Bold),
                Width = halfWidth - 100,
                Height = 50,
                Location = new Point(30, yPos),
                TextAlign = ContentAlignment.MiddleRight
            };
            leftPanel.Controls.Add(lblTotal);

            yPos += 70;

            // Discount
            lblDiscount = new Label
            {
                Text = "Discount:",
                Font = new Font("Segoe UI", 16),
                Location = new Point(30, yPos),
                Width = 200
            };
            leftPanel.Controls.Add(lblDiscount);

            txtDiscount = new TextBox
            {
                Font = new Font("Segoe UI", 16),
                Location = new Point(240, yPos - 5),
                Width = 150
            };
            leftPanel.Controls.Add(txtDiscount);

            // The typed number is subtracted as a currency amount. Text that does not parse as a
            // decimal is ignored without any message.
            var btnFlat = CreateSquareButton("Flat " + currencySymbol, () =>
            {
                if (decimal.TryParse(txtDiscount.Text, out decimal discount))
                {
                    ApplyDiscount(discount);
                }
            });
            btnFlat.Location = new Point(400, yPos - 5);
            leftPanel.Controls.Add(btnFlat);

            var btnPercent = CreateSquareButton("%", () =>
            {
                if (decimal.TryParse(txtDiscount.Text, out decimal percent))
                {
                    // The percentage is of originalTotal, not of the already discounted total. For
                    // example, 10 on a 250.00 bill gives a 25.00 discount and a payable amount of
                    // 225.00.
                    ApplyDiscount(originalTotal * percent / 100);
                }
            });
            btnPercent.Location = new Point(490, yPos - 5);
            leftPanel.Controls.Add(btnPercent);

            yPos += 70;

            // Final Amount
            Label lblFinalAmount = new Label
            {
                Text = "Payable:",
                Font = new Font("Segoe UI", 16),
                Location = new Point(30, yPos),
                Width = 200
            };
            leftPanel.Controls.Add(lblFinalAmount);

            txtFinalAmount = new TextBox
            {
                Font = new Font("Segoe UI", 18),
                Width = 200,
                Location = new Point(240, yPos - 5),
                Text = originalTotal.ToString("F2")
            };
            leftPanel.Controls.Add(txtFinalAmount);

            var btnAll = CreateSquareButton("ALL", () =>
            {
                // Restores the full discounted total, undoing any partial amount the cashier
                // typed.
                txtFinalAmount.Text = discountedTotal.ToString("F2");
            });
            btnAll.Location = new Point(460, yPos - 5);
            leftPanel.Controls.Add(btnAll);

            yPos += 100;

            // Payment Buttons
            leftPanel.Controls.Add(CreatePaymentButton("💵 CASH", "Cash", ref yPos));
            leftPanel.Controls.Add(CreatePaymentButton("📱 UPI", "Bank Transfer", ref yPos));
            leftPanel.Controls.Add(CreatePaymentButton("💳 CARD", "Card", ref yPos));



            this.Controls.Add(leftPanel);
        }

        // Discount apply
        void ApplyDiscount(decimal discountAmount)
        {
            // Clamped at zero, so a discount larger than the bill gives 0.00 rather than a
            // negative total. For example, 300 off 250 gives 0.
            discountedTotal = Math.Max(0, originalTotal - discountAmount);
            // Shows the original total and the discounted total side by side, so the amount taken
            // off is visible.
            lblTotal.Text = $"Total: {currencySymbol}{originalTotal:N2}  ➜  {currencySymbol}{discountedTotal:N2}";
            // Overwrites anything the cashier had typed into the payable box.
            txtFinalAmount.Text = discountedTotal.ToString("F2");
        }

        // 🔳 Square Button Creator
        private Button CreateSquareButton(string text, Action onClick)
        {
            Button btn = new Button
            {
                Text = text,
                Width = 70,
                Height = 50,
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.LightGray
            };
            // Adapts the parameterless action to the Click signature, so callers ignore sender and
            // event args.
            btn.Click += (s, e) => onClick();
            return btn;
        }

        // 🔵 Payment Button
        private Button CreatePaymentButton(string text, string method, ref int yOffset)
        {
            // yOffset is passed by ref so that the caller's running vertical position moves down
            // for the next button.
            Button btn = new Button
            {
                Text = text,
                Width = 300,
                Height = 80,
                Font = new Font("Segoe UI", 18, FontStyle.Bold),
                BackColor = Color.CornflowerBlue,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Location = new Point(100, yOffset)
            };
            btn.Click += (s, e) =>
            {
                // The amount reported is whatever the payable box holds, not discountedTotal. If
                // the text does not parse, the form stays open and shows a message.
                if (decimal.TryParse(txtFinalAmount.Text, out decimal payingAmount))
                {
                    PaymentCompleted?.Invoke(method, payingAmount);
                    // Handlers run before Close, while the form and its controls still exist.
                    this.Close();

                }
                else
                {
                    MessageBox.Show("Enter valid payment amount.");
                }
            };
            yOffset += 90;
            return btn;
        }

        /// <summary>
        /// Disposes the component container created in InitializeComponent before the base Form
        /// disposes its controls.
        /// </summary>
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
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Text = "PaymentForm";
        }
    }
}
