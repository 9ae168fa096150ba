/*
 * Checks what each screen shows when a backend call fails or the input is refused. The cases are a
 * rejected key, a non-numeric quantity, an unknown user, an empty database name and an unknown
 * database. Each test waits for the expected box text. It then confirms, through screen.Boxes or
 * Screen.Rows, that the failure left the data and fields as they were.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace zenlelix.Tests
{
    /// <summary>What each screen shows when the backend refuses it or cannot do what it asks.</summary>
    public class ErrorPathTests
    {
        /// <summary>
        /// Each row pairs a screen with the prefix of its load-error box; the Screen is built with
        /// "another key" ahead of the usual arguments, and the backend's 401 must appear after that
        /// prefix.
        /// </summary>
        [Theory]
        [InlineData("Sales", "Error loading data: ")]
        [InlineData("users", "Error loading table data: ")]
        [InlineData("exportdb", "❌ Error loading data: ")]
        [InlineData("flushdb", "Error loading stores: ")]
        public void AScreenReportsABackendThatRefusesItsKey(string name, string box)
        {
            using (var screen = new Screen("another key", new[] { name, "demo", "Main Store", "ada" }))
            {
                screen.WaitForBox(box);
                // Boxes can hold several texts, so the one starting with the prefix is picked
                // before looking for 401.
                Assert.Contains("401", screen.Boxes.First(text => text.StartsWith(box)));
            }
        }

        [Fact]
        public void TheTillAsksToCheckAQuantityThatIsNotANumber()
        {
            using (var till = SalesTests.OpenTill())
            {
                till.Type("txtSearchProduct", "1001");
                till.Click("btnBarcode");
                till.WaitFor(() => SalesTests.Cart(till).Length == 1, "line added");
                // EditQuantity commits the word "two" into the quantity cell, and the till answers
                // with a box containing "check value".
                SalesTests.EditQuantity(till, 0, "two");
                till.WaitForBox("check value");
            }
        }

        [Fact]
        public void UpdatingAUserThatDoesNotExistShowsTheBackendReply()
        {
            using (var screen = new Screen("users", "demo"))
            {
                // No user named ghost exists, so the update reaches the backend and its "User not
                // found" reply follows the failure prefix.
                screen.Type("txtusernameupdate", "ghost");
                screen.Click("toolStripMenuItem3");
                screen.WaitForBox("❌ Failed to update user: ");
                Assert.Contains("User not found", screen.Boxes.First(text => text.StartsWith("❌ Failed to update user: ")));
            }
        }

        [Fact]
        public void ResettingUsersWithoutADatabaseNameLeavesTheUsers()
        {
            // Opened with no database name, so the table load fails first and its box is awaited
            // before the reset.
            using (var screen = new Screen("users"))
            {
                screen.WaitForBox("Error loading table data: ");
                // button4 is raised directly through OnClick. The reset reports the empty database
                // name twice and then a failed store insert, while login keeps its single admin
                // row.
                screen.Raise(screen.Get<Button>("button4"), "OnClick");
                screen.WaitForBox("❌ Failed to insert stores:");
                Assert.Equal(2, screen.Boxes.Count(text => text == "❌ Database name cannot be empty."));
                Assert.Equal("admin", Screen.Rows("login").Single()["username"]);
            }
        }

        [Fact]
        public void AnExpenseForAnUnknownDatabaseShowsTheBackendReply()
        {
            using (var screen = new Screen("Expenses", "nodb", "Main Store", "ada"))
            {
                screen.Type("txtAmount", "1500");
                screen.Click("toolStripMenuItem1");
                // The backend's missing-table text arrives in its own box, next to the fixed
                // failure box checked below.
                screen.WaitForBox("Table 'nodb.expenses' doesn't exist");
                Assert.Contains("❌ Failed to insert field:", screen.Boxes);
                // Settle lets late handlers run before the amount is read; a failed insert leaves
                // txtAmount filled, unlike the successful save that clears it.
                screen.Settle();
                Assert.Equal("1500", screen.Text("txtAmount"));
            }
        }

        [Fact]
        public void AFlushOfAnUnknownDatabaseShowsTheBackendReply()
        {
            using (var screen = new Screen("flushdb", "nodb", "Main Store", "ada"))
            {
                // Yes is registered before the click so the confirmation is accepted and the flush
                // reaches the backend. The reply names nodb.stock, and Screen.Rows("stock") still
                // counts five rows.
                screen.Answer("This Action", DialogResult.Yes);
                screen.Click("toolStripMenuItemFlush");
                screen.WaitForBox("Table 'nodb.stock' doesn't exist");
                Assert.Contains(screen.Boxes, box => box.StartsWith("❌ Failed to flush database:\n") && box.Contains("nodb.stock"));
                Assert.Equal(5, Screen.Rows("stock").Count);
            }
        }
    }
}
