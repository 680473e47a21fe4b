using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SolleRio.DataModel;

namespace BrareLin.Clients.Analyzer
{
    /// <summary>
    /// Reads what a report or dashboard layout needs before it runs: its data sources, its
    /// parameters and filters. The report layout is the XML of the report's FileContent, with the
    /// elements Parameters/Parameter, DataSource and Fields/Field.
    /// </summary>
    public class AnalyzerUtil
    {
        private readonly X509Certificate2 clientCertificate;
        private readonly SolleRioDataModel dataService;
        private readonly ElranexReport report;
        private readonly string dataFolderPath;

        public AnalyzerUtil(X509Certificate2 clientCertificate, SolleRioDataModel dataService, ElranexReport report, string dataFolderPath)
        {
            this.clientCertificate = clientCertificate;
            this.dataService = dataService;
            this.report = report;
            this.dataFolderPath = dataFolderPath;
        }

        /// <summary>
        /// The layout file LoadReport writes, in the data folder.
        /// </summary>
        public string ReportFileName
        {
            get { return Path.Combine(dataFolderPath, "Report.xml"); }
        }

        /// <summary>
        /// Null until LoadReportDataSources has run.
        /// </summary>
        public ReportDataSourceInfoResult ReportDataSourceInfo { get; private set; }

        /// <summary>
        /// Fills ReportDataSourceInfo from the layout: the SQL data source (and whether it is
        /// SQLite) with the report parameters its query uses, which are hidden, or the object
        /// data source's name, component and type.
        /// </summary>
        public void LoadReportDataSources()
        {
            var result = new ReportDataSourceInfoResult();
            var dataSource = ReadLayout(report)?.Root.Element("DataSource");
            if ((string)dataSource?.Attribute("Kind") == "Sql")
            {
                var query = (string)dataSource.Attribute("Query") ?? "";
                result.DataSourceInfo = new GatewaySql.SqlDataSourceInfo
                {
                    Name = (string)dataSource.Attribute("Name"),
                    ConnectionName = (string)dataSource.Attribute("Provider"),
                    Query = query,
                };
                result.IsSqliteDataSourceInfo = (string)dataSource.Attribute("Provider") == "SQLite";
                result.ParametersToHide.AddRange(Regex.Matches(query, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct());
            }
            else if ((string)dataSource?.Attribute("Kind") == "Object")
            {
                result.ObjectDataSourceInfo = new ObjectDataSourceInfo
                {
                    Name = (string)dataSource.Attribute("Name"),
                    ComponentName = (string)dataSource.Attribute("ComponentName") ?? (string)dataSource.Attribute("Name"),
                    DataSourceType = (string)dataSource.Attribute("DataSourceType"),
                };
            }
            ReportDataSourceInfo = result;
        }

        /// <summary>
        /// Writes the report's layout to ReportFileName.
        /// </summary>
        public void LoadReport()
        {
            Directory.CreateDirectory(dataFolderPath);
            File.WriteAllBytes(ReportFileName, report.FileContent.Content);
        }

        /// <summary>
        /// The value of the parameter's Expression, a property path such as [Customer.Name], on the
        /// entity object; a parameter without an expression takes the property named like it.
        /// Null when the path does not lead to a value.
        /// </summary>
        public static object GetReportParameterExpressionValue(string parameterName, ElranexReport report, object entityObject)
        {
            var parameter = ReadLayout(report)?.Root.Elements("Parameters").Elements("Parameter")
                .FirstOrDefault(p => (string)p.Attribute("Name") == parameterName);
            var path = ((string)parameter?.Attribute("Expression") ?? parameterName).Trim('[', ']');
            object value = entityObject;
            foreach (var name in path.Split('.'))
            {
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            }
            return value;
        }

        /// <summary>
        /// The navigation properties the report's fields reach through: "Vendor" for the field
        /// Vendor.Name, "Vendor/Currency" for Vendor.Currency.Code.
        /// </summary>
        public static IList<string> GetObjectDataSourceExpandableProperties(XDocument layout)
        {
            return layout.Root.Elements("Fields").Elements("Field")
                .Select(f => (string)f.Attribute("Name"))
                .Where(name => name != null && name.Contains("."))
                .Select(name => name.Substring(0, name.LastIndexOf('.')).Replace('.', '/'))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// The Filter of the dashboard's object data source with that component name; null when
        /// there is none.
        /// </summary>
        public static string GetDashboardObjectDataSourceFilter(XDocument dashboard, string dataSourceComponentName)
        {
            var dataSource = dashboard.Root.Elements("DataSources").Elements("ObjectDataSource")
                .FirstOrDefault(d => (string)d.Attribute("ComponentName") == dataSourceComponentName);
            return (string)dataSource?.Element("Filter");
        }

        private static XDocument ReadLayout(ElranexReport report)
        {
            if (!(report.FileContent?.Content?.Length > 0))
            {
                return null;
            }
            using (var stream = new MemoryStream(report.FileContent.Content))
            {
                return XDocument.Load(stream);
            }
        }
    }
}
