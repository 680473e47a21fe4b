/*
 * Adds report-running helpers to the report entity that forward to ReportingUtil, plus one that
 * also stores the result on the server as an archived document. CreateArchivedDocument fills gaps
 * in the request, builds the archive package under the request's blob name, and hands the request
 * to the data service in a single-element batch.
 */
using BrareLin.Clients;
using BrareLin.Clients.Analyzer;
using BrareLin.Utils;
using System;
using SolleRio.DataModel;
using DevExpress.XtraReports.UI;
using DevExpress.DashboardCommon;
using DevExpress.Data.Linq.Helpers;
using System.IO.Compression;

namespace BrareLin.Utils
{
    public static class ElranexReportExtension
    {
        public static byte[] ExecuteReport(this ElranexReport elranexReport, SolleRioDataModel dataService, ReportExportFormat reportFormat = ReportExportFormat.PDF, byte[] sqliteDataSourceContent = null, Func<string, object> parameterValueFunc = null, object entityObject = null)
        {
            return ReportingUtil.ExecuteReport(elranexReport, dataService, reportFormat, sqliteDataSourceContent, parameterValueFunc, entityObject);
        }

        /// <summary>
        /// Создает архивный пакет отчета с указанным именем.
        /// </summary>
        public static byte[] GenerateArchivePackage(this ElranexReport elranexReport, SolleRioDataModel dataService, string blobName, byte[] sqliteDataSourceContent = null, Func<string, object> parameterValueFunc = null)
        {
            return ReportingUtil.CreateArchivePackage(elranexReport, dataService, blobName, sqliteDataSourceContent, parameterValueFunc);
        }

        /// <summary>
        /// Создает архивный документ на сервере данных формат хранения - xls
        /// </summary>
        /// <returns>документ архива из поля Document запроса</returns>
        public static ArchivedDocument CreateArchivedDocument(this ElranexReport elranexReport, SolleRioDataModel dataService, byte[] sqliteDataSourceContent = null, Func<string, object> parameterValueFunc = null, ArchiveDocument_CreateRequest request = null)
        {
            // Without a request, a new one is created that expires 30 days after the current UTC
            // time; a request supplied by the caller keeps its own expiry.
            if (request == null)
            {
                request = new ArchiveDocument_CreateRequest();
                request.Expires = DateTime.UtcNow.AddDays(30);
            }
            // The file type is overwritten even on a caller's request, and the caller's object is
            // changed in place.
            request.FileTypeEnum = ReportFileServiceType.Document_xls;
            if (string.IsNullOrEmpty(request.BlobName))
            {
                request.BlobName = elranexReport.Name;
            }
            if (string.IsNullOrEmpty(request.FolderPath))
            {
                request.FolderPath = elranexReport.Category;
            }
            // The blob name is settled before this call so that the package and the stored
            // document share the same name.
            byte[] content = ReportingUtil.CreateArchivePackage(elranexReport, dataService, request.BlobName, sqliteDataSourceContent, parameterValueFunc);
            request.Content = content;
            dataService.CreateArchivedDocument(new ArchiveDocument_CreateRequest[] { request });

            // Returns whatever the Document property of the request holds after the service call.
            return request.Document;
        }
    }
}
