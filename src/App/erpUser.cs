/*
 * Holds one ERP user: the CARI id, name, code and the password that the login compares.
 */
namespace AlriRa.App
{
    public class erpUser
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Kod { get; set; }
        public string Password { get; set; }
        public override string ToString()
        {
            return Name;
        }
    }
}
