/*
 * Holds one summary row: a name, a value, a till value, a difference, and flags for sign and
 * header rows.
 */
namespace AlriRa.App
{
    public class icmalItem
    {
        public int id { get; set; }
        public string name { get; set; }
        public decimal value { get; set; }
        public bool positive { get; set; }
        public decimal tillValue { get; set; }
        public decimal difference { get; set; }
        public bool header { get; set; } = false;
    }
}
