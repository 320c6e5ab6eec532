/*
 * Holds one id and name pair from a lookup table; the name is what combo boxes show.
 */
namespace AlriRa.App
{
    public class BaseTable
    {
        public long id { get; set; }
        public string ad { get; set; }
        public override string ToString()
        {
            return ad;
        }
    }
}
