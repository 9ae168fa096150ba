/*
 * Collects one expense entry from the form's inputs and posts it as JSON to the backend's insert
 * endpoint for the "expenses" table. The save item (Ctrl+S) awaits saveExpenses, which builds the
 * payload from the controls' current text, sends it with the API key header, and reports the
 * outcome in message boxes. Only a successful save clears the free-text fields. The new item
 * (Ctrl+N) clears the same fields without sending anything. The HTTP client, base address and key
 * are read from desktopAppConfig when the form is constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Net.Http;
namespace zenlelix
{
    public class Expenses : Form
    {
        private RichTextBox rtbRemark;
        private Label label6;
        /// <summary>
        /// The drop-down style is left at its default, so the user may type a value outside the two
        /// listed types, and it is sent exactly as typed.
        /// </summary>
        internal ComboBox comboBoxType;
        internal GroupBox groupBoxSource;
        private ComboBox comboBoxSource;
        internal TextBox txtAmount;
        internal Label Label4;
        internal Label Label3;
        /// <summary>
        /// Hidden on the form, yet its text is sent as the branch of every entry.
        /// </summary>
        public Label lblbranch;
        public Label lblstaff;
        /// <summary>
        /// Disabled, so the user cannot edit it; its text becomes the dbsource of each request.
        /// </summary>
        public TextBox lbldatabasename;
        internal ToolStrip ToolStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        internal Label Label5;
        internal TextBox txtpurpose;
        /// <summary>
        /// Read once at construction; the header changes made in saveExpenses apply to this client
        /// object itself.
        /// </summary>
        private HttpClient client = desktopAppConfig.Client;
        private string baseurl = desktopAppConfig.BaseUrl;
        private string key = desktopAppConfig.ApiKey;
        private System.ComponentModel.IContainer components = null;

        public Expenses()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Every value goes out as typed text, with no validation; an amount of "1,500" is sent
        /// unchanged. Returns whether the service stored the entry.
        /// </summary>
        private async Task<bool> saveExpenses()
        {
            try
            {
                // Define the payload for the API request
                var requestBody = new
                {
                    dbsource = lbldatabasename.Text,
                    tablename = "expenses",
                    data = new
                    {
                        source = comboBoxSource.Text,          // The source of the expense
                        type = comboBoxType.Text,              // Type of the expense (capital or revenue)
                        amount = txtAmount.Text,                // The amount of the expense
                        remark = rtbRemark.Text,               // Any remarks about the expense
                        branch = lblbranch.Text,               // The branch where the expense was incurred
                        purpose = txtpurpose.Text,               // The purpose of the expense
                        date = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture) // Current date in ISO 8601 format
                    }
                };

                // Serialize the payload to JSON
                string json = System.Text.Json.JsonSerializer.Serialize(requestBody);
                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                // Set required headers
                client.DefaultRequestHeaders.Clear();
                // The headers were just cleared, so this test passes on each call and the key is
                // added again on every save.
                if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                }

                // Send a POST request to the backend API
                HttpResponseMessage response = await client.PostAsync(baseurl + "/api/insertdata", content);

                // Read the response
                string responseString = await response.Content.ReadAsStringAsync();

                // Any 2xx status counts as stored; any other status shows a notice followed by the
                // raw response body.
                if (response.IsSuccessStatusCode)
                {
                    // If the response is successful, show a success message
                    MessageBox.Show("✅ expenses added successfully.");
                    return true;
                }
                else
                {
                    // If there is an error, show the error message
                    MessageBox.Show("❌ Failed to insert field:");
                    MessageBox.Show(responseString);
                }
            }
            catch (Exception ex)
            {
                // Catch any exceptions and show the error message
                MessageBox.Show("❌ Exception occurred while inserting field: " + ex.Message);
            }
            // Reached after a non-success status or any exception, both of which have already been
            // reported to the user.
            return false;
        }





        /// <summary>
        /// Fields are cleared only when the save succeeded, so a rejected entry keeps what was typed.
        /// </summary>
        private async void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Save the expenses data
            if (await saveExpenses())
            {
                // After saving, reset the text fields
                txtAmount.Text = txtpurpose.Text = rtbRemark.Text = string.Empty;
            }
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // Source and type keep their current selections; only the three free-text fields are
            // emptied.
            txtAmount.Text = txtpurpose.Text = rtbRemark.Text = string.Empty;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the defaults of Cash for source and Revenue Expenses for type, and binds Ctrl+S and
        /// Ctrl+N to the two tool strip items.
        /// </summary>
        private void InitializeComponent()
        {
            rtbRemark = new System.Windows.Forms.RichTextBox();
            label6 = new System.Windows.Forms.Label();
            comboBoxType = new System.Windows.Forms.ComboBox();
            groupBoxSource = new System.Windows.Forms.GroupBox();
            comboBoxSource = new System.Windows.Forms.ComboBox();
            txtAmount = new System.Windows.Forms.TextBox();
            Label4 = new System.Windows.Forms.Label();
            Label3 = new System.Windows.Forms.Label();
            lblbranch = new System.Windows.Forms.Label();
            lblstaff = new System.Windows.Forms.Label();
            lbldatabasename = new System.Windows.Forms.TextBox();
            ToolStrip1 = new System.Windows.Forms.ToolStrip();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            Label5 = new System.Windows.Forms.Label();
            txtpurpose = new System.Windows.Forms.TextBox();
            groupBoxSource.SuspendLayout();
            ToolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // rtbRemark
            // 
            rtbRemark.Location = new System.Drawing.Point(45, 254);
            rtbRemark.Name = "rtbRemark";
            rtbRemark.Size = new System.Drawing.Size(341, 96);
            rtbRemark.TabIndex = 424;
            rtbRemark.Text = "";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(41, 237);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(47, 13);
            label6.TabIndex = 423;
            label6.Text = "Remark:";
            // 
            // comboBoxType
            // 
            comboBoxType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            comboBoxType.FormattingEnabled = true;
            comboBoxType.Items.AddRange(new object[] { "Capital Expenses", "Revenue Expenses" });
            comboBoxType.Location = new System.Drawing.Point(43, 108);
            comboBoxType.Name = "comboBoxType";
            comboBoxType.Size = new System.Drawing.Size(338, 24);
            comboBoxType.TabIndex = 422;
            comboBoxType.Text = "Revenue Expenses";
            // 
            // groupBoxSource
            // 
            groupBoxSource.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            groupBoxSource.Controls.Add(this.comboBoxSource);
            groupBoxSource.Location = new System.Drawing.Point(42, 31);
            groupBoxSource.Name = "groupBoxSource";
            groupBoxSource.Size = new System.Drawing.Size(338, 54);
            groupBoxSource.TabIndex = 421;
            groupBoxSource.TabStop = false;
            groupBoxSource.Text = "Source Account";
            // 
            // comboBoxSource
            // 
            comboBoxSource.Dock = System.Windows.Forms.DockStyle.Top;
            comboBoxSource.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            comboBoxSource.FormattingEnabled = true;
            comboBoxSource.Items.AddRange(new object[] { "Cash", "Imprest Account", "POS", "Bank", "Others" });
            comboBoxSource.Location = new System.Drawing.Point(3, 16);
            comboBoxSource.Name = "comboBoxSource";
            comboBoxSource.Size = new System.Drawing.Size(332, 21);
            comboBoxSource.TabIndex = 5;
            comboBoxSource.Text = "Cash";
            // 
            // txtAmount
            // 
            txtAmount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtAmount.Location = new System.Drawing.Point(43, 153);
            txtAmount.Name = "txtAmount";
            txtAmount.Size = new System.Drawing.Size(338, 23);
            txtAmount.TabIndex = 415;
            // 
            // Label4
            // 
            Label4.AutoSize = true;
            Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Label4.Location = new System.Drawing.Point(40, 134);
            Label4.Name = "Label4";
            Label4.Size = new System.Drawing.Size(60, 17);
            Label4.TabIndex = 414;
            Label4.Text = "Amount:";
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Label3.Location = new System.Drawing.Point(40, 88);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(109, 17);
            Label3.TabIndex = 413;
            Label3.Text = "Expenses Type:";
            // 
            // lblbranch
            // 
            lblbranch.AutoSize = true;
            lblbranch.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblbranch.Font = new System.Drawing.Font("Palatino Linotype", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblbranch.ForeColor = System.Drawing.Color.Gainsboro;
            lblbranch.Location = new System.Drawing.Point(138, 382);
            lblbranch.Name = "lblbranch";
            lblbranch.Size = new System.Drawing.Size(56, 20);
            lblbranch.TabIndex = 1003;
            lblbranch.Text = "branch";
            lblbranch.Visible = false;
            // 
            // lblstaff
            // 
            lblstaff.AutoSize = true;
            lblstaff.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            lblstaff.Location = new System.Drawing.Point(328, 389);
            lblstaff.Name = "lblstaff";
            lblstaff.Size = new System.Drawing.Size(29, 13);
            lblstaff.TabIndex = 1002;
            lblstaff.Text = "Staff";
            // 
            // lbldatabasename
            // 
            lbldatabasename.BackColor = System.Drawing.Color.Silver;
            lbldatabasename.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lbldatabasename.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            lbldatabasename.Dock = System.Windows.Forms.DockStyle.Bottom;
            lbldatabasename.Enabled = false;
            lbldatabasename.Font = new System.Drawing.Font("Microsoft Tai Le", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lbldatabasename.Location = new System.Drawing.Point(0, 357);
            lbldatabasename.Name = "lbldatabasename";
            lbldatabasename.Size = new System.Drawing.Size(453, 21);
            lbldatabasename.TabIndex = 1001;
            // 
            // ToolStrip1
            // 
            ToolStrip1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            ToolStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            ToolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            ToolStrip1.Font = new System.Drawing.Font("Segoe UI", 12F);
            ToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem1, toolStripMenuItem2 });
            ToolStrip1.Location = new System.Drawing.Point(0, 378);
            ToolStrip1.Name = "ToolStrip1";
            ToolStrip1.Size = new System.Drawing.Size(453, 31);
            ToolStrip1.TabIndex = 1004;
            ToolStrip1.Text = "ToolStrip1";
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.BackColor = System.Drawing.Color.Beige;
            toolStripMenuItem1.Font = new System.Drawing.Font("Bookman Old Style", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            toolStripMenuItem1.Image = Properties.Resources.save1;
            toolStripMenuItem1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            toolStripMenuItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control;
            toolStripMenuItem1.Size = new System.Drawing.Size(41, 31);
            toolStripMenuItem1.ToolTipText = "Ctl+S (save)";
            toolStripMenuItem1.Click += toolStripMenuItem1_Click;
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.BackColor = System.Drawing.Color.Beige;
            toolStripMenuItem2.Font = new System.Drawing.Font("Bookman Old Style", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            toolStripMenuItem2.Image = Properties.Resources._new;
            toolStripMenuItem2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
            toolStripMenuItem2.Size = new System.Drawing.Size(36, 31);
            toolStripMenuItem2.ToolTipText = "Ctl+N";
            toolStripMenuItem2.Click += toolStripMenuItem2_Click;
            // 
            // Label5
            // 
            Label5.AutoSize = true;
            Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Label5.Location = new System.Drawing.Point(42, 188);
            Label5.Name = "Label5";
            Label5.Size = new System.Drawing.Size(65, 17);
            Label5.TabIndex = 420;
            Label5.Text = "Purpose:";
            // 
            // txtpurpose
            // 
            txtpurpose.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtpurpose.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtpurpose.Location = new System.Drawing.Point(44, 208);
            txtpurpose.Name = "txtpurpose";
            txtpurpose.Size = new System.Drawing.Size(338, 23);
            txtpurpose.TabIndex = 1005;
            // 
            // Expenses
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(453, 409);
            Controls.Add(txtpurpose);
            Controls.Add(lblstaff);
            Controls.Add(lblbranch);
            Controls.Add(lbldatabasename);
            Controls.Add(ToolStrip1);
            Controls.Add(rtbRemark);
            Controls.Add(label6);
            Controls.Add(comboBoxType);
            Controls.Add(groupBoxSource);
            Controls.Add(Label5);
            Controls.Add(txtAmount);
            Controls.Add(Label4);
            Controls.Add(Label3);
            MaximizeBox = false;
            Name = "Expenses";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Expenses";
            groupBoxSource.ResumeLayout(false);
            ToolStrip1.ResumeLayout(false);
            ToolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }



    }
}
