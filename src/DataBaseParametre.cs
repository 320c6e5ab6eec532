using System;
using System.Data.SqlClient;

namespace AlriRa
{
    /// <summary>
    /// Business alanında gonderilen sorgu bilgilerini tutan sınıf
    /// </summary>
    public class DataBaseParametre
    {
        /// <summary>
        /// Sorgudaki parametre değeri.
        /// </summary>
        public string ParametreName { get; set; }
        /// <summary>
        /// Sorgu da gönderilen parametrenin tipi
        /// </summary>
        public string ParametreType { get; set; }
        /// <summary>
        /// Sorguya gönderilen parametrelerin değeri
        /// </summary>
        public string ParametreValue { get; set; }
        /// <summary>
        /// Sorgu da gönderilen değişkenin boyutu.
        /// </summary>
        public int TypeSize { get; set; }
        /// <summary>
        /// Boş yapıcı Method
        /// </summary>
        public DataBaseParametre()
        {

        }
        /// <summary>
        /// Sorgu için parametrelerin gönderilmesi ile oluşturulan yapıcı method
        /// </summary>
        /// <param name="name"></param>
        /// <param name="Type"></param>
        /// <param name="Value"></param>
        public DataBaseParametre(string name, string Type, string Value)
        {
            ParametreName = name;
            ParametreType = Type;
            ParametreValue = Value;
            TypeSize = 0;
        }
        /// <summary>
        /// Sorgu da gönderilen string veriler için kullanılan yapıcı method
        /// </summary>
        /// <param name="name"></param>
        /// <param name="Type"></param>
        /// <param name="Value"></param>
        /// <param name="typeSize"></param>
        public DataBaseParametre(string name, string Type, string Value, int typeSize)
        {
            ParametreName = name;
            ParametreType = Type;
            ParametreValue = Value;
            TypeSize = typeSize;
        }
    }
}
