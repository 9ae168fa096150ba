/*
 * Tests of the users screen. Each test opens a fresh Screen with the arguments "users" and "demo"
 * and waits until the store list has loaded. It then drives controls by their field names and
 * checks the two user grids, the recorded message boxes and the login rows read back from the
 * backend. Every test disposes its screen, which restarts the backend from the seed, so each test
 * starts from the single admin user.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace zenlelix.Tests
{
    public class UsersTests
    {
        static Screen OpenUsers()
        {
            var screen = new Screen("users", "demo");
            // The screen counts as loaded once the store combo holds the two seeded stores.
            return screen.Loaded(() => screen.Get<ToolStripComboBox>("toolStripComboBoxstory").Items.Count == 2);
        }

        /// <summary>The usernames in the new-users grid and in the manage-users grid.</summary>
        static string Grids(Screen screen) => screen.On(() => string.Join(";", new[] { "dataGridView1", "dgw" }.Select(grid =>
            string.Join(",", screen.Get<DataGridView>(grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["username"].Value)))));

        /// <summary>The password cells of the new-users grid and of the manage-users grid.</summary>
        static string Passwords(Screen screen) => screen.On(() => string.Join(";", new[] { "dataGridView1", "dgw" }.Select(grid =>
            string.Join(",", screen.Get<DataGridView>(grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["userpassword"].Value)))));

        /// <summary>
        /// The manage tab is selected first so that the grid there is active. Picking the row's
        /// second cell and raising OnClick acts like a click on that row. First throws if the
        /// username is not listed.
        /// </summary>
        static void PickUser(Screen screen, string username)
        {
            var dgw = screen.Get<DataGridView>("dgw");
            screen.On(() =>
            {
                screen.Get<TabControl>("tabControl1").SelectedIndex = 1;
                dgw.CurrentCell = dgw.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["username"].Value == username).Cells[1];
            });
            screen.Raise(dgw, "OnClick");
        }

        static void AddUser(Screen screen)
        {
            screen.Type("txtfullname", "Bola Ade");
            screen.Type("txtUsername", "bola");
            // Setting SelectedItem to a string chooses that entry only if it is one of the combo's
            // items.
            screen.On(() => screen.Get<ComboBox>("cmbUsertype").SelectedItem = "Sales Clerk");
            screen.Type("txtemail", "bola@shop.example");
            screen.Type("txtPassword", "pass1");
            screen.Type("txtPhone", "0801");
            // This is the add button. The wait returns once both grids show the seeded admin
            // followed by the new user.
            screen.Click("toolStripMenuItem1");
            screen.WaitFor(() => Grids(screen) == "admin,bola;admin,bola", "user listed");
        }

        [Fact]
        public void U1_OpensWithTheUsersInBothGridsAndTheStores()
        {
            using (var screen = OpenUsers())
            {
                screen.WaitFor(() => Grids(screen) == "admin;admin", "users listed");
                // The order must match the seed as well as the contents.
                Assert.Equal(new[] { "Main Store", "Second Store" }, screen.On(() => screen.Get<ToolStripComboBox>("toolStripComboBoxstory").Items.Cast<string>().ToArray()));
                // Loading the screen must not show any message box.
                Assert.Empty(screen.Boxes);
            }
        }

        [Fact]
        public void U2_CreatesAUser()
        {
            using (var screen = OpenUsers())
            {
                AddUser(screen);
                // Equal, not Contains, so the add must show exactly one box.
                Assert.Equal(new[] { "✅ user added successfully." }, screen.Boxes);
                var user = Screen.Rows("login").Single(r => r["username"] == "bola");
                // The permission follows from the chosen type, and the location is the first
                // store, which the screen had selected after loading.
                Assert.Equal(new[] { "Bola Ade", "pass1", "Sales Clerk", "bola@shop.example", "0801", "View products, make sales only", "Main Store" },
                    new[] { user["fullname"], user["userpassword"], user["usertype"], user["email"], user["phonenumber"], user["userpermission"], user["location"] });
            }
        }

        [Fact]
        public void U3_EachUserTypeShowsItsPermissions()
        {
            using (var screen = OpenUsers())
            {
                var box = screen.Get<ComboBox>("cmbsuertypeupate");
                var expected = new[]
                {
                    "Sales Clerk=View products, make sales only", "Admin=Full Access", "StoreKeeper=Stock in/out only, no financial access",
                    "Supervisor=View products, make sales, view reports, edit sales", "Manager=View + edit stock, approve purchases",
                    "Auditor=View-only access to reports", "=No Access",
                };
                // Index -1 clears the selection, giving an empty type and "No Access". Select is
                // lazy, so each On runs while Assert.Equal enumerates, in this order.
                var shown = new[] { 0, 1, 2, 3, 4, 5, -1 }.Select(index => screen.On(() =>
                {
                    box.SelectedIndex = index;
                    return box.Text + "=" + screen.Get<Label>("lblpermissionupdate").Text;
                }));
                Assert.Equal(expected, shown);
            }
        }

        [Fact]
        public void U4_PickingAUserFillsTheEditFields()
        {
            using (var screen = OpenUsers())
            {
                screen.WaitFor(() => Grids(screen) == "admin;admin", "users listed");
                PickUser(screen, "admin");
                // Both password fields stay empty after the pick.
                Assert.Equal(new[] { "administrator", "admin", "Admin", "", "", "Full Access" },
                    new[] { "txtfullnameupdate", "txtusernameupdate", "cmbsuertypeupate", "txtpasswordupdate", "txtnewpassword", "lblpermissionupdate" }.Select(screen.Text));
                // A result of ";" means each grid joins to an empty string; with admin listed in
                // both, its password cells are empty there.
                Assert.Equal(";", Passwords(screen));
            }
        }

        [Fact]
        public void U5_UpdatesAUser()
        {
            using (var screen = OpenUsers())
            {
                AddUser(screen);
                PickUser(screen, "bola");
                screen.On(() => screen.Get<ComboBox>("cmbsuertypeupate").SelectedItem = "Manager");
                screen.Type("txtphoneupate", "0802");
                screen.Click("toolStripMenuItem3");
                screen.WaitForBox("✅ User updated successfully.");
                // Row 1 is the new user, because admin is row 0.
                screen.WaitFor(() => screen.Get<DataGridView>("dgw").Rows[1].Cells["phonenumber"].Value as string == "0802", "update listed");
                var user = Screen.Rows("login").Single(r => r["username"] == "bola");
                // With the new password field empty, the update keeps the old password.
                Assert.Equal(new[] { "Manager", "pass1", "0802", "Bola Ade" }, new[] { user["usertype"], user["userpassword"], user["phonenumber"], user["fullname"] });

                // A second update with a new password entered must store that password.
                screen.Type("txtnewpassword", "pass2");
                screen.Click("toolStripMenuItem3");
                screen.WaitFor(() => Screen.Rows("login").Single(r => r["username"] == "bola")["userpassword"] == "pass2", "password changed");
            }
        }

        [Fact]
        public void U6_ResetDropsTheUsersAndMakesTheDefaultAdministratorAgain()
        {
            using (var screen = OpenUsers())
            {
                AddUser(screen);
                // The Reset Users button is hidden on this screen; its click is raised directly.
                screen.Raise(screen.Get<Button>("button4"), "OnClick");
                screen.WaitFor(() => Grids(screen) == "admin;admin", "only the administrator listed");
                // Single also checks that the reset leaves exactly one login row.
                var admin = Screen.Rows("login").Single();
                Assert.Equal(new[] { "1", "administrator", "admin@123", "Admin", "Full Access" },
                    new[] { admin["id"], admin["fullname"], admin["userpassword"], admin["usertype"], admin["userpermission"] });
                // Contains is used because the reset is followed by the creation step, so more
                // than one box is recorded.
                Assert.Contains("✅ Table deleted successfully.", screen.Boxes);
                Assert.Contains("✅ Tables created successfully:", screen.Boxes);
            }
        }

        [Fact]
        public void U7_ClearsTheNewUserFields()
        {
            using (var screen = OpenUsers())
            {
                screen.Type("txtfullname", "Bola Ade");
                screen.Type("txtUsername", "bola");
                screen.Type("txtPassword", "pass1");
                // This is the clear button. Phone, email and the type combo are checked too,
                // although only three fields were filled in.
                screen.Click("toolStripMenuItem2");
                Assert.Equal(new[] { "", "", "", "", "", "" },
                    new[] { "txtfullname", "txtUsername", "txtPhone", "txtPassword", "txtemail", "cmbUsertype" }.Select(screen.Text));
            }
        }
    }
}
