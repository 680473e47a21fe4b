namespace BrareLin.Clients.GatewaySql {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="GatewaySql.ISqlService")]
    public interface ISqlService {

        [OperationContractAttribute()]
        ServicePingResult Ping();
        [OperationContractAttribute()]
        Task<ServicePingResult> PingAsync();

        [OperationContractAttribute()]
        List<DashboardDataSetResult> GetDashboardDataSet_Compressed(List<SqlDataSourceInfo> datasourceInfos);
        [OperationContractAttribute()]
        Task<List<DashboardDataSetResult>> GetDashboardDataSet_CompressedAsync(List<SqlDataSourceInfo> datasourceInfos);

        [OperationContractAttribute()]
        ServiceResult PrepareDashboardDataSet_Compressed(string dashboardName, List<SqlDataSourceInfo> datasourceInfos);
        [OperationContractAttribute()]
        Task<ServiceResult> PrepareDashboardDataSet_CompressedAsync(string dashboardName, List<SqlDataSourceInfo> datasourceInfos);

        [OperationContractAttribute()]
        List<DashboardDataSetResult> GetPreparedDashboardDataSet_Compressed(string dashboardName);
        [OperationContractAttribute()]
        Task<List<DashboardDataSetResult>> GetPreparedDashboardDataSet_CompressedAsync(string dashboardName);

        [OperationContractAttribute()]
        ServiceResult PreparedDashboardDataSetExist(string dashboardName);
        [OperationContractAttribute()]
        Task<ServiceResult> PreparedDashboardDataSetExistAsync(string dashboardName);

        [OperationContractAttribute()]
        ReportDataSetResult GetReportDataSet_Compressed(SqlDataSourceInfo dataSourceInfo);
        [OperationContractAttribute()]
        Task<ReportDataSetResult> GetReportDataSet_CompressedAsync(SqlDataSourceInfo dataSourceInfo);

        [OperationContractAttribute()]
        ServiceResult PrepareReportDataSet_Compressed(string dashboardName, List<SqlDataSourceInfo> datasourceInfos);
        [OperationContractAttribute()]
        Task<ServiceResult> PrepareReportDataSet_CompressedAsync(string dashboardName, List<SqlDataSourceInfo> datasourceInfos);

        [OperationContractAttribute()]
        ReportDataSetResult GetPreparedReportDataSet_Compressed(string reportName);
        [OperationContractAttribute()]
        Task<ReportDataSetResult> GetPreparedReportDataSet_CompressedAsync(string reportName);

        [OperationContractAttribute()]
        ServiceResult PreparedReportDataSetExist(string reportName);
        [OperationContractAttribute()]
        Task<ServiceResult> PreparedReportDataSetExistAsync(string reportName);
    }

    [DataContractAttribute()]
    public partial class ServicePingResult {
        [DataMemberAttribute()]
        public string MachineName { get; set; }
        [DataMemberAttribute()]
        public DateTimeOffset Time { get; set; }
    }

    /// <summary>
    /// One SQL query of a report or dashboard data source, on SQL Server or SQLite.
    /// </summary>
    [DataContractAttribute()]
    public partial class SqlDataSourceInfo {
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public string ConnectionName { get; set; }
        [DataMemberAttribute()]
        public string Query { get; set; }
    }

    [DataContractAttribute()]
    public partial class DashboardDataSetResult {
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public byte[] CompressedData { get; set; }
    }

    [DataContractAttribute()]
    public partial class ReportDataSetResult {
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public byte[] CompressedData { get; set; }
    }

    [DataContractAttribute()]
    public partial class ServiceResult {
        [DataMemberAttribute()]
        public bool Success { get; set; }
        [DataMemberAttribute()]
        public string Message { get; set; }
    }
}
