using System.Collections.Generic;

namespace zenlelix
{
    /// <summary>
    /// Reply of /api/stock/getstock, read by getstock.
    /// </summary>
    public class ApiResponse
    {
        public List<stockbarcodeinfo> items { get; set; }
    }

    /// <summary>
    /// Reply of /api/stock/barcode, read by SearchAndAddByBarcodeAndBranch.
    /// </summary>
    public class barcoderesponse : ApiResponse
    {
    }

    /// <summary>
    /// One stock row. The backend keeps every column but id as text.
    /// </summary>
    public class stockbarcodeinfo
    {
        public int id { get; set; }
        public string productName { get; set; }
        public string unitCost { get; set; }
        public string unitSellingPrice { get; set; }
        public string barcode { get; set; }
        public string unitQty { get; set; }
        public string productCategory { get; set; }
    }
}
