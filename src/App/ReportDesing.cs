/*
 * Reads and writes one report layout row of the RAPOR_BELGE table. All callers share one instance.
 * ReadDesing fills its properties from the first matching row through DictionarySet, callers read
 * or replace DizaynData, and Save writes the row back. Save inserts a new row when Id is 0 and
 * otherwise updates only the layout data. Because the instance is shared, each read replaces the
 * state left by the previous one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AlriRa.App
{
    class ReportDesing
    {
        private static ReportDesing instance;

        internal string Name { get; set; }
        internal string Form { get; set; }
        internal long Id { get; set; }
        internal long Lokasyon { get; set; }
        internal long RaporId { get; set; }
        internal string DizaynData { get; set; }
        internal bool Default { get; set; }

        /// <summary>
        /// The private constructor forces all access through GetInstance.
        /// </summary>
        private ReportDesing()
        {
        }

        public static ReportDesing GetInstance()
        {
            if (instance == null)
                instance = new ReportDesing();
            return instance;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, and turns null
        /// into an empty string; for example a'b becomes a''b.
        /// </summary>
        static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// When no row is found, the current properties stay as they were, so values from an
        /// earlier read remain.
        /// </summary>
        public bool ReadDesing(long Id)
        {
            Dictionary<string, object> desDict = Program.DL.GetStringReader("SELECT TOP 1 * FROM RAPOR_BELGE WHERE ID=" + Id.ToString(), Program.DBI);

            if (desDict.Count > 0)
            {
                DictionarySet(desDict);
                return true;
            }
            else
                return false;
        }
        public bool ReadDesing(string form, string name)
        {
            // Clearing these first means a missing row leaves Id at 0 and DizaynData empty, which
            // sends ReportView to the designer and makes Save insert. Lokasyon and Default are not
            // cleared.
            Id = 0;
            RaporId = 0;
            Form = form;
            Name = name;
            DizaynData = "";

            Dictionary<string, object> desDict = Program.DL.GetStringReader("SELECT TOP 1 * FROM RAPOR_BELGE WHERE FORM='" + SqlText(form) + "' AND DIZAYN_AD='" + SqlText(name) + "'", Program.DBI);

            if (desDict != null && desDict.Count > 0)
            {
                DictionarySet(desDict);
                if (desDict.Count > 0)
                    DictionarySet(desDict);

                return true;
            }
            else
                return false;
        }

        void DictionarySet(Dictionary<string,object> desDict)
        {
            // Only columns present in the row are copied; a non-numeric ID, RAPOR_ID or LOKASYON
            // becomes 0.
            if (desDict.ContainsKey("ID"))
                Id = Basic.IsNumeric(desDict["ID"].ToString()) ? long.Parse(desDict["ID"].ToString()) : 0;

            if (desDict.ContainsKey("RAPOR_ID"))
                RaporId = Basic.IsNumeric(desDict["RAPOR_ID"].ToString()) ? long.Parse(desDict["RAPOR_ID"].ToString()) : 0;

            if (desDict.ContainsKey("FORM"))
                Form = desDict["FORM"].ToString();

            // True only when the text equals TRUE in any letter case, which includes a bit value
            // read as True.
            if (desDict.ContainsKey("VARSAYILANMI"))
                Default = desDict["VARSAYILANMI"].ToString().ToUpper().Equals("TRUE") ? true : false;

            if (desDict.ContainsKey("LOKASYON"))
                Lokasyon = Basic.IsNumeric(desDict["LOKASYON"].ToString()) ? long.Parse(desDict["LOKASYON"].ToString()) : 0;

            if (desDict.ContainsKey("DIZAYN_AD"))
                Name = desDict["DIZAYN_AD"].ToString();

            // DOSYA holds the serialised layout that ReportManager loads and the designer saves.
            if (desDict.ContainsKey("DOSYA"))
                DizaynData = desDict["DOSYA"].ToString();

        }

        internal void Save(string form, string desingName)
        {
            // Id 0 means no stored row yet. A new id is taken from the RAPOR_BELGE sequence, and
            // the row is inserted as the default with RAPOR_ID and LOKASYON set to 0.
            if (Id == 0)
            {
                Id = Program.DL.GetSequences("RAPOR_BELGE", Program.DBI);
                Name = desingName;
                Form = form;
                Lokasyon = 0;
                RaporId = 0;
                Default = true;

                string SQL = "INSERT INTO RAPOR_BELGE (ID,RAPOR_ID,FORM,RAPOR,VARSAYILANMI,LOKASYON,DIZAYN_AD,DOSYA) VALUES (@ID,@RAPOR_ID,@FORM,@RAPOR,@VARSAYILANMI,@LOKASYON,@DIZAYN_AD,@DOSYA)";
                List<DataBaseParametre> db = new List<DataBaseParametre>();
                db.Add(new DataBaseParametre("@ID", "bigint", Id.ToString()));
                db.Add(new DataBaseParametre("@RAPOR_ID", "bigint", RaporId.ToString()));
                db.Add(new DataBaseParametre("@FORM", "nvarchar", form, 50));
                db.Add(new DataBaseParametre("@RAPOR", "bigint", 0.ToString()));
                db.Add(new DataBaseParametre("@VARSAYILANMI", "bit", Default.ToString()));
                db.Add(new DataBaseParametre("@LOKASYON", "bigint", Lokasyon.ToString()));
                db.Add(new DataBaseParametre("@DIZAYN_AD", "nvarchar", desingName, 50));
                db.Add(new DataBaseParametre("@DOSYA", "ntext", DizaynData));

                if (Program.DL.ExeCute(SQL, db, Program.DBI))
                    return;
                else
                {
                    // Resetting Id after a failed insert makes the next Save try an insert again
                    // instead of updating a row that was never written.
                    Id = 0;
                    MessageBox.Show(Program.DL.ErrorMessage().ToString());
                }
            }
            else
            {
                // An existing row only has its layout data replaced; its form, name and other
                // columns stay as stored.
                string SQL = "UPDATE RAPOR_BELGE SET DOSYA=@DOSYA WHERE ID=@ID";
                List<DataBaseParametre> db = new List<DataBaseParametre>();
                db.Add(new DataBaseParametre("@DOSYA", "ntext", DizaynData));
                db.Add(new DataBaseParametre("@ID", "bigint", Id.ToString()));
                if (Program.DL.ExeCute(SQL, db, Program.DBI))
                    return;
                else
                {
                    MessageBox.Show(Program.DL.ErrorMessage().ToString());
                }
            }
        }
    }
}
