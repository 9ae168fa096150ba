/*
 * Runs the receipt side of the point-of-sale form. It fetches an invoice's lines from a web API,
 * draws the invoice number as a QR code in pictureBox1, and prints labelled receipt copies from
 * the cart grid DataGridViewChart. print awaits getsalesinvoice, then calls GenerateInvoiceQRCode,
 * then PrintAsyncCopies, which sets lblPrintType before each copy is printed. Both PrintPage
 * handlers read the cart grid, several form text boxes and pictureBox1, so the cart and the QR
 * image must be ready before any print call. Barcode scans add or increment cart rows from a stock
 * API lookup, and the payment handlers put the total into one of the cash, POS and transfer
 * fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using ZXing.QrCode;
using ZXing.Common;
using System.Data.SqlClient;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Net.Http;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;
using ComboBox = System.Windows.Forms.ComboBox;
using Rectangle = System.Drawing.Rectangle;
using System.Threading.Tasks;
using System.Text.Json;
using System.Net.Http.Headers;
using System.Linq;
using Task = System.Threading.Tasks.Task;
using Color = System.Drawing.Color;

namespace zenlelix
{
    public partial class Sales : Form
    {
        /// <summary>
        /// Loads the lines of invoice txtInvoiceNo from the sales API into a new salesData table
        /// and binds it to dataGridViewsalesitemstoprint. The print pages draw from
        /// DataGridViewChart, not from this grid. Every column is a string. A missing productName
        /// becomes "" and a missing number becomes "0". A non-success status throws from
        /// EnsureSuccessStatusCode, and so does a network or parse failure; the catch shows the
        /// message and hides dataGridViewInvoice.
        /// </summary>
        private async Task getsalesinvoice()
        {
            string tablename = "sales";
            string databasename = lbldatabasename.Text.Trim();
            string invoiceNo = txtInvoiceNo.Text.Trim();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // A new HttpClient is made for each call, so its headers start empty and the
                    // key is added for this request.
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }

                    // Each value is escaped separately, so an invoice number such as "A/1 2" is
                    // sent as "A%2F1%202" and cannot break the query string.
                    string url = $"{baseurl}/api/sales/getinvoice?" +
                                 $"databasename={Uri.EscapeDataString(databasename)}" +
                                 $"&tablename={Uri.EscapeDataString(tablename)}" +
                                 $"&invoiceNo={Uri.EscapeDataString(invoiceNo)}";

                    var response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();

                    var responseJson = await response.Content.ReadAsStringAsync();

                    // The reply must be an object with a "data" array; any other shape goes to the
                    // else branch.
                    var doc = System.Text.Json.JsonDocument.Parse(responseJson);
                    // The table is replaced on each call, so rows from an earlier invoice never
                    // mix with this one.
                    salesData = new DataTable();
                    salesData.Columns.Add("productName", typeof(string));
                    salesData.Columns.Add("qtySold", typeof(string));
                    salesData.Columns.Add("unitPrice", typeof(string));
                    salesData.Columns.Add("totalPrice", typeof(string));

                    // An empty array still binds an empty table; only a missing or non-array
                    // "data" property shows the message.
                    if (doc.RootElement.TryGetProperty("data", out var rows) && rows.ValueKind == JsonValueKind.Array)
                    {
                        foreach (var row in rows.EnumerateArray())
                        {
                            // GetString throws InvalidOperationException when productName is not a
                            // JSON string, such as a number, and the outer catch reports it.
                            string productName = row.TryGetProperty("productName", out var p) ? p.GetString() ?? "" : "";
                            // ToString on a JSON number returns its raw text, so 2.50 stays "2.50"
                            // and is not reformatted.
                            string qty = row.TryGetProperty("qtySold", out var q) ? q.ToString() : "0";
                            string sellingPrice = row.TryGetProperty("unitPrice", out var s) ? s.ToString() : "0";
                            string totalPrice = row.TryGetProperty("totalPrice", out var t) ? t.ToString() : "0";

                            salesData.Rows.Add(productName, qty, sellingPrice, totalPrice);
                        }

                        dataGridViewsalesitemstoprint.DataSource = salesData;
                    }
                    else
                    {
                        MessageBox.Show("No data found for this invoice number.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading sales: " + ex.Message);
                dataGridViewInvoice.Visible = false;
            }
        }

        /// <summary>
        /// Encodes the trimmed invoice number as a 200 by 200 QR code with margin 2 and shows it in
        /// pictureBox1. Both print pages copy that image onto the receipt. When the number is
        /// empty, a message is shown and pictureBox1 keeps whatever image it had.
        /// </summary>
        private void GenerateInvoiceQRCode()
        {
            string code = txtInvoiceNo.Text.Trim();
            if (string.IsNullOrEmpty(code))
            {
                MessageBox.Show("Invoice number is empty.");
                return;
            }

            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions()
                {
                    Width = 200,
                    Height = 200,
                    Margin = 2
                }
            };

            Bitmap bitmap = writer.Write(code);
            pictureBox1.Image = bitmap;
        }

        /// <summary>
        /// Prints the receipt copies times. Copy 1 is labelled "Original Copy", copy 2 "Duplicate
        /// Copy" and copy 3 "Triplicate Copy"; above 3 the label keeps its last text, and print
        /// clamps the count to 1..3. Each copy is awaited before the label is changed for the next
        /// one, because the PrintPage handler reads lblPrintType while drawing.
        /// </summary>
        private async Task PrintAsyncCopies(int copies)
        {
            for (int i = 1; i <= copies; i++)
            {
                switch (i)
                {
                    case 1:
                        lblPrintType.Text = "Original Copy";
                        break;
                    case 2:
                        lblPrintType.Text = "Duplicate Copy";
                        break;
                    case 3:
                        lblPrintType.Text = "Triplicate Copy";
                        break;
                }

                // Make PrintDocument awaitable
                await PrintDocumentAsync();
            }
        }

        /// <summary>
        /// Returns a task that completes when printDocument1 raises EndPrint for this Print call.
        /// </summary>
        private Task PrintDocumentAsync()
        {
            var tcs = new TaskCompletionSource<object>();

            // Define handler
            PrintEventHandler onEndPrint = null;
            // The handler is declared as null first so the lambda can refer to itself and
            // unsubscribe.
            onEndPrint = (s, e) =>
            {
                // Removing the handler keeps later calls from also running it. A stale handler
                // would call SetResult on an already completed source, and that throws
                // InvalidOperationException.
                printDocument1.EndPrint -= onEndPrint; // safe now
                tcs.SetResult(null);
            };

            printDocument1.EndPrint += onEndPrint;
            printDocument1.Print();

            return tcs.Task;
        }


        /// <summary>
        /// The order matters. The invoice is fetched first, then the QR code is drawn into
        /// pictureBox1, which the print page copies, and only then are the copies printed.
        /// </summary>
        private async Task print()
        {
            // Await your async method
            await getsalesinvoice();

            // Generate QR code
            GenerateInvoiceQRCode();

            // Get number of copies
            int copies;
            // A failed parse leaves copies at 0, which the next line turns into 1.
            int.TryParse(numericUpDown1.Text, out copies);
            // Values outside 1..3 fall back to 1, not to the nearest limit: "5" prints one copy.
            if (copies < 1 || copies > 3) copies = 1; // enforce limit

            // Print N copies asynchronously
            await PrintAsyncCopies(copies);
        }


        /// <summary>
        /// Prints one copy with printDocument1, synchronously, labelled "Reprinted". The cart must
        /// already hold the invoice, which txtreprint_TextChanged loads.
        /// </summary>
        private void Reprint()
        {
            GenerateInvoiceQRCode();

            lblPrintType.Text = "Reprinted";
            printDocument1.Print();
        }

        /// <summary>
        /// Prints the hold layout of printDocument2 with the label "HELD". It needs the cart filled
        /// and txtInvoiceNo set, because the QR code and header use them.
        /// </summary>
        private void Printholditem()
        {
            GenerateInvoiceQRCode();
            lblPrintType.Text = "HELD";
            printDocument2.Print();
        }

        private void button5_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sums column c over every row of the cart grid DataGridViewChart, whose lines the receipts
        /// print. A null cell, such as the new-row entry's, adds 0. Text
        /// is parsed with the current culture, and text that is not a number throws
        /// FormatException.
        /// </summary>
        private double calcSum(int c)
        {
            double sum = 0;
            // loop all rows to extract a value
            foreach (DataGridViewRow rw in DataGridViewChart.Rows)
            {
                // convert the value to double and add it
                sum += Convert.ToDouble(rw.Cells[c].Value);
            }

            return sum;
        }

        /// <summary>
        /// Draws the paid receipt on one page from top to bottom. printheight is the running y
        /// position in the Graphics' page units, and each block adds its own height before the next
        /// is drawn. HasMorePages is left false, so the whole receipt goes on a single page.
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            var printGraphics = e.Graphics;
            var smallFont = new Font("Arial", 7, FontStyle.Bold);
            var boldFont = new Font("Lucida bright", 12, FontStyle.Bold);
            var printFont2 = new Font("Arial Black", 8, FontStyle.Bold);
            var printFont3 = new Font("Lucida bright", 12, FontStyle.Bold);
            var footerFont = new Font("Arial", 7, FontStyle.Bold);
            var footerFont1 = new Font("Lucida bright", 8, FontStyle.Bold);

            string line = "_________________________________________________________________________";

            int printheight = 0;

            printheight += 50;

            var drawBrush = new SolidBrush(Color.Black);

            printGraphics.DrawString(DateTime.Now.ToShortDateString() + "      " + DateTime.Now.ToShortTimeString(),
                smallFont, drawBrush, 25, printheight);
            printGraphics.DrawString("Sales Receipt  #" + txtInvoiceNo.Text, smallFont, drawBrush, 170, printheight);
            printheight += 15;

            printGraphics.DrawString(txtCompanyName.Text, printFont3, drawBrush, 25, printheight);
            printheight += 40;
            printGraphics.DrawString(txtaddress.Text, footerFont1, drawBrush, 25, printheight);
            printheight += 40;
            printGraphics.DrawString(txtCompanyPhone.Text, footerFont1, drawBrush, 25, printheight);
            printheight += 20;

            // lblPrintType is set by the caller (Original, Duplicate, Triplicate or Reprinted)
            // before Print is called.
            printGraphics.DrawString(lblPrintType.Text, boldFont, drawBrush, 62, printheight);
            printheight += 20;

            printheight += 20;
            printheight += 15;
            printGraphics.DrawString("Cahier:  " + lblstaff.Text, smallFont, drawBrush, 25, printheight);
            printheight += 15;
            printheight += 15;
            printGraphics.DrawString("Bill To:  " + txtcusomer.Text, smallFont, drawBrush, 25, printheight);
            printheight += 15;
            printGraphics.DrawString("Method of Payment:  " + comboBoxpaymentmethod.Text, smallFont, drawBrush, 25, printheight);
            printheight += 15;

            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 20;
            printGraphics.DrawString("Item Name", printFont2, drawBrush, 5, printheight);
            printGraphics.DrawString("Qty", printFont2, drawBrush, 145, printheight);
            printGraphics.DrawString("Price", printFont2, drawBrush, 175, printheight);
            printGraphics.DrawString("Ext Price", printFont2, drawBrush, 225, printheight);
            printheight += 10;


            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 13;

            // The loop stops one short of Rows.Count, so the last grid row, the new-row entry, is
            // not printed. With three cart lines plus that entry, Count is 4 and i runs from 0 to
            // 2.
            for (int i = 0; i < DataGridViewChart.Rows.Count - 1; i++)
            {
                // A null cell in any of these four columns throws NullReferenceException here and
                // ends the page drawing.
                string productName = (i + 1) + " -" + DataGridViewChart.Rows[i].Cells["productName"].Value.ToString();
                string unitQty = DataGridViewChart.Rows[i].Cells["unitQty"].Value.ToString();
                string unitSellingPrice = DataGridViewChart.Rows[i].Cells["unitSellingPrice"].Value.ToString();
                string totalPrice = DataGridViewChart.Rows[i].Cells["totalPrice"].Value.ToString();

                DataGridViewChart.Rows[i].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                // "n0" rounds to a whole number with group separators in the current culture:
                // 1234.56 prints as "1,235" in en-US. double.Parse accepts group separators, so a
                // total stored as "1,500" by the barcode path parses back to 1500.
                unitSellingPrice = string.Format("{0:n0}", double.Parse(unitSellingPrice));
                totalPrice = string.Format("{0:n0}", double.Parse(totalPrice));

                var lines = new[] { productName };

                foreach (var text in lines)
                {
                    // Names are cut at 25 characters, counting the "N -" prefix, and split only
                    // once. A 30-character text prints 25 characters, then 5 on an indented second
                    // line. A 60-character text puts characters 26 to 60 on that second line in
                    // one piece.
                    int maxLength = 25; // chars per line
                    string firstPart = text.Substring(0, Math.Min(maxLength, text.Length));
                    string rest = text.Length > maxLength ? text.Substring(maxLength) : "";

                    string display = firstPart + "\n "; // first line with extra padding
                    e.Graphics.DrawString(display, smallFont, drawBrush, 5, printheight);
                    printGraphics.DrawString(unitQty, smallFont, drawBrush, 150, printheight);
                    printGraphics.DrawString(unitSellingPrice, smallFont, drawBrush, 175, printheight);
                    printGraphics.DrawString("N" + totalPrice, smallFont, drawBrush, 225, printheight);

                    // Quantity and prices are drawn only beside the first line of a name, and the
                    // second line, if any, takes another 15 units.
                    printheight += 15; // advance to next line

                    if (!string.IsNullOrWhiteSpace(rest))
                    {
                        display = "  " + rest + "\n";
                        e.Graphics.DrawString(display, smallFont, drawBrush, 8, printheight);
                        printheight += 15;
                    }
                }
            }

            // Printing rewrites txtAmountPayable on the form in the rounded n0 form. It throws
            // FormatException if the box does not hold a number.
            txtAmountPayable.Text = string.Format("{0:n0}", double.Parse(txtAmountPayable.Text));

            printheight += 10;
            printheight += 8;
            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 10;
            // Column 2 of the cart is the quantity of each line printed above.
            lblNoItemSold.Text = calcSum(2).ToString();
            printGraphics.DrawString("Total Item Sold: " + lblNoItemSold.Text, smallFont, drawBrush, 45, printheight);
            printheight += 18;
            // The tax line is fixed text; no tax is computed or added to the total.
            printGraphics.DrawString("Local Sales Tax:" + "          0% Tax." + "        +N0.00", smallFont, drawBrush, 45, printheight);
            printheight += 18;

            printheight += 8;
            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 15;
            // Formatting the text a second time gives the same result: "1,235" parses to 1235 and
            // formats back to "1,235".
            txtAmountPayable.Text = string.Format("{0:n0}", double.Parse(txtAmountPayable.Text));
            printGraphics.DrawString("RECEIPT TOTAL:", printFont2, drawBrush, 70, printheight);
            printGraphics.DrawString("N" + txtAmountPayable.Text, printFont2, drawBrush, 200, printheight);
            printheight += 15;


            printheight += 8;
            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 10;
            printGraphics.DrawString("No Refund After Payment", smallFont, drawBrush, 80, printheight);
            printheight += 18;
            printGraphics.DrawString("Powered By: Harborline Systems", footerFont, drawBrush, 60,
                printheight);
            printheight += 10;
            printGraphics.DrawString("[www.harborline.example]", footerFont, drawBrush, 80, printheight);
            printheight += 18;

            // The QR image is copied from pictureBox1 at the control's own size, so
            // GenerateInvoiceQRCode must run before printing or the old image is printed.
            Rectangle bounds = new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height);

            using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
            {
                pictureBox1.DrawToBitmap(bmp, bounds);
                printGraphics.DrawImage(bmp, 50, printheight);
            }

            printheight += 25;
            printheight += 30;

            // The invoice number is printed as text below the QR image.
            printGraphics.DrawString(txtInvoiceNo.Text, smallFont, drawBrush, 140, printheight);
            printheight += 20;
        }

        

        /// <summary>
        /// Looks up the scanned barcode in the branch chosen in toolStripComboBoxstory and uses the
        /// first item returned. A cart row whose productName matches gets its quantity raised by 1
        /// and its total recomputed. Otherwise a new row with quantity 1 is added. CalcPrice then
        /// refreshes the totals. A non-success status raises HttpRequestException, which the first
        /// catch reports.
        /// </summary>
        private async Task SearchAndAddByBarcodeAndBranch()
        {
            string databasename = lbldatabasename.Text.Trim();
            string tablename = "stock";
            string barcode = txtSearchProduct.Text.Trim();
            string branch = toolStripComboBoxstory.Text.Trim();

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Add API key
                    if (!client.DefaultRequestHeaders.Contains("x-api-key"))
                    {
                        client.DefaultRequestHeaders.Add("x-api-key", key);
                    }

                    string url = baseurl + "/api/stock/barcode" +
                                 "?databasename=" + Uri.EscapeDataString(databasename) +
                                 "&tablename=" + Uri.EscapeDataString(tablename) +
                                 "&barcode=" + Uri.EscapeDataString(barcode) +
                                 "&branch=" + Uri.EscapeDataString(branch);

                    var response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();

                    var json = await response.Content.ReadAsStringAsync();
                    var result = System.Text.Json.JsonSerializer.Deserialize<barcoderesponse>(json,
                        new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

                    // result is null when the body is JSON null. Null, missing or empty items show
                    // the message, and SelectAll lets the next scan replace the search text.
                    if (result?.items != null && result.items.Count > 0)
                    {
                        stockbarcodeinfo stockItem = result.items[0];

                        
                        bool itemFound = false;

                        foreach (DataGridViewRow row in DataGridViewChart.Rows)
                        {
                            // Rows are matched by productName, not by barcode. The new-row entry
                            // has a null value, so ?. makes it compare as null.
                            if (row.Cells["productName"].Value?.ToString() == stockItem.productName)
                            {
                                
                                // Convert.ToInt32 throws FormatException on text like "1,234", and
                                // the general catch reports it.
                                int currentQty = Convert.ToInt32(row.Cells["unitQty"].Value);
                                currentQty += 1; 
                                row.Cells["unitQty"].Value = currentQty.ToString();

                                // Update total price
                                double unitPrice = Convert.ToDouble(row.Cells["unitSellingPrice"].Value);
                                // Example: a row with quantity 2 and unit price 500 becomes
                                // quantity "3" and total "1,500" in en-US.
                                row.Cells["totalPrice"].Value = (unitPrice * currentQty).ToString("N0");

                                itemFound = true;
                                break;
                            }
                        }

                        // The values are positional and must follow DataGridViewChart's column
                        // order. The third value is the quantity column that calcSum(2) totals.
                        // The total starts equal to the selling price because the quantity is 1.
                        if (!itemFound)
                        {
                            // Add new row if product doesn't exist
                            DataGridViewChart.Rows.Add(
                                stockItem.id,
                                stockItem.productName,
                                "1", // initial quantity
                                stockItem.unitCost,
                                stockItem.unitSellingPrice,
                                stockItem.unitSellingPrice, // total price
                                "0",
                                stockItem.barcode,
                                stockItem.unitQty,
                                "1",
                                stockItem.productCategory
                            );
                        }

                        // Recalculate totals/prices
                        CalcPrice();
                    }
                    else
                    {
                        MessageBox.Show("Item not found for this barcode and branch.");
                        txtSearchProduct.SelectAll();
                    }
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
        /// SearchAndAddByBarcodeAndBranch catches its own errors; the empty catch also stops
        /// anything else from leaving this async void handler.
        /// </summary>
        private async void btnBarcode_Click(object sender, EventArgs e)
        {
            try
            {
                await SearchAndAddByBarcodeAndBranch();
            }
            catch { }
        }

        /// <summary>
        /// Removes the first selected cart row and recalculates the totals. With no selection,
        /// SelectedRows[0] throws ArgumentOutOfRangeException. Removing the new-row entry throws
        /// InvalidOperationException. Both are swallowed, and CalcPrice still runs.
        /// </summary>
        private void button16_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewChart.Rows.RemoveAt(DataGridViewChart.SelectedRows[0].Index);
            }
            catch
            {
            }

            CalcPrice();
        }

        /// <summary>
        /// The hold is saved before the prompt, and a hold that was not saved keeps the cart. The
        /// cart is cleared only after Printholditem, because both print pages read the cart grid.
        /// YesNo offers no other answer.
        /// </summary>
        private async void Button3_Click(object sender, EventArgs e)
        {
            // Disabling blocks a second click from starting another save while savehold is
            // awaited; after a successful save the button stays disabled here.
            btnHold.Enabled = false;
            if (!await savehold())
            {
                btnHold.Enabled = true;
                return;
            }
            DialogResult result = MessageBox.Show(
                            "Do you want to print receipt?",
                            "Print receipt",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question
                        );
            if (result == DialogResult.Yes)
            {
                Printholditem();
                clear();
            }
            else if (result == DialogResult.No)
            {
                clear();
            }
        }

        /// <summary>
        /// Draws the held-items receipt with the same layout as printDocument1_PrintPage. It
        /// differs in a few ways: the company details come from the lblcompanyname, lbladdress and
        /// lblphonenumber labels with 15-unit spacing, and there are no payment or tax lines. The
        /// notice says the items are unpaid. It reads the same cart grid and pictureBox1, so
        /// Button3_Click prints before clearing.
        /// </summary>
        private void printDocument2_PrintPage(object sender, PrintPageEventArgs e)
        {
            var printGraphics = e.Graphics;
            var printFont = new Font("Arial", 7, FontStyle.Bold);
            var boldFont = new Font("Lucida bright", 12, FontStyle.Bold);
            var printFont2 = new Font("Arial Black", 8, FontStyle.Bold);
            var printFont3 = new Font("Lucida bright", 12, FontStyle.Bold);
            var footerFont = new Font("Arial", 7, FontStyle.Bold);
            var footerFont1 = new Font("Lucida bright", 8, FontStyle.Bold);

            string line = "_________________________________________________________________________";

            int printheight = 0;

            printheight += 50;

            var drawBrush = new SolidBrush(Color.Black);

            printGraphics.DrawString(DateTime.Now.ToShortDateString() + "      " + DateTime.Now.ToShortTimeString(),
                printFont, drawBrush, 25, printheight);
            printGraphics.DrawString("Sales Receipt  #" + txtInvoiceNo.Text, printFont, drawBrush, 170, printheight);
            printheight += 15;

            printGraphics.DrawString(lblcompanyname.Text, printFont3, drawBrush, 25, printheight);
            printheight += 15;
            printGraphics.DrawString(lbladdress.Text, footerFont1, drawBrush, 25, printheight);
            printheight += 15;

            printGraphics.DrawString(lblphonenumber.Text, footerFont1, drawBrush, 25, printheight);
            printheight += 20;

            printGraphics.DrawString(lblPrintType.Text, boldFont, drawBrush, 62, printheight);
            printheight += 20;

            printheight += 20;
            printheight += 15;
            printGraphics.DrawString("Cahier:  " + lblstaff.Text, printFont, drawBrush, 25, printheight);
            printheight += 15;
            printheight += 15;
            printGraphics.DrawString("Bill To:  " + txtcusomer.Text, printFont, drawBrush, 25, printheight);
            printheight += 15;

            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 20;
            printGraphics.DrawString("Item Name", printFont2, drawBrush, 5, printheight);
            printGraphics.DrawString("Qty", printFont2, drawBrush, 145, printheight);
            printGraphics.DrawString("Price", printFont2, drawBrush, 175, printheight);
            printGraphics.DrawString("Ext Price", printFont2, drawBrush, 225, printheight);
            printheight += 10;

            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 13;

            // As on the paid receipt, the last grid row (the new-row entry) is skipped, and a null
            // cell in these columns throws.
            for (int i = 0; i < DataGridViewChart.Rows.Count - 1; i++)
            {
                string productName = (i + 1) + " -" + DataGridViewChart.Rows[i].Cells["productName"].Value.ToString();
                string unitQty = DataGridViewChart.Rows[i].Cells["unitQty"].Value.ToString();
                string unitSellingPrice = DataGridViewChart.Rows[i].Cells["unitSellingPrice"].Value.ToString();
                string totalPrice = DataGridViewChart.Rows[i].Cells["totalPrice"].Value.ToString();

                DataGridViewChart.Rows[i].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                unitSellingPrice = string.Format("{0:n0}", double.Parse(unitSellingPrice));
                totalPrice = string.Format("{0:n0}", double.Parse(totalPrice));

                string[] lines = new[] { productName };

                foreach (var text in lines)
                {
                    int maxLength = 25; // chars per line
                    string firstPart = text.Substring(0, Math.Min(maxLength, text.Length));
                    string rest = text.Length > maxLength ? text.Substring(maxLength) : "";

                    string display = firstPart + "\n "; // first line with extra padding
                    e.Graphics.DrawString(display, printFont, drawBrush, 5, printheight);
                    printGraphics.DrawString(unitQty, printFont, drawBrush, 150, printheight);
                    printGraphics.DrawString(unitSellingPrice, printFont, drawBrush, 175, printheight);
                    printGraphics.DrawString("N" + totalPrice, printFont, drawBrush, 225, printheight);

                    printheight += 15; // advance to next line

                    if (!string.IsNullOrWhiteSpace(rest))
                    {
                        display = "  " + rest + "\n";
                        e.Graphics.DrawString(display, printFont, drawBrush, 8, printheight);
                        printheight += 15;
                    }
                }
            }

            // This also rewrites txtAmountPayable on the form as a rounded whole number.
            txtAmountPayable.Text = string.Format("{0:n0}", double.Parse(txtAmountPayable.Text));

            printheight += 10;
            printheight += 8;
            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 10;
            lblNoItemSold.Text = calcSum(2).ToString();
            printGraphics.DrawString("Total Item Sold: " + lblNoItemSold.Text, printFont, drawBrush, 45, printheight);
            printheight += 18;

            printheight += 8;
            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 15;
            txtAmountPayable.Text = string.Format("{0:n0}", double.Parse(txtAmountPayable.Text));
            printGraphics.DrawString("RECEIPT TOTAL:", printFont2, drawBrush, 70, printheight);
            printGraphics.DrawString("N" + txtAmountPayable.Text, printFont2, drawBrush, 200, printheight);
            printheight += 15;

            printheight += 8;
            printGraphics.DrawString(line, new Font("Arial", 5, FontStyle.Bold), drawBrush, 0, printheight);
            printheight += 10;
            printGraphics.DrawString("Items have not been paid for yet", printFont, drawBrush, 80, printheight);
            printheight += 18;
            printGraphics.DrawString("Powered By: Harborline Systems", footerFont, drawBrush, 60, printheight);
            printheight += 10;
            printGraphics.DrawString("[www.harborline.example]", footerFont, drawBrush, 80, printheight);
            printheight += 18;

            
            // The QR image must already be generated; Printholditem calls GenerateInvoiceQRCode
            // just before printing.
            Rectangle bounds = new Rectangle(0, 0, pictureBox1.Width, pictureBox1.Height);

            using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
            {
                pictureBox1.DrawToBitmap(bmp, bounds);
                printGraphics.DrawImage(bmp, 50, printheight);
            }

            printheight += 25;
            printheight += 30;

            printGraphics.DrawString(txtInvoiceNo.Text, printFont, drawBrush, 140, printheight);
            printheight += 20;
        }

        /// <summary>
        /// Steps the hold number up by 1. Text that does not parse gives 0 and then 1. Setting the
        /// text raises txtholdinvoice_TextChanged, which loads that hold. The holditem field is
        /// shared with Button8_Click.
        /// </summary>
        private void Button9_Click(object sender, EventArgs e)
        {

            int.TryParse(txtholdinvoice.Text, out holditem);
            holditem++;
            txtholdinvoice.Text = holditem.ToString();
        }

        /// <summary>
        /// Runs on every change, including each typed character, loading the hold and then
        /// recalculating the cart totals.
        /// </summary>
        private async void txtholdinvoice_TextChanged(object sender, EventArgs e)
        {
            await Loadholdsales();
            CalcPrice();
        }

        /// <summary>
        /// Steps the hold number down by 1 with no lower bound applied here, so "0" becomes "-1";
        /// the text change then loads that hold.
        /// </summary>
        private void Button8_Click(object sender, EventArgs e)
        {
            int.TryParse(txtholdinvoice.Text, out holditem);
            holditem--;
            txtholdinvoice.Text = holditem.ToString();
        }

        /// <summary>
        /// Only a non-empty txtreprint leads to Reprint; both branches then clear the form.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            if (txtreprint.Text == "")
            {
                MessageBox.Show("Please enter invoice number to reprint", "Reprint Invoice", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                clear();
            }
            else
            {

                Reprint();
                clear();
            }
        }

        /// <summary>
        /// Copying into txtInvoiceNo first makes the QR code and the receipt header use the
        /// reprinted number. Each keystroke reloads the sale and recalculates the totals.
        /// </summary>
        private async void txtreprint_TextChanged(object sender, EventArgs e)
        {
            txtInvoiceNo.Text = txtreprint.Text;
            await LoadsalesReprint();
            CalcPrice();
        }

        private void button3_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears the cart first so no items from the old branch remain, then reloads stock and
        /// sales for the newly chosen branch.
        /// </summary>
        private async void toolStripComboBoxstory_SelectedIndexChanged(object sender, EventArgs e)
        {
            clear();
            await loadstock();
            await LoadSales();
        }

        /// <summary>
        /// Choosing POS by clicking its field puts the whole total there and zeroes the cash and
        /// transfer fields, as the combo handler does for "POS".
        /// </summary>
        private void txtpos1_Click(object sender, EventArgs e)
        {
            comboBoxpaymentmethod.Text = "POS";
            txtpos1.Text = txtTotal.Text;
            txtAmountPaid.Text = "0.00";
            txtTransfer.Text = "0.00";
        }

        /// <summary>
        /// Clicking the cash field picks Cash and moves the whole total into it.
        /// </summary>
        private void txtAmountPaid_Click(object sender, EventArgs e)
        {
            comboBoxpaymentmethod.Text = "Cash";
            txtAmountPaid.Text = txtTotal.Text;
            txtpos1.Text = "0.00";
            txtTransfer.Text = "0.00";
        }

        /// <summary>
        /// Clicking the transfer field picks Transfer and moves the whole total into it.
        /// </summary>
        private void txtTransfer_Click(object sender, EventArgs e)
        {
            comboBoxpaymentmethod.Text = "Transfer";
            txtTransfer.Text = txtTotal.Text;
            txtAmountPaid.Text = "0.00";
            txtpos1.Text = "0.00";
        }

        /// <summary>
        /// The three checks are separate and case-sensitive. Exactly one matches "Cash", "POS" or
        /// "Transfer", and any other text, such as "cash", leaves the amount fields unchanged.
        /// </summary>
        private void comboBoxpaymentmethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxpaymentmethod.Text == "Cash")
            {
                txtAmountPaid.Text = txtTotal.Text;
                txtpos1.Text = "0.00";
                txtTransfer.Text = "0.00";
            }
            if (comboBoxpaymentmethod.Text == "POS")
            {
                txtpos1.Text = txtTotal.Text;
                txtAmountPaid.Text = "0.00";
                txtTransfer.Text = "0.00";
            }
            if (comboBoxpaymentmethod.Text == "Transfer")
            {
                txtTransfer.Text = txtTotal.Text;
                txtAmountPaid.Text = "0.00";
                txtpos1.Text = "0.00";
            }
        }

        private void toolStripComboBoxstory_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the components container only when called from Dispose, not from the finalizer,
        /// then lets Form release the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
