/*
 * Asks for confirmation and then asks the server to empty a fixed set of tables in the database
 * named on the form. On Load, the store combo box is filled through loadstores. The Flush menu
 * item, also bound to Ctrl+S, shows a Yes/No box. On Yes, FlushDatabaseAsync posts the database
 * name and the table list to /api/admin/flush and reports the server's answer in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace zenlelix
{
    public class flushdb : Form
    {
        private Panel panel1;
        public Label lblstaff;
        internal ToolStrip ToolStrip1;
        private ToolStripMenuItem toolStripMenuItemFlush;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox toolStripComboBoxstore;
        public TextBox lbldatabasename;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteColumnToolStripMenuItem;
        private CheckBox checkBox1;
        public Label lblbranch;

        private readonly HttpClient client = desktopAppConfig.Client;
        private string baseurl = desktopAppConfig.BaseUrl;
        private string key = desktopAppConfig.ApiKey;
        private IContainer components = null;
        public flushdb()
        {
            InitializeComponent();
        }

        private async Task FlushDatabaseAsync()
        {

            string databasename = lbldatabasename.Text;
            // These five tables are sent whatever store is picked in the combo box, because the
            // payload carries no store.
            string[] tablesToFlush = new[] { "stock", "sales", "bincard", "holditems","stockhistory" };
            var payload = new { databasename, tablesToFlush };
            // The anonymous type's property names are kept, so for a database named shop the body
            // is
            // {"databasename":"shop","tablesToFlush":["stock","sales","bincard","holditems","stockhistory"]}.
            string json = JsonSerializer.Serialize(payload);
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            using (HttpClient client = new HttpClient())
            {
                // ✅ Add the API key header if it's not already set
                if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                }
                // Only network and transport failures reach the catch. PostAsync does not throw on
                // a non-success status, so that case is handled by the status check inside.
                try
                {
                    HttpResponseMessage response = await client.PostAsync(baseurl + "/api/admin/flush", content);
                    // The body is read before the status check, so a failure message can show the
                    // server's own text.
                    string responseText = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {
                        MessageBox.Show("✅ Database flushed successfully.");
                    }
                    else
                    {
                        MessageBox.Show($"❌ Failed to flush database:\n{responseText}");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"❌ Error flushing database: {ex.Message}");
                }
            }
        }



        private async void flushdb_Load(object sender, EventArgs e)
        {
            string dbName = lbldatabasename.Text;

            await loadstores.LoadTableToToolStripComboBoxAsync(
                baseurl: baseurl,
                key: key,
                databasename: dbName,
                tablename: "stores",
                toolStripComboBox: toolStripComboBoxstore,
                columnName: "stores"
            );


          
        }



        private async void toolStripMenuItemFlush_Click(object sender, EventArgs e)
        {
            // Only a Yes answer goes on to send the request. Any other answer returns with nothing
            // sent.
            DialogResult result = MessageBox.Show("This Action will flush all database records", "Dangerious operation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                                await FlushDatabaseAsync();
            }
            else
            {

            }


        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            panel1 = new Panel();
            lblstaff = new Label();
            ToolStrip1 = new ToolStrip();
            toolStripMenuItemFlush = new ToolStripMenuItem();
            toolStripLabel2 = new ToolStripLabel();
            toolStripComboBoxstore = new ToolStripComboBox();
            lbldatabasename = new TextBox();
            contextMenuStrip1 = new ContextMenuStrip(components);
            deleteColumnToolStripMenuItem = new ToolStripMenuItem();
            checkBox1 = new CheckBox();
            lblbranch = new Label();
            panel1.SuspendLayout();
            ToolStrip1.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // panel1
            panel1.BackColor = Color.Green;
            panel1.Controls.Add(lblbranch);
            panel1.Controls.Add(lblstaff);
            panel1.Controls.Add(ToolStrip1);
            panel1.Controls.Add(lbldatabasename);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(451, 170);
            panel1.TabIndex = 443;
            // lblstaff
            lblstaff.AutoSize = true;
            lblstaff.ForeColor = SystemColors.InactiveCaption;
            lblstaff.Location = new Point(795, 33);
            lblstaff.Name = "lblstaff";
            lblstaff.Size = new Size(29, 13);
            lblstaff.TabIndex = 918;
            lblstaff.Text = "Staff";
            // ToolStrip1
            ToolStrip1.BackColor = Color.FromArgb(224, 224, 224);
            ToolStrip1.BackgroundImageLayout = ImageLayout.Stretch;
            ToolStrip1.Font = new Font("Segoe UI", 12F);
            ToolStrip1.Items.AddRange(new ToolStripItem[] { toolStripMenuItemFlush, toolStripLabel2, toolStripComboBoxstore });
            ToolStrip1.Location = new Point(0, 0);
            ToolStrip1.Name = "ToolStrip1";
            ToolStrip1.Size = new Size(451, 31);
            ToolStrip1.Stretch = true;
            ToolStrip1.TabIndex = 914;
            ToolStrip1.Text = "ToolStrip1";
            // toolStripMenuItemFlush
            toolStripMenuItemFlush.BackColor = Color.FromArgb(224, 224, 224);
            toolStripMenuItemFlush.Font = new Font("Bookman Old Style", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            toolStripMenuItemFlush.Image = Properties.Resources.save1;
            toolStripMenuItemFlush.ImageAlign = ContentAlignment.MiddleLeft;
            toolStripMenuItemFlush.ImageScaling = ToolStripItemImageScaling.None;
            toolStripMenuItemFlush.Name = "toolStripMenuItemFlush";
            toolStripMenuItemFlush.ShortcutKeys = Keys.Control | Keys.S;
            toolStripMenuItemFlush.Size = new Size(172, 31);
            toolStripMenuItemFlush.Text = "Flush database";
            toolStripMenuItemFlush.ToolTipText = "Ctl+S";
            toolStripMenuItemFlush.Click += new EventHandler(toolStripMenuItemFlush_Click);
            // toolStripLabel2
            toolStripLabel2.Image = Properties.Resources.store;
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new Size(66, 28);
            toolStripLabel2.Text = "Store ";
            // toolStripComboBoxstore
            toolStripComboBoxstore.Name = "toolStripComboBoxstore";
            toolStripComboBoxstore.Size = new Size(121, 31);
            toolStripComboBoxstore.Text = "Main Store";
            // lbldatabasename
            lbldatabasename.BackColor = Color.Green;
            lbldatabasename.BorderStyle = BorderStyle.None;
            lbldatabasename.CharacterCasing = CharacterCasing.Lower;
            lbldatabasename.Enabled = false;
            lbldatabasename.Font = new Font("Microsoft Tai Le", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbldatabasename.Location = new Point(590, 49);
            lbldatabasename.Name = "lbldatabasename";
            lbldatabasename.Size = new Size(210, 21);
            lbldatabasename.TabIndex = 445;
            // contextMenuStrip1
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { deleteColumnToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(154, 26);
            // deleteColumnToolStripMenuItem
            deleteColumnToolStripMenuItem.Name = "deleteColumnToolStripMenuItem";
            deleteColumnToolStripMenuItem.Size = new Size(153, 22);
            deleteColumnToolStripMenuItem.Text = "Delete Column";
            // checkBox1
            checkBox1.AutoSize = true;
            checkBox1.Checked = true;
            checkBox1.CheckState = CheckState.Checked;
            checkBox1.Location = new Point(111, 200);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(65, 17);
            checkBox1.TabIndex = 919;
            checkBox1.Text = "Flush All";
            checkBox1.UseVisualStyleBackColor = true;
            // lblbranch
            lblbranch.AutoSize = true;
            lblbranch.FlatStyle = FlatStyle.System;
            lblbranch.Font = new Font("Palatino Linotype", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblbranch.ForeColor = Color.Navy;
            lblbranch.Location = new Point(383, 9);
            lblbranch.Name = "lblbranch";
            lblbranch.Size = new Size(56, 20);
            lblbranch.TabIndex = 920;
            lblbranch.Text = "branch";
            lblbranch.Visible = false;
            // flushdb
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(451, 305);
            Controls.Add(checkBox1);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "flushdb";
            Text = "flushdb";
            Load += new EventHandler(flushdb_Load);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ToolStrip1.ResumeLayout(false);
            ToolStrip1.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
