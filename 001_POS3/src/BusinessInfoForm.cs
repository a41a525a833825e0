/*
 * Builds a fixed-size dialog for editing the business name, address, phone and GSTIN, with a logo
 * picker beside them. A two-column table holds a logo column 160 px wide and a field column that
 * takes the rest. The four text boxes are filled once from DatabaseHelper.GetBusinessInfo while
 * the layout is built. The Save handler reads them back through the captured textboxes array and
 * passes them to DatabaseHelper.SaveBusinessInfo. Uploading a logo shows it in the preview and
 * copies the chosen file to logo.png in the application's startup folder, apart from the database
 * save.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace POS3
{
    public class BusinessInfoForm : Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent runs first and sets an 800x450 client size, which the Width and
        /// Height below then replace with a 500x400 window.
        /// </summary>
        public BusinessInfoForm()
        {
            InitializeComponent();
            Text = "Business Information - Brightmart POS";
            Width = 500;
            Height = 400;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            SetupLayout();
        }

        private void SetupLayout()
        {
            TableLayoutPanel layout = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 1,
                Padding = new Padding(20)
            };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            FlowLayoutPanel logoPanel = new FlowLayoutPanel()
            {
                FlowDirection = FlowDirection.TopDown,
                Dock = DockStyle.Fill,
                AutoSize = true,
                WrapContents = false
            };

            PictureBox logoPreview = new PictureBox()
            {
                Width = 120,
                Height = 120,
                BorderStyle = BorderStyle.FixedSingle,
                SizeMode = PictureBoxSizeMode.Zoom
            };

            Button uploadBtn = new Button()
            {
                Text = "🖼️ Upload Logo",
                Width = 120,
                Height = 35,
                Font = new Font("Segoe UI", 9),
                BackColor = Color.LightSkyBlue
            };

            uploadBtn.Click += (s, e) =>
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "Image Files|*.png;*.jpg;*.jpeg";
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // The previous preview image is disposed before it is replaced, so
                        // repeated uploads do not keep old bitmaps alive.
                        logoPreview.Image?.Dispose();
                        // Copying into a new Bitmap lets the loaded image be disposed at once, so
                        // the preview holds no handle on the picked file.
                        using (var picked = Image.FromFile(ofd.FileName))
                            logoPreview.Image = new Bitmap(picked);
                        string destPath = Path.Combine(Application.StartupPath, "logo.png");
                        // Overwrite is true, so a later upload replaces an existing logo.png
                        // rather than throwing.
                        File.Copy(ofd.FileName, destPath, true);
                    }
                }
            };

            logoPanel.Controls.Add(logoPreview);
            logoPanel.Controls.Add(uploadBtn);

            // Five rows give four label and text box pairs in rows 0 to 3 and leave row 4 for the
            // Save button.
            TableLayoutPanel infoPanel = new TableLayoutPanel()
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = 5,
                AutoSize = true,
                Padding = new Padding(10)
            };
            infoPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
            infoPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70));

            // The label order fixes each text box's index, and the load and save code relies on
            // it: 0 name, 1 address, 2 phone, 3 GSTIN.
            string[] labels = { "Business Name:", "Address:", "Phone:", "GSTIN:" };
            TextBox[] textboxes = new TextBox[4];

            for (int i = 0; i < 4; i++)
            {
                Label lbl = new Label()
                {
                    Text = labels[i],
                    Anchor = AnchorStyles.Right,
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold)
                };

                TextBox txt = new TextBox()
                {
                    Anchor = AnchorStyles.Left | AnchorStyles.Right,
                    Width = 250,
                    Font = new Font("Segoe UI", 10)
                };

                infoPanel.Controls.Add(lbl, 0, i);
                infoPanel.Controls.Add(txt, 1, i);
                textboxes[i] = txt;
            }

            // Load from DB
            var (savedName, savedAddress, savedPhone, savedGSTIN) = DatabaseHelper.GetBusinessInfo();
            // The tuple fields map onto the text boxes in the same order that SaveBusinessInfo
            // receives them.
            textboxes[0].Text = savedName;
            textboxes[1].Text = savedAddress;
            textboxes[2].Text = savedPhone;
            textboxes[3].Text = savedGSTIN;

            Button btnSave = new Button()
            {
                Text = "💾 Save",
                Width = 100,
                Height = 35,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                BackColor = Color.LightGreen,
                Anchor = AnchorStyles.Left
            };

            btnSave.Click += (s, e) =>
            {
                // Disabling the button stops a second click while the save runs. It is turned back
                // on only in the catch block, because a successful save closes the form.
                btnSave.Enabled = false;
                try
                {
                    DatabaseHelper.SaveBusinessInfo(
                        textboxes[0].Text,
                        textboxes[1].Text,
                        textboxes[2].Text,
                        textboxes[3].Text
                    );

                    MessageBox.Show("Business info saved!", "✅ Success",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                }
                catch (Exception ex)
                {
                    btnSave.Enabled = true;
                    // Any exception from the save is shown to the user and the dialog stays open,
                    // so the typed values can be corrected and saved again.
                    MessageBox.Show("Error saving business info:\n" + ex.Message,
                        "❌ Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            // An empty label fills column 0 of row 4, which puts Save in the value column under
            // the text boxes.
            infoPanel.Controls.Add(new Label(), 0, 4);
            infoPanel.Controls.Add(btnSave, 1, 4);

            layout.Controls.Add(logoPanel, 0, 0);
            layout.Controls.Add(infoPanel, 1, 0);

            Controls.Add(layout);
        }

        /// <summary>
        /// Disposes the components container when disposing. The base call disposes the child
        /// controls added through Controls.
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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Text = "BusinessInfoForm";
        }
    }
}
