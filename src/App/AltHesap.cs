/*
 * Holds one account line of a payment group: the account, its amount in the main currency and in
 * its own currency, and the rate.
 */
namespace AlriRa.App
{
    public class AltHesap
    {
        public int id { get; set; }
        public long hesapId { get; set; }
        public string hesapAdi { get; set; }
        public string aciklama { get; set; }
        public string doviz { get; set; }
        public decimal kur { get; set; }
        public decimal tutar { get; set; }
        public decimal tutarDoviz { get; set; }
    }
}
