/*
 * Tests how the data service client resolves sales channels into queries for products, customers,
 * projects and business relations. The constructor seeds the service with three product channels,
 * each reached through a customer entry whose filter matches the test customer, every customer, or
 * nobody. It also adds four products that differ in price and active flag, and one employee
 * channel with entry filters for customers, projects and business relations. Each test then calls
 * a client lookup and checks which records the returned query yields, or that it returns null.
 */
using System;
using System.Data.Services;
using System.Data.Services.Client;
using System.Linq;
using System.Xml.Linq;
using BrareLin.Clients;
using BrareLin.Utils;
using Enterprise.StandIns;
using SolleRio.DataModel;
using Xunit;

namespace Enterprise.Tests.Reporting
{
    public class SalesChannelTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, so each test registers its own freshly seeded service.
        /// </summary>
        private readonly Uri url = new Uri("http://127.0.0.1/channels-" + Guid.NewGuid().ToString("N") + "/");
        private readonly SolleRioDataService service = new SolleRioDataService();
        private readonly Customer customer = new Customer { Id = Guid.NewGuid() };
        private readonly Employee employee = new Employee { Id = Guid.NewGuid() };

        public SalesChannelTests()
        {
            InMemoryDataService.Register(url, service);
            var shop = new SalesChannel { Id = Guid.NewGuid() };
            // shop has a name filter plus an entry with an empty filter; the expected results show
            // that this empty entry adds no products.
            shop.ChannelEntries.Add(new SalesChannelEntry { Id = Guid.NewGuid(), Filter = "[Name] = 'Shirt'" });
            shop.ChannelEntries.Add(new SalesChannelEntry { Id = Guid.NewGuid(), Filter = "" });
            var outlet = new SalesChannel { Id = Guid.NewGuid() };
            // outlet keeps only active products priced under 5, which is Socks among the seeded
            // ones.
            outlet.ChannelEntries.Add(new SalesChannelEntry { Id = Guid.NewGuid(), Filter = "[SalesPrice] < 5 And [Active] = true" });
            var closed = new SalesChannel { Id = Guid.NewGuid() };
            closed.ChannelEntries.Add(new SalesChannelEntry { Id = Guid.NewGuid(), Filter = "[Name] = 'Coat'" });
            // The empty filter links outlet to every customer; closed is linked only through a
            // random id, so the test customer never reaches Coat.
            service.Set<CustomerChannelEntry>("CustomerChannelEntries").AddRange(new[]
            {
                new CustomerChannelEntry { Id = Guid.NewGuid(), Filter = "[Id] = '" + customer.Id + "'", Channel = shop },
                new CustomerChannelEntry { Id = Guid.NewGuid(), Filter = "", Channel = outlet },
                new CustomerChannelEntry { Id = Guid.NewGuid(), Filter = "[Id] = '" + Guid.NewGuid() + "'", Channel = closed },
            });
            service.Set<Product>("Products").AddRange(new Product[]
            {
                new SimpleProduct { Id = Guid.NewGuid(), Name = "Shirt", SalesPrice = 20, Active = true },
                new SimpleProduct { Id = Guid.NewGuid(), Name = "Socks", SalesPrice = 3, Active = true },
                new SimpleProduct { Id = Guid.NewGuid(), Name = "Belt", SalesPrice = 4, Active = false },
                new SimpleProduct { Id = Guid.NewGuid(), Name = "Coat", SalesPrice = 2, Active = false },
            });

            var employeeChannel = new EmployeeSalesChannel { Id = Guid.NewGuid() };
            // The customer filter selects only the test customer of the two added to Customers
            // below.
            employeeChannel.CustomerChannelEntries.Add(new EmployeeCustomerChannelEntry { Id = Guid.NewGuid(), Filter = "[Id] = '" + customer.Id + "'" });
            // Matches any project whose id is not the empty guid.
            employeeChannel.ProjectChannelEntries.Add(new EmployeeProjectChannelEntry { Id = Guid.NewGuid(), Filter = "Not [Id] = '" + Guid.Empty + "'" });
            // An empty business-relation filter; the tests expect this to give null instead of a
            // query over all relations.
            employeeChannel.BusinessRelChannelEntries.Add(new EmployeeBusinessRelChannelEntry { Id = Guid.NewGuid(), Filter = "" });
            service.Set<EmployeeSalesChannelEntry>("EmployeeSalesChannelEntries").Add(
                new EmployeeSalesChannelEntry { Id = Guid.NewGuid(), Filter = "[Id] = '" + employee.Id + "'", Channel = employeeChannel });
            service.Set<Customer>("Customers").AddRange(new[] { new Customer { Id = customer.Id }, new Customer { Id = Guid.NewGuid() } });
            // The task set holds one Project and one plain PlanableTask, so the project lookup can
            // be checked for returning only Project instances.
            service.Set<PlanableTask>("PlanableTasks").AddRange(new[] { new Project { Id = Guid.NewGuid() }, new PlanableTask { Id = Guid.NewGuid() } });
            service.Set<BusinessRelation>("BusinessRelations").Add(new BusinessRelation { Id = Guid.NewGuid() });
        }

