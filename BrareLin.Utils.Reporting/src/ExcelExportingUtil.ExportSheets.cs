/*
 * Builds the parts of an Excel export that are shared across entity types. The CreateSheet_
 * methods each add a named sheet with a single header row. The Extract methods walk parent chains
 * through the data service, loading navigation properties only when they are still null. They
 * record every group, category and image they meet in caller-owned dictionaries keyed by Id, and
 * return those chains as path strings. Because the dictionaries are only added to when the Id is
 * absent, calling these methods repeatedly for many products gathers each referenced entity once.
 * The AddCell overloads turn null, empty Guid and minimum dates into a default or blank cell so
 * rows keep their column positions.
 */
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Globalization;
using SolleRio.DataModel;
using DevExpress.Export.Xl;

namespace BrareLin.Utils
{
  public partial class ExcelExportingUtil
	{
		/// <summary>
		/// Adds an image's folder and all of its ancestors to imageFolders, keyed by Id. The chain
		/// stops at the first folder whose ParentFolder is still null after a load, and a null or
		/// unloadable Folder adds nothing.
		/// </summary>
		private static void EnsureImageFolders(SolleRioDataModel dataService, ClassicStorageAccountImage image, Dictionary<Guid, ImageFolder> imageFolders)
		{
			// Folder is loaded only when null, so a folder the data context already has is not
			// fetched again.
			if (image.Folder == null)
				dataService.LoadProperty(image, "Folder");
			for (ImageFolder folder = image.Folder; folder != null; folder = folder.ParentFolder)
			{
				// An Id already present keeps its first entry, so chains that share ancestors, or
				// repeated calls, never throw on Add.
				if (!imageFolders.ContainsKey(folder.Id))
					imageFolders.Add(folder.Id, folder);
				// The parent is loaded inside the body so the loop's step expression reads the
				// fetched value. A root folder costs one load call that comes back null and ends
				// the loop.
				if (folder.ParentFolder == null)
					dataService.LoadProperty(folder, "ParentFolder");
			}
		}

		/// <summary>
		/// The Product sheet header has thirty-seven columns in this order. Any row written to this
		/// sheet has to add its cells in the same order to line up under them.
		/// </summary>
		private static IXlSheet CreateSheet_SimpleProducts(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Product");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "ProductId");
				AddCell(row, "SKU");
				AddCell(row, "Name");
				AddCell(row, "DisplayName");
				AddCell(row, "Description");
				AddCell(row, "ItemTypeEnum");
				AddCell(row, "Blocked");
				AddCell(row, "Active");
				AddCell(row, "SalesPrice");
				AddCell(row, "CostPrice");
				AddCell(row, "Quantity");
				AddCell(row, "Width");
				AddCell(row, "Depth");
				AddCell(row, "Height");
				AddCell(row, "Workstation");
				AddCell(row, "Printer");
				AddCell(row, "OnRequest");
				AddCell(row, "ExternalId");
				AddCell(row, "Colors");
				AddCell(row, "Sizes");
				AddCell(row, "Configs");
				AddCell(row, "Barcodes");
				AddCell(row, "DiscountGroup");
				AddCell(row, "ProjectCategory");
				AddCell(row, "Unit");
				AddCell(row, "UnitConversions");
				AddCell(row, "Vendor");
				AddCell(row, "ShipmentVendor");
				AddCell(row, "ProductGroup");
				AddCell(row, "Categories");
				AddCell(row, "RelatedProducts");
				AddCell(row, "Image");
				AddCell(row, "Images");
				AddCell(row, "TeaserText");
				AddCell(row, "ProductText");
				AddCell(row, "TechnicalText");
			}
			return sheet;
		}

