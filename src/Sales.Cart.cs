/*
 * Runs the cart side of a point-of-sale form. Items are picked from a filterable stock list into
 * the sales grid, whose line totals, margins and remaining quantities are recalculated on every
 * change. Posting lowers stock row by row through a web API, puts all stock back if any row or the
 * sale save fails, then records stock-card movements, reloads stock, deletes the held invoice and
 * offers a receipt. The shared `client` with its x-api-key header, `baseurl`, `key`, the database
 * label and the branch combo box connect every request. An on-screen calculator and placeholder
 * handling for the text boxes are also here.
 */
using ClosedXML.Excel;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using ToolStripComboBox = System.Windows.Forms.ToolStripComboBox;


namespace zenlelix
{
    public partial class Sales: Form
    {
        /// <summary>
        /// Removes the held-invoice rows for the number in txtholdinvoice by sending a DELETE with
        /// a JSON body. Success is silent; a failed status shows the server's reply, and any
        /// exception shows its message.
        /// </summary>
        async Task DeleteSalesByInvoice()
        {
            try
            {
                var requestBody = new
                {
                    databasename = lbldatabasename.Text,
                    tablename = "holditems",
                    invoiceNo = txtholdinvoice.Text.Trim()
                };

                string json = System.Text.Json.JsonSerializer.Serialize(requestBody);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // Clearing first means the Contains check below is always false here, so the key
                // is added fresh on every call.
                client.DefaultRequestHeaders.Clear();
                if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                }

                // A DELETE with a body needs an HttpRequestMessage and SendAsync, because the
                // plain DeleteAsync call takes no content.
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Delete,
                    RequestUri = new Uri(baseurl + "/api/deleteitems"),
                    Content = content
                };

