/*
 * Imports image folders, images, product groups and product categories from worksheets of a
 * spreadsheet workbook into the data service. Existing entities matched by name or blob name are
 * reused, and only missing ones are created. Each import returns a map from the sheet's Id string
 * to the data service Guid, and later steps use these maps to resolve references: folder ids go
 * into image creation, and image ids go into group and category images. Hierarchies are handled in
 * two passes. A Read_ pass indexes rows, collects parentless roots and groups children by parent
 * id. An Import_ pass then walks depth-first from the roots, so a parent entity exists before its
 * children are matched against it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data;
using System.IO.Compression;
using System.Security.Cryptography;

using BrareLin.Clients;

using SolleRio.DataModel;
using BrareLin;
using BrareLin.Utils;

using DevExpress.Spreadsheet;

using BrareLin.Clients.Organization;

namespace BrareLin.Utils {
    public partial class ExcelExportingUtil {



		/// <summary>
		/// Returns sheet image Id to data service image Guid. The image folder tree is imported
		/// first so that each image can be placed in its folder through imageFolders_changedIds.
		/// </summary>
		private static Dictionary<String, Guid> Import_Images( SolleRioDataModel dataService, StorageAccountInfo storageAccountInfo, Workbook workbook, String imagesFolderPath ) {
			var imagesIdDict = new Dictionary<String, Guid>();
            // With no images folder the method returns an empty map before reading the ImageFolder
            // sheet, so folders are not imported either.
            if( Directory.Exists( imagesFolderPath ) == false ) {
				return imagesIdDict;
			}


			// Maps the sheet's folder Id to the Guid of the matched or created ImageFolder; filled
			// by Import_ImageFolders.
			var imageFolders_changedIds = new Dictionary<String, Guid>();
			
			var imageFolders = new Dictionary<String, DataRow>();
			var imageFolders_Parent = new Dictionary<String, List<DataRow>>();
			var imageFolders_roots = new List<DataRow>();

			Read_ImageFolders( dataService, workbook , imageFolders, imageFolders_Parent, imageFolders_roots );
			Import_ImageFolders( dataService, imageFolders, imageFolders_Parent, imageFolders_roots, imageFolders_changedIds );


			// Besides Id and Folder, each row is later read for BlobFullName, Name,
			// BlobContainerName and BlobName.
			var dataTable = ReadWorksheet( workbook, "ClassicStorageAccountImage", new String[] { "Id", "Folder" } );
			
			foreach( DataRow row in dataTable.Rows ) {
				var id = row[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}
				// The local file name is the sheet Id plus the extension of the blob name, e.g. Id
				// "17" with BlobFullName "images/a/b.png" gives "17.png" inside imagesFolderPath.
				var blobFullName = row[ "BlobFullName" ] as String;
				var imageExtension = Path.GetExtension( blobFullName );
				var imageFileName = id + imageExtension;
				var filePath = Path.Combine( imagesFolderPath, imageFileName );
				// Skips rows whose Id resolves to a path outside the images folder, e.g. an Id
				// containing "..\".
				if( IsInsideFolder( imagesFolderPath, filePath ) == false ) {
					continue;
				}
				// Rows without a matching file are skipped and get no map entry, so groups or
				// categories that reference them end up with no image.
				if( File.Exists( filePath ) == false ) {
					continue;
				}				

				// Matching on BlobFullName lets a repeated import reuse the stored image instead
				// of uploading the content again.
				var image = dataService.Images
					.OfType<ClassicStorageAccountImage>()
					.Where( c=>c.BlobFullName == blobFullName ).FirstOrDefault();

				if( image == null ) {
					var name = row[ "Name" ] as String;
					var blobContainerName = row[ "BlobContainerName" ] as String;
					// Strips the leading "images" from the container path: "images/products" and
					// "/images/products" both become "/products".
					if( blobContainerName?.StartsWith("images") == true ) {
						blobContainerName = blobContainerName.Substring( "images".Length );
					} else if( blobContainerName?.StartsWith( @"/images" ) == true ) {
						blobContainerName = blobContainerName.Substring( "images".Length + 1 );
					}
					var blobName = row[ "BlobName" ] as String;

					var data = new Image_CreateRequest {
						Id = Guid.NewGuid(),
						Content = File.ReadAllBytes(filePath),
						BlobName = blobName,
						FolderPath = blobContainerName
					};

					var folderId = row[ "Folder" ] as String;
					// The folder is set only if the sheet folder Id was imported; otherwise the
					// image is created without a folder. A failed folder query is traced and the
					// image is still created.
					if( String.IsNullOrEmpty( folderId ) == false && imageFolders_changedIds.ContainsKey( folderId ) ) {
						var folderId_ds = imageFolders_changedIds[ folderId ];
						try {
							data.Folder = dataService.ImageFolders
								.Where( f=>f.Id == folderId_ds ).FirstOrDefault();
						} catch( Exception ex ) {
							Trace.TraceError( ex.ToString() );
						}
					}

					dataService.CreateImage( storageAccountInfo, new Image_CreateRequest[] { data } );


					// The created entity is read back from the request's Image property after
					// CreateImage, then saved.
					image = data.Image as ClassicStorageAccountImage;
					dataService.SaveChanges();
				}

				// A repeated Id in the sheet makes Add throw an ArgumentException, which aborts
				// the import.
				imagesIdDict.Add( id, image.Id );
			}

			return imagesIdDict;
		}

		/// <summary>
		/// Both paths are made absolute. A separator is appended to the folder so that "C:\img"
		/// does not count as containing "C:\images\x". The comparison ignores case.
		/// </summary>
		private static bool IsInsideFolder( String folderPath, String filePath ) {
			var folderFullPath = Path.GetFullPath( folderPath ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			var fileFullPath = Path.GetFullPath( filePath );
			return fileFullPath.StartsWith( folderFullPath, StringComparison.OrdinalIgnoreCase );
		}


		/// <summary>
		/// Fills the three collections the caller passes in: rows by Id, root rows, and child rows
		/// grouped under their parent Id. Rows whose parent Id never leads back to a root are never
		/// visited by the import.
		/// </summary>
		private static void Read_ImageFolders( SolleRioDataModel dataService, Workbook workbook,
			Dictionary<String,DataRow> imageFolders_dict,
			Dictionary<string,List<DataRow>> imageFolders_Parent_dict,
			List<DataRow> imageFolders_roots ) {
			var imageFoldersTable = ReadWorksheet( workbook, "ImageFolder", new String[] { "Id", "ParentFolder" } );
			foreach( DataRow row in imageFoldersTable.Rows ) {
				var id = row[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}

				// For a repeated Id only the first row is indexed, but every row still goes into
				// the root or child lists.
				if( imageFolders_dict.ContainsKey( id ) == false ) {
					imageFolders_dict.Add( id, row );
				}

				var parentFolderId = row[ "ParentFolder" ] as String;
				// An empty ParentFolder marks a top-level folder.
				if( String.IsNullOrEmpty( parentFolderId ) ) {
					imageFolders_roots.Add( row );
				} else {
					if( imageFolders_Parent_dict.ContainsKey( parentFolderId ) == false ) {
						imageFolders_Parent_dict.Add( parentFolderId, new List<DataRow>() );
					}
					imageFolders_Parent_dict[ parentFolderId ].Add( row );
				}
			}
		}
		/// <summary>
		/// Walks each root row, finds a parentless folder with the same name or creates one,
		/// records its Guid, then recurses into the children listed under that root's sheet Id.
		/// </summary>
		private static void Import_ImageFolders( SolleRioDataModel dataService, 
			Dictionary<String,DataRow> imageFolders_dict,
			Dictionary<String,List<DataRow>> imageFolders_Parent_dict,
			List<DataRow> imageFolders_roots,
			Dictionary<String,Guid> imageFolders_changedIds )
		{
			foreach( var parentRow in imageFolders_roots ) {
				var id = parentRow[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}

				// A root without a name is skipped together with its whole subtree, because its
				// children are only reached through it.
				var name = parentRow[ "Name" ] as String;
				if( String.IsNullOrEmpty( name ) ) {
					continue;
				}

				var folder = dataService.ImageFolders
					.Where( g=>g.ParentFolder == null && g.Name == name )
					.FirstOrDefault();
				if( folder == null ) {
					folder = new ImageFolder() {
						Name = name,
					};
					dataService.AddToImageFolders( folder );
					// Saved at once so the folder exists in the store before its children are
					// matched and linked to it.
					dataService.SaveChanges();
				}

				// Recorded whether the folder was found or created. A sheet Id that appears twice
				// makes Add throw.
				imageFolders_changedIds.Add( id, folder.Id );

				if( imageFolders_Parent_dict.ContainsKey( id ) == false ) {
					continue;
				}
				foreach( var childFolderRow in imageFolders_Parent_dict[ id ] ) {					
					Import_ImageFolder( dataService, folder, childFolderRow, imageFolders_dict, imageFolders_Parent_dict, imageFolders_roots, 
						imageFolders_changedIds, true );
				}
			}
		}
		/// <summary>
		/// Matches the row against existing folders under parentFolder by name and creates one if
		/// none exists. It then records the Id mapping and recurses into the row's children, so the
		/// tree is built top-down.
		/// </summary>
		private static void Import_ImageFolder( SolleRioDataModel dataService, ImageFolder parentFolder, DataRow folderRow, 
			Dictionary<String,DataRow> imageFolders_dict,
			Dictionary<String,List<DataRow>> imageFolders_Parent_dict,
			List<DataRow> imageFolders_roots,
			Dictionary<String,Guid> imageFolders_changedIds,
			bool saveChanges = true )
		{			
			var id = folderRow[ "Id" ] as String;
			if( String.IsNullOrEmpty( id ) ) {
				return;
			}

			if( parentFolder == null ) {
				return;
			}
			
			var name = folderRow[ "Name" ] as String;
			if( String.IsNullOrEmpty( name ) ) {
				return;
			}
				
			// Expand loads ParentFolder so the filter can compare the parent's Id; folders with
			// the same name under other parents are not matched.
			var folder = dataService.ImageFolders
				.Expand( "ParentFolder" )
				.Where( g=>g.ParentFolder.Id == parentFolder.Id && g.Name == name )
				.FirstOrDefault();
			if( folder == null ) {
				folder = new ImageFolder() {
					Name = name,
					ParentFolder = parentFolder,
				};
				dataService.AddToImageFolders( folder );				
				// SetLink registers the parent relationship with the context so SaveChanges
				// persists it; assigning ParentFolder in the initializer alone is not sent as a
				// link.
				dataService.SetLink( folder, "ParentFolder", folder.ParentFolder );

				dataService.SaveChanges();
			}

			// Duplicate sheet Ids throw here as in the root pass.
			imageFolders_changedIds.Add( id, folder.Id );

			if( imageFolders_Parent_dict.ContainsKey( id ) == false ) {
				return;
			}
			foreach( var childFolderRow in imageFolders_Parent_dict[ id ] ) {
				Import_ImageFolder( dataService, folder, childFolderRow, imageFolders_dict, imageFolders_Parent_dict, imageFolders_roots, 
					imageFolders_changedIds, true );
			}
		}



		





		/// <summary>
		/// Builds the product group tree from the ProductGroup sheet and returns sheet Id to group
		/// Guid. images_changedIds must be the map from Import_Images so the Image column can be
		/// resolved.
		/// </summary>
		private static Dictionary<String, Guid> Import_ProductGroups( SolleRioDataModel dataService, Workbook workbook, Dictionary<String,Guid> images_changedIds ) {
			var productGroups_changedIds = new Dictionary<String, Guid>();
			
			var productGroups = new Dictionary<String, DataRow>();
			var productGroups_Parent = new Dictionary<String, List<DataRow>>();
			var productGroups_roots = new List<DataRow>();

			Read_ProductGroups( dataService, workbook , productGroups, productGroups_Parent, productGroups_roots );
			Import_ProductGroups( dataService, productGroups, productGroups_Parent, productGroups_roots, productGroups_changedIds, images_changedIds );
			return productGroups_changedIds;
		}
		
		private static void Read_ProductGroups( SolleRioDataModel dataService, Workbook workbook,
			Dictionary<String,DataRow> productGroups_dict,
			Dictionary<string,List<DataRow>> productGroups_Parent_dict,
			List<DataRow> productGroups_roots ) {
			// The Catalog column is loaded but only used here as a required column; root matching
			// below requires a stored group with no catalog.
			var productGroupsTable = ReadWorksheet( workbook, "ProductGroup", new String[] { "Id", "ParentGroup", "Catalog", "Image" } );
			foreach( DataRow row in productGroupsTable.Rows ) {
				var id = row[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}

				if( productGroups_dict.ContainsKey( id ) == false ) {
					productGroups_dict.Add( id, row );
				}

				var parentGroupId = row[ "ParentGroup" ] as String;
				if( String.IsNullOrEmpty( parentGroupId ) ) {
					productGroups_roots.Add( row );
				} else {
					if( productGroups_Parent_dict.ContainsKey( parentGroupId ) == false ) {
						productGroups_Parent_dict.Add( parentGroupId, new List<DataRow>() );
					}
					productGroups_Parent_dict[ parentGroupId ].Add( row );
				}
			}
		}
		/// <summary>
		/// Root groups are matched by name among groups with no parent and no catalog. An image is
		/// attached only when the group is newly created, so existing groups keep their current
		/// image.
		/// </summary>
		private static void Import_ProductGroups( SolleRioDataModel dataService, 
			Dictionary<String,DataRow> productGroups_dict,
			Dictionary<String,List<DataRow>> productGroups_Parent_dict,
			List<DataRow> productGroups_roots,
			Dictionary<String,Guid> productGroups_changedIds,
			Dictionary<String,Guid> images_changedIds,
			bool saveChanges = true )
		{
			foreach( var parentRow in productGroups_roots ) {
				var id = parentRow[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}

				var imageId = parentRow[ "Image" ] as String;
				
				var name = parentRow[ "Name" ] as String;
				if( String.IsNullOrEmpty( name ) ) {
					continue;
				}

				var productGroup = dataService.ProductGroups
					.Where( g=>g.ParentGroup == null && g.Catalog == null && g.Name == name )
					.FirstOrDefault();
				if( productGroup == null ) {
					productGroup = new ProductGroup() {
						Name = name,
					};
					dataService.AddToProductGroups( productGroup );
					// The group is saved before the image link is set and saved again below, so a
					// failed image lookup still leaves the group created.
					dataService.SaveChanges();

					// The sheet image Id is translated through the image map; ids of skipped
					// images are not in it, and the group is left without an image.
					if( String.IsNullOrEmpty( imageId ) == false && images_changedIds.ContainsKey( imageId ) ) {
						try {
							productGroup.Image = dataService.Images.OfType<ClassicStorageAccountImage>().Where( img=>img.Id == images_changedIds[ imageId ] ).FirstOrDefault();
						} catch( Exception ex ) {
							Trace.TraceError( ex.ToString() );
						}
						if( productGroup.Image != null ) {
							dataService.SetLink( productGroup, "Image", productGroup.Image );
						}
					}

					dataService.SaveChanges();
				}

				// Children are visited only after this entry is recorded, so each child's parent
				// is already in the store.
				productGroups_changedIds.Add( id, productGroup.Id );

				if( productGroups_Parent_dict.ContainsKey( id ) == false ) {
					continue;
				}
				foreach( var productGroupRow in productGroups_Parent_dict[ id ] ) {
                    Import_ProductGroup(dataService, productGroup, productGroupRow, productGroups_dict, productGroups_Parent_dict, productGroups_roots,
						productGroups_changedIds, images_changedIds, true);
				}
			}
		}
		/// <summary>
		/// Child groups are matched by parent Id and name only; unlike roots, the catalog is not
		/// part of the filter.
		/// </summary>
		private static void Import_ProductGroup( SolleRioDataModel dataService, ProductGroup parentGroup, DataRow groupRow, 
			Dictionary<String,DataRow> productGroups_dict,
			Dictionary<String,List<DataRow>> productGroups_Parent_dict,
			List<DataRow> productGroups_roots,
			Dictionary<String,Guid> productGroups_changedIds,
			Dictionary<String,Guid> images_changedIds,
			bool saveChanges = true )
		{			
			var id = groupRow[ "Id" ] as String;
			if( String.IsNullOrEmpty( id ) ) {
				return;
			}
			
			var imageId = groupRow[ "Image" ] as String;

			if( parentGroup == null ) {
				return;
			}
			
			var name = groupRow[ "Name" ] as String;
			if( String.IsNullOrEmpty( name ) ) {
				return;
			}
				
			var productGroup = dataService.ProductGroups
				.Expand( "ParentGroup" )
				.Where( g=>g.ParentGroup.Id == parentGroup.Id && g.Name == name )
				.FirstOrDefault();
			if( productGroup == null ) {
				productGroup = new ProductGroup() {
					Name = name,
					ParentGroup = parentGroup,
				};
				dataService.AddToProductGroups( productGroup );
					
				// Registers the parent relationship for SaveChanges, as with image folders.
				dataService.SetLink( productGroup, "ParentGroup", productGroup.ParentGroup );

				dataService.SaveChanges();

				// Same image resolution as for root groups: only new groups get an image, and a
				// failed query is traced, not thrown.
				if( String.IsNullOrEmpty( imageId ) == false && images_changedIds.ContainsKey( imageId ) ) {
					try {
						productGroup.Image = dataService.Images.OfType<ClassicStorageAccountImage>().Where( img=>img.Id == images_changedIds[ imageId ] ).FirstOrDefault();
					} catch( Exception ex ) {
						Trace.TraceError( ex.ToString() );
					}
					if( productGroup.Image != null ) {
						dataService.SetLink( productGroup, "Image", productGroup.Image );
					}
				}

				dataService.SaveChanges();
			}

			// A group Id that appears more than once in the sheet throws here.
			productGroups_changedIds.Add( id, productGroup.Id );

			if( productGroups_Parent_dict.ContainsKey( id ) == false ) {
				return;
			}
			foreach( var productGroupRow in productGroups_Parent_dict[ id ] ) {
                Import_ProductGroup(dataService, productGroup, productGroupRow, productGroups_dict, productGroups_Parent_dict, productGroups_roots,
					productGroups_changedIds, images_changedIds, true);
			}
		}

		












		/// <summary>
		/// Builds the product category tree from the ProductCategory sheet in the same two passes
		/// as product groups and returns sheet Id to category Guid.
		/// </summary>
		private static Dictionary<String, Guid> Import_ProductCategories( SolleRioDataModel dataService, Workbook workbook, Dictionary<String,Guid> images_changedIds ) {
			var productCategories_changedIds = new Dictionary<String, Guid>();
			
			var productCategories = new Dictionary<String, DataRow>();
			var productCategories_Parent = new Dictionary<String, List<DataRow>>();
			var productCategories_roots = new List<DataRow>();

			Read_ProductCategories( dataService, workbook , productCategories, productCategories_Parent, productCategories_roots );
			Import_ProductCategories( dataService, productCategories, productCategories_Parent, productCategories_roots, productCategories_changedIds, images_changedIds );
			return productCategories_changedIds;
		}
		private static void Read_ProductCategories( SolleRioDataModel dataService, Workbook workbook,
			Dictionary<String,DataRow> productCategories_dict,
			Dictionary<string,List<DataRow>> productCategories_Parent_dict,
			List<DataRow> productCategories_roots ) {
			// Rows with an empty Id are skipped; an empty ParentCategory makes the row a root.
			var productCategoriesTable = ReadWorksheet( workbook, "ProductCategory", new String[] { "Id", "ParentCategory", "Image" } );
			foreach( DataRow row in productCategoriesTable.Rows ) {
				var id = row[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}

				if( productCategories_dict.ContainsKey( id ) == false ) {
					productCategories_dict.Add( id, row );
				}

				var parentCategoryId = row[ "ParentCategory" ] as String;
				if( String.IsNullOrEmpty( parentCategoryId ) ) {
					productCategories_roots.Add( row );
				} else {
					if( productCategories_Parent_dict.ContainsKey( parentCategoryId ) == false ) {
						productCategories_Parent_dict.Add( parentCategoryId, new List<DataRow>() );
					}
					productCategories_Parent_dict[ parentCategoryId ].Add( row );
				}
			}
		}
		/// <summary>
		/// Root categories are matched by name among categories with no parent. New ones are saved,
		/// then linked to their image and saved again, and then their children are imported.
		/// </summary>
		private static void Import_ProductCategories( SolleRioDataModel dataService, 
			Dictionary<String,DataRow> productCategories_dict,
			Dictionary<String,List<DataRow>> productCategories_Parent_dict,
			List<DataRow> productCategories_roots,
			Dictionary<String,Guid> productCategories_changedIds,
			Dictionary<String,Guid> images_changedIds,
			bool saveChanges = true )
		{
			foreach( var parentRow in productCategories_roots ) {
				var id = parentRow[ "Id" ] as String;
				if( String.IsNullOrEmpty( id ) ) {
					continue;
				}

				var imageId = parentRow[ "Image" ] as String;
				
				var name = parentRow[ "Name" ] as String;
				if( String.IsNullOrEmpty( name ) ) {
					continue;
				}

				// No catalog condition applies here, unlike product groups.
				var productCategory = dataService.ProductCategories
					.Where( g=>g.ParentCategory == null && g.Name == name )
					.FirstOrDefault();
				if( productCategory == null ) {
					productCategory = new ProductCategory() {
						Name = name,
					};
					dataService.AddToProductCategories( productCategory );
					dataService.SaveChanges();

					if( String.IsNullOrEmpty( imageId ) == false && images_changedIds.ContainsKey( imageId ) ) {
						try {
							productCategory.Image = dataService.Images.OfType<ClassicStorageAccountImage>().Where( img=>img.Id == images_changedIds[ imageId ] ).FirstOrDefault();
						} catch( Exception ex ) {
							Trace.TraceError( ex.ToString() );
						}
						if( productCategory.Image != null ) {
							dataService.SetLink( productCategory, "Image", productCategory.Image );
						}
					}

					dataService.SaveChanges();
				}

				productCategories_changedIds.Add( id, productCategory.Id );

				if( productCategories_Parent_dict.ContainsKey( id ) == false ) {
					continue;
				}
				foreach( var productCategoryRow in productCategories_Parent_dict[ id ] ) {
                    Import_ProductCategory(dataService, productCategory, productCategoryRow, productCategories_dict, productCategories_Parent_dict, productCategories_roots,
						productCategories_changedIds, images_changedIds, true);
				}
			}
		}
		/// <summary>
		/// Matches the row against categories under parentCategory by name, or creates one with the
		/// parent link and optional image. It then records the mapping and recurses into the child
		/// rows.
		/// </summary>
		private static void Import_ProductCategory( SolleRioDataModel dataService, ProductCategory parentCategory, DataRow categoryRow, 
			Dictionary<String,DataRow> productCategories_dict,
			Dictionary<String,List<DataRow>> productCategories_Parent_dict,
			List<DataRow> productCategories_roots,
			Dictionary<String,Guid> productCategories_changedIds,
			Dictionary<String,Guid> images_changedIds,
			bool saveChanges = true )
		{			
			var id = categoryRow[ "Id" ] as String;
			if( String.IsNullOrEmpty( id ) ) {
				return;
			}
			
			var imageId = categoryRow[ "Image" ] as String;

			if( parentCategory == null ) {
				return;
			}
			
			var name = categoryRow[ "Name" ] as String;
			if( String.IsNullOrEmpty( name ) ) {
				return;
			}
				
			var productCategory = dataService.ProductCategories
				.Expand( "ParentCategory" )
				.Where( g=>g.ParentCategory.Id == parentCategory.Id && g.Name == name )
				.FirstOrDefault();
			if( productCategory == null ) {
				productCategory = new ProductCategory() {
					Name = name,
					ParentCategory = parentCategory,
				};
				dataService.AddToProductCategories( productCategory );
					
				// Registers the parent relationship so SaveChanges persists it.
				dataService.SetLink( productCategory, "ParentCategory", productCategory.ParentCategory );

				dataService.SaveChanges();

				// The image is resolved only for newly created categories, through the image map;
				// unknown image ids leave the category without an image.
				if( String.IsNullOrEmpty( imageId ) == false && images_changedIds.ContainsKey( imageId ) ) {
					try {
						productCategory.Image = dataService.Images.OfType<ClassicStorageAccountImage>().Where( img=>img.Id == images_changedIds[ imageId ] ).FirstOrDefault();
					} catch( Exception ex ) {
						Trace.TraceError( ex.ToString() );
					}
					if( productCategory.Image != null ) {
						dataService.SetLink( productCategory, "Image", productCategory.Image );
					}
				}

				dataService.SaveChanges();
			}

			// Recorded before the children are visited; a repeated sheet Id makes Add throw.
			productCategories_changedIds.Add( id, productCategory.Id );

			if( productCategories_Parent_dict.ContainsKey( id ) == false ) {
				return;
			}
			foreach( var productCategoryRow in productCategories_Parent_dict[ id ] ) {
                Import_ProductCategory(dataService, productCategory, productCategoryRow, productCategories_dict, productCategories_Parent_dict, productCategories_roots,
					productCategories_changedIds, images_changedIds, true);
			}
		}
	}
}
