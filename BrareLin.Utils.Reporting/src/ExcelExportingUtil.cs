/*
 * Exports products to a spreadsheet document and copies their images to a sibling folder. The
 * single method walks every product, writes one row per simple product, and loads missing related
 * entities on demand through the data service. Each related entity is recorded once in a
 * Guid-keyed dictionary, and the product row refers to it by its Id, with pipe-separated Ids where
 * there are several. Once all products are done, each dictionary is written to its own lookup
 * sheet in a fixed order. Image blobs are then downloaded into the images folder, and download
 * failures are reported through an optional callback instead of ending the export.
 */
using DevExpress.Data.Filtering;
using DevExpress.Export.Xl;
using BrareLin.Clients.Organization;
using SolleRio.DataModel;
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.IO;
using System.Linq;

namespace BrareLin.Utils
{
    public partial class ExcelExportingUtil
    {
        /// <summary>
        /// Writes the product sheet and then the lookup sheets into fileName, and saves image files
        /// under "&lt;name&gt;_Images" next to it; beforeExport reports progress per product and
        /// onError receives image download messages; products is enumerated twice, once to count
        /// and once to export, so it must yield the same items both times.
        /// </summary>
        public static void ExportProducts(string fileName, SolleRioDataModel dataService, IEnumerable<Product> products, Action<int, int, Product> beforeExport = null, Action<string> onError = null, bool includeCatalog = true, XlDocumentFormat exportFormat = XlDocumentFormat.Xlsx)
        {
            // The storage account is fetched and checked before any folder or file is created, so
            // a missing account leaves the disk untouched; the same account is reused for every
            // image download at the end.
            var storageAccount = dataService.GetStorageAccount();
            if (storageAccount == null)
            {
                throw new ApplicationException("Storage account is empty. Please configure your storage account and try again.");
            }

            // For fileName "C:\out\products.xlsx" this gives "C:\out\products_Images"; downloaded
            // images are written here as "<image Id><blob extension>".
            var imagesPath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_Images");
            // An existing folder is kept as is, so files from an earlier export with the same name
            // stay there and same-named files are overwritten.
            if (!Directory.Exists(imagesPath))
            {
                Directory.CreateDirectory(imagesPath);
            }


            // The exporter type follows exportFormat; only when it is the CSV exporter is the
            // value separator switched to a semicolon, and the other formats keep their defaults.
            var exporter = XlExport.CreateExporter(exportFormat);
            if (exporter is DevExpress.XtraExport.Csv.CsvDataAwareExporter)
            {
                ((DevExpress.XtraExport.Csv.CsvDataAwareExporter)exporter).Options.ValueSeparator = ';';
            }

            // FileMode.Create replaces any existing file of that name; the stream and document
            // stay open until every sheet below has been written.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            using (var document = exporter.CreateDocument(stream))
            {
                // These maps gather each related entity met while walking the products, keyed by
                // Id, so that each one is written once on its lookup sheet however many products
                // share it; they must be complete before the lookup sheets are written, which is
                // why those sheets come after the product loop.
                var colorDimensions = new Dictionary<Guid, ColorDimension>();
                var sizeDimensions = new Dictionary<Guid, SizeDimension>();
                var configDimensions = new Dictionary<Guid, ConfigDimension>();
                var barcodes = new Dictionary<Guid, Barcode>();
                var barcodeTypes = new Dictionary<Guid, BarcodeType>();
                var discountGroups = new Dictionary<Guid, DiscountGroup>();
                var timeCategories = new Dictionary<Guid, TimeCategory>();
                var payrollCategories = new Dictionary<Guid, PayrollCategory>();
                var timeCategoryGroups = new Dictionary<Guid, TimeCategoryGroup>();
                var timeSplitRules = new Dictionary<Guid, TimeSplitRule>();
                var units = new Dictionary<Guid, Unit>();
                var unitConversions = new Dictionary<Guid, UnitConversion>();
                var vendors = new Dictionary<Guid, Vendor>();
                var shipmentVendors = new Dictionary<Guid, ShipmentVendor>();
                var priceLists = new Dictionary<Guid, PriceList>();
                var priceListLines = new Dictionary<Guid, PriceListLine>();
                var currencies = new Dictionary<Guid, Currency>();
                var productGroups = new Dictionary<Guid, ProductGroup>();
                var productCategories = new Dictionary<Guid, ProductCategory>();
                var images = new Dictionary<Guid, ClassicStorageAccountImage>();
                var imageFolders = new Dictionary<Guid, ImageFolder>();

                // Each sheet is opened in its own using block and disposed before the next one is
                // created, so sheets are written one after another in the order of this method.
                using (var simpleSheet = CreateSheet_SimpleProducts(document))
                {
                    // count is 1-based when passed to beforeExport, so for three products the
                    // callback sees (1,3), (2,3), (3,3).
                    var count = 0;
                    var productsCount = products.Count();
                    foreach (var product in products)
                    {
                        count++;
                        // The callback runs for every product, including ones that are not
                        // SimpleProduct and so get no row, which keeps the progress count in step
                        // with productsCount.
                        if (beforeExport != null)
                            beforeExport(count, productsCount, product);
                        // Only SimpleProduct instances are written; any other Product subtype
                        // still moves the counter forward but adds nothing to any sheet or
                        // dictionary.
                        if (product is SimpleProduct)
                        {
                            var simpleProduct = (SimpleProduct)product;

                            // The cells are appended in a fixed order that must match the columns
                            // set up by CreateSheet_SimpleProducts; adding or moving a cell here
                            // means changing that column list in the same way.
                            using (var row = simpleSheet.CreateRow())
                            {
                                AddCell(row, simpleProduct.Id);
                                AddCell(row, simpleProduct.ProductId);
                                AddCell(row, simpleProduct.SKU);
                                AddCell(row, simpleProduct.Name);
                                AddCell(row, simpleProduct.DisplayName);
                                AddCell(row, simpleProduct.Description);
                                // The item type is written as a decimal parsed from its string
                                // form, which only works when that string is numeric.
                                AddCell(row, decimal.Parse(simpleProduct.ItemTypeEnum.ToString()));
                                AddCell(row, simpleProduct.Blocked);
                                AddCell(row, simpleProduct.Active);
                                AddCell(row, simpleProduct.SalesPrice);
                                AddCell(row, simpleProduct.CostPrice);
                                AddCell(row, simpleProduct.Quantity);
                                AddCell(row, simpleProduct.Width);
                                AddCell(row, simpleProduct.Depth);
                                AddCell(row, simpleProduct.Height);
                                AddCell(row, simpleProduct.Workstation);
                                AddCell(row, simpleProduct.Printer);
                                AddCell(row, simpleProduct.OnRequest);
                                AddCell(row, simpleProduct.ExternalId);

                                // Multi-valued references are written as Ids joined by "|", with
                                // no leading or trailing separator: colors A and B give "A|B", and
                                // no colors give an empty cell.
                                var colors = string.Empty;
                                // The collection is fetched from the service only when it is null
                                // or empty, so collections already loaded on the entity are used
                                // without another request; an empty result still leaves an empty
                                // cell.
                                if (simpleProduct.Colors == null || simpleProduct.Colors.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "Colors");
                                }
                                if (simpleProduct.Colors.Count > 0)
                                {
                                    foreach (var color in simpleProduct.Colors)
                                    {
                                        // Each color is recorded once by Id for the
                                        // ColorDimensions sheet, while its Id is still appended to
                                        // every product row that uses it.
                                        if (!colorDimensions.ContainsKey(color.Id))
                                            colorDimensions.Add(color.Id, color);

                                        // The separator is added before every Id except the first,
                                        // judged by whether the string built so far is still
                                        // empty.
                                        if (!string.IsNullOrEmpty(colors))
                                            colors += "|";
                                        colors += color.Id.ToString();
                                    }
                                }
                                AddCell(row, colors);

                                // Sizes follow the same load, record and join pattern as colors
                                // and feed the SizeDimensions sheet.
                                var sizes = string.Empty;
                                if (simpleProduct.Sizes == null || simpleProduct.Sizes.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "Sizes");
                                }
                                if (simpleProduct.Sizes.Count > 0)
                                {
                                    foreach (var size in simpleProduct.Sizes)
                                    {
                                        if (!sizeDimensions.ContainsKey(size.Id))
                                            sizeDimensions.Add(size.Id, size);

                                        if (!string.IsNullOrEmpty(sizes))
                                            sizes += "|";
                                        sizes += size.Id.ToString();
                                    }
                                }
                                AddCell(row, sizes);

                                // Configs follow the same pattern and feed the ConfigDimensions
                                // sheet.
                                var configs = string.Empty;
                                if (simpleProduct.Configs == null || simpleProduct.Configs.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "Configs");
                                }
                                if (simpleProduct.Configs.Count > 0)
                                {
                                    foreach (var config in simpleProduct.Configs)
                                    {
                                        if (!configDimensions.ContainsKey(config.Id))
                                            configDimensions.Add(config.Id, config);

                                        if (!string.IsNullOrEmpty(configs))
                                            configs += "|";
                                        configs += config.Id.ToString();
                                    }
                                }
                                AddCell(row, configs);

                                // Barcodes are joined the same way, and each one's BarcodeType is
                                // also collected for the BarcodeTypes sheet.
                                var barcodesValue = string.Empty;
                                if (simpleProduct.Barcodes == null || simpleProduct.Barcodes.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "Barcodes");
                                }
                                if (simpleProduct.Barcodes.Count > 0)
                                {
                                    foreach (var barcode in simpleProduct.Barcodes)
                                    {
                                        // The type is loaded for every barcode whose type is null,
                                        // even a barcode seen on an earlier product, because this
                                        // check runs before the barcode dictionary lookup.
                                        if (barcode.BarcodeType == null)
                                        {
                                            dataService.LoadProperty(barcode, "BarcodeType");
                                        }
                                        // A barcode with no type after loading is still recorded
                                        // and listed; only the type entry is skipped, and its row
                                        // on the Barcodes sheet gets an empty type cell.
                                        if (barcode.BarcodeType != null && !barcodeTypes.ContainsKey(barcode.BarcodeType.Id))
                                        {
                                            barcodeTypes.Add(barcode.BarcodeType.Id, barcode.BarcodeType);
                                        }
                                        if (!barcodes.ContainsKey(barcode.Id))
                                            barcodes.Add(barcode.Id, barcode);

                                        if (!string.IsNullOrEmpty(barcodesValue))
                                            barcodesValue += "|";
                                        barcodesValue += barcode.Id.ToString();
                                    }
                                }
                                AddCell(row, barcodesValue);

                                // A single reference: the cell holds the group's Id, or stays
                                // empty when no group is set even after loading.
                                var discountGroup = string.Empty;
                                if (simpleProduct.DiscountGroup == null)
                                {
                                    dataService.LoadProperty(simpleProduct, "DiscountGroup");
                                }
                                if (simpleProduct.DiscountGroup != null)
                                {
                                    if (!discountGroups.ContainsKey(simpleProduct.DiscountGroup.Id))
                                        discountGroups.Add(simpleProduct.DiscountGroup.Id, simpleProduct.DiscountGroup);

                                    discountGroup = simpleProduct.DiscountGroup.Id.ToString();
                                }
                                AddCell(row, discountGroup);

                                // The project category is recorded in the timeCategories map,
                                // which also takes the override categories of split rules, so the
                                // TimeCategory sheet covers both.
                                var projectCategory = string.Empty;
                                if (simpleProduct.ProjectCategory == null)
                                {
                                    dataService.LoadProperty(simpleProduct, "ProjectCategory");
                                }
                                if (simpleProduct.ProjectCategory != null)
                                {
                                    if (!timeCategories.ContainsKey(simpleProduct.ProjectCategory.Id))
                                        timeCategories.Add(simpleProduct.ProjectCategory.Id, simpleProduct.ProjectCategory);

                                    // PayrollCategory is loaded only for a product's own project
                                    // category; time categories reached only through a split
                                    // rule's OverrideCategory show a payroll Id on their sheet
                                    // only if it was already populated.
                                    if (simpleProduct.ProjectCategory.PayrollCategory == null)
                                    {
                                        dataService.LoadProperty(simpleProduct.ProjectCategory, "PayrollCategory");
                                    }
                                    if (simpleProduct.ProjectCategory.PayrollCategory != null && !payrollCategories.ContainsKey(simpleProduct.ProjectCategory.PayrollCategory.Id))
                                        payrollCategories.Add(simpleProduct.ProjectCategory.PayrollCategory.Id, simpleProduct.ProjectCategory.PayrollCategory);

                                    // Split rules are loaded when the collection is null or empty,
                                    // and each one is recorded once.
                                    if (simpleProduct.ProjectCategory.SplitRules == null || simpleProduct.ProjectCategory.SplitRules.Count <= 0)
                                    {
                                        dataService.LoadProperty(simpleProduct.ProjectCategory, "SplitRules");
                                    }
                                    if (simpleProduct.ProjectCategory.SplitRules != null)
                                    {
                                        foreach (var splitRule in simpleProduct.ProjectCategory.SplitRules)
                                        {
                                            // The override category is looked up only the first
                                            // time a rule Id is seen, so a rule shared by several
                                            // categories costs one load at most.
                                            if (!timeSplitRules.ContainsKey(splitRule.Id))
                                            {
                                                // When loading leaves OverrideCategory null, the
                                                // rule is still recorded and its override cell on
                                                // the TimeSplitRule sheet stays empty.
                                                if (splitRule.OverrideCategory == null)
                                                {
                                                    dataService.LoadProperty(splitRule, "OverrideCategory");
                                                }
                                                if (splitRule.OverrideCategory != null && !timeCategories.ContainsKey(splitRule.OverrideCategory.Id))
                                                    timeCategories.Add(splitRule.OverrideCategory.Id, splitRule.OverrideCategory);
                                                timeSplitRules.Add(splitRule.Id, splitRule);
                                            }
                                        }
                                    }

                                    // Override split rules are loaded the same way but recorded
                                    // without loading their own OverrideCategory, so their
                                    // override cell depends on what was already populated, unless
                                    // the same rule also appeared in some category's SplitRules
                                    // first.
                                    if (simpleProduct.ProjectCategory.OverrideSplitRules == null || simpleProduct.ProjectCategory.OverrideSplitRules.Count <= 0)
                                    {
                                        dataService.LoadProperty(simpleProduct.ProjectCategory, "OverrideSplitRules");
                                    }
                                    if (simpleProduct.ProjectCategory.OverrideSplitRules != null)
                                    {
                                        foreach (var splitRule in simpleProduct.ProjectCategory.OverrideSplitRules)
                                        {
                                            // A rule met in both collections is stored once, under
                                            // whichever of the two reached it first.
                                            if (!timeSplitRules.ContainsKey(splitRule.Id))
                                                timeSplitRules.Add(splitRule.Id, splitRule);
                                        }
                                    }

                                    // The product cell holds only the project category's Id;
                                    // payroll and split rule data reach the sheet only through the
                                    // lookup sheets.
                                    projectCategory = simpleProduct.ProjectCategory.Id.ToString();
                                }
                                AddCell(row, projectCategory);

                                // Unit is a single reference handled like the discount group: Id
                                // in the cell, empty when none.
                                var unit = string.Empty;
                                if (simpleProduct.Unit == null)
                                {
                                    dataService.LoadProperty(simpleProduct, "Unit");
                                }
                                if (simpleProduct.Unit != null)
                                {
                                    if (!units.ContainsKey(simpleProduct.Unit.Id))
                                        units.Add(simpleProduct.Unit.Id, simpleProduct.Unit);

                                    unit = simpleProduct.Unit.Id.ToString();
                                }
                                AddCell(row, unit);

                                // Conversions are joined by Id like colors; the Unit of each
                                // conversion is needed later for the UnitConversion sheet.
                                var unitConversion = string.Empty;
                                if (simpleProduct.UnitConversions == null || simpleProduct.UnitConversions.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "UnitConversions");
                                }
                                if (simpleProduct.UnitConversions.Count > 0)
                                {
                                    foreach (var uc in simpleProduct.UnitConversions)
                                    {
                                        // The conversion's Unit is loaded only the first time its
                                        // Id is seen, and that Unit is not added to the units map,
                                        // so the Unit sheet lists only units set directly on
                                        // products.
                                        if (!unitConversions.ContainsKey(uc.Id))
                                        {
                                            if (uc.Unit == null)
                                            {
                                                dataService.LoadProperty(uc, "Unit");
                                            }
                                            unitConversions.Add(uc.Id, uc);
                                        }

                                        // Every conversion Id is appended to the product cell,
                                        // including ones already recorded for an earlier product.
                                        if (!string.IsNullOrEmpty(unitConversion))
                                            unitConversion += "|";
                                        unitConversion += uc.Id.ToString();
                                    }
                                }
                                AddCell(row, unitConversion);

                                // A vendor goes into exactly one of two cells by runtime type: a
                                // ShipmentVendor fills the shipment vendor cell and leaves the
                                // vendor cell empty, and any other vendor does the opposite; both
                                // stay empty when the product has none.
                                var vendor = string.Empty;
                                var shipmentVendor = string.Empty;
                                if (simpleProduct.Vendor == null)
                                {
                                    dataService.LoadProperty(simpleProduct, "Vendor");
                                }
                                if (simpleProduct.Vendor != null)
                                {
                                    // ShipmentVendor is tested first and kept in its own map, so
                                    // it appears on the ShipmentVendor sheet and never on the
                                    // Vendor sheet.
                                    if (simpleProduct.Vendor is ShipmentVendor)
                                    {
                                        if (!shipmentVendors.ContainsKey(simpleProduct.Vendor.Id))
                                            shipmentVendors.Add(simpleProduct.Vendor.Id, (ShipmentVendor)simpleProduct.Vendor);

                                        shipmentVendor = simpleProduct.Vendor.Id.ToString();
                                    }
                                    else
                                    {
                                        if (!vendors.ContainsKey(simpleProduct.Vendor.Id))
                                            vendors.Add(simpleProduct.Vendor.Id, simpleProduct.Vendor);

                                        vendor = simpleProduct.Vendor.Id.ToString();
                                    }

                                    // Price list and currency are collected for both vendor kinds,
                                    // since both vendor sheets write their Ids.
                                    if (simpleProduct.Vendor.PriceList == null)
                                    {
                                        dataService.LoadProperty(simpleProduct.Vendor, "PriceList");
                                    }
                                    // The price list's lines are loaded and recorded only when the
                                    // price list is seen for the first time; later products with
                                    // the same vendor or list skip this block.
                                    if (simpleProduct.Vendor.PriceList != null && !priceLists.ContainsKey(simpleProduct.Vendor.PriceList.Id))
                                    {
                                        priceLists.Add(simpleProduct.Vendor.PriceList.Id, simpleProduct.Vendor.PriceList);

                                        if (simpleProduct.Vendor.PriceList.PriceListLines == null || simpleProduct.Vendor.PriceList.PriceListLines.Count <= 0)
                                        {
                                            dataService.LoadProperty(simpleProduct.Vendor.PriceList, "PriceListLines");
                                        }

                                        // The null-conditional check lets a list whose lines are
                                        // still null after loading be skipped without error, so
                                        // that list's cell on the PriceList sheet stays empty.
                                        if (simpleProduct.Vendor.PriceList.PriceListLines?.Count > 0)
                                        {
                                            foreach (var priceListLine in simpleProduct.Vendor.PriceList.PriceListLines)
                                            {
                                                if (!priceListLines.ContainsKey(priceListLine.Id))
                                                    priceListLines.Add(priceListLine.Id, priceListLine);
                                            }
                                        }
                                    }

                                    // Currency is loaded on the vendor when missing and recorded
                                    // once by Id for the Currency sheet.
                                    if (simpleProduct.Vendor.Currency == null)
                                    {
                                        dataService.LoadProperty(simpleProduct.Vendor, "Currency");
                                    }
                                    if (simpleProduct.Vendor.Currency != null && !currencies.ContainsKey(simpleProduct.Vendor.Currency.Id))
                                        currencies.Add(simpleProduct.Vendor.Currency.Id, simpleProduct.Vendor.Currency);
                                }
                                AddCell(row, vendor);
                                AddCell(row, shipmentVendor);

                                // The group and its ParentGroup are loaded here before the helper
                                // runs, so the helper is handed a group with its parent already
                                // fetched when one exists.
                                if (simpleProduct.ProductGroup == null)
                                {
                                    dataService.LoadProperty(simpleProduct, "ProductGroup");
                                }
                                if (simpleProduct.ProductGroup != null)
                                {
                                    if (!productGroups.ContainsKey(simpleProduct.ProductGroup.Id))
                                        productGroups.Add(simpleProduct.ProductGroup.Id, simpleProduct.ProductGroup);
                                    if (simpleProduct.ProductGroup.ParentGroup == null)
                                    {
                                        dataService.LoadProperty(simpleProduct.ProductGroup, "ParentGroup");
                                    }
                                }
                                // The helper gets the service and the shared productGroups and
                                // images maps, and its return value is written as the product
                                // group cell, called even when the product has no group.
                                var productGroup = ExtractProductGroup(dataService, simpleProduct.ProductGroup, productGroups, images);
                                AddCell(row, productGroup);

                                // Categories are loaded like the other collections and then
                                // passed, with the shared category and image maps, to the helper
                                // whose result fills the categories cell.
                                if (simpleProduct.Categories == null || simpleProduct.Categories.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "Categories");
                                }
                                var categories = ExtractProductCategories(dataService, simpleProduct.Categories, productCategories, images);
                                AddCell(row, categories);

