/*
 * Checks DevExpress criteria text applied to an in-memory list of three vendors. AppendWhere turns
 * a parsed CriteriaOperator into a LINQ Where through the given converter. Names() parses, filters
 * and projects the names in list order. The other tests cover parameters whose values are set
 * after parsing, criteria joined with |, and ApplyDashboardFilter, which takes the filter and
 * parameter values for one named data source from dashboard XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BrareLin.Utils;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using SolleRio.DataModel;
using Xunit;

namespace Enterprise.Tests.Reporting
{
    public class CriteriaTests
    {
        private static readonly List<Vendor> Vendors = new List<Vendor>
        {
            new Vendor { Name = "O'Brien", City = "Cork", ResourceColor = 1, Currency = new Currency { Code = "EUR" } },
            new Vendor { Name = "Berg", City = "Bergen", ResourceColor = 2, Currency = new Currency { Code = "NOK" } },
            new Vendor { Name = "Smith", City = "Leeds", ResourceColor = 3 },
        };

        private static string[] Names(string criteria)
        {
            return Vendors.AsQueryable().AppendWhere(new CriteriaToExpressionConverterForObjects(), CriteriaOperator.Parse(criteria)).Select(v => v.Name).ToArray();
        }

        [Fact]
        public void CriteriaTextFiltersObjects()
        {
            // A doubled quote inside a literal stands for one apostrophe.
            Assert.Equal(new[] { "O'Brien" }, Names("[Name] = 'O''Brien'"));
            // The dotted path follows the Currency reference. Smith, whose Currency is null, is
            // simply not matched.
            Assert.Equal(new[] { "Berg" }, Names("[Currency.Code] = 'NOK'"));
            // And binds tighter than Or: color 1, or color 2 in Leeds, or color 3. Berg has color
            // 2 but is in Bergen, so it drops out.
            Assert.Equal(new[] { "O'Brien", "Smith" }, Names("[ResourceColor] = 1 Or [ResourceColor] = 2 And [City] = 'Leeds' Or [ResourceColor] = 3"));
            // The first bracket passes all three vendors. Cork and Bergen sort before K and Leeds
            // does not, so only Smith remains.
            Assert.Equal(new[] { "Smith" }, Names("([ResourceColor] = 1 Or [ResourceColor] >= 2) And Not ([City] < 'K')"));
            // Empty text filters nothing, and all three come back in list order.
            Assert.Equal(new[] { "O'Brien", "Berg", "Smith" }, Names(""));
            Assert.Null(CriteriaOperator.Parse(null));
            // An unclosed string literal is a FormatException.
            Assert.Throws<FormatException>(() => CriteriaOperator.Parse("[Name] = 'open"));
        }

        [Fact]
        public void ParametersAreLiveNodesOfTheCriteria()
        {
            OperandValue[] values;
            // Named ?city and anonymous ? both appear in values in order of appearance; only the
            // named one is an OperandParameter.
            var criteria = CriteriaOperator.Parse("[City] = ?city Or [ResourceColor] > ?", out values);

            Assert.Equal("city", Assert.IsType<OperandParameter>(values[0]).ParameterName);
            Assert.IsNotType<OperandParameter>(values[1]);
            // Setting Value on these nodes changes the parsed criteria itself: city Cork or color
            // above 2 gives O'Brien and Smith.
            values[0].Value = "Cork";
            values[1].Value = 2;
            Assert.Equal(new[] { "O'Brien", "Smith" }, Vendors.AsQueryable().AppendWhere(new CriteriaToExpressionConverter(), criteria).Cast<Vendor>().Select(v => v.Name));

            // The | operator joins the two criteria with Or, so Cork and Leeds give two vendors.
            var either = CriteriaOperator.Parse("[City] = 'Cork'") | CriteriaOperator.Parse("[City] = 'Leeds'");
            Assert.Equal(2, Vendors.AsQueryable().AppendWhere(new CriteriaToExpressionConverterForObjects(), either).Count());
        }

        /// <summary>
        /// A dashboard with one Int32 parameter minColor of 2 and one object data source whose
        /// component name is vendors.
        /// </summary>
        private static XDocument Dashboard(string filter) => XDocument.Parse(
            "<Dashboard><Parameters><Parameter Name='minColor' Type='System.Int32' Value='2' /></Parameters>" +
            "<DataSources><ObjectDataSource ComponentName='vendors' Name='Vendors'>" + filter + "</ObjectDataSource></DataSources></Dashboard>");

        [Fact]
        public void DashboardFilterTakesTheDashboardParameterValues()
        {
            // ?minColor takes the dashboard value 2, so colors 2 and 3 remain.
            var filtered = Vendors.AsQueryable().ApplyDashboardFilter(Dashboard("<Filter>[ResourceColor] &gt;= ?minColor</Filter>"), "vendors");

            Assert.Equal(new[] { "Berg", "Smith" }, filtered.Cast<Vendor>().Select(v => v.Name));
            var vendors = Vendors.AsQueryable();
            // With no Filter element, or with a component name that does not match, the same query
            // instance comes back unchanged.
            Assert.Same(vendors, vendors.ApplyDashboardFilter(Dashboard(""), "vendors"));
            Assert.Same(vendors, vendors.ApplyDashboardFilter(Dashboard("<Filter>[City] = 'Cork'</Filter>"), "other"));
        }
    }
}
