/*
 * Marks one listed Z row that a tab opened: its grid ID, the row, and whether the closing started
 * and the row is to leave the list when its tab closes.
 */
using System.Data;

namespace AlriRa.App
{
    public class finalItem
    {
        public string uid { get; set; }
        public DataRow row { get; set; }
        public bool remove { get; set; }
        public bool start { get; set; }
    }
}