                var response = await client.SendAsync(request);
                var responseString = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                }
                else
                {
                    MessageBox.Show("❌ Delete failed: " + responseString);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("❌ Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Styles the sales grid with blue headers, horizontal lines only and alternating row
        /// colours. It also hooks RowPostPaint, so every call adds one more handler; Sales_Load
        /// calls it once.
        /// </summary>
        private void StyleModernGrid()
        {
            // --- HEADER ---
            DataGridViewChart.EnableHeadersVisualStyles = false;
            DataGridViewChart.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(60, 120, 180); // Blue
            DataGridViewChart.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
            DataGridViewChart.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 10, System.Drawing.FontStyle.Bold);
            DataGridViewChart.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // --- ROW LINES ---
            DataGridViewChart.GridColor = System.Drawing.Color.Gainsboro;
            DataGridViewChart.BackgroundColor = System.Drawing.Color.White;
            DataGridViewChart.BorderStyle = BorderStyle.None;
            DataGridViewChart.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;

            // --- CELLS ---
            DataGridViewChart.DefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 9);
            DataGridViewChart.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(180, 215, 255); // Blue highlight
            DataGridViewChart.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            DataGridViewChart.RowsDefaultCellStyle.BackColor = System.Drawing.Color.White;
            DataGridViewChart.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(240, 244, 255);

            // Runs whenever a row is repainted, so the last row's highlight is reapplied on every
            // redraw, with the one font made here.
            var highlightFont = new System.Drawing.Font("Segoe UI", 10, FontStyle.Bold);
            // The closure holds a single bold font, so repeated repaints reuse that font object.
            DataGridViewChart.RowPostPaint += (s, e) =>
            {
                // Only the row at Count - 1 matches, so the yellow bold style goes to whichever
                // row is last when a repaint happens.
                if (e.RowIndex == (DataGridViewChart.Rows.Count - 1))
                {
                    var highlightRow = DataGridViewChart.Rows[e.RowIndex];
                    highlightRow.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 210); // Light yellow
                    highlightRow.DefaultCellStyle.Font = highlightFont;
                    highlightRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                }
            };
        }
        /// <summary>
        /// Applies the same header, line, cell and last-row styling as StyleModernGrid to the stock
        /// lookup grid.
        /// </summary>
        private void StyleModernGrid2()
        {

           
            dataGridViewUnitStock.EnableHeadersVisualStyles = false;
            dataGridViewUnitStock.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(60, 120, 180);
            dataGridViewUnitStock.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
            dataGridViewUnitStock.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 10, System.Drawing.FontStyle.Bold);
            dataGridViewUnitStock.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // --- ROW LINES ---
            dataGridViewUnitStock.GridColor = System.Drawing.Color.Gainsboro;
            dataGridViewUnitStock.BackgroundColor = System.Drawing.Color.White;
            dataGridViewUnitStock.BorderStyle = BorderStyle.None;
            dataGridViewUnitStock.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;

            // --- CELLS ---
            dataGridViewUnitStock.DefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 9);
            dataGridViewUnitStock.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(180, 215, 255); // Blue highlight
            dataGridViewUnitStock.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewUnitStock.RowsDefaultCellStyle.BackColor = System.Drawing.Color.White;
            dataGridViewUnitStock.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(240, 244, 255);

            // A single font is shared by every repaint of this grid, the same as on the sales
            // grid.
            var highlightFont = new System.Drawing.Font("Segoe UI", 10, FontStyle.Bold);
            dataGridViewUnitStock.RowPostPaint += (s, e) =>
            {
                if (e.RowIndex == (dataGridViewUnitStock.Rows.Count - 1))
                {
                    var highlightRow = dataGridViewUnitStock.Rows[e.RowIndex];
                    highlightRow.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 210);
                    highlightRow.DefaultCellStyle.Font = highlightFont;
                    highlightRow.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                }
            };
        }
        /// <summary>
        /// Sales_Load runs this after StyleModernGrid, so its darker header blue replaces the
        /// earlier one, and it adds a 35-pixel header height.
        /// </summary>
        private void StyleDataGridViewHeaders()
        {
            DataGridViewChart.EnableHeadersVisualStyles = false;

            // Set background and text colors
            DataGridViewChart.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(45, 100, 180); // Blue
            DataGridViewChart.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;                 // Text

            // Set font and alignment
            DataGridViewChart.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 10, System.Drawing.FontStyle.Bold);
            DataGridViewChart.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Optional: Adjust height for better look
            DataGridViewChart.ColumnHeadersHeight = 35;
        }
        /// <summary>
        /// The startup order matters. The branch list must be filled before the saved branch name
        /// is selected, and the styling must be set before data arrives. Stock must finish loading
        /// before sales.
        /// </summary>
        private async void Sales_Load(object sender, EventArgs e)
        {
          

            string dbName = lbldatabasename.Text;

            // Fills the branch combo box from the "stores" table through the API, using the
            // database name shown on the form.
            await loadstores.LoadTableToToolStripComboBoxAsync(
                baseurl,
                key,
                dbName,
                "stores",
                toolStripComboBoxstory,
                "stores", null
            );
            // Selects the branch shown in lblbranch. Later stock lookups and stock updates read
            // this combo box's text as the branch.
            toolStripComboBoxstory.Text = lblbranch.Text;
            StyleModernGrid();
            StyleModernGrid2();
            StyleDataGridViewHeaders();
            placeholder();
            this.Load += new EventHandler(Sales_Load);
            txtSearchItem.TextChanged += new EventHandler(txtSearchItem_TextChanged);
           
            await loadstock();      // Load stock data first and wait for it to complete
            await LoadSales();      // Then load sales/grouped data
          

            // These handlers are wired only after both loads finish, so mouse events cannot reach
            // them during loading.
            DataGridViewChart.CellMouseMove += DataGridViewChart_CellMouseMove;
            DataGridViewChart.MouseLeave += DataGridViewChart_MouseLeave;
            btnDeleteRow.Click += btnDeleteRow_Click;

            txtSearchProduct.Focus();
          
            
           

        }

        /// <summary>
        /// Adds one product to the sales grid. It looks up the name held in lblitemcheck for the
        /// current branch, takes the first item returned and adds a row with quantity 1. A missing
        /// item, an HTTP failure or any other exception ends in a message box.
        /// </summary>
        private async void getstock()
        {
            try
            {
                // lblitemcheck is set by a single click on the stock list, so this reads the last
                // item clicked and not the search text.
                string productName = lblitemcheck.Text.Trim();
                string tablename = "stock";
                string databasename = lbldatabasename.Text;
                string branch = toolStripComboBoxstory.Text.Trim();

                // Each query value is escaped so names with spaces or & stay intact; for example
                // "A&B" is sent as "A%26B".
                string url = baseurl + "/api/stock/getstock?" +
                             "databasename=" + Uri.EscapeDataString(databasename) +
                             "&tablename=" + Uri.EscapeDataString(tablename) +
                             "&productName=" + Uri.EscapeDataString(productName) +
                             "&branch=" + Uri.EscapeDataString(branch);

                if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                }
                HttpResponseMessage response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();

                // Read and deserialize JSON
                string json = await response.Content.ReadAsStringAsync();
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                var result = System.Text.Json.JsonSerializer.Deserialize<ApiResponse>(json, options);

                // A null reply or an empty items list both count as not found; only items[0] is
                // used if several match.
                if (result?.items != null && result.items.Count > 0)
                {
                    var stockItem = result.items[0];
                    // The cell order is what CalcPrice depends on: 2 quantity, 3 cost, 4 price, 5
                    // line total, 6 the value CalcPrice overwrites, 8 stock before the sale and 9
                    // stock after it.
                    DataGridViewChart.Rows.Add(
                        stockItem.id,
                        stockItem.productName,
                        "1",
                        stockItem.unitCost,         // cost
                        stockItem.unitSellingPrice, // price
                        stockItem.unitSellingPrice, // total
                        "0",                    // discount
                        stockItem.barcode,
                        stockItem.unitQty,          // prevQty
                        "1",                    // currentQty
                        stockItem.productCategory
                    );
                    // Recalculates at once, so cells 5, 6 and 9 and the three total boxes reflect
                    // the new row.
                    CalcPrice();
                }
                else
                {
                    MessageBox.Show("Item not found.");
                }
            }
            catch (HttpRequestException ex)
            {
                MessageBox.Show("HTTP Error: " + ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unexpected Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns true only when a GET to the check address answers with a success status within
        /// five seconds. A timeout, DNS error or any other exception returns false, and the caller
        /// waits synchronously for the answer.
        /// </summary>
        private bool IsInternetAvailable()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(5);
                    var response = client.GetAsync("https://www.connectivity-check.example").Result;
                    return response.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Filters the stock table by product name as the user types and shows the matches in the
        /// stock grid, which is hidden when nothing matches or an error occurs.
        /// </summary>
        private void txtSearchItem_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An emptied box is refilled with "a" and selected, so the list keeps showing
                // names containing "a" and the next keystroke replaces it. Setting Text here
                // raises this handler again before the outer call carries on.
                if (txtSearchItem.Text=="")
                {
                    txtSearchItem.Text = "a";
                    txtSearchItem.SelectAll();
                }
                    string filterValue = EscapeLikeValue(txtSearchItem.Text.Trim());

                // Because empty text was replaced above, this branch is reached only for
                // whitespace, such as "   ", which trims to empty and shows every stock row.
                if (string.IsNullOrWhiteSpace(filterValue))
                {
                   
                    stockData.DefaultView.RowFilter = "";
                    dataGridViewUnitStock.DataSource = stockData; // Show all
                    dataGridViewUnitStock.Visible = true;
                    dataGridViewUnitStock.BringToFront();
                }
                else
                {
                    DataView dv = stockData.DefaultView;
                    // The LIKE pattern is wrapped in % on both sides, so "rice" matches "Brown
                    // Rice 5kg".
                    dv.RowFilter = $"productName LIKE '%{filterValue}%'";

                    if (dv.Count > 0)
                    {
                        dataGridViewUnitStock.DataSource = dv;
                        dataGridViewUnitStock.Visible = true;
                        dataGridViewUnitStock.BringToFront();

                        // ✅ Set fixed widths after data is bound
                        dataGridViewUnitStock.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

                        // Widths are set by position after binding, and each is guarded so a table
                        // with fewer columns does not throw.
                        if (dataGridViewUnitStock.Columns.Count > 0)
                            dataGridViewUnitStock.Columns[0].Width = 250; // productName

                        if (dataGridViewUnitStock.Columns.Count > 1)
                            dataGridViewUnitStock.Columns[1].Width = 70; // unitCost

                        if (dataGridViewUnitStock.Columns.Count > 2)
                            dataGridViewUnitStock.Columns[2].Width = 70; // price
                    }
                    else
                    {
                        dataGridViewUnitStock.Visible = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any error while filtering, such as a bad filter expression, just hides the list.
                dataGridViewUnitStock.Visible = false;
            }
        }

        private void txtSearchItem_Click(object sender, EventArgs e)
        {
            txtSearchItem.SelectAll();
        }
        /// <summary>
        /// Makes a user string literal inside a DataView LIKE pattern. It brackets [, % and * and
        /// doubles single quotes. "[" is handled first, so the brackets added for % and * are not
        /// escaped again; "50% [x]" becomes "50[%] [[]x]".
        /// </summary>
        private string EscapeLikeValue(string value)
        {
            return value
                .Replace("[", "[[]")
                .Replace("%", "[%]")
                .Replace("*", "[*]")
                .Replace("'", "''");
        }
        /// <summary>
        /// Adds the double-clicked stock item to the sale. If a row with that name is already in
        /// the sales grid, its quantity goes up by one; otherwise the item is fetched and added as
        /// a new row.
        /// </summary>
        private void dataGridViewUnitStock_DoubleClick(object sender, EventArgs e)
        {
            // The stock grid's first cell must hold the product name; an empty selection stops
            // here with a warning.
            if (dataGridViewUnitStock.CurrentRow == null || dataGridViewUnitStock.CurrentRow.Cells[0].Value == null)
            {
                MessageBox.Show("⚠ No item selected or empty value in item row.");
                return;
            }

            string itemName = dataGridViewUnitStock.CurrentRow.Cells[0].Value.ToString().Trim();
            int nameColumnIndex = 1; // The column you want to search in
            // Escape any special LIKE characters
            string likeValue = EscapeLikeValue(itemName);

            // The escaped name and column 1, the product name column of the sales grid, go to
            // ItemExistsInDataGridView.
            bool itemExists = ItemExistsInDataGridView(DataGridViewChart, nameColumnIndex, likeValue);

            if (itemExists)
            {
                for (int r = 0; r < DataGridViewChart.Rows.Count; r++)
                {
                    var cellValue = DataGridViewChart.Rows[r].Cells[nameColumnIndex].Value;
                    // The match is made against lblitemcheck, the name stored by the single click,
                    // and not against itemName; the comparison ignores case and surrounding
                    // spaces.
                    if (cellValue != null && cellValue.ToString().Trim().Equals(lblitemcheck.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        // Only a numeric quantity is raised, for example "2" becomes "3". Either
                        // way the loop stops at the first matching row.
                        if (long.TryParse(DataGridViewChart.Rows[r].Cells[2].Value?.ToString(), out long currentQty))
                        {
                            DataGridViewChart.Rows[r].Cells[2].Value = (currentQty + 1).ToString();
                            dataGridViewUnitStock.Visible = true;
                            CalcPrice();
                        }
                        break;
                    }
                }
            }
            else
            {
                // Setting the search text re-runs the filter. getstock is not awaited, so the new
                // row may appear after this handler has returned.
                txtSearchItem.Text = itemName;
                getstock();
            }
            // This runs last, so it hides the list even after the filter above has made it visible
            // again.
            dataGridViewUnitStock.Visible = false;
        }


        /// <summary>
        /// Stores the clicked stock row's name in lblitemcheck for the double-click and getstock to
        /// use. An empty or missing name stores "No data" instead.
        /// </summary>
        private void dataGridViewUnitStock_Click(object sender, EventArgs e)
        {
            if (dataGridViewUnitStock.CurrentRow != null &&
                dataGridViewUnitStock.CurrentRow.Cells.Count > 0 &&
                dataGridViewUnitStock.CurrentRow.Cells[0].Value != null &&
                !string.IsNullOrWhiteSpace(dataGridViewUnitStock.CurrentRow.Cells[0].Value.ToString()))
            {
                lblitemcheck.Text = dataGridViewUnitStock.CurrentRow.Cells[0].Value.ToString();
                dataGridViewUnitStock.Visible = true;
            }
            else
            {
                lblitemcheck.Text = "No data";
                dataGridViewUnitStock.Visible = true;
            }
        }
        private void txtcusomer_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears the "Bill To" placeholder and switches to black text, but only while the
        /// placeholder is still showing.
        /// </summary>
        private void txtcusomer_Enter(object sender, EventArgs e)
        {
            if (txtcusomer.Text == "Bill To")
            {
                txtcusomer.Text = "";
                txtcusomer.ForeColor = Color.Black;
            }
        }

        private void txtSearchItem_Enter(object sender, EventArgs e)
        {
            if (txtSearchItem.Text == "Enter your username")
            {
                txtSearchItem.Text = "";
                txtSearchItem.ForeColor = Color.Black;
            }
        }

        private void txtSearchItem_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtSearchItem.Text))
            {
                txtSearchItem.Text = "Search Item";
                txtSearchItem.ForeColor = Color.Gray;
            }
        }
        /// <summary>
        /// Puts the placeholders into the search and customer boxes. The search box ends up showing
        /// "barcode" in gray, because that assignment comes last.
        /// </summary>
        private void placeholder()
        {
            txtSearchProduct.Text = "Search Item";
            txtSearchProduct.ForeColor = Color.Gray;

            txtcusomer.Text = "Bill To";
            txtcusomer.ForeColor = Color.Gray;

            txtSearchProduct.Text = "barcode";
            txtSearchProduct.ForeColor = Color.Gray;
        }

        /// <summary>
        /// Puts "Search Item" back in gray when the box is left empty or blank.
        /// </summary>
        private void txtSearchProduct_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtSearchProduct.Text))
            {
                txtSearchProduct.Text = "Search Item";
                txtSearchProduct.ForeColor = Color.Gray;
            }
        }


        private void txtSearchProduct_Enter(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtSearchProduct.Text))
            {
                txtSearchProduct.Text = "";
                txtSearchProduct.ForeColor = Color.Gray;
            }
        }

        private void txtSearchProduct_Click(object sender, EventArgs e)
        {
            txtSearchProduct.SelectAll();
        }

        private void txtcusomer_Click(object sender, EventArgs e)
        {
            txtcusomer.SelectAll();
        }
        private void txtSearchProduct_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Recalculates every sales row and then the sale total. For quantity 3, price 12.50, cost
        /// 10 and prior stock 20, the first pass sets line total 37.50, cell 6 to (12.50 - 10) * 3
        /// = 7.50 and stock after sale 17. A value that cannot convert stops the first pass with a
        /// message, but the second pass still adds up cell 5 into txtTotal, txtAmountPaid and
        /// txtAmountPayable. With no rows, the three boxes keep their previous text.
        /// </summary>
        private void CalcPrice()
        {
            // Declare the variable to store the cumulative total
            decimal calc;

            // Wrap the loop in a try-catch block to handle exceptions
            try
            {
                // Loop through each row in the DataGridView
                for (int c = 0; c < DataGridViewChart.Rows.Count; c++)
                {
                    // Calculate total price: Quantity * Unit Selling Price
                    DataGridViewChart.Rows[c].Cells[5].Value =
                        Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[2].Value) *
                        Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[4].Value);

                    // Recalculate profit/loss
                    DataGridViewChart.Rows[c].Cells[6].Value =
                        (Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[4].Value) -
                        Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[3].Value)) *
                        Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[2].Value);

                    // ✅ Recalculate currentQty here
                    DataGridViewChart.Rows[c].Cells[9].Value =
                        Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[8].Value) -
                        Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[2].Value);
                }
            }
            catch (Exception)
            {
                // The message gives no row or column, so the user must find the bad value in the
                // grid.
                MessageBox.Show("check value");
            }

            // Initialize cumulative total
            calc = 0;

            // Loop through rows again to calculate the cumulative total in cell 5
            for (int c = 0; c < DataGridViewChart.Rows.Count; c++)
            {
                // Line totals are added unrounded, so 12.5 adds 12.5.
                calc += Convert.ToDecimal(DataGridViewChart.Rows[c].Cells[5].Value);
                // Display the cumulative total in a text box or label
                txtTotal.Text = calc.ToString();
                // Amount paid and amount payable both start equal to the total, so the balance
                // starts at zero until the user changes what was paid.
                txtAmountPaid.Text = calc.ToString();
                txtAmountPayable.Text = calc.ToString();
            }
        }


        /// <summary>
        /// Any cell edit in the sales grid, such as a typed quantity, runs the full recalculation.
        /// </summary>
        private void DataGridViewChart_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            CalcPrice();
        }
        /// <summary>
        /// Sends one stock-card movement per sales row to the API, with the quantity sold, the
        /// stock before, and the balance. A row that fails shows the server's reply and the loop
        /// continues with the next row. An exception ends the loop, so later rows are not sent.
        /// </summary>
        private async Task SaveBincardFromGridAsync()
        {
            try
            {
                foreach (DataGridViewRow row in DataGridViewChart.Rows)
                {
                    if (row.IsNewRow) continue;

                    string productName = row.Cells["productName"].Value?.ToString();
                    double UnitQty = Convert.ToDouble(row.Cells["UnitQty"].Value);
                    double prevQty = Convert.ToDouble(row.Cells["prevQty"].Value);
                    // For prevQty 20 and UnitQty 3 the balance is 17, which is also sent as
                    // movementOutResult.
                    double balance = prevQty - UnitQty;

                    // The invoice number, branch and staff come from the form controls as they
                    // stand when this runs, which is before clear resets them.
                    var requestBody = new
                    {
                        databasename = lbldatabasename.Text,
                        tableName = "bincard",
                        UnitQty,
                        prevQty,
                        balance,
                        details = new
                        {
                            productName,
                            code = txtInvoiceNo.Text,
                            actionType = "sales update",
                            supplier = "0",
                            movementInResult = UnitQty.ToString(),
                            movementOutResult = balance.ToString(),
                            products = row.Cells["productCategory"].Value?.ToString(),
                            shop = toolStripComboBoxstory.Text,
                            activeStaff = lblstaff.Text,
                            date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        }
                    };

                    string json = System.Text.Json.JsonSerializer.Serialize(requestBody);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");

                    // The shared client's headers are cleared and the key is set again for every
                    // row's request.
                    client.DefaultRequestHeaders.Clear();
                    if (!client.DefaultRequestHeaders.Contains("x-api-key")) {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }
                    var response = await client.PostAsync(baseurl + "/api/stock/bincard", content);
                    var responseString = await response.Content.ReadAsStringAsync();

                    if (!response.IsSuccessStatusCode)
                    {
                        MessageBox.Show($"❌ Failed to save bincard for {productName}:\n{responseString}");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("❌ Exception occurred while saving bincard: " + ex.Message);
            }
        }
        /// <summary>
        /// Checks each row's stock and writes the reduced quantity back one row at a time, stopping
        /// at the first failure. Rows updated before a failure, or before the sale fails to save,
        /// get their stock back, and the stock-card, held-invoice and print steps run only when
        /// every row and the sale succeed.
        /// </summary>
        private async Task<bool> UpdateAllStockFromSalesGridAsync()
        {
            // The stock of each product before this post lowered it, newest first. Restore puts it
            // back, so a post that fails part-way changes no stock and can be tried again.
            var lowered = new Stack<KeyValuePair<string, double>>();
            // Writes back the stock quantity each product had before this post lowered it, going
            // through the shared client field, because the local client below is not in scope
            // here. Stack enumeration is newest first. It always returns false, so each failure
            // path can return its result directly.
            async Task<bool> Restore()
            {
                foreach (var item in lowered)
                {
                    var requestBody = new
                    {
                        branch = toolStripComboBoxstory.Text.Trim(),
                        databasename = lbldatabasename.Text,
                        table = "stock",
                        productName = item.Key,
                        updateData = new { unitQty = item.Value }
                    };
                    string json = System.Text.Json.JsonSerializer.Serialize(requestBody);
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Add("x-api-key", key);
                    await client.PutAsync(baseurl + "/api/stock", new StringContent(json, Encoding.UTF8, "application/json"));
                }
                return false;
            }
            // The check-and-lower loop uses its own HttpClient, which is disposed when the loop
            // ends, before the sale is saved.
            using (var client = new HttpClient())
            {
                foreach (DataGridViewRow row in DataGridViewChart.Rows)
                {
                    if (row.IsNewRow) continue;

                    string productName = row.Cells["productName"].Value?.ToString();
                    // The quantity sold is read by column name, and an empty cell converts to 0.
                    double qtySold = Convert.ToDouble(row.Cells["unitQty"].Value);
                    string databasename = lbldatabasename.Text;
                    string branch = toolStripComboBoxstory.Text.Trim();


                    try
                    {
                        // 1. Get current stock
                        string getUrl = baseurl + "/api/sales/getsalesdata?" +
                            $"databasename={Uri.EscapeDataString(databasename)}&" +
                            $"tablename=stock&" +
                            $"branch={Uri.EscapeDataString(branch)}&" +
                            $"productName={Uri.EscapeDataString(productName)}";

                        client.DefaultRequestHeaders.Clear();
                        if (!client.DefaultRequestHeaders.Contains("x-api-key")) client.DefaultRequestHeaders.Add("x-api-key", key);

                        var getResponse = await client.GetAsync(getUrl);
                        if (!getResponse.IsSuccessStatusCode)
                        {
                            MessageBox.Show($"❌ Failed to get stock for {productName}");
                            return await Restore();
                        }

                        var json = await getResponse.Content.ReadAsStringAsync();
                        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                        var stockResponse = System.Text.Json.JsonSerializer.Deserialize<StockResponse>(json, options);


                        // A null reply or an empty Items array both mean no stock row exists for
                        // this product and branch.
                        if (stockResponse?.Items == null || stockResponse.Items.Length == 0)
                        {
                            MessageBox.Show($"❌ No stock found for {productName}");
                            return await Restore();
                        }

                        // Only the first returned stock row is used. For stock 10 and 2 sold,
                        // newQty is 8.
                        double currentQty = stockResponse.Items[0].unitQty;
                        double newQty = currentQty - qtySold;
                        // Overselling is refused before anything is written for this row. For
                        // stock 3 and 5 requested, newQty is -2, so earlier rows are restored and
                        // the post ends.
                        if (newQty < 0)
                        {
                            MessageBox.Show($"⚠️ Not enough stock for {productName}. Available: {currentQty}, Requested: {qtySold}");
                            // The post menu is shown again straight away so the user can change
                            // quantities and try again.
                            toolStripMenuItempostsales.Visible = true; // ✅ show toolstrip item immediately
                            return await Restore();
                        }
                        // 2. Send update via PUT /api/stock
                        var requestBody = new
                        {
                            branch = branch,
                            databasename = databasename,
                            table = "stock",
                            productName = productName,
                            updateData = new
                            {
                                unitQty = newQty
                            }
                        };

                        string updateJson = System.Text.Json.JsonSerializer.Serialize(requestBody);
                        var content = new StringContent(updateJson, Encoding.UTF8, "application/json");

                        // The whole new quantity is sent, not a decrease, which is why Restore can
                        // simply send back the old value.
                        var updateResponse = await client.PutAsync(baseurl + "/api/stock", content);
                        if (!updateResponse.IsSuccessStatusCode)
                        {
                            var error = await updateResponse.Content.ReadAsStringAsync();
                            MessageBox.Show($"❌ Failed to update stock for {productName}: {error}");
                            return await Restore();
                        }
                        // A row is pushed only after its PUT succeeds, so a row that failed is
                        // never restored, because it was never changed.
                        lowered.Push(new KeyValuePair<string, double>(productName, currentQty));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"❌ Error for {productName}: {ex.Message}");
                        return await Restore();
                    }
                }
            }
            // The order is: save the sale, record the stock-card movements, reload stock, and only
            // then remove the held invoice. Each of these calls reports its own errors instead of
            // throwing; a sale that was not saved gives the stock back and ends the post.
            if (!await saveSales())
                return await Restore();
            await SaveBincardFromGridAsync();
            await loadstock();
            // Runs after the stock reload, so the held invoice is removed only once the sale and
            // movements are in place; the number comes from txtholdinvoice.
            await DeleteSalesByInvoice();
            DialogResult result = MessageBox.Show("Transaction is successful. Do you want to print receipt?",
                                                 "Print receipt",
                                                 MessageBoxButtons.YesNo,
                                                 MessageBoxIcon.Question);
            // Printing runs only on Yes; either way the cart is cleared afterwards.
            if (result == DialogResult.Yes)
            {
                await print();
            }
            // clear is async void and not awaited, so true may be returned before the grid is
            // empty and before the next invoice number has loaded.
            clear();
            
            return true;
        }
        /// <summary>
        /// Posts the current sale. While the post runs, the menu item is hidden so it cannot be
        /// clicked twice.
        /// </summary>
        private async void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // The post menu is hidden while posting is in progress. It is shown again when the
            // post fails, or by clear.
            toolStripMenuItempostsales.Visible = false;
            bool success = await UpdateAllStockFromSalesGridAsync();
            if (!success) toolStripMenuItempostsales.Visible = true;
           
        }
        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void DataGridViewChart_Click(object sender, EventArgs e)
        {
            dataGridViewUnitStock.Visible = false;
        }

        /// <summary>
        /// Each digit button replaces a lone "0" and appends otherwise, so pressing 7 then 8 gives
        /// "78".
        /// </summary>
        private void btn7_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "7"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "7";
            }
        }

        private void btn8_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "8"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "8";
            }

        }

        private void btn9_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "9"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "9";
            }

        }

        private void button6_Click(object sender, EventArgs e)
        {
            txtDisplay.Text = "0";
        }

        private void btn4_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "4"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "4";
            }

        }

        private void btn5_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "5"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "5";
            }

        }

        private void btn6_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "6"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "6";
            }


        }

        /// <summary>
        /// Each operator button stores the displayed number as the first operand and resets the
        /// display. Only the last operator pressed is remembered. A display that holds no number,
        /// such as the divide-by-zero message, counts as 0.
        /// </summary>
        private void btnPlus_Click(object sender, EventArgs e)
        {

            // A failed parse leaves FirstNumber at 0, which is how a display holding no number
            // counts as zero.
            double.TryParse(txtDisplay.Text, out FirstNumber);
            txtDisplay.Text = "0";
            Operation = "+";

        }

        private void btn1_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "1"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "1";
            }

        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "2"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "2";
            }

        }

        private void btn3_Click(object sender, EventArgs e)
        {
            if (txtDisplay.Text == "0") { txtDisplay.Text = "3"; }
            else
            {
                txtDisplay.Text = txtDisplay.Text + "3";
            }

        }

        private void btnMinus_Click(object sender, EventArgs e)
        {
            double.TryParse(txtDisplay.Text, out FirstNumber);
            txtDisplay.Text = "0";
            Operation = "-";

        }

        /// <summary>
        /// The zero buttons and the decimal point always append, even to "0", so pressing 0 then 5
        /// gives "005", which still parses as 5.
        /// </summary>
        private void btn0_Click(object sender, EventArgs e)
        {
            txtDisplay.Text = txtDisplay.Text + "0";

        }

        private void btn00_Click(object sender, EventArgs e)
        {
            txtDisplay.Text = txtDisplay.Text + "00";

        }

        private void btn000_Click(object sender, EventArgs e)
        {
            txtDisplay.Text = txtDisplay.Text + "000";

        }

        /// <summary>
        /// Equals applies the stored operator to the displayed number and keeps the result as the
        /// new first operand. For 5 + 3 it shows 8; pressing equals again reads 8 as the second
        /// number and shows 16. If no operator was pressed, nothing changes.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            double.TryParse(txtDisplay.Text, out SecondNumber);

            if (Operation == "+")
            {
                Result = FirstNumber + SecondNumber;
                txtDisplay.Text = Convert.ToString(Result);
                FirstNumber = Result;
            }

            if (Operation == "-")
            {
                Result = FirstNumber - SecondNumber;
                txtDisplay.Text = Convert.ToString(Result);
                FirstNumber = Result;
            }

            if (Operation == "*")
            {
                Result = FirstNumber * SecondNumber;
                txtDisplay.Text = Convert.ToString(Result);
                FirstNumber = Result;
            }

            if (Operation == "/")
            {
                // On division by zero, FirstNumber keeps its old value and the display shows the
                // message, which later counts as 0 when read by the next operator or equals.
                if (SecondNumber == 0)
                {
                    txtDisplay.Text = "Cannot divide by zero";
                }
                else
                {
                    Result = FirstNumber / SecondNumber;
                    txtDisplay.Text = Convert.ToString(Result);
                    FirstNumber = Result;
                }
            }
        }


        private void btnDivid_Click(object sender, EventArgs e)
        {
            double.TryParse(txtDisplay.Text, out FirstNumber);
            txtDisplay.Text = "0";
            Operation = "/";
        }

        private void btnx_Click(object sender, EventArgs e)
        {
            double.TryParse(txtDisplay.Text, out FirstNumber);
            txtDisplay.Text = "0";
            Operation = "*";
        }

        /// <summary>
        /// Appends a point with no check, so "1.2" followed by another point becomes "1.2.", which
        /// the next parse reads as 0.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            txtDisplay.Text = txtDisplay.Text + ".";
        }

        private void DataGridViewChart_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
         
        }

        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
          
        }
        /// <summary>
        /// Hides the row delete button whenever the mouse leaves the sales grid.
        /// </summary>
        private void DataGridViewChart_MouseLeave(object sender, EventArgs e)
        {
            btnDeleteRow.Visible = false;
        }
        /// <summary>
        /// Resets the form for a new sale. It restores the placeholders, loads the next invoice,
        /// empties the grid and print list, shows the post menu, re-enables Hold and zeroes every
        /// amount box and the held-invoice number.
        /// </summary>
        private async void clear()
        {
            placeholder();
            // Emptying the reprint box also empties txtInvoiceNo through txtreprint_TextChanged,
            // so it is done before LoadSales writes the next invoice number.
            txtreprint.Text = "";

            await LoadSales();
            // Rows are cleared only after LoadSales has completed, so for a moment the next
            // invoice can show while the old items are still in the grid.
            DataGridViewChart.Rows.Clear();
            dataGridViewsalesitemstoprint.DataSource = null;

            txtSearchProduct.Focus();
            txtSearchProduct.SelectAll();
            // Showing the post menu here is what makes it visible again after a successful post.
            toolStripMenuItempostsales.Visible = true;
            btnHold.Enabled = true;

            // The chained assignment sets all four boxes to "0" in one statement.
            txtAmountPaid.Text = txtAmountPayable.Text = txtBal.Text = txtbal2.Text = "0";
            txtTransfer.Text = txtTotal.Text = txtpos1.Text = "0";
            txtholdinvoice.Text = "0";
        }
        /// <summary>
        /// This menu item abandons the current cart and starts a new sale through clear, without
        /// posting anything.
        /// </summary>
        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            clear();
        }
    }
        
}
