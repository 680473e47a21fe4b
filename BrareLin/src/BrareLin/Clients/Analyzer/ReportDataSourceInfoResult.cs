using System.Collections.Generic;

namespace BrareLin.Clients.Analyzer
{
    /// <summary>
    /// REPORT_ANALYZER response
    /// </summary>
    public class ReportDataSourceInfoResult
    {
        /// <summary>
        /// MSSql datasource info
        /// </summary>
        public GatewaySql.SqlDataSourceInfo DataSourceInfo { get; set; }

        /// <summary>
        /// IsSqliteDataSourceInfo
        /// </summary>
        public bool IsSqliteDataSourceInfo { get; set; }

        /// <summary>
        /// ObjectDataSourceInfo, null if datasource is MSSql
        /// </summary>
        public ObjectDataSourceInfo ObjectDataSourceInfo { get; set; }

        /// <summary>
        /// hide sql parameters list
        /// </summary>
        public List<string> ParametersToHide { get; set; }

        /// <summary>
        /// Starts ParametersToHide as an empty list so callers can add to it or loop over it
        /// without a null check; the other properties stay null until set.
        /// </summary>
        public ReportDataSourceInfoResult()
        {
            // An empty list means no query parameters are hidden.
            ParametersToHide = new List<string>();
        }
    }
}
