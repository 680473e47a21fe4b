// Stand-in for the report data sources (DevExpress, not served): a SQL data source whose SQLite
// query the report runs, and an object data source holding a list of objects.
using System;

namespace DevExpress.DataAccess.ConnectionParameters
{
    public abstract class DataConnectionParametersBase
    {
    }

    public class SQLiteConnectionParameters : DataConnectionParametersBase
    {
        /// <summary>
        /// The database file.
        /// </summary>
        public string DB { get; set; }

        public string Password { get; set; }
    }
}

namespace DevExpress.DataAccess.Sql
{
    using DevExpress.DataAccess.ConnectionParameters;

    public class ConfigureDataConnectionEventArgs : EventArgs
    {
    }

    public class SqlDataSource
    {
        public string Name { get; set; }

        public DataConnectionParametersBase ConnectionParameters { get; set; }

        /// <summary>
        /// The query; @name placeholders take the values of the report's parameters.
        /// </summary>
        public string Query { get; set; }

        /// <summary>
        /// Raised when the report is about to open the connection.
        /// </summary>
        public event EventHandler<ConfigureDataConnectionEventArgs> ConfigureDataConnection;

        internal void OnConfigureDataConnection()
        {
            ConfigureDataConnection?.Invoke(this, new ConfigureDataConnectionEventArgs());
        }
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource
    {
        public string Name { get; set; }

        /// <summary>
        /// The objects to report, or, at design time, their Type.
        /// </summary>
        public object DataSource { get; set; }

        public Type DataSourceType { get; set; }
    }
}