                                // Related products are loaded when null or empty and turned into a
                                // single cell value by the helper; they are not added to any map
                                // or lookup sheet.
                                if (simpleProduct.RelatedProducts == null || simpleProduct.RelatedProducts.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "RelatedProducts");
                                }
                                var relatedProducts = ExtractRelatedProducts(dataService, simpleProduct.RelatedProducts);
                                AddCell(row, relatedProducts);

                                // The product's Image is a link entity that holds the actual image
                                // in its own Image property; both levels are loaded when the outer
                                // one is missing.
                                var image = string.Empty;
                                // The inner image is loaded only together with the outer link; if
                                // the link was already present but its inner image was not, that
                                // image is not fetched here and the cell stays empty.
                                if (simpleProduct.Image == null)
                                {
                                    dataService.LoadProperty(simpleProduct, "Image");
                                    if (simpleProduct.Image != null)
                                        dataService.LoadProperty(simpleProduct.Image, "Image");
                                }
                                // Only ClassicStorageAccountImage is exported, because only it is
                                // collected for the image sheet and downloaded; any other image
                                // type leaves the cell empty.
                                if (simpleProduct.Image?.Image is ClassicStorageAccountImage)
                                {
                                    if (!images.ContainsKey(simpleProduct.Image.Image.Id))
                                        images.Add(simpleProduct.Image.Image.Id, (ClassicStorageAccountImage)simpleProduct.Image.Image);

                                    image = simpleProduct.Image.Image.Id.ToString();
                                }
                                AddCell(row, image);

