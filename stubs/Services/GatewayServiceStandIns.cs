// Stand-ins for the on-premise gateway services reached through the relay (SqlService,
// PrintService, FileService: a server that commands other machines, so plain stand-ins): the
// project's own contracts served by Mono ServiceHosts, answering from printers, files and data
// sets held in memory. Every call must carry a Token header the identity stand-in issued.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrareLin.Clients;
using BrareLin.Clients.GatewayFiles;
using BrareLin.Clients.GatewayPrint;
using BrareLin.Clients.GatewaySql;
using BrareLin.Utils;

namespace Enterprise.StandIns
{
    public abstract class GatewayServiceStandIn
    {
        private readonly Func<string, bool> isIssuedToken;

        protected GatewayServiceStandIn(Func<string, bool> isIssuedToken)
        {
            this.isIssuedToken = isIssuedToken;
        }

        protected void CheckToken()
        {
            var token = MessageHeaders.Read("Token");
            if (token == null || !isIssuedToken(token))
                throw new FaultException("The relay refuses the call: the token is missing or unknown.");
        }

        protected DateTimeOffset Pinged()
        {
            CheckToken();
            return DateTimeOffset.Now;
        }

        /// <summary>
        /// Serves the stand-in at the address with the project's secure binding. Mono's ServiceHost
        /// leaves a TransactionScope as the ambient transaction of the thread that opens it (and
        /// completes it at Close), which breaks any later SQLite connection on that thread, so the
        /// host is opened on a thread of its own; close it with Close.
        /// </summary>
        public static ServiceHost Host(object service, Type contract, string address)
        {
            var host = new ServiceHost(service, new Uri(address));
            host.AddServiceEndpoint(contract, WcfUtility.CreateSecureBinding(), "");
            Task.Factory.StartNew(host.Open, TaskCreationOptions.LongRunning).Wait();
            return host;
        }

