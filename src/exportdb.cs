/*
 * Shows one store's stock for a database in a grid and writes the grid to an .xlsx file. On Load,
 * the store combo box is filled through loadstores. LoadStock then builds the request URL from the
 * database name box and the combo text, and LoadStockFromUrl fetches JSON, rebuilds the 15 grid
 * columns and adds one row per element of the response's data array. The Export menu item, also
 * bound to Ctrl+S, hands the grid to ExportStockWithFormatting, which copies the headers and cells
 * into a single worksheet. Export reads whatever the last load put in the grid, along with any
 * edits made in it since.
 */
using ClosedXML.Excel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace zenlelix
{
    public class exportdb : Form
    {
        private Panel panel1;
        /// <summary>
        /// Public, so code outside the form can set the database name. Its Text is read by the Load
        /// handler and by LoadStock.
        /// </summary>
        public TextBox lbldatabasename;
        private DataGridView dataGridView1;
        internal ToolStrip ToolStrip1;
        private ToolStripMenuItem toolStripMenuItemExport;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox toolStripComboBoxstore;
        public Label lblbranch;
        private string baseurl = desktopAppConfig.BaseUrl;
        /// <summary>
        /// Sent as the x-api-key header on the stock request and passed to the store loader on
        /// Load.
        /// </summary>
        private string key = desktopAppConfig.ApiKey;
        private IContainer components = null;

        public exportdb()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both values are escaped, so a store named Main Store travels as Main%20Store, and
        /// tablename is fixed to stock. An empty combo text still sends branch= with an empty
        /// value.
        /// </summary>
        private async Task LoadStock()
        {
            string databasename = lbldatabasename.Text; 
            string branch = toolStripComboBoxstore.Text;
            // Build URL
            string url = baseurl + $"/api/stock/stockhistory/productdb?databasename={Uri.EscapeDataString(databasename)}&tablename=stock&branch={Uri.EscapeDataString(branch)}";


            await LoadStockFromUrl(url);
        }

        /// <summary>
        /// A network error, a non-success status thrown by EnsureSuccessStatusCode, malformed JSON
        /// or a bad row all land in the catch and are shown as a message. Failures before the grid
        /// is cleared leave the previous contents in place. A failing row leaves the rows added
        /// before it in the grid.
        /// </summary>
        private async Task LoadStockFromUrl(string url)
        {
            try
            {
                // A new client is made for each call, so Contains is false here and the header is
                // added every time.
                using (HttpClient client = new HttpClient())
                {
                    // Add API key if needed
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                        client.DefaultRequestHeaders.Add("x-api-key", key);

                    // Call API
                    HttpResponseMessage response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();

                    string responseJson = await response.Content.ReadAsStringAsync();
                    var doc = JsonDocument.Parse(responseJson);

                    // Clear grid
                    dataGridView1.Rows.Clear();
                    // Columns are cleared and rebuilt on each load, so a later load does not
                    // append a second set of 15.
                    dataGridView1.Columns.Clear();

                    // Create columns
                    dataGridView1.Columns.Add("barcode", "Barcode");
                    dataGridView1.Columns.Add("productName", "Product Name");
                    dataGridView1.Columns.Add("productCategory", "Category");
                    dataGridView1.Columns.Add("packQty", "PackQty");
                    dataGridView1.Columns.Add("NoInPack", "NoinPack");
                    dataGridView1.Columns.Add("unitQty", "Quantity");
                    dataGridView1.Columns.Add("packCost", "PackCostPrice");
                    dataGridView1.Columns.Add("unitCost", "UnitCostPrice");
                    dataGridView1.Columns.Add("packSellingPrice", "PackSellingPrice");
                    dataGridView1.Columns.Add("unitSellingPrice", "Selling Price");
                    dataGridView1.Columns.Add("wholeSalesPrice", "MinimumPrice");
                    dataGridView1.Columns.Add("reorderPoint", "ReorderPoint");
                    dataGridView1.Columns.Add("expireMonth", "Expire Month");
                    dataGridView1.Columns.Add("expireYear", "Expire Year");
                    dataGridView1.Columns.Add("branch", "store");


                    foreach (DataGridViewColumn col in dataGridView1.Columns)
                    {
                        // At 130 px each, the 15 columns are 1950 px wide, which is more than the
                        // 1058 px form, so the grid scrolls sideways.
                        col.Width = 130;
                    }

                    // Populate rows
                    if (doc.RootElement.TryGetProperty("data", out JsonElement rows) &&
                        rows.ValueKind == JsonValueKind.Array &&
                        rows.GetArrayLength() > 0)
                    {
                        // Rows are added only when data is a non-empty array. A missing data
                        // property, a non-array value or an empty array all show the no-product
                        // message and leave only the empty columns.
                        foreach (var row in rows.EnumerateArray())
                        {
                            // Every field is read as a string. GetProperty throws if the name is
                            // absent, and GetString throws for a JSON number or boolean, so each
                            // value must arrive as a string or null. A null becomes "" for the
                            // text fields and "0" for the numeric ones.
                            string barcode = row.GetProperty("barcode").GetString() ?? "";
                            string productName = row.GetProperty("productName").GetString() ?? "";
                            string productCategory = row.GetProperty("productCategory").GetString() ?? "";
                            string packQty = row.GetProperty("packQty").GetString() ?? "0";
                            string NoInPack = row.GetProperty("NoInPack").GetString() ?? "0";
                            string unitQty = row.GetProperty("unitQty").GetString() ?? "0";
                            string packCost = row.GetProperty("packCost").GetString() ?? "0";
                            string unitCost = row.GetProperty("unitCost").GetString() ?? "0";
                            string packSellingPrice = row.GetProperty("packSellingPrice").GetString() ?? "0";
                            string unitSellingPrice = row.GetProperty("unitSellingPrice").GetString() ?? "0";
                            string wholeSalesPrice = row.GetProperty("wholeSalesPrice").GetString() ?? "0";
                            string reorderPoint = row.GetProperty("reorderPoint").GetString() ?? "0";

                            string expireMonth = row.GetProperty("expireMonth").GetString() ?? "";
                            string expireYear = row.GetProperty("expireYear").GetString() ?? "";
                            string branch = row.GetProperty("branch").GetString() ?? "";

                            DataGridViewRow newRow = new DataGridViewRow();
                            // Cells are filled by position, so this argument order must match the
                            // order of the 15 Columns.Add calls above.
                            newRow.CreateCells(dataGridView1,
                                barcode, productName, productCategory, packQty, NoInPack, unitQty, packCost, unitCost,
                                packSellingPrice, unitSellingPrice, wholeSalesPrice, reorderPoint,
                                expireMonth, expireYear, branch);

                            dataGridView1.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        MessageBox.Show("⚠ No product found.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("❌ Error loading data: " + ex.Message);
            }
        }

        /// <summary>
        /// The stores call is awaited before LoadStock, so the stock request reads the combo text
        /// only after that call has finished. Until something changes it, the text is the designer
        /// default "Main Store".
        /// </summary>
        private async void exportdb_Load(object sender, EventArgs e)
        {
            string dbName = lbldatabasename.Text;

            await loadstores.LoadTableToToolStripComboBoxAsync(baseurl, key, dbName, "stores", toolStripComboBoxstore, "stores");

            await LoadStock();
        }



        /// <summary>
        /// Writes a header row and then one sheet row per grid row, leaving out the empty new-entry
        /// row. With 3 rows and 15 columns, cells A1:O4 are written. A grid with no row but that
        /// one shows a message and opens no dialog.
        /// </summary>
        private void ExportStockWithFormatting(DataGridView dgv)
        {
            // Rows.Count includes the new-entry row when the grid allows adding rows, so a count
            // of 1 made up of that row alone means there is nothing to export.
            if (dgv.Rows.Count == 0 || (dgv.Rows.Count == 1 && dgv.Rows[0].IsNewRow))
            {
                MessageBox.Show("No data to export.");
                return;
            }

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = "Excel Workbook (*.xlsx)|*.xlsx";
                saveDialog.FileName = "stock.xlsx";

                // Cancelling the dialog leaves the method without creating a workbook.
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        using (var workbook = new XLWorkbook())
                        {
                            var worksheet = workbook.Worksheets.Add("Sales Report");

                            // Headers
                            for (int i = 0; i < dgv.Columns.Count; i++)
                            {
                                worksheet.Cell(1, i + 1).Value = dgv.Columns[i].HeaderText;
                                worksheet.Cell(1, i + 1).Style.Font.Bold = true;
                                worksheet.Cell(1, i + 1).Style.Fill.BackgroundColor = XLColor.LightGray;
                                worksheet.Cell(1, i + 1).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                            }

                            // Data
                            for (int row = 0; row < dgv.Rows.Count; row++)
                            {
                                if (dgv.Rows[row].IsNewRow) continue;
                                for (int col = 0; col < dgv.Columns.Count; col++)
                                {
                                    // The sheet row is the grid index plus 2, because row 1 holds
                                    // the headers. Grid row 0 therefore lands on sheet row 2. The
                                    // new-entry row is last in the grid, so skipping it leaves no
                                    // gap. Each value is written as its ToString text.
                                    worksheet.Cell(row + 2, col + 1).Value = dgv.Rows[row].Cells[col].Value?.ToString();
                                }
                            }

                            // Widths are fitted after all the cells are written, so both header
                            // and data text are measured.
                            worksheet.Columns().AdjustToContents();
                            workbook.SaveAs(saveDialog.FileName);
                        }

                        MessageBox.Show("✅ Excel export successful.");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("❌ Error exporting to Excel: " + ex.Message);
                    }
                }
            }
        }

        private void toolStripMenuItemExport_Click(object sender, EventArgs e)
        {
            ExportStockWithFormatting(dataGridView1);

        }

        protected override void Dispose(bool disposing)
        {
            // This form's InitializeComponent never assigns components, so here only base.Dispose
            // does any work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            ToolStrip1 = new ToolStrip();
            toolStripMenuItemExport = new ToolStripMenuItem();
            toolStripLabel2 = new ToolStripLabel();
            toolStripComboBoxstore = new ToolStripComboBox();
            lbldatabasename = new TextBox();
            dataGridView1 = new DataGridView();
            lblbranch = new Label();
            panel1.SuspendLayout();
            ToolStrip1.SuspendLayout();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // panel1
            panel1.BackColor = Color.Green;
            panel1.Controls.Add(lblbranch);
            panel1.Controls.Add(ToolStrip1);
            panel1.Controls.Add(lbldatabasename);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(1058, 61);
            panel1.TabIndex = 439;
            // ToolStrip1
            ToolStrip1.BackColor = Color.FromArgb(224, 224, 224);
            ToolStrip1.BackgroundImageLayout = ImageLayout.Stretch;
            ToolStrip1.Font = new Font("Segoe UI", 12F);
            ToolStrip1.Items.AddRange(new ToolStripItem[] { toolStripMenuItemExport, toolStripLabel2, toolStripComboBoxstore });
            ToolStrip1.Location = new Point(0, 0);
            ToolStrip1.Name = "ToolStrip1";
            ToolStrip1.Size = new Size(1058, 31);
            ToolStrip1.Stretch = true;
            ToolStrip1.TabIndex = 915;
            ToolStrip1.Text = "ToolStrip1";
            // toolStripMenuItemExport
            toolStripMenuItemExport.BackColor = Color.FromArgb(224, 224, 224);
            toolStripMenuItemExport.Font = new Font("Bookman Old Style", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            toolStripMenuItemExport.Image = Properties.Resources.save1;
            toolStripMenuItemExport.ImageAlign = ContentAlignment.MiddleLeft;
            toolStripMenuItemExport.ImageScaling = ToolStripItemImageScaling.None;
            toolStripMenuItemExport.Name = "toolStripMenuItemExport";
            toolStripMenuItemExport.ShortcutKeys = Keys.Control | Keys.S;
            toolStripMenuItemExport.Size = new Size(146, 31);
            toolStripMenuItemExport.Text = "Import data";
            toolStripMenuItemExport.ToolTipText = "Ctl+S";
            toolStripMenuItemExport.Click += new EventHandler(toolStripMenuItemExport_Click);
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
            // dataGridView1
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new Point(0, 61);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.Size = new Size(1058, 600);
            dataGridView1.TabIndex = 440;
            // lblbranch
            lblbranch.AutoSize = true;
            lblbranch.FlatStyle = FlatStyle.System;
            lblbranch.Font = new Font("Palatino Linotype", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblbranch.ForeColor = Color.Navy;
            lblbranch.Location = new Point(393, 7);
            lblbranch.Name = "lblbranch";
            lblbranch.Size = new Size(56, 20);
            lblbranch.TabIndex = 441;
            lblbranch.Text = "branch";
            lblbranch.Visible = false;
            // exportdb
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1058, 661);
            Controls.Add(dataGridView1);
            Controls.Add(panel1);
            MaximizeBox = false;
            Name = "exportdb";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "exportdb";
            Load += new EventHandler(exportdb_Load);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ToolStrip1.ResumeLayout(false);
            ToolStrip1.PerformLayout();
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
