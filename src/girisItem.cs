/*
 * Holds one counted entry: a denomination or currency with its unit value, the counted amount
 * and their product.
 */
namespace AlriRa
{
    public class girisItem
    {
        public int id { get; set; }
        public string name { get; set; }
        public decimal deger { get; set; }
        public decimal miktar { get; set; }
        public decimal tutar { get; set; }
        public decimal MaxDeger { get; set; }
    }
}
