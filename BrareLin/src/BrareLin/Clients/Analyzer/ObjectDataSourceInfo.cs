/*
 * Plain settable record of one object data source, listed in dashboard results and held singly in
 * report results.
 */
namespace BrareLin.Clients.Analyzer
{
    /// <summary>
    /// ObjectDataSource Info
    /// </summary>
    public class ObjectDataSourceInfo
    {
        public string Name { get; set; }
        public string ComponentName { get; set; }
        public string DataSourceType { get; set; }
    }
}
