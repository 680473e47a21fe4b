/*
 * Narrows the product, customer, project and business-relation queries of the data service to the
 * rows reachable through the sales channels that a given customer or employee belongs to. Each
 * method works in two stages. It reads every membership entry, evaluates that entry's filter text
 * in memory against the single customer or employee to find which channels apply, and collects
 * those channels by Id. It then loads each collected channel's target-side entries, ORs their
 * filter texts into one criteria and appends it as a server-side Where on the target set. Every
 * method returns null rather than an empty query when the input is null, no channel matches or no
 * filter text is found.
 */
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using SolleRio.DataModel;
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;

namespace BrareLin.Utils
{
    public static class DataServiceExtensions
    {
        /// <summary>
        /// Returns the products allowed for the customer by its sales channels. For example, if the
        /// customer matches entries linked to channels A and B, A has product filters f1 and f2,
        /// and B has f3, the query becomes Products where f1 Or f2 Or f3.
        /// </summary>
        public static DataServiceQuery<Product> GetSalesChannelProducts(this SolleRioDataModel dataModel, Customer customer)
        {
            DataServiceQuery<Product> products = null;
            if (customer != null)
            {
                // Keyed by channel Id so that a channel reached through several matching entries
                // is loaded and scanned only once.
                Dictionary<Guid, SalesChannel> salesChannels = new Dictionary<Guid, SalesChannel>();
                // Wrapping the customer in a one-item list lets the DevExpress criteria run as an
                // in-memory LINQ Where; a non-zero count below means the customer satisfies the
                // entry's filter.
                var customers = new List<Customer>() { customer };
                // Enumerating this set asks the service for all membership entries. Each entry is
                // then tested on the client, so the cost grows with the total number of entries,
                // not with the number of channels the customer is in.
                foreach (CustomerChannelEntry entry in dataModel.CustomerChannelEntries)
                {
                    CriteriaOperator op = CriteriaOperator.Parse(entry.Filter);
                    if (customers.AsQueryable().AppendWhere(new DevExpress.Data.Linq.CriteriaToExpressionConverterForObjects(), op).Count() > 0)
                    {
                        // The Channel navigation property is fetched only for matching entries,
                        // with one service round trip each. It can still be null, and the next
                        // check skips that case.
                        dataModel.LoadProperty(entry, "Channel");
                        if (entry.Channel != null && !salesChannels.ContainsKey(entry.Channel.Id))
                        {
                            salesChannels.Add(entry.Channel.Id, entry.Channel);
                        }
                    }
                }
                if (salesChannels.Count > 0)
                {
                    // Starts as null so that the first non-empty filter becomes the criteria
                    // itself instead of being ORed with nothing.
                    CriteriaOperator op = null;
                    foreach (SalesChannel channel in salesChannels.Values)
                    {
                        // Loads the channel's product-side entries from the service; their filters
                        // describe which products belong to the channel.
                        dataModel.LoadProperty(channel, "ChannelEntries");
                        if (channel.ChannelEntries.Count > 0)
                        {
                            foreach (SalesChannelEntry entry in channel.ChannelEntries)
                            {
                                // Entries with empty filter text are skipped, so they add no
                                // clause.
                                if (!string.IsNullOrEmpty(entry.Filter))
                                {
                                    CriteriaOperator entryCriteria = CriteriaOperator.Parse(entry.Filter);
                                    if (op == null)
                                    {
                                        op = entryCriteria;
                                    }
                                    else
                                    {
                                        // Combining with Or makes the result the union of all
                                        // channels' product sets.
                                        op |= entryCriteria;
                                    }
                                }
                            }
                        }
                    }
                    if (op != null)
                    {
                        // The criteria is translated into an OData-compatible expression, so the
                        // filtering happens on the server when the query runs. The as cast yields
                        // null if AppendWhere returns something other than a DataServiceQuery.
                        products = dataModel.Products.AppendWhere(new CriteriaToODataExpressionConverter(), op) as DataServiceQuery<Product>;
                    }
                }
            }
            // Still null when the customer is null, matches no channel, or its channels carry no
            // usable filter.
            return products;
        }

        /// <summary>
        /// Same two-stage scheme as the product method. Here membership is decided by employee
        /// entries, and the ORed filters come from each employee channel's customer entries and are
        /// applied to the Customers set.
        /// </summary>
        public static DataServiceQuery<Customer> GetEmployeeSalesChannelCustomers(this SolleRioDataModel dataModel, Employee employee)
        {
            DataServiceQuery<Customer> customers = null;
            if (employee != null)
            {
                Dictionary<Guid, EmployeeSalesChannel> salesChannels = new Dictionary<Guid, EmployeeSalesChannel>();
                var employees = new List<Employee>() { employee };
                foreach (EmployeeSalesChannelEntry entry in dataModel.EmployeeSalesChannelEntries)
                {
                    CriteriaOperator op = CriteriaOperator.Parse(entry.Filter);
                    if (employees.AsQueryable().AppendWhere(new DevExpress.Data.Linq.CriteriaToExpressionConverterForObjects(), op).Count() > 0)
                    {
                        dataModel.LoadProperty(entry, "Channel");
                        if (entry.Channel != null && !salesChannels.ContainsKey(entry.Channel.Id))
                        {
                            salesChannels.Add(entry.Channel.Id, entry.Channel);
                        }
                    }
                }

                if (salesChannels.Count > 0)
                {
                    CriteriaOperator op = null;
                    foreach (EmployeeSalesChannel channel in salesChannels.Values)
                    {
                        // Customer-side entries are loaded per channel; the project and
                        // business-relation methods load other collections from the same channel
                        // type.
                        dataModel.LoadProperty(channel, "CustomerChannelEntries");
                        if (channel.CustomerChannelEntries.Count > 0)
                        {
                            foreach (EmployeeCustomerChannelEntry entry in channel.CustomerChannelEntries)
                            {
                                if (!string.IsNullOrEmpty(entry.Filter))
                                {
                                    CriteriaOperator entryCriteria = CriteriaOperator.Parse(entry.Filter);
                                    if (op == null)
                                    {
                                        op = entryCriteria;
                                    }
                                    else
                                    {
                                        op |= entryCriteria;
                                    }
                                }
                            }
                        }
                    }
                    if (op != null)
                    {
                        customers = dataModel.Customers.AppendWhere(new CriteriaToODataExpressionConverter(), op) as DataServiceQuery<Customer>;
                    }
                }
            }
            return customers;
        }

