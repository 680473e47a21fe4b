/*
 * Copies reference data from a spreadsheet workbook into the data service, with one worksheet per
 * entity type. Each Import_ method reads its sheet through ReadWorksheet and looks for an existing
 * entity by Code or by Name. If none is found, it creates and saves one, then maps the sheet's
 * string Id to that entity's Guid. These maps feed later imports: image Ids go into catalogs, and
 * currency and price list Ids go into vendors, so the imports that produce a map must run before
 * the ones that consume it. Read_ methods only index sheet rows by Id, and Import_PriceLists
 * consumes the index built by Read_PriceListLines.
 */
using DevExpress.Spreadsheet;
using SolleRio.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrareLin.Utils
{
	public partial class ExcelExportingUtil
	{
		/// <summary>
		/// Returns a map from the sheet's Id to the Guid of the matching or new ColorDimension.
		/// When a dimension with the same Code already exists, it is reused as is, and the sheet's
		/// Name and ColorId are ignored for it.
		/// </summary>
		private static Dictionary<string, Guid> Import_Colors(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> colors_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable colors_table = ReadWorksheet(workbook: workbook, worksheetName: "Color"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow colorRow in colors_table.Rows)
			{
				string code = colorRow["Code"] as string;
				string colors_id = colorRow["Id"] as string;

				// OfType limits the match to colour dimensions, so a size or config dimension with
				// the same Code does not count as a hit.
				ColorDimension color = dataService.ProductDimensions.OfType<ColorDimension>().Where(c => c.Code == code).FirstOrDefault();
				if (color == null)
				{
					color = new ColorDimension();

					color.Name = colorRow["Name"] as string;
					color.Code = code;
					color.ColorId = colorRow["ColorId"] as string;

					dataService.AddToProductDimensions(color);
					// Each new entity is saved before the next row is read, so later rows look up
					// against persisted data. For example, two rows with Code "R" and Ids "1" and
					// "2" create one colour, and both Ids map to its Guid.
					dataService.SaveChanges();
				}

				// The first row with a given sheet Id wins and repeats are skipped rather than
				// throwing on Add. An Id cell that is not a string gives a null key, and
				// Dictionary throws ArgumentNullException for that.
				if (!colors_changedIds.ContainsKey(colors_id))
				{
					colors_changedIds.Add(colors_id, color.Id);
				}
			}

			return colors_changedIds;

		}
		/// <summary>
		/// Same flow as Import_Colors, for size dimensions matched by Code among SizeDimension
		/// entries only.
		/// </summary>
		private static Dictionary<string, Guid> Import_Sizes(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> item_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable sizes_table = ReadWorksheet(workbook: workbook, worksheetName: "Size"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow itemRow in sizes_table.Rows)
			{
				string code = itemRow["Code"] as string;
				string items_id = itemRow["Id"] as string;

				SizeDimension size = dataService.ProductDimensions.OfType<SizeDimension>().Where(c => c.Code == code).FirstOrDefault();
				if (size == null)
				{
					size = new SizeDimension();

					size.Name = itemRow["Name"] as string;
					size.SizeId = itemRow["SizeId"] as string;
					size.Code = code;

					dataService.AddToProductDimensions(size);
					dataService.SaveChanges();
				}

				if (!item_changedIds.ContainsKey(items_id))
				{
					item_changedIds.Add(items_id, size.Id);
				}
			}

			return item_changedIds;

		}

		/// <summary>
		/// Same flow as Import_Colors, for config dimensions matched by Code among ConfigDimension
		/// entries only.
		/// </summary>
		private static Dictionary<string, Guid> Import_Configs(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> item_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable configs_table = ReadWorksheet(workbook: workbook, worksheetName: "Config"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow itemRow in configs_table.Rows)
			{
				string code = itemRow["Code"] as string;
				string configs_id = itemRow["Id"] as string;

				ConfigDimension config = dataService.ProductDimensions.OfType<ConfigDimension>().Where(c => c.Code == code).FirstOrDefault();
				if (config == null)
				{
					config = new ConfigDimension();

					config.Name = itemRow["Name"] as string;
					config.ConfigId = itemRow["ConfigId"] as string;
					config.Code = code;

					dataService.AddToProductDimensions(config);
					dataService.SaveChanges();
				}

				if (!item_changedIds.ContainsKey(configs_id))
				{
					item_changedIds.Add(configs_id, config.Id);
				}
			}

			return item_changedIds;

		}
		/// <summary>
		/// Currencies are matched by Code in their own set, so no type filter is needed, unlike the
		/// product dimensions.
		/// </summary>
		private static Dictionary<string, Guid> Import_Currencies(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> currencies_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable currencies_table = ReadWorksheet(workbook: workbook, worksheetName: "Currency"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow currencyRow in currencies_table.Rows)
			{
				string code = currencyRow["Code"] as string;
				string currencies_id = currencyRow["Id"] as string;

				Currency currency = dataService.Currencies.Where(c => c.Code == code).FirstOrDefault();
				if (currency == null)
				{
					currency = new Currency();

					currency.Name = currencyRow["Name"] as string;
					currency.Code = code;
					currency.CurrencyId = currencyRow["CurrencyId"] as string;

					dataService.AddToCurrencies(currency);
					dataService.SaveChanges();
				}

				if (!currencies_changedIds.ContainsKey(currencies_id))
				{
					currencies_changedIds.Add(currencies_id, currency.Id);
				}
			}

			return currencies_changedIds;
		}

		/// <summary>
		/// Same lookup-or-create flow for units, matched by Code, and the returned map lets later
		/// imports resolve unit references by sheet Id.
		/// </summary>
		private static Dictionary<string, Guid> Import_Unit(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> unit_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable units_table = ReadWorksheet(workbook: workbook, worksheetName: "Unit"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow unitRow in units_table.Rows)
			{
				string code = unitRow["Code"] as string;
				string units_id = unitRow["Id"] as string;

				Unit unit = dataService.Units.Where(c => c.Code == code).FirstOrDefault();
				if (unit == null)
				{
					unit = new Unit();

					unit.Name = unitRow["Name"] as string;
					unit.UnitId = unitRow["UnitId"] as string;
					unit.Code = code;

					dataService.AddToUnits(unit);
					dataService.SaveChanges();
				}

				if (!unit_changedIds.ContainsKey(units_id))
				{
					unit_changedIds.Add(units_id, unit.Id);
				}
			}

			return unit_changedIds;
		}
		/// <summary>
		/// Same flow for barcode types matched by Code, and the returned map resolves the
		/// BarcodeType column of barcode rows by sheet Id.
		/// </summary>
		private static Dictionary<string, Guid> Import_BarcodeTypes(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> barcodetype_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable barcodetypes_table = ReadWorksheet(workbook: workbook, worksheetName: "BarcodeType"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow barcodeTypeRow in barcodetypes_table.Rows)
			{
				string code = barcodeTypeRow["Code"] as string;
				string barcodeTypes_id = barcodeTypeRow["Id"] as string;

				BarcodeType barcodeType = dataService.BarcodeTypes.Where(c => c.Code == code).FirstOrDefault();
				if (barcodeType == null)
				{
					barcodeType = new BarcodeType();

					barcodeType.Name = barcodeTypeRow["Name"] as string;
					barcodeType.BarcodeTypeId = barcodeTypeRow["BarcodeTypeId"] as string;
					barcodeType.Code = code;

					dataService.AddToBarcodeTypes(barcodeType);
					dataService.SaveChanges();
				}

				if (!barcodetype_changedIds.ContainsKey(barcodeTypes_id))
				{
					barcodetype_changedIds.Add(barcodeTypes_id, barcodeType.Id);
				}
			}

			return barcodetype_changedIds;
		}


		/// <summary>
		/// Payroll categories are matched by Name rather than Code, so two rows with the same Name
		/// but different CategoryId values produce one category.
		/// </summary>
		private static Dictionary<string, Guid> Import_PayrollCategories(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable payrollCategories_table = ReadWorksheet(workbook: workbook, worksheetName: "PayrollCategory"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow dataRow in payrollCategories_table.Rows)
			{
				string name = dataRow["Name"] as string;
				string id = dataRow["Id"] as string;

				PayrollCategory payrollCategory = dataService.PayrollCategories.Where(c => c.Name == name).FirstOrDefault();
				if (payrollCategory == null)
				{
					payrollCategory = new PayrollCategory();

					payrollCategory.Name = name;
					payrollCategory.CategoryId = dataRow["CategoryId"] as string;
					payrollCategory.Description = dataRow["Description"] as string;

					dataService.AddToPayrollCategories(payrollCategory);
					dataService.SaveChanges();
				}

				if (!changedIds.ContainsKey(id))
				{
					changedIds.Add(id, payrollCategory.Id);
				}
			}

			return changedIds;
		}

		/// <summary>
		/// Discount groups follow the Code-matched lookup-or-create flow and return a sheet Id to
		/// Guid map.
		/// </summary>
		private static Dictionary<string, Guid> Import_DiscountGroups(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, Guid> discountGroups_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable discountGroups_table = ReadWorksheet(workbook: workbook, worksheetName: "DiscountGroup"
				, identifierFields: new string[] { "Id" }
			);
			foreach (System.Data.DataRow discountGroupRow in discountGroups_table.Rows)
			{
				string code = discountGroupRow["Code"] as string;
				string discountGroups_id = discountGroupRow["Id"] as string;

				DiscountGroup discountGroup = dataService.DiscountGroups.Where(c => c.Code == code).FirstOrDefault();
				if (discountGroup == null)
				{
					discountGroup = new DiscountGroup();

					discountGroup.Name = discountGroupRow["Name"] as string;
					discountGroup.Code = code;
					discountGroup.DiscountGroupId = discountGroupRow["DiscountGroupId"] as string;

					dataService.AddToDiscountGroups(discountGroup);
					dataService.SaveChanges();
				}

				if (!discountGroups_changedIds.ContainsKey(discountGroups_id))
				{
					discountGroups_changedIds.Add(discountGroups_id, discountGroup.Id);
				}
			}

			return discountGroups_changedIds;
		}

		/// <summary>
		/// images_changedIds maps sheet image Ids to stored image Guids and must come from an image
		/// import that has already run. Catalogs are matched by Name.
		/// </summary>
		private static Dictionary<string, Guid> Import_ProductCatalogs(SolleRioDataModel dataService, Workbook workbook, Dictionary<string, Guid> images_changedIds)
		{
			Dictionary<string, Guid> changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable dataTable = ReadWorksheet(workbook: workbook, worksheetName: "ProductCatalog"
				, identifierFields: new string[] { "Id", "Image" }
			);
			foreach (System.Data.DataRow dataRow in dataTable.Rows)
			{
				string name = dataRow["Name"] as string;
				string id = dataRow["Id"] as string;

				ProductCatalog productCatalog = dataService.ProductCatalogs.Where(c => c.Name == name).FirstOrDefault();
				if (productCatalog == null)
				{
					// The image reference is only read for new catalogs, so an existing catalog
					// keeps whatever image it already has.
					string imageId = dataRow["Image"] as string;

					productCatalog = new ProductCatalog();

					productCatalog.Name = name;

					dataService.AddToProductCatalogs(productCatalog);
					// The catalog is saved before the link is set. No SaveChanges follows SetLink
					// here, so the link stays pending until the next save, either for a later row
					// or by the caller.
					dataService.SaveChanges();

					if (!string.IsNullOrEmpty(imageId) && images_changedIds.ContainsKey(imageId))
					{
						// A failed image lookup is only traced, which leaves Image null. The null
						// check below then skips the link and the catalog is kept without an
						// image.
						try
						{
							productCatalog.Image = dataService.Images.OfType<ClassicStorageAccountImage>().Where(img => img.Id == images_changedIds[imageId]).FirstOrDefault();
						}
						catch (Exception ex)
						{
							System.Diagnostics.Trace.TraceError(ex.ToString());
						}

						if (productCatalog.Image != null)
						{
							dataService.SetLink(productCatalog, "Image", productCatalog.Image);
						}
					}
				}

				if (!changedIds.ContainsKey(id))
				{
					changedIds.Add(id, productCatalog.Id);
				}
			}

			return changedIds;
		}

		/// <summary>
		/// Indexes PriceListLine rows by their sheet Id for Import_PriceLists. Rows with an empty
		/// Id are dropped, and for a repeated Id the first row is kept. No entities are created
		/// here.
		/// </summary>
		private static Dictionary<string, System.Data.DataRow> Read_PriceListLines(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, System.Data.DataRow> lines_dict = new Dictionary<string, System.Data.DataRow>();

			// The line columns TypeEnum, DB, PriceDiscount, Price and Qty are later unboxed as int
			// and decimal, so these field lists must make ReadWorksheet store exactly those types,
			// or the casts throw InvalidCastException.
			System.Data.DataTable lines_table = ReadWorksheet(workbook: workbook, worksheetName: "PriceListLine"
				, identifierFields: new string[] { "Id", "ItemRelationId" }
				, enumFields: new string[] { "TypeEnum" }
				, decimalFields: new string[] { "DB", "PriceDiscount", "Price", "Qty" }
			);
			foreach (System.Data.DataRow lineRow in lines_table.Rows)
			{
				string lines_id = lineRow["Id"] as string;
				if (!string.IsNullOrEmpty(lines_id))
				{
					if (!lines_dict.ContainsKey(lines_id))
					{
						lines_dict.Add(lines_id, lineRow);
					}
				}
			}

			return lines_dict;
		}

		/// <summary>
		/// Creates price lists matched by Name, together with their lines built from the rows in
		/// lines_dict. A price list that already exists gets only a map entry, and its lines are
		/// not touched.
		/// </summary>
		private static Dictionary<string, Guid> Import_PriceLists(SolleRioDataModel dataService, Workbook workbook, Dictionary<string, System.Data.DataRow> lines_dict)
		{
			Dictionary<string, Guid> pricelist_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable pricelists_table = ReadWorksheet(workbook: workbook, worksheetName: "PriceList"
				, identifierFields: new string[] { "Id" }
				, boolFields: new string[] { "Active" }
				, enumFields: new string[] { "TypeEnum" }
				, decimalFields: null
				, dateFields: new string[] { "To", "From" }
			);
			foreach (System.Data.DataRow priceListRow in pricelists_table.Rows)
			{
				string name = priceListRow["Name"] as string;
				string pricelists_id = priceListRow["Id"] as string;

				PriceList priceList = dataService.PriceLists.Where(c => c.Name == name).FirstOrDefault();
				if (priceList == null)
				{
					priceList = new PriceList();

					priceList.Name = name;
					priceList.PricelistId = priceListRow["PricelistId"] as string;
					priceList.Description = priceListRow["Description"] as string;
					// These unboxing casts rely on TypeEnum and Active having been read as int and
					// bool. A DBNull or a differently typed cell throws InvalidCastException.
					priceList.TypeEnum = (int)priceListRow["TypeEnum"];
					priceList.Active = (bool)priceListRow["Active"];

					DateTime toDate = (DateTime)priceListRow["To"];
					// A DateTime.MinValue in the sheet is treated as "no date", so To and From
					// keep their defaults instead of being set to that value.
					if(toDate != DateTime.MinValue)
						priceList.To = toDate;

					DateTime fromDate = (DateTime)priceListRow["From"];
					if (fromDate != DateTime.MinValue)
						priceList.From = fromDate;

					dataService.AddToPriceLists(priceList);
					dataService.SaveChanges();

					// Import the price list lines
					string lines_ids = priceListRow["PriceListLines"] as string;
					// The PriceListLines cell holds line Ids separated by "|". For example,
					// "a|b||c" splits into a, b and c because empty entries are removed. Ids that
					// are not found in lines_dict are skipped without any message.
					if (!string.IsNullOrEmpty(lines_ids))
					{
						string[] splittedIds = lines_ids.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
						if (splittedIds != null && splittedIds.Length > 0)
						{
							for (int i = 0; i < splittedIds.Length; i++)
							{
								string lineId = splittedIds[i];
								if (!string.IsNullOrEmpty(lineId))
								{
									if (lines_dict.ContainsKey(lineId))
									{
										System.Data.DataRow lineRow = lines_dict[lineId];

										// Each line gets a fresh Guid, so one sheet line Id listed
										// by two price lists becomes two separate line entities.
										PriceListLine line = new PriceListLine() { Id = Guid.NewGuid() };

										line.LineId = lineRow["LineId"] as string;
										line.Name = lineRow["Name"] as string;
										line.Description = lineRow["Description"] as string;
										line.TypeEnum = (int)lineRow["TypeEnum"];
										line.DB = (decimal)lineRow["DB"];
										line.PriceDiscount = (decimal)lineRow["PriceDiscount"];
										line.Price = (decimal)lineRow["Price"];
										line.Qty = (decimal)lineRow["Qty"];
										// The line is tied to its price list through the PriceList
										// property, the collection and AddLink. Nothing is saved
										// here, so the lines stay pending until the next
										// SaveChanges.
										line.PriceList = priceList;
										dataService.AddToPriceListLines(line);
										priceList.PriceListLines.Add(line);

										dataService.AddLink(priceList, "PriceListLines", line);
									}
								}
							}
						}

					}

				}

				if (!pricelist_changedIds.ContainsKey(pricelists_id))
				{
					pricelist_changedIds.Add(pricelists_id, priceList.Id);
				}
			}

			return pricelist_changedIds;
		}

		/// <summary>
		/// Needs the maps returned by Import_Currencies and Import_PriceLists to resolve the
		/// Currency and PriceList columns. Vendors are matched by Name.
		/// </summary>
		private static Dictionary<string, Guid> Import_Vendors(SolleRioDataModel dataService, Workbook workbook, Dictionary<string, Guid> currencies_changedIds, Dictionary<string, Guid> pricelist_changedIds)
		{
			Dictionary<string, Guid> vendor_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable vendors_table = ReadWorksheet(workbook: workbook, worksheetName: "Vendor"
				, identifierFields: new string[] {"Id", "PriceList", "Currency" }
				, enumFields: new string[] { "ResourceColor" }
			);
			foreach (System.Data.DataRow vendor_row in vendors_table.Rows)
			{
				string name = vendor_row["Name"] as string;
				string vendors_id = vendor_row["Id"] as string;

				// This query has no type filter, so an existing ShipmentVendor with the same Name
				// also counts as a match and stops a plain Vendor from being created.
				Vendor vendor = dataService.Vendors.Where(c => c.Name == name).FirstOrDefault();
				if (vendor == null)
				{
					vendor = new Vendor();

					vendor.VendorId = vendor_row["VendorId"] as string;
					vendor.Name = name;
					vendor.VatNumber = vendor_row["VatNumber"] as string;
					vendor.Phone = vendor_row["Phone"] as string;
					vendor.Email = vendor_row["Email"] as string;
					// ResourceColor is listed in enumFields and is unboxed as int. A cell of any
					// other type throws here.
					vendor.ResourceColor = (int)vendor_row["ResourceColor"];
					vendor.Street = vendor_row["Street"] as string;
					vendor.ZipCode = vendor_row["ZipCode"] as string;
					vendor.City = vendor_row["City"] as string;
					vendor.Country = vendor_row["Country"] as string;
					vendor.State = vendor_row["State"] as string;
					dataService.AddToVendors(vendor);
					// The vendor is saved first, and then the price list and currency links are
					// set. Both links stay pending until the next SaveChanges.
					dataService.SaveChanges();

					string pricelist_id = vendor_row["PriceList"] as string;
					if (!string.IsNullOrEmpty(pricelist_id) && pricelist_changedIds.ContainsKey(pricelist_id))
					{
						// The key was checked just above, so indexing the map inside the query
						// can't miss. Failures in the query are traced and leave PriceList null,
						// which skips the link.
						try
						{
							vendor.PriceList = dataService.PriceLists.Where(p => p.Id == pricelist_changedIds[pricelist_id]).FirstOrDefault();
						}
						catch (Exception ex)
						{
							System.Diagnostics.Trace.TraceError(ex.ToString());
						}

						if (vendor.PriceList != null)
						{
							dataService.SetLink(vendor, "PriceList", vendor.PriceList);
						}
					}
					string currency_id = vendor_row["Currency"] as string;
					// Currency is resolved the same way as PriceList: sheet Id to Guid through the
					// map, then a query, then a link only if the result is not null.
					if (!string.IsNullOrEmpty(currency_id) && currencies_changedIds.ContainsKey(currency_id))
					{
						try
						{
							vendor.Currency = dataService.Currencies.Where(p => p.Id == currencies_changedIds[currency_id]).FirstOrDefault();
						}
						catch (Exception ex)
						{
							System.Diagnostics.Trace.TraceError(ex.ToString());
						}

						if (vendor.Currency != null)
						{
							dataService.SetLink(vendor, "Currency", vendor.Currency);
						}
					}

				}

				if (!vendor_changedIds.ContainsKey(vendors_id))
				{
					vendor_changedIds.Add(vendors_id, vendor.Id);
				}
			}

			return vendor_changedIds;
		}

		/// <summary>
		/// Same as Import_Vendors but for ShipmentVendor. New entries go into the shared Vendors
		/// set.
		/// </summary>
		private static Dictionary<string, Guid> Import_ShipmentVendors(SolleRioDataModel dataService, Workbook workbook, Dictionary<string, Guid> currencies_changedIds, Dictionary<string, Guid> pricelist_changedIds)
		{
			Dictionary<string, Guid> vendor_changedIds = new Dictionary<string, Guid>();

			System.Data.DataTable vendors_table = ReadWorksheet(workbook: workbook, worksheetName: "ShipmentVendor"
				, identifierFields: new string[] {"Id", "PriceList", "Currency" }
				, enumFields: new string[] { "ResourceColor" }
			);
			foreach (System.Data.DataRow vendor_row in vendors_table.Rows)
			{
				string name = vendor_row["Name"] as string;
				string vendors_id = vendor_row["Id"] as string;

				// OfType means a plain Vendor with the same Name does not count as a match. For
				// example, an existing Vendor "Acme" still lets a ShipmentVendor "Acme" be
				// created.
				ShipmentVendor vendor = dataService.Vendors.OfType<ShipmentVendor>().Where(c => c.Name == name).FirstOrDefault();
				if (vendor == null)
				{
					vendor = new ShipmentVendor();

					vendor.VendorId = vendor_row["VendorId"] as string;
					vendor.Name = name;
					vendor.VatNumber = vendor_row["VatNumber"] as string;
					vendor.Phone = vendor_row["Phone"] as string;
					vendor.Email = vendor_row["Email"] as string;
					vendor.ResourceColor = (int)vendor_row["ResourceColor"];
					vendor.Street = vendor_row["Street"] as string;
					vendor.ZipCode = vendor_row["ZipCode"] as string;
					vendor.City = vendor_row["City"] as string;
					vendor.Country = vendor_row["Country"] as string;
					vendor.State = vendor_row["State"] as string;
					dataService.AddToVendors(vendor);
					dataService.SaveChanges();

					string pricelist_id = vendor_row["PriceList"] as string;
					if (!string.IsNullOrEmpty(pricelist_id) && pricelist_changedIds.ContainsKey(pricelist_id))
					{
						try
						{
							vendor.PriceList = dataService.PriceLists.Where(p => p.Id == pricelist_changedIds[pricelist_id]).FirstOrDefault();
						}
						catch (Exception ex)
						{
							System.Diagnostics.Trace.TraceError(ex.ToString());
						}

						if (vendor.PriceList != null)
						{
							dataService.SetLink(vendor, "PriceList", vendor.PriceList);
						}
					}
					string currency_id = vendor_row["Currency"] as string;
					if (!string.IsNullOrEmpty(currency_id) && currencies_changedIds.ContainsKey(currency_id))
					{
						try
						{
							vendor.Currency = dataService.Currencies.Where(p => p.Id == currencies_changedIds[currency_id]).FirstOrDefault();
						}
						catch (Exception ex)
						{
							System.Diagnostics.Trace.TraceError(ex.ToString());
						}

						if (vendor.Currency != null)
						{
							dataService.SetLink(vendor, "Currency", vendor.Currency);
						}
					}

				}

				if (!vendor_changedIds.ContainsKey(vendors_id))
				{
					vendor_changedIds.Add(vendors_id, vendor.Id);
				}
			}

			return vendor_changedIds;
		}

		/// <summary>
		/// Indexes UnitConversion rows by sheet Id, keeping the first row for each Id and dropping
		/// rows whose Id is empty. The raw rows are returned so the caller can resolve the Unit
		/// column against the unit map.
		/// </summary>
		private static Dictionary<string, System.Data.DataRow> Read_UnitConversions(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, System.Data.DataRow> rows_dict = new Dictionary<string, System.Data.DataRow>();

			System.Data.DataTable excel_table = ReadWorksheet(workbook: workbook, worksheetName: "UnitConversion"
				, identifierFields: new string[] { "Id", "Unit" }
				, decimalFields: new string[] { "Quantity" }
			);
			foreach (System.Data.DataRow row in excel_table.Rows)
			{
				string rows_id = row["Id"] as string;
				if (!string.IsNullOrEmpty(rows_id))
				{
					if (!rows_dict.ContainsKey(rows_id))
					{
						rows_dict.Add(rows_id, row);
					}
				}
			}

			return rows_dict;
		}

		/// <summary>
		/// Indexes TimeSplitRule rows by sheet Id, with the same first-wins rule. The field lists
		/// tell ReadWorksheet how to treat the enum, bool and timespan columns, and
		/// OverrideCategory is kept as an identifier for later lookup.
		/// </summary>
		private static Dictionary<string, System.Data.DataRow> Read_TimesplitRules(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, System.Data.DataRow> rows_dict = new Dictionary<string, System.Data.DataRow>();

			System.Data.DataTable excel_table = ReadWorksheet(workbook: workbook, worksheetName: "TimeSplitRule"
				, identifierFields: new string[] { "Id", "OverrideCategory" }
				, enumFields: new string[] { "DayOfWeekEnum" }
				, boolFields: new string[] { "StandardTime", "Enabled" }
				, timespanFields: new string[] { "StartTime_Ticks", "StopTime_Ticks" }
			);
			foreach (System.Data.DataRow row in excel_table.Rows)
			{
				string rows_id = row["Id"] as string;
				if (!string.IsNullOrEmpty(rows_id))
				{
					if (!rows_dict.ContainsKey(rows_id))
					{
						rows_dict.Add(rows_id, row);
					}
				}
			}

			return rows_dict;
		}
		/// <summary>
		/// Indexes Barcode rows by sheet Id, keeping the first row for each Id. BarcodeType stays a
		/// sheet identifier that can be resolved through the map returned by Import_BarcodeTypes.
		/// </summary>
		private static Dictionary<string, System.Data.DataRow> Read_Barcodes(SolleRioDataModel dataService, Workbook workbook)
		{
			Dictionary<string, System.Data.DataRow> barcodes_dict = new Dictionary<string, System.Data.DataRow>();

			System.Data.DataTable barcodes_table = ReadWorksheet(workbook: workbook, worksheetName: "Barcode"
				, identifierFields: new string[] { "Id", "BarcodeType" }
			);
			foreach (System.Data.DataRow barcodeRow in barcodes_table.Rows)
			{
				string barcodes_id = barcodeRow["Id"] as string;
				if (!string.IsNullOrEmpty(barcodes_id))
				{
					if (!barcodes_dict.ContainsKey(barcodes_id))
					{
						barcodes_dict.Add(barcodes_id, barcodeRow);
					}
				}
			}

			return barcodes_dict;
		}

	}
}
