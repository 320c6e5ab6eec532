/*
 * The reconciliation form of one Z report, hosted in a tab of FKasaIcmal.
 */
using System.Windows.Forms;
using AlriRa.App;

namespace AlriRa
{
    public class FKasaHesap : Form
    {
        public FKasaHesap(kIcmal kIcmal)
        {
        }
    }
}
