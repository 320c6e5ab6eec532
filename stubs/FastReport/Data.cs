/*
 * Stand-in for FastReport's data dictionary: the report's named database connections.
 */
using System.Collections.Generic;

namespace FastReport.Data
{
    public class Dictionary
    {
        public List<DataConnectionBase> Connections { get; } = new List<DataConnectionBase>();
    }

    public class DataConnectionBase
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }
    }

    public class MsSqlDataConnection : DataConnectionBase
    {
    }
}
