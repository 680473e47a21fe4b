// Stand-in for the dashboard model (DevExpress, not served): only the dashboard's parameters, read
// from the dashboard XML: <Dashboard><Parameters><Parameter Name="..." Type="System.Int32"
// Value="..."/></Parameters>...</Dashboard>. A parameter without Type holds its text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace DevExpress.DashboardCommon
{
    public class Dashboard : IDisposable
    {
        public DashboardParameterCollection Parameters { get; } = new DashboardParameterCollection();

        /// <summary>
        /// The stand-in holds nothing but its parameters, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public void LoadFromXDocument(XDocument document)
        {
            Parameters.Clear();
            foreach (var element in document.Root.Elements("Parameters").Elements("Parameter"))
            {
                var typeName = (string)element.Attribute("Type");
                var text = (string)element.Attribute("Value");
                Parameters.Add(new DashboardParameter
                {
                    Name = (string)element.Attribute("Name"),
                    Value = typeName == null || text == null ? text : Convert.ChangeType(text, Type.GetType(typeName, true), CultureInfo.InvariantCulture),
                });
            }
        }
    }

    public class DashboardParameterCollection : Collection<DashboardParameter>
    {
    }

    public class DashboardParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
