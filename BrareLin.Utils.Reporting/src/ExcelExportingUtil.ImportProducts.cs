/*
 * Imports products from an Excel workbook into the SolleRio data service. ImportProducts loads the
 * workbook with DevExpress, reads the Product sheet, then imports the lookup sheets (colors,
 * sizes, configs, currencies, units, barcode types, payroll categories, discount groups, price
 * lists, vendors, images, product groups and categories) in a fixed order, most of them returning
 * a map from sheet key to the Guid of the stored entity. A first pass over the product rows
 * creates each product whose ProductId is not yet stored and links it to lookups through those
 * maps; rows for products that already exist are only reported. A second pass adds related-product
 * links, which needs every product from the sheet to exist first. Progress goes to the optional
 * beforeExport callback as a row counter, the row total and a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Data;
using DevExpress.Spreadsheet;
using System.Data.Services.Client;
using System.Diagnostics;
using BrareLin.Clients.Organization;
using SolleRio.DataModel;

namespace BrareLin.Utils
{
    public partial class ExcelExportingUtil
    {
        #region Import Products

        /// <summary>
        /// Holds the sheet-key-to-Guid maps that the product loop reads when it links a new product
        /// to its lookups. The currency and price list maps are kept as locals instead, because
        /// only the vendor imports use them.
        /// </summary>
        private class Import_Lists
        {
            public Dictionary<string, Guid> colors_changedIds;
            public Dictionary<string, Guid> sizes_changedIds;
            public Dictionary<string, Guid> configs_changedIds;
            public Dictionary<string, Guid> units_changedIds;
            public Dictionary<string, Guid> barcodeTypes_changedIds;
            public Dictionary<string, Guid> discountGroups_changedIds;
            public Dictionary<string, Guid> vendors_changedIds;
            /// <summary>
            /// Read in three places: by the product group import, by the product category import,
            /// and in the product loop for both the main image and the image list.
            /// </summary>
            public Dictionary<string, Guid> images_changedIds;
            public Dictionary<string, Guid> productGroups_changedIds;
            public Dictionary<string, Guid> productCategories_changedIds;
        }

        /// <summary>
        /// Runs every import step and both product passes in one call. Nothing is rolled back: each
        /// SaveChanges commits what was queued up to that point, so an exception thrown part way
        /// leaves the earlier steps stored. beforeExport, when given, receives (rows done, total
        /// rows, message).
        /// </summary>
        public static void ImportProducts(string fileName, SolleRioDataModel dataService, Action<int, int, string> beforeExport = null, Action<string> onError = null)
        {
            // Filled step by step below. Each map must be assigned before the product loop runs,
            // since the loop calls ContainsKey on all of them.
            var importLists = new Import_Lists();
            // Fetched up front but only handed to Import_Images.
            var storageAccountInfo = dataService.GetStorageAccount();
            // Create a Workbook instance.
            Workbook workbook = new Workbook();

            // Determine the document format.
            DocumentFormat format = DocumentFormat.Xlsx;
            // Only an ".xls" extension, in any letter case, selects the old binary format. Every
            // other extension, or none, is loaded as Xlsx.
            if (Path.GetExtension(fileName).Equals(".xls", StringComparison.InvariantCultureIgnoreCase))
            {
                format = DocumentFormat.Xls;
            }

            // Load the workbook from the file.
            workbook.LoadDocument(fileName, format);            

            // The Product sheet is read before any lookup import so that the row count can serve
            // as the total in every progress message. The loop below unboxes Blocked, Active and
            // OnRequest as bool, ItemTypeEnum as int and the six price and size columns as
            // decimal, so those cells must come back in exactly those types.
            var dtp = ReadWorksheet(workbook, "Product", new string[] { "Id", "DiscountGroup", "ProjectCategory", "Unit", "Vendor", "ShipmentVendor", "Image" }, new string[] { "Blocked", "Active", "OnRequest" }, new string[] { "ItemTypeEnum" }, new string[] { "SalesPrice", "CostPrice", "Quantity", "Width", "Depth", "Height" }, null, null);
            int dtp_count = dtp.Rows.Count;
            // Stays 0 through all the lookup imports and is raised once per product row. With 3
            // product rows the product messages report 1/3, 2/3 and 3/3.
            int step = 0;

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Colors");
            importLists.colors_changedIds = Import_Colors(dataService, workbook);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Sizes");
            importLists.sizes_changedIds = Import_Sizes(dataService, workbook);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Configs");
            importLists.configs_changedIds = Import_Configs(dataService, workbook);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Currencies");
            Dictionary<string, Guid> currencies_changedIds = Import_Currencies(dataService, workbook);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Units");
            importLists.units_changedIds = Import_Unit(dataService, workbook);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Barcode types");
            importLists.barcodeTypes_changedIds = Import_BarcodeTypes(dataService, workbook);                                  

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Payroll categories");
            Import_PayrollCategories(dataService, workbook);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Discount groups");
            importLists.discountGroups_changedIds = Import_DiscountGroups(dataService, workbook);
            // Commits whatever changes the preceding imports queued on dataService, colors through
            // discount groups, before the price lists are read.
            dataService.SaveChanges();

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Price lists");
            // The price list lines are read first and handed to Import_PriceLists, which needs
            // them when it builds the lists.
            var priceListLines = Read_PriceListLines(dataService, workbook);
            var priceLists_changedIds = Import_PriceLists(dataService, workbook, priceListLines);
            dataService.SaveChanges();            

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Vendors");
            // Vendors come after currencies and price lists because both of those maps are passed
            // in here.
            importLists.vendors_changedIds = Import_Vendors(dataService, workbook, currencies_changedIds, priceLists_changedIds);
            // Shipment vendors get no map of their own. The product loop finds them through
            // vendors_changedIds, so their sheet keys are added to that map.
            foreach (var shipmentVendor in Import_ShipmentVendors(dataService, workbook, currencies_changedIds, priceLists_changedIds)) importLists.vendors_changedIds[shipmentVendor.Key] = shipmentVendor.Value;
            dataService.SaveChanges();

            // Like barcodes below, the result is a map from sheet key to a row. The product loop
            // copies values out of that row rather than looking up a stored entity.
            var unitConversions = Read_UnitConversions(dataService, workbook);
            // The result is not kept. Nothing later in this method reads the timesplit rules.
            Read_TimesplitRules(dataService, workbook);

            var barcodes = Read_Barcodes(dataService, workbook);

            dataService.SaveChanges();
            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Images");
            // The image files are looked for in a folder beside the workbook, named after it. For
            // "data/export.xlsx" the folder is "data/export_Images".
            var images_folder = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "_Images");
            importLists.images_changedIds = Import_Images(dataService, storageAccountInfo, workbook, images_folder);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Product groups");
            // Product groups and categories take the image map, so images must be imported before
            // them.
            importLists.productGroups_changedIds = Import_ProductGroups(dataService, workbook, importLists.images_changedIds);

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Product categories");
            importLists.productCategories_changedIds = Import_ProductCategories(dataService, workbook, importLists.images_changedIds);            

            if (beforeExport != null) beforeExport(step, dtp_count, "Importing Products");
            Dictionary<string, Guid> productIds = new Dictionary<string, Guid>();
            // First pass: one iteration per Product row, in sheet order.
            foreach (DataRow rowP in dtp.Rows)
            {

                step++;

                // ProductId is the product number used to match stored products. Id is only the
                // sheet key that other cells use to refer to this row.
                var productNumber = rowP["ProductId"] as string;
                var productId = rowP["Id"] as string;
                // A product counts as existing when any stored SimpleProduct has the same
                // ProductId. When that is so, none of the row's values or links below are applied
                // to it.
                var simple_p = dataService.Products.OfType<SimpleProduct>().FirstOrDefault(c => c.ProductId == productNumber);

                if (simple_p  == null)
                {
                    simple_p = new SimpleProduct();
                    simple_p.Name = rowP["Name"] as string;
                    simple_p.ProductId = rowP["ProductId"] as string;

                    // Reports only for rows that create a product. Existing products get their own
                    // message in the else branch.
                    if (beforeExport != null) beforeExport(step, dtp_count, "Importing Product: " + simple_p.ProductId + " (" + simple_p.Name + ")");

                    simple_p.SKU = rowP["SKU"] as string;
                    simple_p.Name = rowP["Name"] as string;
                    simple_p.DisplayName = rowP["DisplayName"] as string;
                    simple_p.Description = rowP["Description"] as string;
                    // These direct casts throw InvalidCastException when a cell arrives as DBNull
                    // or in another type, which ends the whole import at that row.
                    simple_p.ItemTypeEnum = (int)rowP["ItemTypeEnum"];
                    simple_p.Blocked = (bool)rowP["Blocked"];
                    simple_p.Active = (bool)rowP["Active"];
                    simple_p.SalesPrice = (decimal)rowP["SalesPrice"];
                    simple_p.CostPrice = (decimal)rowP["CostPrice"];
                    simple_p.Quantity = (decimal)rowP["Quantity"];
                    simple_p.Width = (decimal)rowP["Width"];
                    simple_p.Depth = (decimal)rowP["Depth"];
                    simple_p.Height = (decimal)rowP["Height"];
                    simple_p.Workstation = rowP["Workstation"] as string;
                    simple_p.Printer = rowP["Printer"] as string;
                    simple_p.OnRequest = (bool)rowP["OnRequest"];
                    simple_p.ExternalId = rowP["ExternalId"] as string;
                    simple_p.TeaserText = rowP["TeaserText"] as string;
                    simple_p.ProductText = rowP["ProductText"] as string;
                    simple_p.TechnicalText = rowP["TechnicalText"] as string;

                    // Saved on its own right away, so the product is stored even if a later lookup
                    // or link for the same row fails.
                    dataService.AddToProducts(simple_p);
                    dataService.SaveChanges();

                    // The cell holds "|"-separated color keys, and empty pieces are dropped, so
                    // "Red||Blue" yields "Red" and "Blue". When the cell is empty the array is
                    // null, and index < null is false, so the loop does not run.
                    var colors = (rowP["Colors"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < colors?.Length; index++)
                    {
                        // Keys not found in the color map are skipped without a message.
                        if (!string.IsNullOrEmpty(colors[index]) && importLists.colors_changedIds.ContainsKey(colors[index]))
                        {
                            ColorDimension cd = null;
                            // A failed query is only traced. cd then stays null and no link is
                            // added, so the row goes on with its other values.
                            try
                            {
                                cd = dataService.ProductDimensions.OfType<ColorDimension>().FirstOrDefault(c => c.Id == importLists.colors_changedIds[colors[index]]);
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError(ex.ToString());
                            }
                            if (cd != null)
                            {
                                dataService.AddLink(simple_p, "Colors", cd);
                            }
                        }
                    }

                    // Same handling as colors: "|"-separated keys resolved through the size map,
                    // with unknown keys and failed queries skipped.
                    var sizes = (rowP["Sizes"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < sizes?.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(sizes[index]) && importLists.sizes_changedIds.ContainsKey(sizes[index]))
                        {
                            SizeDimension sd = null;
                            try
                            {
                                sd = dataService.ProductDimensions.OfType<SizeDimension>().FirstOrDefault(c => c.Id == importLists.sizes_changedIds[sizes[index]]);
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError(ex.ToString());
                            }
                            if (sd != null)
                            {
                                dataService.AddLink(simple_p, "Sizes", sd);
                            }
                        }
                    }

                    // Same handling again for configs, through the config map.
                    var configs = (rowP["Configs"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < configs?.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(configs[index]) && importLists.configs_changedIds.ContainsKey(configs[index]))
                        {
                            ConfigDimension cfd = null;
                            try
                            {
                                cfd = dataService.ProductDimensions.OfType<ConfigDimension>().FirstOrDefault(c => c.Id == importLists.configs_changedIds[configs[index]]);
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError(ex.ToString());
                            }
                            if (cfd != null)
                            {
                                dataService.AddLink(simple_p, "Configs", cfd);
                            }
                        }
                    }

                    // These keys refer to rows read from the barcode sheet, not to stored
                    // entities. Each key found creates a new Barcode record with a fresh Id and
                    // that row's BarcodeString, so a key listed twice yields two records.
                    var barcodes_s = (rowP["Barcodes"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < barcodes_s?.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(barcodes_s[index]) && barcodes.ContainsKey(barcodes_s[index]))
                        {
                            var barcodeRow = barcodes[barcodes_s[index]];
                            var barcode = new Barcode
                            {
                                Id = Guid.NewGuid(),
                                BarcodeString = barcodeRow["BarcodeString"] as string
                            };
                            dataService.AddToBarcodes(barcode);
                            dataService.AddLink(simple_p, "Barcodes", barcode);

                            // The barcode row's BarcodeType cell holds a barcode-type sheet key.
                            // It is resolved through the barcode type map, and an unknown key
                            // leaves the barcode without a type.
                            var barcodeTypeId = barcodeRow["BarcodeType"] as string;
                            if (!string.IsNullOrEmpty(barcodeTypeId) && importLists.barcodeTypes_changedIds.ContainsKey(barcodeTypeId))
                            {
                                try
                                {
                                    barcode.BarcodeType = dataService.BarcodeTypes.Where(bt => bt.Id == importLists.barcodeTypes_changedIds[barcodeTypeId]).FirstOrDefault();
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError(ex.ToString());
                                }
                                if (barcode.BarcodeType != null)
                                {
                                    dataService.SetLink(barcode, "BarcodeType", barcode.BarcodeType);
                                }
                            }
                        }
                    }                    

                    // A single discount-group sheet key, resolved through the discount group map
                    // and set as a reference link.
                    var discountGroupId = rowP["DiscountGroup"] as string;
                    if (!string.IsNullOrEmpty(discountGroupId) && importLists.discountGroups_changedIds.ContainsKey(discountGroupId))
                    {
                        try
                        {
                            simple_p.DiscountGroup = dataService.DiscountGroups.Where(d => d.Id == importLists.discountGroups_changedIds[discountGroupId]).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                        if (simple_p.DiscountGroup != null)
                        {
                            dataService.SetLink(simple_p, "DiscountGroup", simple_p.DiscountGroup);
                        }
                    }

                    var projectCategoryId = rowP["ProjectCategory"] as string;
                    Guid projectCategoryGuid;
                    // Anything that does not parse as a Guid, including an empty cell (null),
                    // leaves the product without a project category.
                    if (Guid.TryParse(projectCategoryId, out projectCategoryGuid))
                    {
                        try
                        {
                            // Time categories are not imported, so the ProjectCategory column holds
                            // the Id of a time category the service already has.
                            simple_p.ProjectCategory = dataService.TimeCategories.Where(d => d.Id == projectCategoryGuid).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                        if (simple_p.ProjectCategory != null)
                        {
                            dataService.SetLink(simple_p, "ProjectCategory", simple_p.ProjectCategory);
                        }
                    }

                    // A single unit sheet key, resolved through the unit map.
                    var unitId = rowP["Unit"] as string;
                    if (!string.IsNullOrEmpty(unitId) && importLists.units_changedIds.ContainsKey(unitId))
                    {
                        try
                        {
                            simple_p.Unit = dataService.Units.Where(d => d.Id == importLists.units_changedIds[unitId]).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                        if (simple_p.Unit != null)
                        {
                            dataService.SetLink(simple_p, "Unit", simple_p.Unit);
                        }
                    }

                    // Each key refers to a row of the unit conversion sheet. A new UnitConversion
                    // takes that row's Quantity, which must be a decimal, and its Unit cell is
                    // resolved through the same unit map as the product's own unit.
                    var unitConversions_s = (rowP["UnitConversions"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < unitConversions_s?.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(unitConversions_s[index]) && unitConversions.ContainsKey(unitConversions_s[index]))
                        {
                            var unitConversionRow = unitConversions[unitConversions_s[index]];
                            var unitConversion = new UnitConversion
                            {
                                Id = Guid.NewGuid(),
                                Quantity = (decimal)unitConversionRow["Quantity"]
                            };
                            dataService.AddToUnitConversions(unitConversion);
                            dataService.AddLink(simple_p, "UnitConversions", unitConversion);

                            var unit_Id = unitConversionRow["Unit"] as string;
                            if (!string.IsNullOrEmpty(unit_Id) && importLists.units_changedIds.ContainsKey(unit_Id))
                            {
                                try
                                {
                                    unitConversion.Unit = dataService.Units.Where(u => u.Id == importLists.units_changedIds[unit_Id]).FirstOrDefault();
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError(ex.ToString());
                                }
                                if (unitConversion.Unit != null)
                                {
                                    dataService.SetLink(unitConversion, "Unit", unitConversion.Unit);
                                }
                            }
                        }
                    }
                    
                    var shipmentVendorId = rowP["ShipmentVendor"] as string;
                    var vendorId = rowP["Vendor"] as string;                    
                    // A non-empty ShipmentVendor cell takes precedence. If its key is missing from
                    // the vendor map, the product gets no vendor at all, and the Vendor cell is
                    // not tried as a fallback.
                    if (!string.IsNullOrEmpty(shipmentVendorId))
                    {
                        if (importLists.vendors_changedIds.ContainsKey(shipmentVendorId))
                        {
                            try
                            {
                                // Restricted to ShipmentVendor, so a key that maps to an ordinary
                                // vendor's Guid finds nothing here.
                                simple_p.Vendor = dataService.Vendors.OfType<ShipmentVendor>().Where(d => d.Id == importLists.vendors_changedIds[shipmentVendorId]).FirstOrDefault();
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError(ex.ToString());
                            }
                            if (simple_p.Vendor != null)
                            {
                                dataService.SetLink(simple_p, "Vendor", simple_p.Vendor);
                            }
                        }
                    } else if (!string.IsNullOrEmpty(vendorId) && importLists.vendors_changedIds.ContainsKey(vendorId))
                    {                        
                        try
                        {
                            simple_p.Vendor = dataService.Vendors.Where(d => d.Id == importLists.vendors_changedIds[vendorId]).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                        if (simple_p.Vendor != null)
                        {
                            dataService.SetLink(simple_p, "Vendor", simple_p.Vendor);
                        }
                    }

                    // The cell holds a group path, and only its last segment is used as the key,
                    // so "Food/Drinks/Juice" looks up "Juice". A cell made only of "/" gives null
                    // and is skipped.
                    var productGroupKey = (rowP["ProductGroup"] as string)?.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                    if (!string.IsNullOrEmpty(productGroupKey) && importLists.productGroups_changedIds.ContainsKey(productGroupKey))
                    {
                        try
                        {
                            simple_p.ProductGroup = dataService.ProductGroups.Where(d => d.Id == importLists.productGroups_changedIds[productGroupKey]).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                        if (simple_p.ProductGroup != null)
                        {
                            dataService.SetLink(simple_p, "ProductGroup", simple_p.ProductGroup);
                        }
                    }

                    var imageId = rowP["Image"] as string;
                    if (!string.IsNullOrEmpty(imageId) && importLists.images_changedIds.ContainsKey(imageId))
                    {
                        // The main image is not linked directly. A new ImageReference is created,
                        // pointed at the stored image, and set as the product's Image.
                        ClassicStorageAccountImage image = null;
                        try
                        {
                            image = dataService.Images.OfType<ClassicStorageAccountImage>().Where(d => d.Id == importLists.images_changedIds[imageId]).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.ToString());
                        }
                        if (image != null)
                        {
                            simple_p.Image = new ImageReference { Id = Guid.NewGuid() };
                            dataService.AddToImageReferences(simple_p.Image);
                            dataService.SetLink(simple_p.Image, "Image", image);
                            dataService.SetLink(simple_p, "Image", simple_p.Image);
                        }
                    }

                    // Each listed key that resolves gets its own new ImageReference. It is linked
                    // both ways, Product on the reference and Images on the product, and it also
                    // points at the stored image.
                    var images = (rowP["Images"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int index = 0; index < images?.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(images[index]) && importLists.images_changedIds.ContainsKey(images[index]))
                        {
                            ClassicStorageAccountImage image = null;
                            try
                            {
                                image = dataService.Images.OfType<ClassicStorageAccountImage>().Where(d => d.Id == importLists.images_changedIds[images[index]]).FirstOrDefault();
                            }
                            catch (Exception ex)
                            {
                                Trace.TraceError(ex.ToString());
                            }
                            if (image != null)
                            {
                                var image_ref = new ImageReference { Id = Guid.NewGuid() };
                                dataService.AddToImageReferences(image_ref);
                                dataService.SetLink(image_ref, "Product", simple_p);
                                dataService.SetLink(image_ref, "Image", image);
                                dataService.AddLink(simple_p, "Images", image_ref);
                            }
                        }
                    }
                    // Commits every link and child record queued for this product in one call.
                    dataService.SaveChanges();
                }
                else
                {
                    // An existing product is left as it is. Only the progress message is sent.
                    if (beforeExport != null) beforeExport(step, dtp_count, "Product exist: " + simple_p.ProductId + " (" + simple_p.Name + ")");
                }

                // The first row with a given Id wins, and later rows with the same Id are ignored.
                // A row with an empty Id cell is not recorded.
                if (!string.IsNullOrEmpty(productId) && !productIds.ContainsKey(productId))
                {
                    productIds.Add(productId, simple_p.Id);
                }
            }

            // Second pass, run after every row has been created so that a related product listed
            // in an earlier row can refer to one that appears later in the sheet. Products that
            // already existed before the import are included and can get new related links too.
            foreach (DataRow rowP in dtp.Rows)
            {
                var productNumber = rowP["ProductId"] as string;
                // Expand loads the product's current related products, so the duplicate check
                // below can see links already stored.
                var simple_p = dataService.Products.Expand("RelatedProducts").OfType<SimpleProduct>().FirstOrDefault(c => c.ProductId == productNumber);

                if (simple_p != null)
                {

                    var relatedProducts = (rowP["RelatedProducts"] as string)?.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (relatedProducts != null && relatedProducts.Length > 0)
                    {
                        for (int index = 0; index < relatedProducts.Length; index++)
                        {
                            if (!string.IsNullOrEmpty(relatedProducts[index]))
                            {
                                Product relatedProduct = null;
                                try
                                {
                                    // Related products are named by their ProductId, not by a
                                    // sheet key, so they can also refer to products that were
                                    // stored before this import.
                                    relatedProduct = dataService.Products.OfType<SimpleProduct>().Where(c => c.ProductId == relatedProducts[index]).FirstOrDefault();
                                }
                                catch (Exception e)
                                { 
                                    Trace.TraceError(e.ToString());
                                }
                                // A link is added only when the related product is found and is
                                // not already in the loaded list. Each new link is saved right
                                // away.
                                if (relatedProduct != null && simple_p.RelatedProducts.Where(r => r.Id == relatedProduct.Id).FirstOrDefault() == null)
                                {
                                    dataService.AddLink(simple_p, "RelatedProducts", relatedProduct);
                                    dataService.SaveChanges();
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }        
}
