using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace zenlelix
{
    /// <summary>
    /// Fills a toolbar combo box with one column of a table, read from /api/viewtables.
    /// </summary>
    public static class loadstores
    {
        /// <summary>
        /// Items are added to what the box already holds and its text is left as it is. Sales
        /// passes null as the seventh argument; nothing reads it.
        /// </summary>
        public static async Task LoadTableToToolStripComboBoxAsync(string baseurl, string key, string databasename,
            string tablename, ToolStripComboBox toolStripComboBox, string columnName, object unused = null)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("x-api-key", key);

                    string url = $"{baseurl}/api/viewtables?databasename={Uri.EscapeDataString(databasename)}&tablename={Uri.EscapeDataString(tablename)}";
                    HttpResponseMessage response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();

                    var doc = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
                    foreach (var row in doc.RootElement.GetProperty("rows").EnumerateArray())
                    {
                        toolStripComboBox.Items.Add(row.GetProperty(columnName).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading " + tablename + ": " + ex.Message);
            }
        }
    }
}
