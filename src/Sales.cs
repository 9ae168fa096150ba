/*
 * Runs a point-of-sale form that talks to a REST service. Each loader sends a GET request with the
 * x-api-key header, the database name from lbldatabasename and either the branch from
 * toolStripComboBoxstory or an invoice number. It then turns the "data" array of the JSON reply
 * into rows: stock goes into dataGridViewUnitStock, past sales go into dataGridViewInvoice and set
 * the next invoice number, and held or reprinted lines fill the cart grid DataGridViewChart.
 * saveSales and savehold read the cart back cell by cell and post it as JSON, so the loaders and
 * the savers must agree on the cart's column order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Media;
using IOPath = System.IO.Path;
using System.Net.Http;
using System.Security.Policy;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing.Printing;
using ClosedXML.Excel;

namespace zenlelix
{
    public partial class Sales : Form
    {
        /// <summary>
        /// Rebuilt as a new three-column table by both loadstock and loadbarcodestock and then
        /// bound to dataGridViewUnitStock, so the grid shows whichever of the two finished last.
        /// </summary>
        DataTable stockData = new DataTable();
        /// <summary>
        /// Rebuilt on each LoadSales call and bound to dataGridViewInvoice.
        /// </summary>
        DataTable salesData = new DataTable();
        DataTable holdData = new DataTable();

        /// <summary>
        /// The shared desktopAppConfig.Client, used by getstock and the requests that post, hold
        /// and record a sale. Every loader creates and disposes its own HttpClient.
        /// </summary>
        private HttpClient client = desktopAppConfig.Client;
        /// <summary>
        /// Read once from desktopAppConfig when the form is constructed; every request URL in this
        /// class begins with it.
        /// </summary>
        private string baseurl = desktopAppConfig.BaseUrl;
        /// <summary>
        /// Sent as the x-api-key header on every request, by the per-call loader clients and by the
        /// shared client alike.
        /// </summary>
        private string key = desktopAppConfig.ApiKey;

        /// <summary>
        /// Starts at -1, which is below any valid row index.
        /// </summary>
        private int hoveredRowIndex = -1;

        /// <summary>
        /// Its Text is sent as the cashier on every posted line. The field is public and declared
        /// without a value, so it must refer to a control before a save runs.
        /// </summary>
        public Label lblstaff;
        /// <summary>
        /// Every loader and both savers read its Text as the databasename value. In the loaders
        /// that read happens before the try block, so a null field there is not caught by their
        /// handlers.
        /// </summary>
        public TextBox lbldatabasename;

        private double FirstNumber;
        private string Operation;
        private double SecondNumber;
        private double Result;

        private int holditem = 0;

        private System.Windows.Forms.Timer timer1;

        internal TextBox txtbal2;
        internal TextBox txtPaid;
        private Panel panel6;
        private Button button15;
        private DataGridView dataGridViewExpenses;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripComboBox toolStripComboBoxChangeDefaultTransfer;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripComboBox toolStripComboBoxChangeDefault;
        private Button button14;
        internal GroupBox groupBox5;
        /// <summary>
        /// Its Text is sent as modeOfPayment on every posted line.
        /// </summary>
        private ComboBox comboBoxpaymentmethod;
        private Panel panel4;
        private DataGridView dataGridViewCustomer;
        internal Label Label31;
        internal Label lblExpiration;
        internal Label Label34;
        internal Label lblLocation;
        internal Button button12;
        internal Button button4;
        internal Button button2;
        internal Button button6;
        internal Button btn0;
        internal Button btn000;
        internal Button btnx;
        private Panel panel3;
        internal Button btn00;
        internal Button btn5;
        internal Button btn6;
        internal Button btnMinus;
        internal Button btn1;
        internal Button btn2;
        internal Button btn3;
        internal Button btnDivid;
        internal Button btn4;
        internal RichTextBox txtDisplay;
        internal Button btn7;
        internal Button btn8;
        internal Button btn9;
        internal Button btnPlus;
        internal Button button13;
        internal ComboBox ComboBoxPricing;
        private DateTimePicker dateTimePicker3;
        private LinkLabel linkLabel7;
        private Label label21;
        public NumericUpDown numericUpDown1;
        /// <summary>
        /// Supplies the invoice number that LoadsalesReprint requests.
        /// </summary>
        internal TextBox txtreprint;
        /// <summary>
        /// Its Text is sent as customerName on every posted line, in both sales and holds.
        /// </summary>
        public TextBox txtcusomer;
        /// <summary>
        /// The cart. Cells 0 to 10 hold id, productName, qtySold, costPrice, unitPrice, totalPrice,
        /// profit, barcode, previousQty, currentQty and productCategory, in the order Loadholdsales
        /// and LoadsalesReprint add them and saveSales and savehold read them by index.
        /// </summary>
        internal DataGridView DataGridViewChart;
        private ContextMenuStrip contextMenuStripEdit;
        private ToolStripMenuItem toolStripMenuItem5;
        private TextBox txtCustomerbalance;
        private GroupBox groupBox1;
        private Button button7;
        private TextBox txtSearchItem;
        private Button btnBarcode;
        internal Label label2;
        /// <summary>
        /// LoadSales sets this to the next invoice number, and both savers stamp it on every line
        /// they post.
        /// </summary>
        internal TextBox txtInvoiceNo;
        private TextBox txtSearchProduct;
        internal Button btnSalesEscape;
        private DataGridView dataGridViewUnitStock;
        internal GroupBox groupBox2;
        internal Label Label19;
        private TextBox txtNhis;
        internal RadioButton RadioButton2;
        internal RadioButton RadioButton1;
        internal TextBox txtdisc;
        internal NumericUpDown NumericUpDowndiscount;
        internal GroupBox GroupBoxDetails;
        internal Label lblGroup;
        internal Label Label26;
        internal Label Label18;
        internal Label lblQty;
        internal Label lblWholeSale;
        internal Label lblRetail;
        internal Label Label24;
        internal Label Label29;
        internal TextBox txtnumberofselecteditems;
        internal TextBox txtTransfer;
        internal TextBox txtpos1;
        internal Button Button23;
        internal Button Button21;
        internal Button Button22;
        internal TextBox txtAccountBalance;
        internal GroupBox GroupBox14;
        internal TextBox txtAmountPaid;
        internal TextBox txtgrandTotal;
        internal Label Label23;
        internal Label Label10;
        internal GroupBox GroupBoxdiscount;
        internal TextBox txtBal;
        internal Label Label32;
        internal Label Label5;
        internal TextBox txtTotal;
        internal TextBox txtAmountPayable;
        private Panel panel1;
        internal Label Label25;
        private Panel panel16;
        internal ToolStrip ToolStrip1;
        private ToolStripMenuItem toolStripMenuItempostsales;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItemTransferSales;
        private ToolStripMenuItem toolStripMenuItemPos;
        private ToolStripMenuItem toolStripMenuItempricechecker;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItemStarttyping;
        private ToolStripMenuItem toolStripMenuItemUseBarcode;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem ToolStripMenuItem1;
        private ToolStripLabel toolStripLabel2;
        private GroupBox groupBoxSummary;
        private GroupBox groupBox9;
        private LinkLabel linkLabel5;
        private Label label27;
        private LinkLabel linkLabel6;
        private LinkLabel lblHighestSold;
        private GroupBox groupBox10;
        private Panel panel9;
        private LinkLabel txtTransferCash;
        private LinkLabel linkLabel4;
        private Panel panel7;
        private LinkLabel linkLabel2;
        private LinkLabel txtTotalCash;
        private Panel panel8;
        private LinkLabel txtPosCash;
        private LinkLabel linkLabel3;
        internal Label lblitemcheck;
        private DataGridView dataGridViewInvoice;
        private Button btnDeleteRow;
        private Panel panel2;
        private Panel panel5;
        internal Button Button9;
        internal Button Button8;
        internal Button btnHold;
        private Panel panel10;
        /// <summary>
        /// Supplies the invoice number that Loadholdsales requests from the holditems table.
        /// </summary>
        private TextBox txtholdinvoice;
        private DataGridView dataGridViewsalesitemstoprint;
        public Label lblphonenumber;
        public Label lbladdress;
        public Label lblcompanyname;
        private Button button5;
        private PrintDocument printDocument1;
        public Label lblPrintType;
        public Label lblNoItemSold;
        private PictureBox pictureBox1;
        private Button button1;
        private GroupBox groupBox4;
        private NumericUpDown numericUpDown2;
        private GroupBox groupBox3;
        private ComboBox comboBox1;
        private Button button16;
        private PrintDocument printDocument2;
        /// <summary>
        /// These eleven columns are declared in the same order as the values the hold and reprint
        /// loaders add to each cart row. Inserting or moving one shifts every cell index that the
        /// savers read.
        /// </summary>
        private DataGridViewTextBoxColumn ProductId;
        private DataGridViewTextBoxColumn productName;
        private DataGridViewTextBoxColumn unitQty;
        private DataGridViewTextBoxColumn costPrice;
        private DataGridViewTextBoxColumn unitSellingPrice;
        private DataGridViewTextBoxColumn totalPrice;
        private DataGridViewTextBoxColumn profit;
        private DataGridViewTextBoxColumn barcode;
        private DataGridViewTextBoxColumn prevQty;
        private DataGridViewTextBoxColumn currentQty;
        private DataGridViewTextBoxColumn productCategory;
        private GroupBox groupBox6;
        private Label label1;
        private Label label11;
        public TextBox txtemail;
        private Label label12;
        private Label label13;
        public RichTextBox txtCompanyPhone;
        public RichTextBox txtaddress;
        public RichTextBox txtCompanyName;
        /// <summary>
        /// Supplies the branch. The loaders trim its text, but both savers send it untrimmed, so a
        /// name with surrounding spaces is stored differently from how it is queried.
        /// </summary>
        public ToolStripComboBox toolStripComboBoxstory;
        public Label lblbranch;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Fetches the branch's stock from /api/stock/fetchall and shows product name, quantity and
        /// selling price in dataGridViewUnitStock. Any HTTP, parse or shape error becomes a message
        /// box and hides the grid instead of propagating.
        /// </summary>
        private async Task loadstock()
        {
            string tablename = "stock";
            string databasename = lbldatabasename.Text;
            string branch = toolStripComboBoxstory.Text.Trim();

            try
            {
                // A new client is created per call and disposed when the using block ends, so the
                // headers set here never reach the shared client.
                using (HttpClient client = new HttpClient())
                {

                    // A fresh client has no default headers, so this check always passes and the
                    // key is added exactly once.
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }
                    // Each query value goes through Uri.EscapeDataString, so a branch of "Main St"
                    // is sent as Main%20St and an ampersand in a name cannot split the query.
                    var url = $"{baseurl}/api/stock/fetchall?databasename={Uri.EscapeDataString(databasename)}&tablename={Uri.EscapeDataString(tablename)}&branch={Uri.EscapeDataString(branch)}";
                    var response = await client.GetAsync(url);

                    // Throws HttpRequestException on any status outside 2xx, which jumps straight
                    // to the catch block.
                    response.EnsureSuccessStatusCode();

                    var responseJson = await response.Content.ReadAsStringAsync();
                    // Throws JsonException if the body is not valid JSON, which is also handled by
                    // the catch below.
                    var doc = JsonDocument.Parse(responseJson);
                    // The table is replaced before the "data" check. If the reply has no data,
                    // stockData ends up empty while the grid keeps its earlier binding.
                    stockData = new DataTable();
                    // Re-add columns every time
                    stockData.Columns.Add("productName", typeof(string));
                    stockData.Columns.Add("unitQty", typeof(string));
                    stockData.Columns.Add("unitSellingPrice", typeof(string));
                    // TryGetProperty throws InvalidOperationException when the root is not a JSON
                    // object, for example a bare array. The catch handles that case.
                    if (doc.RootElement.TryGetProperty("data", out var rows))
                    {
                        // Throws if "data" is not an array. An empty array binds an empty grid
                        // without any message.
                        foreach (var row in rows.EnumerateArray())
                        {
                            // A missing productName or a JSON null gives "". A non-string value
                            // such as a number makes GetString throw, which aborts the whole load.
                            string productName = row.TryGetProperty("productName", out var pn) ? pn.GetString() ?? "" : "";
                            // JsonElement.ToString returns a number's raw text, so 12.50 stays
                            // "12.50", and a string without its quotes. Only a missing property
                            // becomes "0".
                            string qty = row.TryGetProperty("unitQty", out var qn) ? qn.ToString() : "0";
                            string sellingprice = row.TryGetProperty("unitSellingPrice", out var sp) ? sp.ToString() : "0";
                            

                            // Values are added positionally, so their order must match the three
                            // Columns.Add calls above.
                            stockData.Rows.Add(productName, qty ,sellingprice );
                        }

                        dataGridViewUnitStock.DataSource = stockData;
                    }
                    else
                    {

                        MessageBox.Show("No data received from server.");
                        dataGridViewUnitStock.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading data: " + ex.Message);
                dataGridViewUnitStock.Visible = false;
            }
        }
        /// <summary>
        /// Fetches the branch's sales lines from /api/sales/getsallsales, binds product, quantity
        /// and unit price to dataGridViewInvoice, and proposes the next invoice number. On any
        /// failure txtInvoiceNo keeps its previous value.
        /// </summary>
        private async Task LoadSales()
        {
            string tablename = "sales";
            string databasename = lbldatabasename.Text;
            string branch = toolStripComboBoxstory.Text.Trim();
            try
            {
                using (HttpClient client = new HttpClient())
                {

                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }
                    var url = $"{baseurl}/api/sales/getsallsales?databasename={Uri.EscapeDataString(databasename)}&tablename={Uri.EscapeDataString(tablename)}&branch={Uri.EscapeDataString(branch)}";
                    var response = await client.GetAsync(url);

                    response.EnsureSuccessStatusCode();

                    var responseJson = await response.Content.ReadAsStringAsync();
                    var doc = JsonDocument.Parse(responseJson);
                    salesData = new DataTable();
                    // Re-add columns every time
                    salesData.Columns.Add("productName", typeof(string));
                    salesData.Columns.Add("qtySold", typeof(string));
                    salesData.Columns.Add("unitPrice", typeof(string));
                    if (doc.RootElement.TryGetProperty("data", out var rows))
                    {
                        // Starts at 0, so a branch whose lines carry no usable invoice numbers is
                        // offered invoice 1.
                        int lastinvoice = 0;
                        foreach (var row in rows.EnumerateArray())
                        {
                            string productName = row.TryGetProperty("productName", out var pn) ? pn.GetString() ?? "" : "";
                            string qty = row.TryGetProperty("qtySold", out var qn) ? qn.ToString() : "0";
                            string sellingprice = row.TryGetProperty("unitPrice", out var sp) ? sp.ToString() : "0";
                            // Both the JSON number 41 and the string "41" parse. Values such as
                            // "INV41", 41.5 or a negative number are skipped and never raise the
                            // maximum.
                            if (row.TryGetProperty("invoiceNo", out var no) && int.TryParse(no.ToString(), out int number) && number > lastinvoice)
                                lastinvoice = number;


                            salesData.Rows.Add(productName, qty, sellingprice);
                        }

                        dataGridViewInvoice.DataSource = salesData;
                        // The next invoice number is the highest invoice number among the sale
                        // lines returned for the branch plus one, so invoice 41 shows 42 however
                        // many lines each sale had.
                        txtInvoiceNo.Text = (lastinvoice + 1).ToString();


                    }
                    else
                    {

                        MessageBox.Show("No data received from server.");
                        dataGridViewInvoice.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading data: " + ex.Message);
                dataGridViewInvoice.Visible = false;
            }
        }

        /// <summary>
        /// Loads one held invoice from the holditems table through /api/sales/gethelditems and
        /// rebuilds the cart from it, so a held sale can be resumed and later posted by saveSales.
        /// </summary>
        private async Task Loadholdsales()
        {
            string tablename = "holditems";
            string databasename = lbldatabasename.Text;
            string invoiceNo = txtholdinvoice.Text.Trim();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }

                    var url = $"{baseurl}/api/sales/gethelditems?databasename={Uri.EscapeDataString(databasename)}&tablename={Uri.EscapeDataString(tablename)}&invoiceNo={Uri.EscapeDataString(invoiceNo)}";
                    var response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();

                    var responseJson = await response.Content.ReadAsStringAsync();
                    var doc = JsonDocument.Parse(responseJson);

                    // The cart is cleared only after the request and the parse succeed, so a
                    // failed request leaves the current cart untouched. A reply without a data
                    // array still empties it.
                    DataGridViewChart.Rows.Clear();

                    // Unlike the stock and sales loaders, this one also requires "data" to be an
                    // array and otherwise shows the no-data message.
                    if (doc.RootElement.TryGetProperty("data", out var rows) && rows.ValueKind == JsonValueKind.Array)
                    {
                        foreach (var row in rows.EnumerateArray())
                        {
                            // GetProperty throws KeyNotFoundException when a field is missing. The
                            // catch then reports it, but the rows already added stay in the cart,
                            // leaving it partly filled.
                            var ProductId = row.GetProperty("id").ToString();
                            var productName = row.GetProperty("productName").ToString();
                            var qtySold = row.GetProperty("qtySold").ToString();
                            var costPrice = row.GetProperty("costPrice").ToString();
                            var unitSellingPrice = row.GetProperty("unitPrice").ToString();
                            var totalPrice = row.GetProperty("totalPrice").ToString();
                            var profit = row.GetProperty("profit").ToString();
                            var barcode = row.GetProperty("barcode").ToString();
                            var prevQty = row.GetProperty("previousQty").ToString();
                            var currentQty = row.GetProperty("currentQty").ToString();
                            var productCategory = row.GetProperty("productCategory").ToString();


                            // Argument order sets the cart's cell indexes. The id lands in cell 0,
                            // which the savers never send back.
                            DataGridViewChart.Rows.Add(
                                ProductId,
                                productName,
                                qtySold,
                                costPrice,
                                unitSellingPrice,
                                totalPrice,
                                profit,
                                barcode,
                                prevQty,
                                currentQty,
                                productCategory
                            );

                        }
                    }
                    else
                    {
                        MessageBox.Show("No data received from server.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading data: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same gethelditems endpoint with tablename "sales" and the invoice number from
        /// txtreprint. The cart is replaced by that invoice's posted lines, in the same eleven-cell
        /// layout as a held invoice.
        /// </summary>
        private async Task LoadsalesReprint()
        {
            string tablename = "sales";
            string databasename = lbldatabasename.Text;
            string invoiceNo = txtreprint.Text.Trim();
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }

                    var url = $"{baseurl}/api/sales/gethelditems?databasename={Uri.EscapeDataString(databasename)}&tablename={Uri.EscapeDataString(tablename)}&invoiceNo={Uri.EscapeDataString(invoiceNo)}";
                    var response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();

                    var responseJson = await response.Content.ReadAsStringAsync();
                    var doc = JsonDocument.Parse(responseJson);

                    // Clearing here discards whatever is already in the cart whenever a reprint
                    // lookup succeeds.
                    DataGridViewChart.Rows.Clear();

                    if (doc.RootElement.TryGetProperty("data", out var rows) && rows.ValueKind == JsonValueKind.Array)
                    {
                        foreach (var row in rows.EnumerateArray())
                        {
                            var ProductId = row.GetProperty("id").ToString();
                            var productName = row.GetProperty("productName").ToString();
                            var qtySold = row.GetProperty("qtySold").ToString();
                            var costPrice = row.GetProperty("costPrice").ToString();
                            var unitSellingPrice = row.GetProperty("unitPrice").ToString();
                            var totalPrice = row.GetProperty("totalPrice").ToString();
                            var profit = row.GetProperty("profit").ToString();
                            var barcode = row.GetProperty("barcode").ToString();
                            var prevQty = row.GetProperty("previousQty").ToString();
                            var currentQty = row.GetProperty("currentQty").ToString();
                            var productCategory = row.GetProperty("productCategory").ToString();


                            DataGridViewChart.Rows.Add(
                                ProductId,
                                productName,
                                qtySold,
                                costPrice,
                                unitSellingPrice,
                                totalPrice,
                                profit,
                                barcode,
                                prevQty,
                                currentQty,
                                productCategory
                            );

                        }
                    }
                    else
                    {
                        MessageBox.Show("No data received from server.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading data: " + ex.Message);
            }
        }
        /// <summary>
        /// Performs the same load as loadstock but against /api/stock/barcode. It shares stockData
        /// and dataGridViewUnitStock, so the two loaders overwrite each other's results.
        /// </summary>
        private async Task loadbarcodestock()
        {
            string tablename = "stock";
            string databasename = lbldatabasename.Text;
            string branch = toolStripComboBoxstory.Text.Trim();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }
                    var url = $"{baseurl}/api/stock/barcode?databasename={Uri.EscapeDataString(databasename)}&tablename={Uri.EscapeDataString(tablename)}&branch={Uri.EscapeDataString(branch)}";
                    var response = await client.GetAsync(url);

                    response.EnsureSuccessStatusCode();

                    var responseJson = await response.Content.ReadAsStringAsync();
                    var doc = JsonDocument.Parse(responseJson);
                    stockData = new DataTable();
                    // Re-add columns every time
                    stockData.Columns.Add("productName", typeof(string));
                    stockData.Columns.Add("unitQty", typeof(string));
                    stockData.Columns.Add("unitSellingPrice", typeof(string));
                    if (doc.RootElement.TryGetProperty("data", out var rows))
                    {
                        foreach (var row in rows.EnumerateArray())
                        {
                            string productName = row.TryGetProperty("productName", out var pn) ? pn.GetString() ?? "" : "";
                            string qty = row.TryGetProperty("unitQty", out var qn) ? qn.ToString() : "0";
                            string sellingprice = row.TryGetProperty("unitSellingPrice", out var sp) ? sp.ToString() : "0";


                            stockData.Rows.Add(productName, qty, sellingprice);
                        }

                        dataGridViewUnitStock.DataSource = stockData;
                    }
                    else
                    {

                        MessageBox.Show("No data received from server.");
                        dataGridViewUnitStock.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading data: " + ex.Message);
                dataGridViewUnitStock.Visible = false;
            }
        }
        /// <summary>
        /// Scans every row in order, including a grid's blank new row, and compares each cell's
        /// ToString to searchItem with an exact, case-sensitive match, so "Sugar" does not match
        /// "sugar". Null cells are skipped. A columnIndex outside the grid throws
        /// ArgumentOutOfRangeException on the first row.
        /// </summary>
        bool ItemExistsInDataGridView(DataGridView dataGridView, int columnIndex, string searchItem)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                var cellValue = row.Cells[columnIndex].Value;
                if (cellValue != null && cellValue.ToString() == searchItem)
                {
                    return true; // Item found
                }
            }
            return false; // Item not found
        }

        /// <summary>
        /// Turns every cart row into one line record and posts them all in a single request to
        /// /api/sales on the shared client, with tablename "sales". Returns true only for a 2xx
        /// reply. An empty cart still posts, with an empty salesItems list.
        /// </summary>
        private async Task<bool> saveSales()
        {
            try
            {
                List<Dictionary<string, object>> salesItems = new List<Dictionary<string, object>>();

                for (int i = 0; i < DataGridViewChart.Rows.Count; i++)
                {
                    // This skips the blank placeholder row that a DataGridView shows when users
                    // may add rows, so it is never posted as a sale.
                    if (DataGridViewChart.Rows[i].IsNewRow) continue;
                    var row = DataGridViewChart.Rows[i];

                    // Cell indexes must match the order used when the chart is filled in
                    // Loadholdsales and LoadsalesReprint. Column 0 is not sent, and each line
                    // carries its own productCategory. transDate and transTime are read once per
                    // line, so lines of one invoice can differ if the clock ticks mid-loop.
                    // transTime follows the current culture's short time format. customerId is
                    // always an empty string.
                    var item = new Dictionary<string, object>
                    {
                        { "productName", row.Cells[1].Value?.ToString() },
                        { "barcode", row.Cells[7].Value?.ToString() },
                        { "qtySold", row.Cells[2].Value?.ToString() },
                        { "costPrice", row.Cells[3].Value?.ToString() },
                        { "previousQty", row.Cells[8].Value?.ToString() },
                        { "unitPrice", row.Cells[4].Value?.ToString() },
                        { "totalPrice", row.Cells[5].Value?.ToString() },
                        { "currentQty", row.Cells[9].Value?.ToString() },
                        { "profit", row.Cells[6].Value?.ToString() },
                        { "transDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "transTime", DateTime.Now.ToShortTimeString() },
                        { "invoiceNo", txtInvoiceNo.Text },
                        { "customerName", txtcusomer.Text },
                        { "customerId", "" },
                        { "cashier", lblstaff.Text },
                        { "productCategory", row.Cells[10].Value?.ToString() },
                        { "branch", toolStripComboBoxstory.Text },
                        { "modeOfPayment", comboBoxpaymentmethod.Text }
                    };

                    salesItems.Add(item);
                }

                var requestBody = new
                {
                    databasename = lbldatabasename.Text,
                    tablename = "sales",
                    salesItems = salesItems
                };

                // Dictionary keys and the anonymous type's property names are written exactly as
                // spelled. Every cell value is sent as a JSON string, for example "2" rather than
                // 2, and an empty cell is sent as null.
                string json = System.Text.Json.JsonSerializer.Serialize(requestBody);
                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                // Clearing affects every user of desktopAppConfig.Client, since this is the shared
                // instance. After the clear the Contains check is always false, so the key is
                // re-added on every call.
                client.DefaultRequestHeaders.Clear();
                if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                }

                // A network failure or timeout throws here and ends in the exception message and a
                // false result.
                HttpResponseMessage response = await client.PostAsync($"{baseurl}/api/sales", content);
                string responseContent = await response.Content.ReadAsStringAsync();

                // Success shows nothing, and a failure shows the raw response body. Neither path
                // throws; the awaiting caller learns from the result whether the post was accepted.
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show($"❌ Insert failed: " + responseContent);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"❌ Exception: " + ex.Message);
            }
            // Reached only after a rejected post or an exception, each of which has already shown
            // its own message.
            return false;
        }
        /// <summary>
        /// Builds the same line records as saveSales and posts them to the same /api/sales
        /// endpoint. Only the tablename "holditems" in the body directs them elsewhere. Lines are
        /// filed under txtInvoiceNo, which is the number Loadholdsales must later be given in
        /// txtholdinvoice.
        /// </summary>
        private async Task<bool> savehold()
        {
            try
            {
                List<Dictionary<string, object>> salesItems = new List<Dictionary<string, object>>();

                for (int i = 0; i < DataGridViewChart.Rows.Count; i++)
                {
                    if (DataGridViewChart.Rows[i].IsNewRow) continue;
                    var row = DataGridViewChart.Rows[i];

                    // Uses the same cell-index mapping as saveSales, so a change to the cart
                    // layout must be applied to both dictionaries.
                    var item = new Dictionary<string, object>
                    {
                        { "productName", row.Cells[1].Value?.ToString() },
                        { "barcode", row.Cells[7].Value?.ToString() },
                        { "qtySold", row.Cells[2].Value?.ToString() },
                        { "costPrice", row.Cells[3].Value?.ToString() },
                        { "previousQty", row.Cells[8].Value?.ToString() },
                        { "unitPrice", row.Cells[4].Value?.ToString() },
                        { "totalPrice", row.Cells[5].Value?.ToString() },
                        { "currentQty", row.Cells[9].Value?.ToString() },
                        { "profit", row.Cells[6].Value?.ToString() },
                        { "transDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "transTime", DateTime.Now.ToShortTimeString() },
                        { "invoiceNo", txtInvoiceNo.Text },
                        { "customerName", txtcusomer.Text },
                        { "customerId", "" },
                        { "cashier", lblstaff.Text },
                        { "productCategory", row.Cells[10].Value?.ToString() },
                        { "branch", toolStripComboBoxstory.Text },
                        { "modeOfPayment", comboBoxpaymentmethod.Text }
                    };

                    salesItems.Add(item);
                }

                var requestBody = new
                {
                    databasename = lbldatabasename.Text,
                    tablename = "holditems",
                    salesItems = salesItems
                };

                string json = System.Text.Json.JsonSerializer.Serialize(requestBody);
                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                // As in saveSales, this wipes and re-adds the default headers of the shared client
                // used elsewhere.
                client.DefaultRequestHeaders.Clear();
                if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                }

                HttpResponseMessage response = await client.PostAsync($"{baseurl}/api/sales", content);
                string responseContent = await response.Content.ReadAsStringAsync();

                // Success shows nothing, and the caller acts on the returned value. A rejected
                // post shows the raw response body and returns false.
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                else
                {
                    MessageBox.Show($"❌ Insert failed: " + responseContent);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"❌ Exception: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Field initializers, including the shared client, baseurl and key, run before this body,
        /// so they are already set when InitializeComponent builds the controls.
        /// </summary>
        public Sales()
        {
            InitializeComponent();
        }
    }
}
