/*
 * Shows a borderless, centred 500 by 300 black window with three stacked text lines, and closes it
 * after 2.5 seconds. SetupUI sets the size, replacing the 800 by 450 from InitializeComponent. It
 * also starts the timer immediately, so the countdown begins at construction rather than when the
 * window appears. The first tick stops the timer and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace POS3
{
    public class SplashScreen : Form
    {
        /// <summary>
        /// This is the Windows Forms timer, which ticks on the UI thread, so the tick handler can
        /// close the form directly.
        /// </summary>
        private Timer splashTimer;
        private IContainer components = null;

        public SplashScreen()
        {
            InitializeComponent();
            SetupUI();
        }

        private void SetupUI()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.Black;
            this.Size = new Size(500, 300);

            TableLayoutPanel layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 3,
                BackColor = Color.Black
            };
            // Height is split 40/30/30 among the title, the credit line and the loading text.
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 30));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 30));

            Label lblAppName = new Label
            {
                Text = "🐝 HONEYCOMB POS 1.0",
                Font = new Font("Segoe UI", 24, FontStyle.Bold),
                ForeColor = Color.Gold,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };

            Label lblCreator = new Label
            {
                Text = "Created by SAMPLE WORKS STUDIO",
                Font = new Font("Segoe UI", 14, FontStyle.Italic),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };

            Label lblLoading = new Label
            {
                Text = "Loading POS system...",
                Font = new Font("Segoe UI", 12, FontStyle.Regular),
                ForeColor = Color.Gray,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };

            layout.Controls.Add(lblAppName, 0, 0);
            layout.Controls.Add(lblCreator, 0, 1);
            layout.Controls.Add(lblLoading, 0, 2);

            this.Controls.Add(layout);

            // Timer for splash visibility
            splashTimer = new Timer();
            splashTimer.Interval = 2500; // 2.5 seconds
            splashTimer.Tick += SplashTimer_Tick;
            // Started in the constructor, so any delay before the form is shown reduces how long
            // it stays visible.
            splashTimer.Start();
        }

        private void SplashTimer_Tick(object sender, EventArgs e)
        {
            // Stopped before Close so the timer cannot tick again while the form is closing.
            splashTimer.Stop();
            this.Close();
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
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Text = "SplashScreen";
        }
    }
}
