/*
 * Locates the accounting system's erp12.exe.config and reads its connectionStrings entries into
 * name and connection-string pairs. The constructor resolves the path once per instance. It checks
 * the startup folder first, then fixed ERP12 folders on drives C, D and E, and finally asks the
 * user. A file the user picks is copied into the startup folder so later lookups find it first.
 * RefreshConfigFile deletes that copy to force a new search.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace AlriRa
{
    public class ErpConfig
    {
        /// <summary>
        /// creates a new instance
        /// </summary>
        /// <returns></returns>
        public static ErpConfig Instance()
        {
            // Every call builds a fresh instance, so the file search runs again and the dialog may
            // appear again.
            return new ErpConfig();
        }

        private string Erp12ConfigFileName = string.Empty;

        private ErpConfig() {
            Erp12ConfigFileName = GetConfigFileName();

        }
        
        public List<dbParam> ErpConnectionStrings() {
            List<dbParam> db = new List<dbParam>();
            
            if (Erp12ConfigFileName == "")
            {
                MessageBox.Show("Erp12 Config dosyası bulunamadı");
                return db;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Erp12ConfigFileName);
                XmlNodeList nodes = doc.SelectNodes("*/connectionStrings/add");
                foreach (XmlNode node in nodes)
                {
                    // Attributes are read by position: the first becomes Name and the second
                    // becomes ConnectionString, whatever their attribute names are.
                    db.Add(new dbParam() { Name = node.Attributes[0].InnerText, ConnectionString = node.Attributes[1].InnerText });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);                
            }

            return db;
        }
        private string GetConfigFileName() {
            if (File.Exists(Application.StartupPath + "\\erp12.exe.config")) return Application.StartupPath + "\\erp12.exe.config";
            else if (File.Exists("C:\\ERP12\\erp12.exe.config")) return "C:\\ERP12\\erp12.exe.config";
            else if (File.Exists("D:\\ERP12\\erp12.exe.config")) return "D:\\ERP12\\erp12.exe.config";
            else if (File.Exists("E:\\ERP12\\erp12.exe.config")) return "E:\\ERP12\\erp12.exe.config";
            else
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "Erp12 config file|*.config";
                    ofd.Title = "Erp12 Config File";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The copy lands where the first check looks, so the next lookup skips the
                        // dialog; the path returned is still the file the user picked. A folder the
                        // user cannot write to keeps no copy, and the next lookup asks again.
                        try { File.Copy(ofd.FileName, Application.StartupPath + "\\erp12.exe.config"); }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }
                        return ofd.FileName;
                    }

                    // Cancelling the dialog yields an empty name, which ErpConnectionStrings
                    // reports with a message and an empty list.
                    return "";

                }
              

            }
        }

        public void RefreshConfigFile() {
            if (File.Exists(Application.StartupPath + "\\erp12.exe.config"))
                File.Delete(Application.StartupPath + "\\erp12.exe.config");

        }

    }

    public class dbParam
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
    }
}
