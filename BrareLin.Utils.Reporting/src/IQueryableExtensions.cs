/*
 * Applies the filter stored in a dashboard layout for one data source component to an IQueryable.
 * Current dashboard parameter values are substituted into the criteria before it is turned into a
 * LINQ Where.
 */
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
    public static class IQueryableExtensions
    {
        public static IQueryable ApplyDashboardFilter(this IQueryable data, XDocument xDocumentDashboard, string dataSourceComponentName)
        {
            using (Dashboard dashboard = new Dashboard())
            {
                // The dashboard is loaded only to read its parameters, and it is disposed when the
                // method returns.
                dashboard.LoadFromXDocument(xDocumentDashboard);
                var filter = AnalyzerUtil.GetDashboardObjectDataSourceFilter(xDocumentDashboard, dataSourceComponentName);
                if (!string.IsNullOrEmpty(filter))
                {
                    OperandValue[] values;
                    // The first parse keeps the named parameters, so values records what stands at
                    // each position, with OperandParameter items where names appear.
                    CriteriaOperator.Parse(filter, out values);
                    var pattern = "\\?(\\w*)";
                    // Named parameters become anonymous placeholders whose slots can be assigned
                    // directly. For example, [Region] = ?region And [Year] > ?year turns into
                    // [Region] = ? And [Year] > ?.
                    filter = Regex.Replace(filter, pattern, "?");
                    OperandValue[] slotValues;
                    var criteria = CriteriaOperator.Parse(filter, out slotValues);
                    //параметры заполняются значениями параметров из документа
                    if (dashboard.Parameters?.Count > 0 && slotValues != null && slotValues.Length > 0 && values != null && values.Length > 0 && slotValues.Length == values.Length)
                    {
                        // Slots are paired with the first parse by index, which is why equal
                        // lengths are required. A slot whose name has no matching dashboard
                        // parameter keeps its parsed value.
                        for (var i = 0; i < slotValues.Length; i++)
                        {
                            if (values[i] is OperandParameter)
                            {
                                var parameterName = ((OperandParameter)values[i]).ParameterName;
                                var parameter = dashboard.Parameters.Where(p => p.Name == parameterName).FirstOrDefault();
                                if (parameter != null)
                                    slotValues[i].Value = parameter.Value;
                            }
                        }
                    }

                    var converter = new CriteriaToExpressionConverter();
                    return data.AppendWhere(converter, criteria);
                }
                // Without a filter for this data source the query is returned unfiltered.
                return data;
            }
        }
    }
}