        /// <summary>
        /// Employee variant for projects, where the channel's project entries supply the filters.
        /// </summary>
        public static DataServiceQuery<Project> GetEmployeeSalesChannelProjects(this SolleRioDataModel dataModel, Employee employee)
        {
            DataServiceQuery<Project> projects = null;
            if (employee != null)
            {
                Dictionary<Guid, EmployeeSalesChannel> salesChannels = new Dictionary<Guid, EmployeeSalesChannel>();
                var employees = new List<Employee>() { employee };
                foreach (EmployeeSalesChannelEntry entry in dataModel.EmployeeSalesChannelEntries)
                {
                    CriteriaOperator op = CriteriaOperator.Parse(entry.Filter);
                    if (employees.AsQueryable().AppendWhere(new DevExpress.Data.Linq.CriteriaToExpressionConverterForObjects(), op).Count() > 0)
                    {
                        dataModel.LoadProperty(entry, "Channel");
                        if (entry.Channel != null && !salesChannels.ContainsKey(entry.Channel.Id))
                        {
                            salesChannels.Add(entry.Channel.Id, entry.Channel);
                        }
                    }
                }

                if (salesChannels.Count > 0)
                {
                    CriteriaOperator op = null;
                    foreach (EmployeeSalesChannel channel in salesChannels.Values)
                    {
                        dataModel.LoadProperty(channel, "ProjectChannelEntries");
                        if (channel.ProjectChannelEntries.Count > 0)
                        {
                            foreach (EmployeeProjectChannelEntry entry in channel.ProjectChannelEntries)
                            {
                                if (!string.IsNullOrEmpty(entry.Filter))
                                {
                                    CriteriaOperator entryCriteria = CriteriaOperator.Parse(entry.Filter);
                                    if (op == null)
                                    {
                                        op = entryCriteria;
                                    }
                                    else
                                    {
                                        op |= entryCriteria;
                                    }
                                }
                            }
                        }
                    }
                    if (op != null)
                    {
                        // Projects are read from the PlanableTasks set. OfType narrows it to
                        // Project before the criteria is appended, so the criteria's property
                        // names are resolved against Project.
                        projects = dataModel.PlanableTasks.OfType<Project>().AppendWhere(new CriteriaToODataExpressionConverter(), op) as DataServiceQuery<Project>;
                    }
                }
            }
            return projects;
        }

        /// <summary>
        /// Employee variant for business relations, drawing the filters from each channel's
        /// business-relation entries.
        /// </summary>
        public static DataServiceQuery<BusinessRelation> GetEmployeeSalesChannelBusinessRelations(this SolleRioDataModel dataModel, Employee employee)
        {
            DataServiceQuery<BusinessRelation> businessRelations = null;
            if (employee != null)
            {
                Dictionary<Guid, EmployeeSalesChannel> salesChannels = new Dictionary<Guid, EmployeeSalesChannel>();
                var employees = new List<Employee>() { employee };
                foreach (EmployeeSalesChannelEntry entry in dataModel.EmployeeSalesChannelEntries)
                {
                    CriteriaOperator op = CriteriaOperator.Parse(entry.Filter);
                    if (employees.AsQueryable().AppendWhere(new DevExpress.Data.Linq.CriteriaToExpressionConverterForObjects(), op).Count() > 0)
                    {
                        dataModel.LoadProperty(entry, "Channel");
                        if (entry.Channel != null && !salesChannels.ContainsKey(entry.Channel.Id))
                        {
                            salesChannels.Add(entry.Channel.Id, entry.Channel);
                        }
                    }
                }

                if (salesChannels.Count > 0)
                {
                    CriteriaOperator op = null;
                    foreach (EmployeeSalesChannel channel in salesChannels.Values)
                    {
                        dataModel.LoadProperty(channel, "BusinessRelChannelEntries");
                        if (channel.BusinessRelChannelEntries.Count > 0)
                        {
                            foreach (EmployeeBusinessRelChannelEntry entry in channel.BusinessRelChannelEntries)
                            {
                                if (!string.IsNullOrEmpty(entry.Filter))
                                {
                                    CriteriaOperator entryCriteria = CriteriaOperator.Parse(entry.Filter);
                                    if (op == null)
                                    {
                                        op = entryCriteria;
                                    }
                                    else
                                    {
                                        op |= entryCriteria;
                                    }
                                }
                            }
                        }
                    }
                    if (op != null)
                    {
                        businessRelations = dataModel.BusinessRelations.AppendWhere(new CriteriaToODataExpressionConverter(), op) as DataServiceQuery<BusinessRelation>;
                    }
                }
            }
            return businessRelations;
        }
    }
}
