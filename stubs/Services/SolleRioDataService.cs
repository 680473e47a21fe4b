// Stand-in for the SolleRio data service (a cloud server that cannot be had here): an in-process
// data service with the entity sets SolleRioDataModel reads and writes, in memory, and the service
// operation GetStorageAccount answering with the organization's storage account.
using System.Collections.Generic;
using System.Data.Services;
using BrareLin.Clients.Organization;
using SolleRio.DataModel;

namespace Enterprise.StandIns
{
    public class SolleRioDataService : InMemoryDataService
    {
        public SolleRioDataService()
        {
            Add<Product>("Products");
            Add<ProductDimension>("ProductDimensions");
            Add<Currency>("Currencies");
            Add<Unit>("Units");
            Add<BarcodeType>("BarcodeTypes");
            Add<PayrollCategory>("PayrollCategories");
            Add<DiscountGroup>("DiscountGroups");
            Add<ProductCatalog>("ProductCatalogs");
            Add<PriceList>("PriceLists");
            Add<PriceListLine>("PriceListLines");
            Add<Vendor>("Vendors");
            Add<UnitConversion>("UnitConversions");
            Add<Barcode>("Barcodes");
            Add<Image>("Images");
            Add<ImageReference>("ImageReferences");
            Add<ImageFolder>("ImageFolders");
            Add<ProductGroup>("ProductGroups");
            Add<ProductCategory>("ProductCategories");
            Add<TimeCategory>("TimeCategories");
            Add<CustomerChannelEntry>("CustomerChannelEntries");
            Add<EmployeeSalesChannelEntry>("EmployeeSalesChannelEntries");
            Add<Customer>("Customers");
            Add<PlanableTask>("PlanableTasks");
            Add<BusinessRelation>("BusinessRelations");
            Add<FileContent>("FileContents");
            Add<ArchivedDocument>("ArchivedDocuments");
            Operations["GetStorageAccount"] = options => StorageAccount == null ? new StorageAccountInfo[0] : new[] { StorageAccount };
        }

        /// <summary>
        /// The organization's storage account; none until set.
        /// </summary>
        public StorageAccountInfo StorageAccount { get; set; }

        public List<T> Set<T>(string name)
        {
            return (List<T>)EntitySets[name];
        }

        private void Add<T>(string name)
        {
            EntitySets[name] = new List<T>();
        }
    }
}