        public void Dispose()
        {
            InMemoryDataService.Unregister(url);
        }

        private SolleRioDataModel Client() => WcfUtility.CreateSolleRioDataServiceClient(null, url.ToString());

        [Fact]
        public void CustomerSeesTheProductsOfTheChannelsItsEntriesMatch()
        {
            var products = Client().GetSalesChannelProducts(customer);

            // The result is an unexecuted service query; ToList runs it.
            Assert.IsType<DataServiceQuery<Product>>(products);
            // Shirt comes through shop's name filter and Socks through outlet. Belt is inactive
            // and Coat is reachable only through closed.
            Assert.Equal(new[] { "Shirt", "Socks" }, products.ToList().Select(p => p.Name).OrderBy(n => n));
            Assert.Null(Client().GetSalesChannelProducts(null));
        }

        [Fact]
        public void FiltersThroughTheProductsVendorAreEvaluatedOnTheService()
        {
            var carrier = new Vendor { Id = Guid.NewGuid(), Name = "Carrier AS", City = "Oslo" };
            service.Set<Vendor>("Vendors").Add(carrier);
            // The other seeded products have no vendor, so vendor-based filters can match only
            // Crate.
            service.Set<Product>("Products").Add(new SimpleProduct { Id = Guid.NewGuid(), Name = "Crate", SalesPrice = 50, Vendor = carrier });
            var freight = new SalesChannel { Id = Guid.NewGuid() };
            freight.ChannelEntries.Add(new SalesChannelEntry { Id = Guid.NewGuid(), Filter = "[Vendor.Name] = 'Carrier AS'" });
            service.Set<CustomerChannelEntry>("CustomerChannelEntries").Add(new CustomerChannelEntry { Id = Guid.NewGuid(), Filter = "", Channel = freight });
            // The dashboard filters the object source with the component name products to vendors
            // in Oslo.
            var dashboard = XDocument.Parse("<Dashboard><Parameters /><DataSources><ObjectDataSource ComponentName='products' Name='Products'>" +
                "<Filter>[Vendor.City] = 'Oslo'</Filter></ObjectDataSource></DataSources></Dashboard>");

            Assert.Contains("Crate", Client().GetSalesChannelProducts(customer).ToList().Select(p => p.Name));
            Assert.Equal(new[] { "Crate" }, Client().Products.ApplyDashboardFilter(dashboard, "products").Cast<Product>().Select(p => p.Name));
        }

        [Fact]
        public void NoMatchingChannelGivesNoQuery()
        {
            // Removing the entries with empty filters leaves only id-specific links, so an unknown
            // customer matches no channel.
            service.Set<CustomerChannelEntry>("CustomerChannelEntries").RemoveAll(e => e.Filter == "");
            Assert.Null(Client().GetSalesChannelProducts(new Customer { Id = Guid.NewGuid() }));
        }

        [Fact]
        public void EmployeeSeesTheCustomersProjectsAndRelationsOfItsChannels()
        {
            var client = Client();

            Assert.Equal(new[] { customer.Id }, client.GetEmployeeSalesChannelCustomers(employee).ToList().Select(c => c.Id));
            Assert.IsType<Project>(client.GetEmployeeSalesChannelProjects(employee).ToList().Single());
            // Expected null even though the employee matches a channel, because its only
            // business-relation entry has an empty filter.
            Assert.Null(client.GetEmployeeSalesChannelBusinessRelations(employee));
            // An employee matching no channel entry gets null, not an empty query.
            Assert.Null(client.GetEmployeeSalesChannelCustomers(new Employee { Id = Guid.NewGuid() }));
            Assert.Null(client.GetEmployeeSalesChannelProjects(null));
        }
    }
}
