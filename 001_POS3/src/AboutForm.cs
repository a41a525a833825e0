/*
 * Builds a full-screen, borderless about screen whose controls are created only when the form
 * first loads. A single-column table stacks the logo, title, version, credit text and a close
 * button, and two percent rows share whatever height the fixed rows leave. The close button sits
 * in its own panel, which recenters it by hand on every resize, and clicking it closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class AboutForm : Form
    {
        private System.ComponentModel.IContainer components;

        public AboutForm()
        {
            this.Text = "About - VELMETRA BEE POS 1.0";
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;
            // The layout is built in the Load handler, so it is created once, when the form is
            // first shown, not at construction.
            this.Load += (s, e) => SetupLayout();
        }

        private void SetupLayout()
        {
            // === Table Layout for Perfect Centering ===
            var table = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 5,
                Padding = new Padding(20)
            };
            // The three fixed rows take 240 pixels and the two percent rows split the rest 30:40.
            // On a 1080-pixel-high client with 40 pixels of padding, the remaining 800 give about
            // 343 to the logo and 457 to the button row.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 30F)); // Logo area
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 120)); // Title
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));  // Version
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));  // Credit
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 40F)); // Close button area

            // === Logo ===
            var picLogo = new PictureBox
            {
                ImageLocation = "logo.png",
                SizeMode = PictureBoxSizeMode.Zoom,
                Dock = DockStyle.Fill,
                Anchor = AnchorStyles.None
            };

            // === App Title ===
            var lblTitle = new Label
            {
                Text = "VELMETRA BEE POS",
                Font = new Font("Segoe UI", 36f, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Anchor = AnchorStyles.None,
                AutoSize = false,
                Dock = DockStyle.Fill
            };

            // === Version ===
            var lblVersion = new Label
            {
                Text = "Version 1.0",
                Font = new Font("Segoe UI", 18f, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Anchor = AnchorStyles.None,
                AutoSize = false,
                Dock = DockStyle.Fill
            };

            // === Credit ===
            var lblCredit = new Label
            {
                Text = "Developed by Raldelia Technologies\n🌐 www.jaldaria.example",
                Font = new Font("Segoe UI", 14f),
                TextAlign = ContentAlignment.MiddleCenter,
                Anchor = AnchorStyles.None,
                AutoSize = false,
                Dock = DockStyle.Fill
            };

            // === Close Button ===
            var btnClose = new Button
            {
                Text = "❌ CLOSE",
                Font = new Font("Segoe UI", 14f, FontStyle.Bold),
                BackColor = Color.LightCoral,
                ForeColor = Color.White,
                Size = new Size(200, 50),
                Anchor = AnchorStyles.None
            };
            btnClose.Click += (s, e) => this.Close();

            // === Panel to hold the Close Button (centered manually) ===
            var closePanel = new Panel { Dock = DockStyle.Fill };
            closePanel.Controls.Add(btnClose);
            // A plain Panel does no layout of its own, so this handler centers the 200 by 50
            // button itself. For a 1880 by 457 panel that gives Left (1880-200)/2 = 840 and Top
            // (457-50)/2 = 203, with integer division dropping the half pixel.
            closePanel.Resize += (s, e) =>
            {
                btnClose.Left = (closePanel.Width - btnClose.Width) / 2;
                btnClose.Top = (closePanel.Height - btnClose.Height) / 2;
            };

            // === Add Controls to Table ===
            table.Controls.Add(picLogo, 0, 0);
            table.Controls.Add(lblTitle, 0, 1);
            table.Controls.Add(lblVersion, 0, 2);
            table.Controls.Add(lblCredit, 0, 3);
            table.Controls.Add(closePanel, 0, 4);

            this.Controls.Add(table);
        }

        protected override void Dispose(bool disposing)
        {
            // components is non-null only after InitializeComponent has created the container, so
            // this check keeps Dispose from touching a container that does not exist.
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
            this.Text = "AboutForm";
        }
    }
}
