/*
 * Drives the till screen end to end. OpenTill waits until the Main Store stock list shows three
 * products and the invoice number reads 1. Helpers read the stock list and cart as pipe-joined
 * strings, so a whole line compares in one assertion. Tests add products from the list or by
 * barcode, edit quantities, switch payment method and branch, hold, recall and post sales. They
 * then check the stock, sales, bincard and holditems tables and capture printed pages through
 * Printer.Pages. The cart figures trace back to cost 4000 and price 5000 for Rice 5kg, 800 and
 * 1000 for Sugar 1kg, and price 450 for Bath Soap.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZXing;

namespace zenlelix.Tests
{
    public class SalesTests
    {
        /// <summary>
        /// Both conditions must hold, so no test starts before the stock list and the invoice
        /// number have both loaded; ErrorPathTests reuses this.
        /// </summary>
        internal static Screen OpenTill()
        {
            var till = new Screen("Sales", "demo", "Main Store", "ada");
            return till.Loaded(() => Stock(till).Length == 3 && till.Text("txtInvoiceNo") == "1");
        }

        /// <summary>
        /// Columns 0 and 1 of the stock list are name and quantity, joined as name|quantity.
        /// </summary>
        static string[] Stock(Screen till) => till.On(() =>
            till.Get<DataGridView>("dataGridViewUnitStock").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "|" + r.Cells[1].Value).ToArray());

        /// <summary>The cart's lines, without the new-row entry: name|qty|cost|price|total|profit|barcode|prevQty|currentQty.</summary>
        internal static string[] Cart(Screen till) => till.On(() =>
            till.Get<DataGridView>("DataGridViewChart").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => string.Join("|", Enumerable.Range(1, 9).Select(i => r.Cells[i].Value))).ToArray());

        /// <summary>Clicks, then double-clicks, the product's line in the stock list.</summary>
        static void Pick(Screen till, string product)
        {
            var list = till.Get<DataGridView>("dataGridViewUnitStock");
            // Setting CurrentCell to the product's first cell makes it the current row for the
            // click handlers; First throws if no listed row has that name.
            till.On(() => list.CurrentCell = list.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == product).Cells[0]);
            // The click is raised before the double-click, the order a real double-click sends
            // them in.
            till.Raise(list, "OnClick");
            till.Raise(list, "OnDoubleClick");
        }

        internal static void EditQuantity(Screen till, int line, string quantity)
        {
            // The edit goes through the grid's own editing control, so EndEdit commits it the way
            // a typed change would and the cart recomputes.
            var cart = till.Get<DataGridView>("DataGridViewChart");
            till.On(() =>
            {
                cart.CurrentCell = cart.Rows[line].Cells["unitQty"];
                // BeginEdit(true) selects the cell's content, so setting Text replaces the old
                // quantity rather than adding to it.
                cart.BeginEdit(true);
                cart.EditingControl.Text = quantity;
                cart.EndEdit();
            });
        }

        [Fact]
        public void S1_OpensWithTheStoresTheBranchStockAndTheNextInvoiceNumber()
        {
            using (var till = OpenTill())
            {
                // toolStripComboBoxstory is the till's store picker; it opens on Main Store, whose
                // stock is listed.
                var stores = till.On(() => till.Get<ToolStripComboBox>("toolStripComboBoxstory").Items.Cast<string>().ToArray());
                Assert.Equal(new[] { "Main Store", "Second Store" }, stores);
                Assert.Equal(new[] { "Rice 5kg|20", "Sugar 1kg|50", "Bath Soap|30" }, Stock(till));
                Assert.Equal("Main Store", till.Text("toolStripComboBoxstory"));
                // A clean open must show no box at all.
                Assert.Empty(till.Boxes);
            }
        }

        [Fact]
        public void S2_FindsAProductByNameInTheStockList()
        {
            using (var till = OpenTill())
            {
                // The filter ignores case: "sug" keeps only Sugar 1kg, and the list stays visible.
                till.Type("txtSearchItem", "sug");
                Assert.Equal(new[] { "Sugar 1kg|50" }, Stock(till));
                Assert.True(till.On(() => till.Get<DataGridView>("dataGridViewUnitStock").Visible));
            }
        }

        [Fact]
        public void S3_AddsAProductFromTheListAndRaisesItsQuantityWhenAddedAgain()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // Reading the fields: quantity 1, cost 4000, price 5000, total 5000, profit 1000,
                // barcode 1001, stock before 20, stock left 19.
                Assert.Equal("Rice 5kg|1|4000|5000|5000|1000|1001|20|19", Cart(till)[0]);
                Pick(till, "Rice 5kg");
                // Picking the same product again raises the existing line instead of adding one:
                // quantity 2 gives total 10000, profit 2000 and stock left 18.
                till.WaitFor(() => Cart(till)[0].StartsWith("Rice 5kg|2|"), "quantity raised");
                Assert.Equal("Rice 5kg|2|4000|5000|10000|2000|1001|20|18", Cart(till)[0]);
                Assert.Equal("10000", till.Text("txtTotal"));
            }
        }

        [Fact]
        public void S4_AddsAProductByBarcodeAndReportsAnUnknownBarcode()
        {
            using (var till = OpenTill())
            {
                till.Type("txtSearchProduct", "1002");
                // btnBarcode looks up the typed code in the current branch; clicking again without
                // retyping adds Sugar again, so the total becomes 2 × 1000 = 2000.
                till.Click("btnBarcode");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                Assert.Equal("Sugar 1kg|1|800|1000|1000|200|1002|50|49", Cart(till)[0]);
                till.Click("btnBarcode");
                till.WaitFor(() => Cart(till)[0].StartsWith("Sugar 1kg|2|"), "quantity raised");
                Assert.Equal("2000", till.Text("txtTotal"));

                till.Type("txtSearchProduct", "9999");
                till.Click("btnBarcode");
                // An unknown code shows this box and leaves the cart with its one line.
                till.WaitForBox("Item not found for this barcode and branch.");
                Assert.Single(Cart(till));
            }
        }

        [Fact]
        public void S5_ComputesLineTotalProfitStockLeftAndSaleTotalAndRecomputesAnEditedQuantity()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                till.Type("txtSearchProduct", "1003");
                till.Click("btnBarcode");
                till.WaitFor(() => Cart(till).Length == 2, "second line added");
                // Rice 5000 plus Bath Soap 450 gives 5450.
                Assert.Equal("5450", till.Text("txtTotal"));

                // Quantity 3 gives total 3 × 5000 = 15000, profit 3 × 1000 = 3000 and stock left
                // 20 − 3 = 17. The sale total becomes 15000 + 450 = 15450, and payable and paid
                // follow it.
                EditQuantity(till, 0, "3");
                Assert.Equal("Rice 5kg|3|4000|5000|15000|3000|1001|20|17", Cart(till)[0]);
                Assert.Equal("15450", till.Text("txtTotal"));
                Assert.Equal("15450", till.Text("txtAmountPayable"));
                Assert.Equal("15450", till.Text("txtAmountPaid"));

                // Fractional quantities are accepted: 1.25 × 450 = 562.50, so the total becomes
                // 15000 + 562.50 = 15562.50, shown with two decimals.
                EditQuantity(till, 1, "1.25");
                Assert.Equal("15562.50", till.Text("txtTotal"));
            }
        }

        [Fact]
        public void S6_RemovesTheSelectedLine()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // The search filter is set before picking Sugar so its row is found in the list.
                till.Type("txtSearchItem", "sugar");
                Pick(till, "Sugar 1kg");
                till.WaitFor(() => Cart(till).Length == 2, "second line added");
                var cart = till.Get<DataGridView>("DataGridViewChart");
                // The current cell on row 0 marks the line button16 removes; only Sugar remains
                // and the total drops to its 1000.
                till.On(() => cart.CurrentCell = cart.Rows[0].Cells[1]);
                till.Click("button16");
                Assert.Equal(new[] { "Sugar 1kg|1|800|1000|1000|200|1002|50|49" }, Cart(till));
                Assert.Equal("1000", till.Text("txtTotal"));
            }
        }

        [Fact]
        public void S7_ThePaymentMethodTakesTheWholeTotal()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                var method = till.Get<ComboBox>("comboBoxpaymentmethod");
                // Choosing Transfer moves the whole 5000 into txtTransfer and zeroes the cash and
                // POS boxes.
                till.On(() => method.SelectedItem = "Transfer");
                Assert.Equal(new[] { "0.00", "0.00", "5000" }, new[] { till.Text("txtAmountPaid"), till.Text("txtpos1"), till.Text("txtTransfer") });
                // Clicking the POS box switches the method combo to POS, which then takes the
                // whole total; choosing Cash afterwards moves it back to txtAmountPaid.
                till.Raise(till.Get<TextBox>("txtpos1"), "OnClick");
                Assert.Equal("POS", till.Text("comboBoxpaymentmethod"));
                Assert.Equal(new[] { "0.00", "5000", "0.00" }, new[] { till.Text("txtAmountPaid"), till.Text("txtpos1"), till.Text("txtTransfer") });
                till.On(() => method.SelectedItem = "Cash");
                Assert.Equal(new[] { "5000", "0.00", "0.00" }, new[] { till.Text("txtAmountPaid"), till.Text("txtpos1"), till.Text("txtTransfer") });
            }
        }

        [Fact]
        public void S8_PostingAHeldSaleLowersStockStoresTheSaleAndClearsTheHold()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // Quantity 2 is set before holding, so the recalled and posted sale carries it.
                EditQuantity(till, 0, "2");
                till.Click("btnHold");
                // Holding empties the cart and writes one holditems row; Button9 then recalls that
                // sale into the cart.
                till.WaitFor(() => Cart(till).Length == 0 && Screen.Rows("holditems").Count == 1, "sale held");
                till.Click("Button9");
                till.WaitFor(() => Cart(till).Length == 1, "held sale recalled");

                till.Click("toolStripMenuItempostsales");
                till.WaitForBox("Transaction is successful. Do you want to print receipt?");
                // After posting, the cart clears and the next invoice number, 2, is shown.
                till.WaitFor(() => Cart(till).Length == 0 && till.Text("txtInvoiceNo") == "2", "cart cleared");

                // Stock falls to 20 − 2 = 18. The sale row records quantity 2, total 2 × 5000 =
                // 10000, invoice 1, cashier ada and the default Cash method.
                Assert.Equal("18", Screen.Rows("stock").Single(r => r["productName"] == "Rice 5kg" && r["branch"] == "Main Store")["unitQty"]);
                var sale = Screen.Rows("sales").Single();
                Assert.Equal(new[] { "Rice 5kg", "2", "10000", "1", "ada", "Main Store", "Cash" },
                    new[] { sale["productName"], sale["qtySold"], sale["totalPrice"], sale["invoiceNo"], sale["cashier"], sale["branch"], sale["modeOfPayment"] });
                // The bincard row logs the post with 2 and 18 in its movement columns; posting the
                // recalled sale also deletes its holditems row.
                var card = Screen.Rows("bincard").Single();
                Assert.Equal(new[] { "Rice 5kg", "1", "sales update", "2", "18" },
                    new[] { card["productName"], card["code"], card["actionType"], card["movementInResult"], card["movementOutResult"] });
                Assert.Empty(Screen.Rows("holditems"));
                // The refreshed stock list shows Rice at 18, with the price in the third column.
                Assert.Equal(new[] { "Rice 5kg|18|5000", "Sugar 1kg|50|1000", "Bath Soap|30|450" }, till.On(() =>
                    till.Get<DataGridView>("dataGridViewUnitStock").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "|" + r.Cells[1].Value + "|" + r.Cells[2].Value).ToArray()));
                Assert.Equal(1, till.On(() => till.Get<DataGridView>("dataGridViewInvoice").Rows.Count));
                // Boxes lists both questions in order: the hold's print question first, then the
                // post's.
                Assert.Equal(new[] { "Do you want to print receipt?", "Transaction is successful. Do you want to print receipt?" }, till.Boxes);
            }
        }

        [Fact]
        public void S8_PostingASaleOfTwoCategoriesStoresEachLineCategoryAndNumbersTheNextInvoice()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                till.Type("txtSearchProduct", "1003");
                till.Click("btnBarcode");
                till.WaitFor(() => Cart(till).Length == 2, "second line added");
                till.Click("toolStripMenuItempostsales");
                till.WaitFor(() => Cart(till).Length == 0 && till.Text("txtInvoiceNo") == "2", "sale posted, next invoice");
                // Each sales row takes its own line's category, Food or Toiletries, both under
                // invoice 1; bincard carries the same categories in its products column.
                Assert.Equal(new[] { "Rice 5kg|Food|1", "Bath Soap|Toiletries|1" },
                    Screen.Rows("sales").Select(r => r["productName"] + "|" + r["productCategory"] + "|" + r["invoiceNo"]));
                Assert.Equal(new[] { "Food", "Toiletries" }, Screen.Rows("bincard").Select(r => r["products"]));
            }
        }

        [Fact]
        public void S8_PostingMoreThanTheStockIsRefusedWithItsMessage()
        {
            using (var till = OpenTill())
            {
                // Sugar comes first so that, when the Rice line of 25 exceeds its 20, the post has
                // already lowered Sugar's stock and must give it back.
                Pick(till, "Sugar 1kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                till.Type("txtSearchItem", "rice");
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 2, "second line added");
                EditQuantity(till, 1, "25");
                till.Click("toolStripMenuItempostsales");
                // The refusal names the product with available and requested amounts. The post
                // command stays visible, Rice stays at 20, no sales row is stored and the cart
                // keeps both lines.
                till.WaitForBox("Not enough stock for Rice 5kg. Available: 20, Requested: 25");
                till.WaitFor(() => Screen.Rows("stock").First(r => r["productName"] == "Sugar 1kg")["unitQty"] == "50", "earlier line's stock given back");
                Assert.True(till.On(() => till.Get<ToolStripMenuItem>("toolStripMenuItempostsales").Visible));
                Assert.Equal("20", Screen.Rows("stock").First(r => r["productName"] == "Rice 5kg")["unitQty"]);
                Assert.Empty(Screen.Rows("sales"));
                Assert.Equal(2, Cart(till).Length);
            }
        }

        [Fact]
        public void S10_HoldsASale()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Sugar 1kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // txtcusomer carries the customer name into the holditems row.
                till.Type("txtcusomer", "Bola");
                till.Click("btnHold");
                // Holding also asks about printing. The held row records quantity 1, total 1000,
                // invoice 1 and Bola, btnHold is enabled again and sales stays empty.
                till.WaitForBox("Do you want to print receipt?");
                till.WaitFor(() => Cart(till).Length == 0, "cart cleared");
                var held = Screen.Rows("holditems").Single();
                Assert.Equal(new[] { "Sugar 1kg", "1", "1000", "1", "Bola" }, new[] { held["productName"], held["qtySold"], held["totalPrice"], held["invoiceNo"], held["customerName"] });
                Assert.True(till.On(() => till.Get<Button>("btnHold").Enabled));
                Assert.Empty(Screen.Rows("sales"));
            }
        }

        [Fact]
        public void S11_RecallsAHeldSaleBySteppingItsNumber()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Sugar 1kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                till.Click("btnHold");
                till.WaitFor(() => Cart(till).Length == 0 && Screen.Rows("holditems").Count == 1, "sale held");

                // Button9 steps txtholdinvoice up to 1 and loads the sale held under that number,
                // with the figures it had before holding.
                till.Click("Button9");
                Assert.Equal("1", till.Text("txtholdinvoice"));
                till.WaitFor(() => Cart(till).Length == 1, "held sale recalled");
                Assert.Equal("Sugar 1kg|1|800|1000|1000|200|1002|50|49", Cart(till)[0]);
                Assert.Equal("1000", till.Text("txtTotal"));

                // Button8 steps the number back to 0, under which nothing is held, so the cart
                // empties.
                till.Click("Button8");
                till.WaitFor(() => Cart(till).Length == 0, "no sale held under 0");
            }
        }

        [Fact]
        public void S13_SwitchingBranchLoadsThatBranchStock()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // Switching the store clears the cart and reloads stock for Second Store, which
                // lists two products.
                till.On(() => till.Get<ToolStripComboBox>("toolStripComboBoxstory").SelectedItem = "Second Store");
                till.WaitFor(() => Stock(till).Length == 2, "second store stock");
                Assert.Equal(new[] { "Rice 5kg|10", "Bread|15" }, Stock(till));
                Assert.Empty(Cart(till));
            }
        }

        [Fact]
        public void S14_NewSaleClearsTheCartAndTheAmounts()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // toolStripMenuItem4 starts a new sale. The amounts reset to 0 and the customer
                // and search boxes return to their prompts. The invoice number stays 1 since
                // nothing was posted.
                till.Click("toolStripMenuItem4");
                till.WaitFor(() => Cart(till).Length == 0, "cart cleared");
                Assert.Equal(new[] { "0", "0", "0", "Bill To", "barcode", "1" },
                    new[] { till.Text("txtTotal"), till.Text("txtAmountPaid"), till.Text("txtAmountPayable"), till.Text("txtcusomer"), till.Text("txtSearchProduct"), till.Text("txtInvoiceNo") });
            }
        }

        [Fact]
        public void S15_TheCalculatorComputesAndRefusesDivisionByZero()
        {
            using (var till = OpenTill())
            {
                // button4 acts as equals: keys 1 and 2 enter 12, then + 3 gives 15.
                foreach (var key in new[] { "btn1", "btn2", "btnPlus", "btn3", "button4" })
                {
                    till.Click(key);
                }
                Assert.Equal("15", till.Text("txtDisplay"));
                // The result carries on as the first operand: 15 × 2.5 = 37.5, with button12 as
                // the decimal point.
                foreach (var key in new[] { "btnx", "btn2", "button12", "btn5", "button4" })
                {
                    till.Click(key);
                }
                Assert.Equal("37.5", till.Text("txtDisplay"));
                // Dividing by zero shows a message in the display; the next operator resets it to
                // 0, and button6 also leaves 0.
                foreach (var key in new[] { "btnDivid", "btn0", "button4" })
                {
                    till.Click(key);
                }
                Assert.Equal("Cannot divide by zero", till.Text("txtDisplay"));
                till.Click("btnPlus");
                Assert.Equal("0", till.Text("txtDisplay"));
                till.Click("button6");
                Assert.Equal("0", till.Text("txtDisplay"));
            }
        }

        [Fact]
        public void S9_PrintsTheReceiptCopiesWithTheInvoiceLinesAndItsQrCode()
        {
            using (var till = OpenTill())
            {
                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                // numericUpDown1 sets the copy count; 2 gives an Original and a Duplicate page.
                till.On(() => till.Get<NumericUpDown>("numericUpDown1").Value = 2);
                // Yes is registered for the print question before posting, so Printer.Pages
                // captures the two pages the post prints.
                till.Answer("Transaction is successful", DialogResult.Yes);
                var pages = Printer.Pages(() => till.Click("toolStripMenuItempostsales"), 2);
                till.WaitFor(() => Cart(till).Length == 0, "cart cleared");

                Assert.Contains("Original Copy", pages[0]);
                Assert.Contains("Duplicate Copy", pages[1]);
                Assert.All(pages, page => Assert.Contains("Sales Receipt #1", page));
                Assert.All(pages, page => Assert.Contains("1 -Rice 5kg", page));
                Assert.All(pages, page => Assert.Contains("RECEIPT TOTAL:", page));
                // The QR image in pictureBox1, decoded with ZXing, holds the invoice number 1.
                Assert.Equal("1", till.On(() => new BarcodeReader().Decode((Bitmap)till.Get<PictureBox>("pictureBox1").Image).Text));
            }
        }

        [Fact]
        public void S12_ReprintsAPastInvoiceAndWarnsWithoutANumber()
        {
            using (var till = OpenTill())
            {
                // With txtreprint empty, button1 warns instead of printing.
                till.Click("button1");
                till.WaitForBox("Please enter invoice number to reprint");

                Pick(till, "Rice 5kg");
                till.WaitFor(() => Cart(till).Length == 1, "line added");
                till.Click("toolStripMenuItempostsales");
                till.WaitFor(() => Cart(till).Length == 0 && till.Text("txtInvoiceNo") == "2", "sale posted");

                // Typing the invoice number recalls its lines into the cart with the figures they
                // had when sold.
                till.Type("txtreprint", "1");
                till.WaitFor(() => Cart(till).Length == 1, "invoice recalled");
                Assert.Equal("Rice 5kg|1|4000|5000|5000|1000|1001|20|19", Cart(till)[0]);
                till.On(() => till.Get<NumericUpDown>("numericUpDown1").Value = 2);
                // Even with the copy count at 2, the reprint yields one page, marked Reprinted.
                var pages = Printer.Pages(() => till.Click("button1"), 1);
                Assert.Contains("Reprinted", pages[0]);
                Assert.Contains("Total Item Sold: 1", pages[0]);
                Assert.Contains("Sales Receipt #1", pages[0]);
                Assert.Contains("1 -Rice 5kg", pages[0]);
                // After the reprint the cart clears and the till is back on invoice 2.
                till.WaitFor(() => Cart(till).Length == 0 && till.Text("txtInvoiceNo") == "2", "next sale ready");
            }
        }
    }
}