                                // Extra images use the same two-level link and type filter; Ids of
                                // other image types are left out of the joined string rather than
                                // written as gaps.
                                var extraImages = string.Empty;
                                if (simpleProduct.Images == null || simpleProduct.Images.Count <= 0)
                                {
                                    dataService.LoadProperty(simpleProduct, "Images");
                                }
                                if (simpleProduct.Images.Count > 0)
                                {
                                    foreach (var extraImage in simpleProduct.Images)
                                    {
                                        // Unlike the main image, the inner image of each extra
                                        // image is loaded whenever it is null, even when the link
                                        // itself was already loaded.
                                        if (extraImage.Image == null)
                                        {
                                            dataService.LoadProperty(extraImage, "Image");
                                        }
                                        if (extraImage.Image is ClassicStorageAccountImage)
                                        {
                                            if (!images.ContainsKey(extraImage.Image.Id))
                                                images.Add(extraImage.Image.Id, (ClassicStorageAccountImage)extraImage.Image);

                                            if (!string.IsNullOrEmpty(extraImages))
                                                extraImages += "|";
                                            extraImages += extraImage.Image.Id.ToString();
                                        }
                                    }
                                }
                                AddCell(row, extraImages);

                                // The three text fields close the row and are written last to
                                // match the last columns of the product sheet.
                                AddCell(row, simpleProduct.TeaserText);
                                AddCell(row, simpleProduct.ProductText);
                                AddCell(row, simpleProduct.TechnicalText);
                            }
                        }
                    }
                }

                #region Barcodes

                // From here each lookup sheet writes one row per map entry, after all products
                // have been walked, so every entity any product referenced is included once.
                using (var barcodes_Sheet = CreateSheet_Barcodes(document))
                {
                    foreach (var barcode in barcodes)
                    {
                        using (var row = barcodes_Sheet.CreateRow())
                        {
                            AddCell(row, barcode.Value.Id);
                            AddCell(row, barcode.Value.BarcodeString);
                            // The type Id is written via null-conditional access, so a barcode
                            // whose type never loaded gets an empty cell rather than an error.
                            AddCell(row, barcode.Value.BarcodeType?.Id);
                        }
                    }
                }

                #endregion

                #region DiscountGroup

                // One row per discount group referenced by at least one exported product.
                using (var dg_Sheet = CreateSheet_DiscountGroups(document))
                {
                    foreach (var discountGroup in discountGroups)
                    {
                        using (var row = dg_Sheet.CreateRow())
                        {
                            AddCell(row, discountGroup.Value.Id);
                            AddCell(row, discountGroup.Value.DiscountGroupId);
                            AddCell(row, discountGroup.Value.Name);
                            AddCell(row, discountGroup.Value.Code);
                        }
                    }
                }
                #endregion

                #region TimeCategory

                // Rows cover project categories of products and override categories of split
                // rules, each once.
                using (var tc_Sheet = CreateSheet_TimeCategory(document))
                {
                    foreach (var timeCategory in timeCategories)
                    {
                        using (var row = tc_Sheet.CreateRow())
                        {
                            AddCell(row, timeCategory.Value.Id);
                            AddCell(row, timeCategory.Value.CategoryId);
                            AddCell(row, timeCategory.Value.Name);
                            // Registration type and rounding are written as decimals parsed from
                            // their string forms, as with the item type on the product sheet.
                            AddCell(row, decimal.Parse(timeCategory.Value.RegistrationTypeEnum.ToString()));
                            AddCell(row, decimal.Parse(timeCategory.Value.RoundingEnum.ToString()));
                            AddCell(row, timeCategory.Value.MaxHoursPerDay);
                            AddCell(row, timeCategory.Value.MaxHoursEnabled);
                            AddCell(row, timeCategory.Value.Active);
                            // Only categories reached as a product's project category had
                            // PayrollCategory loaded; the rest show it only if it was already
                            // populated.
                            AddCell(row, timeCategory.Value.PayrollCategory?.Id);

                            // TimeCategoryGroups are not loaded anywhere in this method, so this
                            // cell is filled only when the collection was already populated on the
                            // entity.
                            var timeCategoryGroupsValue = string.Empty;
                            if (timeCategory.Value.TimeCategoryGroups != null)
                            {
                                foreach (var timeCategoryGroup in timeCategory.Value.TimeCategoryGroups)
                                {
                                    if (!string.IsNullOrEmpty(timeCategoryGroupsValue))
                                        timeCategoryGroupsValue += "|";
                                    timeCategoryGroupsValue += timeCategoryGroup.Id.ToString();
                                }
                            }
                            AddCell(row, timeCategoryGroupsValue);

                            // Split rule Ids here come from the category itself; the rules were
                            // loaded only for product project categories, so an override
                            // category's cell depends on what was already populated.
                            var splitRulesValue = string.Empty;
                            if (timeCategory.Value.SplitRules != null)
                            {
                                foreach (var timeSplitRule in timeCategory.Value.SplitRules)
                                {
                                    if (!string.IsNullOrEmpty(splitRulesValue))
                                        splitRulesValue += "|";
                                    splitRulesValue += timeSplitRule.Id.ToString();
                                }
                            }
                            AddCell(row, splitRulesValue);

                            // Override split rule Ids are joined the same way and refer to rows on
                            // the TimeSplitRule sheet.
                            var overrideSplitRulesValue = string.Empty;
                            if (timeCategory.Value.OverrideSplitRules != null)
                            {
                                foreach (var timeSplitRule in timeCategory.Value.OverrideSplitRules)
                                {
                                    if (!string.IsNullOrEmpty(overrideSplitRulesValue))
                                        overrideSplitRulesValue += "|";
                                    overrideSplitRulesValue += timeSplitRule.Id.ToString();
                                }
                            }
                            AddCell(row, overrideSplitRulesValue);
                            AddCell(row, timeCategory.Value.Description);
                        }
                    }
                }
                #endregion TimeCategory

                #region PayrollCategory

                // Only payroll categories of product project categories reach this sheet, because
                // that is the only place the map is filled.
                using (var pc_Sheet = CreateSheet_PayrollCategory(document))
                {
                    foreach (var payrollCategory in payrollCategories)
                    {
                        using (var row = pc_Sheet.CreateRow())
                        {
                            AddCell(row, payrollCategory.Value.Id);
                            AddCell(row, payrollCategory.Value.CategoryId);
                            AddCell(row, payrollCategory.Value.Name);
                            AddCell(row, payrollCategory.Value.Description);
                        }
                    }
                }
                #endregion

                #region TimeSplitRule

                // Holds the rules from both SplitRules and OverrideSplitRules, each written once.
                using (var tsr_Sheet = CreateSheet_TimeSplitRule(document))
                {
                    foreach (var timeSplitRule in timeSplitRules)
                    {
                        using (var row = tsr_Sheet.CreateRow())
                        {
                            AddCell(row, timeSplitRule.Value.Id);
                            AddCell(row, timeSplitRule.Value.RuleId);
                            AddCell(row, timeSplitRule.Value.Name);
                            AddCell(row, decimal.Parse(timeSplitRule.Value.DayOfWeekEnum.ToString()));
                            // The override category Id refers to a row on the TimeCategory sheet
                            // when the rule was reached through SplitRules, since those override
                            // categories were added to the time category map.
                            AddCell(row, timeSplitRule.Value.OverrideCategory?.Id);
                            AddCell(row, timeSplitRule.Value.StandardTime);
                            // Start and stop times are written as raw tick counts parsed to
                            // decimal, not as formatted times.
                            AddCell(row, decimal.Parse(timeSplitRule.Value.StartTime_Ticks.ToString()));
                            AddCell(row, decimal.Parse(timeSplitRule.Value.StopTime_Ticks.ToString()));
                            AddCell(row, timeSplitRule.Value.Enabled);
                            AddCell(row, timeSplitRule.Value.Description);
                        }
                    }
                }

                #endregion TimeSplitRule

                #region BarcodeType

                // Barcode types are collected from barcodes only, each once however many barcodes
                // share it.
                using (var bt_Sheet = CreateSheet_BarcodeTypes(document))
                {
                    foreach (var barcodeType in barcodeTypes)
                    {
                        using (var row = bt_Sheet.CreateRow())
                        {
                            AddCell(row, barcodeType.Value.Id);
                            AddCell(row, barcodeType.Value.BarcodeTypeId);
                            AddCell(row, barcodeType.Value.Name);
                            AddCell(row, barcodeType.Value.Code);
                        }
                    }
                }

                #endregion

                #region ColorDimension

                // Color dimensions are written with Id, own color Id, name and code, matching the
                // Ids joined into the product rows.
                using (var cd_Sheet = CreateSheet_ColorDimensions(document))
                {
                    foreach (var colorDimension in colorDimensions)
                    {
                        using (var row = cd_Sheet.CreateRow())
                        {
                            AddCell(row, colorDimension.Value.Id);
                            AddCell(row, colorDimension.Value.ColorId);
                            AddCell(row, colorDimension.Value.Name);
                            AddCell(row, colorDimension.Value.Code);
                        }
                    }
                }
                #endregion

                #region SizeDimension

                // Size dimensions follow the same four-column layout as colors.
                using (var sd_Sheet = CreateSheet_SizeDimensions(document))
                {
                    foreach (var sizeDimension in sizeDimensions)
                    {
                        using (var row = sd_Sheet.CreateRow())
                        {
                            AddCell(row, sizeDimension.Value.Id);
                            AddCell(row, sizeDimension.Value.SizeId);
                            AddCell(row, sizeDimension.Value.Name);
                            AddCell(row, sizeDimension.Value.Code);
                        }
                    }
                }
                #endregion

                #region ConfigDimension

                // Config dimensions follow the same four-column layout as colors and sizes.
                using (var cd_Sheet = CreateSheet_ConfigDimensions(document))
                {
                    foreach (var configDimension in configDimensions)
                    {
                        using (var row = cd_Sheet.CreateRow())
                        {
                            AddCell(row, configDimension.Value.Id);
                            AddCell(row, configDimension.Value.ConfigId);
                            AddCell(row, configDimension.Value.Name);
                            AddCell(row, configDimension.Value.Code);
                        }
                    }
                }
                #endregion

                #region Unit

                // Only units set directly on products are listed; units that appear only on
                // conversions are not added here.
                using (var u_Sheet = CreateSheet_Units(document))
                {
                    foreach (var uom in units)
                    {
                        using (var row = u_Sheet.CreateRow())
                        {
                            AddCell(row, uom.Value.Id);
                            AddCell(row, uom.Value.UnitId);
                            AddCell(row, uom.Value.Name);
                            AddCell(row, uom.Value.Code);
                        }
                    }
                }
                #endregion

                #region UnitConversion

                // Each conversion row holds its Id, its unit's Id and its quantity.
                using (var uc_Sheet = CreateSheet_UnitConversions(document))
                {
                    foreach (var unitConversion in unitConversions)
                    {
                        using (var row = uc_Sheet.CreateRow())
                        {
                            AddCell(row, unitConversion.Value.Id);
                            // The unit Id may point to a unit missing from the Unit sheet, because
                            // conversion units are not recorded in the units map.
                            AddCell(row, unitConversion.Value.Unit?.Id);
                            AddCell(row, unitConversion.Value.Quantity);
                        }
                    }
                }

                #endregion

                #region Vendor

                // Plain vendors only; ShipmentVendor instances go to the next sheet with the same
                // column layout.
                using (var v_Sheet = CreateSheet_Vendor(document))
                {
                    foreach (var vendor in vendors)
                    {
                        using (var row = v_Sheet.CreateRow())
                        {
                            AddCell(row, vendor.Value.Id);
                            AddCell(row, vendor.Value.VendorId);
                            AddCell(row, vendor.Value.Name);
                            AddCell(row, vendor.Value.VatNumber);
                            AddCell(row, vendor.Value.Phone);
                            AddCell(row, vendor.Value.Email);
                            // The resource color is written as a decimal parsed from its string
                            // form, so the sheet holds a number rather than a color name.
                            AddCell(row, decimal.Parse(vendor.Value.ResourceColor.ToString()));
                            AddCell(row, vendor.Value.Street);
                            AddCell(row, vendor.Value.ZipCode);
                            AddCell(row, vendor.Value.City);
                            AddCell(row, vendor.Value.Country);
                            AddCell(row, vendor.Value.State);
                            AddCell(row, vendor.Value.PriceList?.Id);
                            AddCell(row, vendor.Value.Currency?.Id);
                        }
                    }
                }
                #endregion

                #region ShipmentVendor

                // Same columns as the Vendor sheet, filled from the shipment vendor map.
                using (var sv_Sheet = CreateSheet_ShipmentVendor(document))
                {
                    foreach (var vendor in shipmentVendors)
                    {
                        using (var row = sv_Sheet.CreateRow())
                        {
                            AddCell(row, vendor.Value.Id);
                            AddCell(row, vendor.Value.VendorId);
                            AddCell(row, vendor.Value.Name);
                            AddCell(row, vendor.Value.VatNumber);
                            AddCell(row, vendor.Value.Phone);
                            AddCell(row, vendor.Value.Email);
                            AddCell(row, decimal.Parse(vendor.Value.ResourceColor.ToString()));
                            AddCell(row, vendor.Value.Street);
                            AddCell(row, vendor.Value.ZipCode);
                            AddCell(row, vendor.Value.City);
                            AddCell(row, vendor.Value.Country);
                            AddCell(row, vendor.Value.State);
                            AddCell(row, vendor.Value.PriceList?.Id);
                            AddCell(row, vendor.Value.Currency?.Id);
                        }
                    }
                }

                #endregion

                #region PriceList

                // Price lists are collected from vendors of both kinds, each once.
                using (var pl_Sheet = CreateSheet_PriceList(document))
                {
                    foreach (var priceList in priceLists)
                    {
                        using (var row = pl_Sheet.CreateRow())
                        {
                            AddCell(row, priceList.Value.Id);
                            AddCell(row, priceList.Value.PricelistId);
                            AddCell(row, priceList.Value.Name);
                            AddCell(row, priceList.Value.Description);
                            AddCell(row, decimal.Parse(priceList.Value.TypeEnum.ToString()));
                            AddCell(row, priceList.Value.Active);
                            AddCell(row, priceList.Value.To);
                            AddCell(row, priceList.Value.From);

                            // Line Ids are joined from the list's own collection and refer to rows
                            // on the PriceListLine sheet; the lines were loaded only when the list
                            // was first met.
                            var priceListLinesIds = string.Empty;
                            if (priceList.Value.PriceListLines != null)
                            {
                                foreach (var priceListLine in priceList.Value.PriceListLines)
                                {
                                    if (!string.IsNullOrEmpty(priceListLinesIds))
                                        priceListLinesIds += "|";
                                    priceListLinesIds += priceListLine.Id.ToString();
                                }
                            }
                            AddCell(row, priceListLinesIds);
                        }
                    }
                }
                #endregion

                #region PriceListLine

                // Lines are the ones recorded while their price list was first processed, each
                // written once.
                using (var pll_Sheet = CreateSheet_PriceListLine(document))
                {
                    foreach (var priceListLine in priceListLines)
                    {
                        using (var row = pll_Sheet.CreateRow())
                        {
                            AddCell(row, priceListLine.Value.Id);
                            AddCell(row, priceListLine.Value.LineId);
                            AddCell(row, priceListLine.Value.Name);
                            AddCell(row, priceListLine.Value.Description);
                            AddCell(row, decimal.Parse(priceListLine.Value.TypeEnum.ToString()));
                            AddCell(row, priceListLine.Value.ItemRelationId);
                            AddCell(row, priceListLine.Value.DB);
                            AddCell(row, priceListLine.Value.PriceDiscount);
                            AddCell(row, priceListLine.Value.Price);
                            AddCell(row, priceListLine.Value.Qty);
                        }
                    }
                }

                #endregion

                #region Currency

                // Currencies come from vendors of both kinds, each written once.
                using (var c_Sheet = CreateSheet_Currency(document))
                {
                    foreach (var currency in currencies)
                    {
                        using (var row = c_Sheet.CreateRow())
                        {
                            AddCell(row, currency.Value.Id);
                            AddCell(row, currency.Value.CurrencyId);
                            AddCell(row, currency.Value.Name);
                            AddCell(row, currency.Value.Code);
                        }
                    }
                }
                #endregion

                #region ProductGroup

                // This map is filled both in the product loop and by the product group helper, so
                // it may include groups beyond the ones set directly on products.
                using (var pg_Sheet = CreateSheet_ProductGroups(document))
                {
                    foreach (var productGroup in productGroups)
                    {
                        using (var row = pg_Sheet.CreateRow())
                        {
                            AddCell(row, productGroup.Value.Id);
                            AddCell(row, productGroup.Value.Name);
                            // Parent Id is written when ParentGroup is loaded; the product loop
                            // loads it only for groups set directly on products, and Catalog and
                            // Image are written only if already populated.
                            AddCell(row, productGroup.Value.ParentGroup?.Id);
                            AddCell(row, productGroup.Value.Catalog?.Id);
                            AddCell(row, productGroup.Value.Image?.Id);
                        }
                    }
                }
                #endregion

                #region ProductCategory

                // Categories are gathered by the categories helper into the shared map, and parent
                // and image Ids are written only when those references are set.
                using (var pc_Sheet = CreateSheet_ProductCategories(document))
                {
                    foreach (var productCategory in productCategories)
                    {
                        using (var row = pc_Sheet.CreateRow())
                        {
                            AddCell(row, productCategory.Value.Id);
                            AddCell(row, productCategory.Value.Name);
                            AddCell(row, productCategory.Value.ParentCategory?.Id);
                            AddCell(row, productCategory.Value.Image?.Id);
                            AddCell(row, productCategory.Value.Description);
                        }
                    }
                }
                #endregion

                #region ClassicStorageAccountImage

                // Images come from products' main and extra images and from the group and category
                // helpers that share the images map, each written and downloaded once.
                using (var casai_Sheet = CreateSheet_ClassicStorageAccountImage(document))
                {
                    foreach (var image in images)
                    {
                        // Called before the row is written with the shared imageFolders map; the
                        // ImageFolders sheet comes after this loop, so it sees every folder
                        // gathered here.
                        EnsureImageFolders(dataService, image.Value, imageFolders);

                        using (var row = casai_Sheet.CreateRow())
                        {
                            AddCell(row, image.Value.Id);
                            AddCell(row, image.Value.Name);
                            AddCell(row, image.Value.BlobContainerName);
                            AddCell(row, image.Value.BlobFullName);
                            AddCell(row, image.Value.BlobName);
                            AddCell(row, image.Value.StorageAccountName);
                            AddCell(row, image.Value.Folder?.Id);
                        }

                        // Each image is downloaded in its own try block, so one failed download
                        // does not stop the others or the rest of the export.
                        try
                        {
                            // The row for this image has already been written, so the sheet lists
                            // the image even when its file could not be saved.
                            var file = dataService.DownloadImage(image.Value, storageAccount);
                            // The extension is taken from the blob name, e.g. a blob "logo.png"
                            // gives ".png" and the file "<image Id>.png"; a blob name without an
                            // extension gives a file named by the Id alone.
                            var extension = Path.GetExtension(image.Value.BlobName);
                            File.WriteAllBytes(Path.Combine(imagesPath, image.Value.Id.ToString() + extension), file);
                        }
                        catch (Exception ex)
                        {
                            // Failures go to onError with the exception message only; without a
                            // callback they are dropped silently and the loop goes on.
                            if (onError != null)
                                onError(ex.Message);
                        }
                    }
                }
                #endregion

                #region ImageFolders

                // Written last because the folder map is only complete after the image loop has
                // run for every image.
                using (var if_Sheet = CreateSheet_ImageFolder(document))
                {
                    foreach (var imageFolder in imageFolders)
                    {
                        using (var row = if_Sheet.CreateRow())
                        {
                            AddCell(row, imageFolder.Value.Id);
                            AddCell(row, imageFolder.Value.Name);
                            // The parent folder Id is written when the ParentFolder reference is
                            // set, so nested folders can be rebuilt from this sheet.
                            AddCell(row, imageFolder.Value.ParentFolder?.Id);
                        }
                    }
                }
                #endregion
            }

        }

    }
}
