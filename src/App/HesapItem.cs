/*
 * Holds one numbered reconciliation row: the expected Z value, the given value and their
 * difference, with the account and currency it belongs to.
 */
namespace AlriRa.App
{
    public class HesapItem
    {
        public int sira { get; set; }
        public string hesapAd { get; set; }
        public string tip { get; set; }
        public long hesapId { get; set; }
        public decimal zDeger { get; set; }
        public decimal gDeger { get; set; }
        public string gDegerStr { get; set; }
        public decimal fark { get; set; }
        public string dovizAd { get; set; }
        public decimal dovizKur { get; set; }
    }
}
