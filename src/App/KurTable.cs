/*
 * Extends BaseTable from the Erp namespace with one decimal Kur value.
 */
using Erp;

namespace AlriRa.App
{
    public class KurTable : BaseTable
    {
        public decimal Kur { get; set; }
    }


}