		/// <summary>
		/// Creates the Barcode sheet with Id, BarcodeString and BarcodeType header columns.
		/// </summary>
		private static IXlSheet CreateSheet_Barcodes(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Barcode");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "BarcodeString");
				AddCell(row, "BarcodeType");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_DiscountGroups(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "DiscountGroup");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "DiscountGroupId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		/// <summary>
		/// Besides its scalar fields, the TimeCategory header has columns for the related payroll
		/// category, groups and split rules.
		/// </summary>
		private static IXlSheet CreateSheet_TimeCategory(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "TimeCategory");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "CategoryId");
				AddCell(row, "Name");
				AddCell(row, "RegistrationTypeEnum");
				AddCell(row, "RoundingEnum");
				AddCell(row, "MaxHoursPerDay");
				AddCell(row, "MaxHoursEnabled");
				AddCell(row, "Active");
				AddCell(row, "PayrollCategory");
				AddCell(row, "TimeCategoryGroups");
				AddCell(row, "SplitRules");
				AddCell(row, "OverrideSplitRules");
				AddCell(row, "Description");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_PayrollCategory(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "PayrollCategory");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "CategoryId");
				AddCell(row, "Name");
				AddCell(row, "Description");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_TimeCategoryGroup(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "TimeCategoryGroup");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "CategoryGroupId");
				AddCell(row, "Name");
				AddCell(row, "RegistrationTypeEnum");
				AddCell(row, "Description");
			}
			return sheet;
		}

		/// <summary>
		/// The start and stop columns carry tick-based headers, which name the unit the written
		/// values are expected in.
		/// </summary>
		private static IXlSheet CreateSheet_TimeSplitRule(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "TimeSplitRule");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "RuleId");
				AddCell(row, "Name");
				AddCell(row, "DayOfWeekEnum");
				AddCell(row, "OverrideCategory");
				AddCell(row, "StandardTime");
				AddCell(row, "StartTime_Ticks");
				AddCell(row, "StopTime_Ticks");
				AddCell(row, "Enabled");
				AddCell(row, "Description");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_Units(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Unit");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "UnitId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_UnitConversions(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "UnitConversion");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "Unit");
				AddCell(row, "Quantity");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_BarcodeTypes(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "BarcodeType");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "BarcodeTypeId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_ColorDimensions(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Color");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "ColorId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_SizeDimensions(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Size");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "SizeId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_ConfigDimensions(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Config");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "ConfigId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		/// <summary>
		/// The Vendor and ShipmentVendor sheets use the same fourteen header columns and differ
		/// only in sheet name.
		/// </summary>
		private static IXlSheet CreateSheet_Vendor(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Vendor");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "VendorId");
				AddCell(row, "Name");
				AddCell(row, "VatNumber");
				AddCell(row, "Phone");
				AddCell(row, "Email");
				AddCell(row, "ResourceColor");
				AddCell(row, "Street");
				AddCell(row, "ZipCode");
				AddCell(row, "City");
				AddCell(row, "Country");
				AddCell(row, "State");
				AddCell(row, "PriceList");
				AddCell(row, "Currency");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_ShipmentVendor(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "ShipmentVendor");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "VendorId");
				AddCell(row, "Name");
				AddCell(row, "VatNumber");
				AddCell(row, "Phone");
				AddCell(row, "Email");
				AddCell(row, "ResourceColor");
				AddCell(row, "Street");
				AddCell(row, "ZipCode");
				AddCell(row, "City");
				AddCell(row, "Country");
				AddCell(row, "State");
				AddCell(row, "PriceList");
				AddCell(row, "Currency");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_PriceList(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "PriceList");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "PricelistId");
				AddCell(row, "Name");
				AddCell(row, "Description");
				AddCell(row, "TypeEnum");
				AddCell(row, "Active");
				AddCell(row, "To");
				AddCell(row, "From");
				AddCell(row, "PriceListLines");
			}
			return sheet;
		}

		/// <summary>
		/// The PriceListLine header columns are Id, LineId, Name, Description, TypeEnum,
		/// ItemRelationId, DB, PriceDiscount, Price and Qty.
		/// </summary>
		private static IXlSheet CreateSheet_PriceListLine(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "PriceListLine");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "LineId");
				AddCell(row, "Name");
				AddCell(row, "Description");
				AddCell(row, "TypeEnum");
				AddCell(row, "ItemRelationId");
				AddCell(row, "DB");
				AddCell(row, "PriceDiscount");
				AddCell(row, "Price");
				AddCell(row, "Qty");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_Currency(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "Currency");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "CurrencyId");
				AddCell(row, "Name");
				AddCell(row, "Code");
			}
			return sheet;
		}

		/// <summary>
		/// Unlike most sheets here, the ProductGroup, ProductCatalog and ProductCategory headers
		/// have no separate business id column after Id.
		/// </summary>
		private static IXlSheet CreateSheet_ProductGroups(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "ProductGroup");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "Name");
				AddCell(row, "ParentGroup");
				AddCell(row, "Catalog");
				AddCell(row, "Image");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_ProductCatalogs(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "ProductCatalog");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "Name");
				AddCell(row, "Image");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_ProductCategories(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "ProductCategory");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "Name");
				AddCell(row, "ParentCategory");
				AddCell(row, "Image");
				AddCell(row, "Description");
			}
			return sheet;
		}

		/// <summary>
		/// The Folder column lets an image refer to a row in the ImageFolder sheet, which
		/// EnsureImageFolders fills from the same chain.
		/// </summary>
		private static IXlSheet CreateSheet_ClassicStorageAccountImage(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "ClassicStorageAccountImage");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "Name");
				AddCell(row, "BlobContainerName");
				AddCell(row, "BlobFullName");
				AddCell(row, "BlobName");
				AddCell(row, "StorageAccountName");
				AddCell(row, "Folder");
			}
			return sheet;
		}

		private static IXlSheet CreateSheet_ImageFolder(IXlDocument document)
		{
			IXlSheet sheet = CreateSheet(document, "ImageFolder");
			using (IXlRow row = sheet.CreateRow())
			{
				AddCell(row, "Id");
				AddCell(row, "Name");
				AddCell(row, "ParentFolder");
			}
			return sheet;
		}

		/// <summary>
		/// Returns the group's ancestry as Guids from root to leaf. For example, leaf C under B
		/// under root A builds "/C", then "/B/C", then "/A/B/C". On the way it records each group
		/// and any classic storage image in the dictionaries. A null productGroup returns an empty
		/// string.
		/// </summary>
		public static string ExtractProductGroup(SolleRioDataModel dataService, ProductGroup productGroup, Dictionary<Guid, ProductGroup> productGroups, Dictionary<Guid, ClassicStorageAccountImage> cloudImages)
		{
			string path = "";
			for (ProductGroup group = productGroup; group != null; group = group.ParentGroup)
			{
				// Prepending rather than appending is what puts the root first even though the
				// walk starts at the leaf.
				path = "/" + group.Id.ToString() + path;
				if (!productGroups.ContainsKey(group.Id))
					productGroups.Add(group.Id, group);
				if (group.Image == null)
					dataService.LoadProperty(group, "Image");
				// The type test is false for a null Image, so a group without an image is skipped
				// here without a null check. Images of other types are not collected.
				if (group.Image is ClassicStorageAccountImage && !cloudImages.ContainsKey(group.Image.Id))
					cloudImages.Add(group.Image.Id, (ClassicStorageAccountImage)group.Image);
				// Loading the parent here, before the loop's step reads ParentGroup, lets the walk
				// continue past the first level.
				if (group.ParentGroup == null)
					dataService.LoadProperty(group, "ParentGroup");
			}
			return path;
		}

		/// <summary>
		/// Builds one root-to-leaf path per assigned category, in the same way ExtractProductGroup
		/// does, and joins them with "|". For example, categories C under A and D give "/A/C|/D". A
		/// null or empty collection returns an empty string. The same category assigned twice
		/// yields its path twice, while the dictionary keeps one entry.
		/// </summary>
		public static string ExtractProductCategories(SolleRioDataModel dataService, DataServiceCollection<ProductCategory> categories, Dictionary<Guid, ProductCategory> productCategories, Dictionary<Guid, ClassicStorageAccountImage> cloudImages)
		{
			List<string> paths = new List<string>();
			// The null-conditional comparison is false both for a null collection and for a count
			// of zero, so neither enters the loop.
			if (categories?.Count > 0)
			{
				foreach (ProductCategory assignedCategory in categories)
				{
					string path = "";
					// Each assigned category starts a fresh walk, so shared ancestors are walked
					// again but only added to productCategories once.
					for (ProductCategory category = assignedCategory; category != null; category = category.ParentCategory)
					{
						path = "/" + category.Id.ToString() + path;
						if (!productCategories.ContainsKey(category.Id))
							productCategories.Add(category.Id, category);
						if (category.Image == null)
							dataService.LoadProperty(category, "Image");
						if (category.Image is ClassicStorageAccountImage && !cloudImages.ContainsKey(category.Image.Id))
							cloudImages.Add(category.Image.Id, (ClassicStorageAccountImage)category.Image);
						if (category.ParentCategory == null)
							dataService.LoadProperty(category, "ParentCategory");
					}
					paths.Add(path);
				}
			}
			return string.Join("|", paths);
		}

		/// <summary>
		/// Returns the ProductId of each related product joined with "|", in collection order. A
		/// null or empty collection gives an empty string.
		/// </summary>
		public static string ExtractRelatedProducts(SolleRioDataModel dataService, DataServiceCollection<Product> products)
		{
			List<string> productIds = new List<string>();
			if (products?.Count > 0)
			{
				foreach (Product product in products)
					productIds.Add(product.ProductId);
			}
			return string.Join("|", productIds);
		}

		/// <summary>
		/// Every sheet in the document gets its name here, so two calls with the same name would
		/// ask the exporter for duplicate sheet names.
		/// </summary>
		private static IXlSheet CreateSheet(IXlDocument document, string name)
		{
			IXlSheet sheet = document.CreateSheet();
			sheet.Name = name;
			return sheet;
		}

		/// <summary>
		/// Each overload opens one cell, sets its value and disposes it right away, so cells land
		/// in the row strictly in call order.
		/// </summary>
		private static void AddCell(IXlRow row, string value)
		{
			using (IXlCell cell = row.CreateCell())
			{
				cell.Value = value;
			}
		}

		/// <summary>
		/// A null bool is written as false, so a missing value cannot be told apart from false in
		/// the sheet.
		/// </summary>
		private static void AddCell(IXlRow row, bool? value)
		{
			using (IXlCell cell = row.CreateCell())
			{
				cell.Value = value.GetValueOrDefault();
			}
		}

		/// <summary>
		/// A null decimal is written as 0, and the value is stored as a double. Decimals with more
		/// significant digits than a double holds are rounded.
		/// </summary>
		private static void AddCell(IXlRow row, decimal? value)
		{
			using (IXlCell cell = row.CreateCell())
			{
				cell.Value = Convert.ToDouble(value.GetValueOrDefault());
			}
		}

		/// <summary>
		/// Guid.Empty is written as an empty text cell rather than a string of zeros. Other Guids
		/// are written as their default string form.
		/// </summary>
		private static void AddCell(IXlRow row, Guid value)
		{
			using (IXlCell cell = row.CreateCell())
			{
				cell.Value = value != Guid.Empty ? value.ToString() : "";
			}
		}

		/// <summary>
		/// Null maps to Guid.Empty, which the overload above writes as a blank cell.
		/// </summary>
		private static void AddCell(IXlRow row, Guid? value)
		{
			AddCell(row, value.GetValueOrDefault());
		}

		/// <summary>
		/// DateTime.MinValue marks "no date" and becomes an empty cell. Other dates are written as
		/// invariant-culture text rather than as Excel date values, so the output does not depend
		/// on the machine's regional settings.
		/// </summary>
		private static void AddCell(IXlRow row, DateTime value)
		{
			using (IXlCell cell = row.CreateCell())
			{
				cell.Value = value != DateTime.MinValue ? value.ToString(CultureInfo.InvariantCulture) : "";
			}
		}

		/// <summary>
		/// Null maps to DateTime.MinValue, so a null date and an actual minimum date both produce a
		/// blank cell.
		/// </summary>
		private static void AddCell(IXlRow row, DateTime? value)
		{
			AddCell(row, value.GetValueOrDefault(DateTime.MinValue));
		}
	}
}
