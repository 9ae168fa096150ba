/*
 * Defines two plain data shapes nested in the Sales form: a response that carries a success flag
 * and an array of results, where each result pairs a product name with a unit quantity.
 */
using ClosedXML.Excel;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using ZXing.QrCode.Internal;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using ListView = System.Windows.Forms.ListView;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

namespace zenlelix
{
    public partial class Sales : Form
    {
        public class StockResponse
        {
            public bool Success { get; set; }
            /// <summary>
            /// Nothing here sets the array, so it stays null until assigned.
            /// </summary>
            public StockResult[] Items { get; set; }
        }

        public class StockResult
        {
            public string productName { get; set; }
            /// <summary>
            /// Held as a double, so a quantity can be fractional, not just whole units.
            /// </summary>
            public double unitQty { get; set; }
        }
    }
}
