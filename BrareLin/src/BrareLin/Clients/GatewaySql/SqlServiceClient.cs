namespace BrareLin.Clients.GatewaySql {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SqlServiceClient : System.ServiceModel.ClientBase<BrareLin.Clients.GatewaySql.ISqlService>, BrareLin.Clients.GatewaySql.ISqlService {
        
        public SqlServiceClient() {
        }
        
        public SqlServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SqlServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SqlServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SqlServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public BrareLin.Clients.GatewaySql.ServicePingResult Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ServicePingResult> PingAsync() {
            return base.Channel.PingAsync();
        }
        
        public System.Collections.Generic.List<BrareLin.Clients.GatewaySql.DashboardDataSetResult> GetDashboardDataSet_Compressed(System.Collections.Generic.List<BrareLin.Clients.GatewaySql.SqlDataSourceInfo> datasourceInfos) {
            return base.Channel.GetDashboardDataSet_Compressed(datasourceInfos);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<BrareLin.Clients.GatewaySql.DashboardDataSetResult>> GetDashboardDataSet_CompressedAsync(System.Collections.Generic.List<BrareLin.Clients.GatewaySql.SqlDataSourceInfo> datasourceInfos) {
            return base.Channel.GetDashboardDataSet_CompressedAsync(datasourceInfos);
        }
        
        public BrareLin.Clients.GatewaySql.ServiceResult PrepareDashboardDataSet_Compressed(string dashboardName, System.Collections.Generic.List<BrareLin.Clients.GatewaySql.SqlDataSourceInfo> datasourceInfos) {
            return base.Channel.PrepareDashboardDataSet_Compressed(dashboardName, datasourceInfos);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ServiceResult> PrepareDashboardDataSet_CompressedAsync(string dashboardName, System.Collections.Generic.List<BrareLin.Clients.GatewaySql.SqlDataSourceInfo> datasourceInfos) {
            return base.Channel.PrepareDashboardDataSet_CompressedAsync(dashboardName, datasourceInfos);
        }
        
        public System.Collections.Generic.List<BrareLin.Clients.GatewaySql.DashboardDataSetResult> GetPreparedDashboardDataSet_Compressed(string dashboardName) {
            return base.Channel.GetPreparedDashboardDataSet_Compressed(dashboardName);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.List<BrareLin.Clients.GatewaySql.DashboardDataSetResult>> GetPreparedDashboardDataSet_CompressedAsync(string dashboardName) {
            return base.Channel.GetPreparedDashboardDataSet_CompressedAsync(dashboardName);
        }
        
        public BrareLin.Clients.GatewaySql.ServiceResult PreparedDashboardDataSetExist(string dashboardName) {
            return base.Channel.PreparedDashboardDataSetExist(dashboardName);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ServiceResult> PreparedDashboardDataSetExistAsync(string dashboardName) {
            return base.Channel.PreparedDashboardDataSetExistAsync(dashboardName);
        }
        
        public BrareLin.Clients.GatewaySql.ReportDataSetResult GetReportDataSet_Compressed(BrareLin.Clients.GatewaySql.SqlDataSourceInfo dataSourceInfo) {
            return base.Channel.GetReportDataSet_Compressed(dataSourceInfo);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ReportDataSetResult> GetReportDataSet_CompressedAsync(BrareLin.Clients.GatewaySql.SqlDataSourceInfo dataSourceInfo) {
            return base.Channel.GetReportDataSet_CompressedAsync(dataSourceInfo);
        }
        
        public BrareLin.Clients.GatewaySql.ServiceResult PrepareReportDataSet_Compressed(string dashboardName, System.Collections.Generic.List<BrareLin.Clients.GatewaySql.SqlDataSourceInfo> datasourceInfos) {
            return base.Channel.PrepareReportDataSet_Compressed(dashboardName, datasourceInfos);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ServiceResult> PrepareReportDataSet_CompressedAsync(string dashboardName, System.Collections.Generic.List<BrareLin.Clients.GatewaySql.SqlDataSourceInfo> datasourceInfos) {
            return base.Channel.PrepareReportDataSet_CompressedAsync(dashboardName, datasourceInfos);
        }
        
        public BrareLin.Clients.GatewaySql.ReportDataSetResult GetPreparedReportDataSet_Compressed(string reportName) {
            return base.Channel.GetPreparedReportDataSet_Compressed(reportName);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ReportDataSetResult> GetPreparedReportDataSet_CompressedAsync(string reportName) {
            return base.Channel.GetPreparedReportDataSet_CompressedAsync(reportName);
        }
        
        public BrareLin.Clients.GatewaySql.ServiceResult PreparedReportDataSetExist(string reportName) {
            return base.Channel.PreparedReportDataSetExist(reportName);
        }
        
        public System.Threading.Tasks.Task<BrareLin.Clients.GatewaySql.ServiceResult> PreparedReportDataSetExistAsync(string reportName) {
            return base.Channel.PreparedReportDataSetExistAsync(reportName);
        }
        
        public void ChangeTraceId(string traceId) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewaySql.SqlServiceClient, BrareLin.Clients.GatewaySql.ISqlService>(
                this, "TraceCorrelationId", "http://cloud.vendor.example/sollerio", traceId);
        }
        
        public void ChangeApplication(string application) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewaySql.SqlServiceClient, BrareLin.Clients.GatewaySql.ISqlService>(
                this, "TraceSourceApplication", "http://cloud.vendor.example/sollerio", application);
        }
        
        public void ChangeOrganizationId(string organizationId) {
            WcfUtility.UpsertMessageHeader<BrareLin.Clients.GatewaySql.SqlServiceClient, BrareLin.Clients.GatewaySql.ISqlService>(
                this, "OrganizationId", "http://cloud.vendor.example/sollerio", organizationId);
        }
    }
}
