using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using DevExpress.DashboardCommon;
using BrareLin.Clients.Analyzer;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BrareLin.Utils
{
    /// <summary>
    /// Applies a dashboard's stored data-source filter to a query, with dashboard parameter values
    /// bound into it.
    /// </summary>
    public static class IQueryableExtensions
    {
        public static IQueryable ApplyDashboardFilter(this IQueryable data, XDocument xDocumentDashboard, string dataSourceComponentName)
        {
            using (Dashboard dashboard = new Dashboard())
            {
                dashboard.LoadFromXDocument(xDocumentDashboard);
                var filter = AnalyzerUtil.GetDashboardObjectDataSourceFilter(xDocumentDashboard, dataSourceComponentName);
                if (!string.IsNullOrEmpty(filter))
                {
                    OperandValue[] values;
                    // The first parse keeps the named parameters ("?name") so each slot can be matched
                    // to a dashboard parameter.
                    var op = CriteriaOperator.Parse(filter, out values);
                    var pattern = "\\?(\\w*)";
                    // Named parameters become anonymous "?" slots, so the second parse yields plain
                    // values that can be assigned in order.
                    filter = Regex.Replace(filter, pattern, "?");
                    OperandValue[] values1;
                    var op1 = CriteriaOperator.Parse(filter, out values1);
                    //параметры заполняются значениями параметров из документа
                    if (dashboard.Parameters?.Count > 0 && values1 != null && values1.Length > 0 && values != null && values.Length > 0 && values1.Length == values.Length)
                    {
                        for (var i = 0; i < values1.Length; i++)
                        {
                            if (values[i] is OperandParameter)
                            {
                                var parameterName = ((OperandParameter)values[i]).ParameterName;
                                var parammeter = dashboard.Parameters.Where(p => p.Name == parameterName).FirstOrDefault();
                                if (parammeter != null)
                                    values1[i].Value = parammeter.Value;
                            }
                        }
                    }

                    var converter = new CriteriaToExpressionConverter();
                    var dataRes = data.AppendWhere(converter, op1);
                    return dataRes;
                }
                // Without a filter for this data source the query is returned unfiltered.
                return data;
            }
        }
    }
}
