/*
 * Modal picker that shows one large button per delivery platform passed in, plus a Cancel button,
 * and reports the choice through SelectedPlatform and DialogResult. A platform click stores that
 * platform's name, sets OK and closes the dialog. Cancel sets Cancel and closes, leaving
 * SelectedPlatform empty, so callers should read SelectedPlatform only when ShowDialog returned
 * OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace POS3
{
    public class DeliverySelectorForm : Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Starts empty and is set only by a platform button, so it stays empty when the dialog
        /// ends through Cancel or the title-bar close box.
        /// </summary>
        public string SelectedPlatform { get; private set; } = "";

        public DeliverySelectorForm(List<string> platforms)
        {
            InitializeComponent();

            this.Text = "Select Delivery Platform";
            this.Size = new Size(400, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.BackColor = Color.White;

            // One row per platform plus one for Cancel, so three platforms give four rows;
            // AutoScroll lets a longer list scroll inside the fixed 400x300 dialog.
            TableLayoutPanel layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                RowCount = platforms.Count + 1,
                ColumnCount = 1,
                Padding = new Padding(20),
                AutoScroll = true
            };

            foreach (var platform in platforms)
            {
                Button btn = new Button
                {
                    Text = platform,
                    Font = new Font("Segoe UI", 14, FontStyle.Bold),
                    Height = 50,
                    Dock = DockStyle.Top,
                    BackColor = Color.LightSteelBlue,
                    Tag = platform,
                    Margin = new Padding(5)
                };

                // The lambda captures the loop's platform variable, which is fresh on each
                // iteration, so each button reports its own text; the Tag is not read here.
                btn.Click += (s, e) =>
                {
                    SelectedPlatform = platform;
                    DialogResult = DialogResult.OK;
                    Close();
                };

                layout.Controls.Add(btn);
            }

            // Cancel button
            Button cancelBtn = new Button
            {
                Text = "Cancel",
                Font = new Font("Segoe UI", 12, FontStyle.Regular),
                Height = 40,
                Dock = DockStyle.Top,
                BackColor = Color.LightGray,
                Margin = new Padding(5)
            };

            cancelBtn.Click += (s, e) =>
            {
                DialogResult = DialogResult.Cancel;
                Close();
            };

            layout.Controls.Add(cancelBtn);
            Controls.Add(layout);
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
        }
    }
}
