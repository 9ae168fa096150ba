/*
 * Drives the back-office forms end to end through the Screen harness. Each test opens a form by
 * name, with database, store and user arguments, and works its controls. It then waits for the
 * message box it expects and checks both the controls and the tables read back through
 * Screen.Rows. The expense tests cover saving and clearing. The export tests start from OpenExport
 * and read the written .xlsx back with ClosedXML. The flush test answers the confirmation box, and
 * the last test checks only the management window's caption and size.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

namespace zenlelix.Tests
{
    /// <summary>The Expenses, exportdb, flushdb and databasemanagement screens.</summary>
    public class BackOfficeTests
    {
        /// <summary>
        /// Reads a store drop-down's item texts through screen.On, so the list can be compared with
        /// the two expected stores in one assertion.
        /// </summary>
        static string[] Stores(Screen screen, string box) =>
            screen.On(() => screen.Get<ToolStripComboBox>(box).Items.Cast<string>().ToArray());

        [Fact]
        public void E1_SavesAnExpense()
        {
            using (var screen = new Screen("Expenses", "demo", "Main Store", "ada"))
            {
                // Only the source is chosen here; the type is never set, so "Revenue Expenses" in
                // the saved row comes from the form's own default selection, as E2 also shows.
                screen.On(() => screen.Get<ComboBox>("comboBoxSource").SelectedItem = "POS");
                screen.Type("txtAmount", "1500");
                screen.Type("txtpurpose", "Diesel");
                screen.Type("rtbRemark", "Generator");
                // toolStripMenuItem1 saves; waiting for the success box before reading the
                // expenses table makes sure the insert has finished.
                screen.Click("toolStripMenuItem1");
                screen.WaitForBox("✅ expenses added successfully.");
                // Single also proves that one click inserts exactly one row.
                var expense = Screen.Rows("expenses").Single();
                Assert.Equal(new[] { "POS", "Revenue Expenses", "1500", "Generator", "Main Store", "Diesel" },
                    new[] { expense["source"], expense["type"], expense["amount"], expense["remark"], expense["branch"], expense["purpose"] });
                // After a save the three free-text fields are emptied, while the two combo boxes
                // keep their choices.
                Assert.Equal(new[] { "", "", "" }, new[] { "txtAmount", "txtpurpose", "rtbRemark" }.Select(screen.Text));
            }
        }

        [Fact]
        public void E2_ClearsTheExpenseFieldsButKeepsTheChoices()
        {
            using (var screen = new Screen("Expenses", "demo", "Main Store", "ada"))
            {
                screen.On(() => screen.Get<ComboBox>("comboBoxSource").SelectedItem = "Bank");
                screen.Type("txtAmount", "1500");
                screen.Type("txtpurpose", "Diesel");
                screen.Type("rtbRemark", "Generator");
                // toolStripMenuItem2 clears without saving: the texts empty, both combo boxes keep
                // Bank and Revenue Expenses, and the expenses table stays empty.
                screen.Click("toolStripMenuItem2");
                Assert.Equal(new[] { "", "", "", "Bank", "Revenue Expenses" },
                    new[] { "txtAmount", "txtpurpose", "rtbRemark", "comboBoxSource", "comboBoxType" }.Select(screen.Text));
                Assert.Empty(Screen.Rows("expenses"));
            }
        }

        /// <summary>
        /// Loaded is given the readiness check of three non-new rows in dataGridView1; IsNewRow
        /// excludes the grid's blank entry row, so only real stock rows count.
        /// </summary>
        static Screen OpenExport()
        {
            var screen = new Screen("exportdb", "demo", "Main Store");
            return screen.Loaded(() => screen.Get<DataGridView>("dataGridView1").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) == 3);
        }

        [Fact]
        public void X1_OpensWithTheStoresAndTheBranchStock()
        {
            using (var screen = OpenExport())
            {
                Assert.Equal(new[] { "Main Store", "Second Store" }, Stores(screen, "toolStripComboBoxstore"));
                // Each row is flattened to barcode|name|quantity|branch so the whole grid compares
                // at once; only Main Store rows appear although two stores exist.
                var rows = screen.On(() => screen.Get<DataGridView>("dataGridView1").Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => r.Cells["barcode"].Value + "|" + r.Cells["productName"].Value + "|" + r.Cells["unitQty"].Value + "|" + r.Cells["branch"].Value).ToArray());
                Assert.Equal(new[] { "1001|Rice 5kg|20|Main Store", "1002|Sugar 1kg|50|Main Store", "1003|Bath Soap|30|Main Store" }, rows);
            }
        }

        [Fact]
        public void X2_ExportsTheGridToAnExcelFile()
        {
            // A GUID name in the temp folder keeps the file unique; SaveAs is set before the click
            // so the export writes to that path.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var screen = OpenExport())
            {
                screen.SaveAs(file);
                screen.Click("toolStripMenuItemExport");
                screen.WaitForBox("✅ Excel export successful.");
            }
            using (var workbook = new XLWorkbook(file))
            {
                // Row 1 holds headers: Barcode, Product Name, Category and PackQty in columns 1 to
                // 4, and store in column 15. Row 2 is Rice 5kg, whose column 6 holds 20, and row 4
                // is the third product, Bath Soap.
                var sheet = workbook.Worksheet("Sales Report");
                Assert.Equal(new[] { "Barcode", "Product Name", "Category", "PackQty" }, Enumerable.Range(1, 4).Select(c => sheet.Cell(1, c).GetString()));
                Assert.Equal("store", sheet.Cell(1, 15).GetString());
                Assert.Equal(new[] { "1001", "Rice 5kg", "Food", "20" }, new[] { 1, 2, 3, 6 }.Select(c => sheet.Cell(2, c).GetString()));
                Assert.Equal("Bath Soap", sheet.Cell(4, 2).GetString());
            }
            // Deleting the file lets the second half prove that a refused export writes nothing.
            File.Delete(file);

            using (var screen = OpenExport())
            {
                var grid = screen.Get<DataGridView>("dataGridView1");
                // Each pass selects the current first row and raises Delete; three passes remove
                // the three data rows, leaving only the new-row placeholder, hence a count of 1.
                for (int i = 0; i < 3; i++)
                {
                    screen.On(() => grid.Rows[0].Selected = true);
                    screen.Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                }
                Assert.Equal(1, screen.On(() => grid.Rows.Count));
                screen.SaveAs(file);
                screen.Click("toolStripMenuItemExport");
                // With no data rows the export stops at this warning, and File.Exists confirms no
                // workbook was written.
                screen.WaitForBox("No data to export.");
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void F1_OpensWithTheStores()
        {
            using (var screen = new Screen("flushdb", "demo", "Main Store", "ada"))
            {
                // The store list fills after the form opens, so the test waits for two items
                // before checking their order.
                screen.WaitFor(() => Stores(screen, "toolStripComboBoxstore").Length == 2, "stores loaded");
                Assert.Equal(new[] { "Main Store", "Second Store" }, Stores(screen, "toolStripComboBoxstore"));
            }
        }

        [Fact]
        public void F2_FlushesAfterYesAndNothingAfterNo()
        {
            using (var screen = new Screen("flushdb", "demo", "Main Store", "ada"))
            {
                // This first click comes before any Answer is registered: the box shows, and after
                // Settle the stock table still holds its five rows.
                screen.Click("toolStripMenuItemFlush");
                screen.WaitForBox("This Action will flush all database records");
                screen.Settle();
                Assert.Equal(5, Screen.Rows("stock").Count);

                // With Yes registered for the "This Action" box, the second click flushes. Stock
                // ends empty while stores and login keep their rows.
                screen.Answer("This Action", DialogResult.Yes);
                screen.Click("toolStripMenuItemFlush");
                screen.WaitForBox("✅ Database flushed successfully.");
                Assert.Empty(Screen.Rows("stock"));
                Assert.Equal(2, Screen.Rows("stores").Count);
                Assert.Single(Screen.Rows("login"));
            }
        }

        [Fact]
        public void D1_OpensTheManagementWindow()
        {
            using (var screen = new Screen("databasemanagement"))
            {
                // Opened with no database, store or user; only visibility, the caption and the
                // 800×450 client size are checked.
                Assert.Equal("databasemanagement", screen.On(() => screen.Form.Visible ? screen.Form.Text : null));
                Assert.Equal(new System.Drawing.Size(800, 450), screen.On(() => screen.Form.ClientSize));
            }
        }
    }
}
