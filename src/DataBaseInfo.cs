using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace AlriRa
{
    /// <summary>
    /// Bağlanılmak istenilen server bilgilerini tutan sınıf.
    /// </summary>
    public class DataBaseInfo
    {
        private string name { get; set; }
        public string hostName;
        public string userId;
        public string password;
        public string catalogName;
        public string connectionString;
        public bool IntegratedSecurity;
        private CultureInfo cultureInfo = new CultureInfo("EN");
        /// <summary>
        /// Boş yapıcı method.
        /// </summary>
        public DataBaseInfo()
        {

        }
        /// <summary>
        /// Her text box alanının dolduruldağu ve connectionstring bilgisinin otamatik oluşturulan yapıcı method
        /// </summary>
        /// <param name="text"></param>
        /// <param name="hostName"></param>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="catalogName"></param>
        public DataBaseInfo(string text, string hostName, string userId, string password, string catalogName)
        {
            this.name = text;
            this.hostName = hostName;
            this.userId = userId;
            this.password = password;
            this.catalogName = catalogName;
            this.connectionString = ConnectionStringBuild();
        }
        /// <summary>
        /// connectionstring ve ih alanlar parse ile set edilen yapıcı method
        /// </summary>
        /// <param name="text"></param>
        /// <param name="connectionString"></param>
        public DataBaseInfo(string text, string connectionString)
        {
            this.name = text;
            this.connectionString = connectionString;
            ConnectionStringParse();
        }
        /// <summary>
        /// Text box alanına girilen bilgiler ile connectionstring build methodu ile birleştirilerek oluşturlur.
        /// </summary>
        /// <returns></returns>
        public string ConnectionStringBuild()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = hostName;
            builder.UserID = userId;
            builder.Password = password;
            builder.InitialCatalog = catalogName;
            builder.IntegratedSecurity = IntegratedSecurity;
            builder.MultipleActiveResultSets = false;
            return builder.ConnectionString;
        }
        public void ConnectionStringChange(string connectionString)
        {
            this.connectionString = connectionString;
            ConnectionStringParse();
        }
        public override string ToString()
        {
            return this.hostName.ToString() + @"\" + this.catalogName.ToString();
        }
        /// <summary>
        /// Connectionstring bilgisini tek tek property alanlarına ayrıştırır.
        /// </summary>
        public void ConnectionStringParse()
        {
            IntegratedSecurity = false;
            if (connectionString.Trim().Equals(string.Empty))
            {
                hostName = "";
                userId = "";
                password = "";
                catalogName = "";
                if (name == null) name = "";
            }
            else
            {
                hostName = "";
                userId = "";
                password = "";
                catalogName = "";
                if (name == null) name = "";
                // A semicolon inside a quoted value does not end the segment.
                string[] st = Regex.Split(connectionString, ";(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                if (st.Length > 0)
                {
                    foreach (var item in st)
                    {
                        if (item.ToUpper(cultureInfo).Contains("DATA SOURCE"))
                        {
                            string[] data = item.Split(new[] { '=' }, 2);
                            if (data.Length > 1) hostName = Unquote(data[1]);
                        }
                        if (item.ToUpper(cultureInfo).Contains("INITIAL CATALOG"))
                        {
                            string[] data = item.Split(new[] { '=' }, 2);
                            if (data.Length > 1) catalogName = Unquote(data[1]);
                        }
                        if (item.ToUpper(cultureInfo).Contains("INTEGRATED SECURITY"))
                        {
                            string[] data = item.Split(new[] { '=' }, 2);
                            if (data.Length > 1 && data[1].Trim().ToUpper(cultureInfo).Equals("TRUE")) IntegratedSecurity = true;
                        }
                        if (item.ToUpper(cultureInfo).Contains("USER ID"))
                        {
                            string[] data = item.Split(new[] { '=' }, 2);
                            if (data.Length > 1) userId = Unquote(data[1]);
                        }
                        if (item.ToUpper(cultureInfo).Contains("PASSWORD"))
                        {
                            string[] data = item.Split(new[] { '=' }, 2);
                            if (data.Length > 1) password = Unquote(data[1]);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// A value that the connection string builder quoted, such as Password="a=b", without its
        /// quotes.
        /// </summary>
        private static string Unquote(string value)
        {
            if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                return value.Substring(1, value.Length - 2).Replace(new string(value[0], 2), value[0].ToString());
            return value;
        }
        /// <summary>
        /// Property alalarını set edemek için kullanılan bir parametre
        /// </summary>
        /// <param name="name"></param>
        /// <param name="connectionString"></param>
        public void ConfigParamSet(string name, string connectionString)
        {
            this.name = name;
            this.connectionString = connectionString;
            ConnectionStringParse();
        }

        /// <summary>
        /// Sunucu Ip si
        /// </summary>
        /// <returns></returns>
        public string HostName()
        {
            return hostName;
        }
        /// <summary>
        /// Sunucu için girilen kulanıcı adı
        /// </summary>
        /// <returns></returns>
        public string UserId()
        {
            return userId;
        }
        /// <summary>
        /// Sunucu için girilen kullanıcı şifresi
        /// </summary>
        /// <returns></returns>
        public string Password()
        {
            return password;
        }
        /// <summary>
        /// Sunucu için girilecek kataloğ adı
        /// </summary>
        /// <returns></returns>
        public string DatabaseCatalog()
        {
            return catalogName;
        }
        /// <summary>
        /// Ayrıştırmada düzenlenen kullanıcı bilgileri
        /// </summary>
        /// <returns></returns>
        public string ConnectionString()
        {
            return connectionString;
        }
        /// <summary>
        /// Sunucunun adı
        /// </summary>
        /// <returns></returns>
        public string Name()
        {
            return name;
        }
        public void SetName(string newName)
        {
            this.name = newName;
        }
    }
}
