using System.Collections.Generic;

namespace BrareLin.Clients.Analyzer
{
    /// <summary>
    /// DASHBOARD_ANALYZER response
    /// </summary>
    public class DashboardDataSourceInfoResult
    {
        /// <summary>
        /// List of SqlDataSourceInfo
        /// </summary>
        public List<GatewaySql.SqlDataSourceInfo> MSSqlDataSourceInfos { get; set; }

        /// <summary>
        /// List of SqliteDataSourceInfo
        /// </summary>
        public List<GatewaySql.SqlDataSourceInfo> SqliteDataSourceInfos { get; set; }

        /// <summary>
        /// List of ObjectDataSourceInfo
        /// </summary>
        public List<ObjectDataSourceInfo> ObjectDataSourceInfos { get; set; }

        /// <summary>
        /// List of sql parameters to hide
        /// </summary>
        public List<string> ParametersToHide { get; set; }

        /// <summary>
        /// Starts every list empty so a dashboard with no data sources of a kind shows zero entries
        /// instead of null, and callers can add without checking.
        /// </summary>
        public DashboardDataSourceInfoResult()
        {
            MSSqlDataSourceInfos = new List<GatewaySql.SqlDataSourceInfo>();
            // SQLite sources use the same SqlDataSourceInfo type as SQL Server, so which list an
            // entry sits in is the only sign of its kind.
            SqliteDataSourceInfos = new List<GatewaySql.SqlDataSourceInfo>();
            ObjectDataSourceInfos = new List<ObjectDataSourceInfo>();
            ParametersToHide = new List<string>();
        }
    }
}