        public static void Close(ServiceHost host)
        {
            Task.Factory.StartNew(host.Close, TaskCreationOptions.LongRunning).Wait();
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class PrintServiceStandIn : GatewayServiceStandIn, IPrintService
    {
        public PrintServiceStandIn(Func<string, bool> isIssuedToken) : base(isIssuedToken)
        {
        }

        public List<string> Printers { get; } = new List<string>();

        public List<PrintRequest> PrintedDocuments { get; } = new List<PrintRequest>();

        public BrareLin.Clients.GatewayPrint.ServicePingResult Ping() =>
            new BrareLin.Clients.GatewayPrint.ServicePingResult { MachineName = Environment.MachineName, Time = Pinged() };
        public Task<BrareLin.Clients.GatewayPrint.ServicePingResult> PingAsync() => Task.FromResult(Ping());

        public PrinterInfoResult GetPrinters()
        {
            CheckToken();
            return new PrinterInfoResult { Printers = Printers.ToList() };
        }

        public Task<PrinterInfoResult> GetPrintersAsync() => Task.FromResult(GetPrinters());

        public void PrintDocument(PrintRequest printRequest)
        {
            CheckToken();
            if (!Printers.Contains(printRequest.PrinterName))
                throw new FaultException("Unknown printer " + printRequest.PrinterName);
            PrintedDocuments.Add(printRequest);
        }

        public Task PrintDocumentAsync(PrintRequest printRequest)
        {
            PrintDocument(printRequest);
            return Task.FromResult(0);
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class FileServiceStandIn : GatewayServiceStandIn, IFileService
    {
        public FileServiceStandIn(Func<string, bool> isIssuedToken) : base(isIssuedToken)
        {
        }

        /// <summary>
        /// File contents by path, '/' separating folders.
        /// </summary>
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        public BrareLin.Clients.GatewayFiles.ServicePingResult Ping() =>
            new BrareLin.Clients.GatewayFiles.ServicePingResult { MachineName = Environment.MachineName, Time = Pinged() };
        public Task<BrareLin.Clients.GatewayFiles.ServicePingResult> PingAsync() => Task.FromResult(Ping());

        public void SendFile(FileResponse fileResponse)
        {
            CheckToken();
            Files[fileResponse.Path] = fileResponse.Content ?? new byte[0];
        }

        public Task SendFileAsync(FileResponse fileResponse)
        {
            SendFile(fileResponse);
            return Task.FromResult(0);
        }

        private FileResponse Response(string path, bool includeContent) =>
            new FileResponse { Path = path, Length = Files[path].Length, Content = includeContent ? Files[path] : null };

        public FileResponse GetFile(FileRequest fileRequest, bool includeContent)
        {
            CheckToken();
            if (!Files.ContainsKey(fileRequest.Path))
                throw new FaultException("File not found: " + fileRequest.Path);
            return Response(fileRequest.Path, includeContent);
        }

        public Task<FileResponse> GetFileAsync(FileRequest fileRequest, bool includeContent) => Task.FromResult(GetFile(fileRequest, includeContent));

        /// <summary>
        /// The files directly in the folder whose names match the pattern (* and ?).
        /// </summary>
        public List<FileResponse> GetFiles(string path, string searchPattern, bool includeContent)
        {
            CheckToken();
            var folder = path.TrimEnd('/') + "/";
            var pattern = new Regex("^" + Regex.Escape(searchPattern ?? "*").Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            return Files.Keys.Where(p => p.StartsWith(folder) && p.IndexOf('/', folder.Length) < 0 && pattern.IsMatch(p.Substring(folder.Length)))
                .OrderBy(p => p).Select(p => Response(p, includeContent)).ToList();
        }

        public Task<List<FileResponse>> GetFilesAsync(string path, string searchPattern, bool includeContent) => Task.FromResult(GetFiles(path, searchPattern, includeContent));
    }

    /// <summary>
    /// Answers a query with the table held for its text, as a DataSet written to XML with its
    /// schema and compressed; prepared data sets are kept by report or dashboard name.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class SqlServiceStandIn : GatewayServiceStandIn, ISqlService
    {
        private readonly Dictionary<string, List<SqlDataSourceInfo>> preparedDashboards = new Dictionary<string, List<SqlDataSourceInfo>>();
        private readonly Dictionary<string, List<SqlDataSourceInfo>> preparedReports = new Dictionary<string, List<SqlDataSourceInfo>>();

        public SqlServiceStandIn(Func<string, bool> isIssuedToken) : base(isIssuedToken)
        {
        }

        /// <summary>
        /// The table each query text answers with.
        /// </summary>
        public Dictionary<string, DataTable> Tables { get; } = new Dictionary<string, DataTable>();

        private byte[] Compressed(IEnumerable<SqlDataSourceInfo> infos)
        {
            var dataSet = new DataSet("Data");
            foreach (var info in infos)
            {
                if (!Tables.ContainsKey(info.Query ?? ""))
                    throw new FaultException("The query failed: " + info.Query);
                var table = Tables[info.Query].Copy();
                table.TableName = info.Name;
                dataSet.Tables.Add(table);
            }
            using (var stream = new MemoryStream())
            {
                dataSet.WriteXml(stream, XmlWriteMode.WriteSchema);
                return CompressionUtil.Compress(stream.ToArray());
            }
        }

        public BrareLin.Clients.GatewaySql.ServicePingResult Ping() =>
            new BrareLin.Clients.GatewaySql.ServicePingResult { MachineName = Environment.MachineName, Time = Pinged() };
        public Task<BrareLin.Clients.GatewaySql.ServicePingResult> PingAsync() => Task.FromResult(Ping());

        public List<DashboardDataSetResult> GetDashboardDataSet_Compressed(List<SqlDataSourceInfo> datasourceInfos)
        {
            CheckToken();
            return datasourceInfos.Select(i => new DashboardDataSetResult { Name = i.Name, CompressedData = Compressed(new[] { i }) }).ToList();
        }

        public Task<List<DashboardDataSetResult>> GetDashboardDataSet_CompressedAsync(List<SqlDataSourceInfo> datasourceInfos) =>
            Task.FromResult(GetDashboardDataSet_Compressed(datasourceInfos));

        public ServiceResult PrepareDashboardDataSet_Compressed(string dashboardName, List<SqlDataSourceInfo> datasourceInfos)
        {
            CheckToken();
            Compressed(datasourceInfos);
            preparedDashboards[dashboardName] = datasourceInfos;
            return new ServiceResult { Success = true };
        }

        public Task<ServiceResult> PrepareDashboardDataSet_CompressedAsync(string dashboardName, List<SqlDataSourceInfo> datasourceInfos) =>
            Task.FromResult(PrepareDashboardDataSet_Compressed(dashboardName, datasourceInfos));

        public List<DashboardDataSetResult> GetPreparedDashboardDataSet_Compressed(string dashboardName)
        {
            CheckToken();
            return preparedDashboards.ContainsKey(dashboardName) ? GetDashboardDataSet_Compressed(preparedDashboards[dashboardName]) : null;
        }

        public Task<List<DashboardDataSetResult>> GetPreparedDashboardDataSet_CompressedAsync(string dashboardName) =>
            Task.FromResult(GetPreparedDashboardDataSet_Compressed(dashboardName));

        public ServiceResult PreparedDashboardDataSetExist(string dashboardName)
        {
            CheckToken();
            return new ServiceResult { Success = preparedDashboards.ContainsKey(dashboardName) };
        }

        public Task<ServiceResult> PreparedDashboardDataSetExistAsync(string dashboardName) => Task.FromResult(PreparedDashboardDataSetExist(dashboardName));

        public ReportDataSetResult GetReportDataSet_Compressed(SqlDataSourceInfo dataSourceInfo)
        {
            CheckToken();
            return new ReportDataSetResult { Name = dataSourceInfo.Name, CompressedData = Compressed(new[] { dataSourceInfo }) };
        }

        public Task<ReportDataSetResult> GetReportDataSet_CompressedAsync(SqlDataSourceInfo dataSourceInfo) => Task.FromResult(GetReportDataSet_Compressed(dataSourceInfo));

        public ServiceResult PrepareReportDataSet_Compressed(string dashboardName, List<SqlDataSourceInfo> datasourceInfos)
        {
            CheckToken();
            Compressed(datasourceInfos);
            preparedReports[dashboardName] = datasourceInfos;
            return new ServiceResult { Success = true };
        }

        public Task<ServiceResult> PrepareReportDataSet_CompressedAsync(string dashboardName, List<SqlDataSourceInfo> datasourceInfos) =>
            Task.FromResult(PrepareReportDataSet_Compressed(dashboardName, datasourceInfos));

        public ReportDataSetResult GetPreparedReportDataSet_Compressed(string reportName)
        {
            CheckToken();
            return preparedReports.ContainsKey(reportName) ? new ReportDataSetResult { Name = reportName, CompressedData = Compressed(preparedReports[reportName]) } : null;
        }

        public Task<ReportDataSetResult> GetPreparedReportDataSet_CompressedAsync(string reportName) => Task.FromResult(GetPreparedReportDataSet_Compressed(reportName));

        public ServiceResult PreparedReportDataSetExist(string reportName)
        {
            CheckToken();
            return new ServiceResult { Success = preparedReports.ContainsKey(reportName) };
        }

        public Task<ServiceResult> PreparedReportDataSetExistAsync(string reportName) => Task.FromResult(PreparedReportDataSetExist(reportName));
    }
}
