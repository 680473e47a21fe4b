/*
 * Runs stored report layouts and packages what they produce. ExecuteReport gets the XtraReport in
 * one of three ways. It goes through AnalyzerUtil when the report has data source containers or
 * object data source info. Otherwise it reads the stored layout bytes, and an SQLite data source
 * is pointed at a database file written to a per-call temp folder. Parameters are then filled from
 * a callback or an entity object, the document is built and exported to bytes, and a finally block
 * disposes the report and deletes the folder. CreateArchivePackage zips the executed output with
 * the layout and database, and CombineWithinDirectory rejects file names that would land outside
 * their folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.DataAccess.Sql;
using DevExpress.Spreadsheet;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using BrareLin.Clients.Analyzer;
using SolleRio.DataModel;
using Parameter = DevExpress.XtraReports.Parameters.Parameter;

namespace BrareLin.Utils
{
    public class ReportingUtil
    {
        /// <summary>
        /// This method executes the given report using the given parameters
        /// For larger datasets it is recommended to provide sqliteDataSourceContent
        /// </summary>
        public static byte[] ExecuteReport(
            ElranexReport elranexReport,
            SolleRioDataModel dataService,
            ReportExportFormat reportFormat = ReportExportFormat.PDF,
            byte[] sqliteDataSourceContent = null,
            Func<string, object> parameterValueFunc = null,
            object entityObject = null){
            // Stays null when the report has no layout bytes; in that case no temp folder is made
            // and nothing runs.
            byte[] result = null;

            if (elranexReport.FileContent?.Content?.Length > 0){
                // Collects the exported document, which is copied into result at the end of the
                // try block.
                MemoryStream ms = new MemoryStream();


                // A fresh folder per call holds any file this run writes; the finally block
                // deletes it with everything in it.
                var dataFolderDirectory = CreateDataDirectory(elranexReport);

                string dataFileName = null;
                XtraReport xtraReport = null;

                try{
                    #region Worksheet and Script Data Sources

                    // AnalyzerUtil receives the folder path with the report, and
                    // LoadReportDataSources is called before its ReportDataSourceInfo is read in
                    // the branch below.
                    var analyzerUtil = new AnalyzerUtil(dataService.ClientCertificate, dataService, elranexReport, dataFolderDirectory.FullName);
                    analyzerUtil.LoadReportDataSources();

                    // Branch order matters: data source containers win over object data source
                    // info, and the layout is read straight from FileContent only when neither
                    // applies.
                    if (elranexReport.DataSourceContainers.Count() > 0)
                    {
                        analyzerUtil.LoadReport();
                        xtraReport = new XtraReport();
                        // The layout comes from the file name AnalyzerUtil exposes after
                        // LoadReport, not from FileContent.
                        xtraReport.LoadLayoutFromXml(analyzerUtil.ReportFileName);
                    }
                    else if (analyzerUtil.ReportDataSourceInfo?.ObjectDataSourceInfo != null)
                    {
                        analyzerUtil.LoadReport();
                        xtraReport = new XtraReport();
                        xtraReport.LoadLayoutFromXml(analyzerUtil.ReportFileName);

                        // This is the only branch where the report's object data source is
                        // replaced with data from dataService.
                        HandleObjectDataSources(dataService, xtraReport);
                    }
                    else {
                        #endregion

                        // A passed sqliteDataSourceContent wins; otherwise the report's stored
                        // data source bytes are decompressed. With neither, the layout loads in
                        // the else branch with its own data settings.
                        if (sqliteDataSourceContent == null && elranexReport.DataSource?.Content?.Length > 0)
                        {
                            sqliteDataSourceContent = CompressionUtil.Decompress(elranexReport.DataSource.Content);
                        }

                        if (sqliteDataSourceContent != null)
                        {
                            using (MemoryStream xtraMemory = new MemoryStream()) {
                                xtraMemory.Write(elranexReport.FileContent.Content, 0, elranexReport.FileContent.Content.Length);
                                xtraMemory.Flush();
                                xtraMemory.Position = 0;

                                xtraReport = XtraReport.FromStream(xtraMemory, true);
                            }

                        SqlDataSource datasource = null;
                        // Only a top-level SqlDataSource with SQLite connection parameters is
                        // redirected; for any other source no database file is written.
                        if (xtraReport.DataSource is SqlDataSource &&
                            ((SqlDataSource)xtraReport.DataSource).ConnectionParameters is SQLiteConnectionParameters
                        ) {
                            datasource = ((SqlDataSource)xtraReport.DataSource);
                        }

                        if (datasource != null)
                        {
                            // The stored file name is used when present, otherwise a Guid name
                            // ending in .db. CombineWithinDirectory throws if that name resolves
                            // outside the temp folder, as a name like ..\x.db would.
                            dataFileName = CombineWithinDirectory(dataFolderDirectory.FullName, !string.IsNullOrEmpty(elranexReport.DataSource?.FileName) ? elranexReport.DataSource.FileName : Guid.NewGuid().ToString() + ".db");

                            File.WriteAllBytes(dataFileName, sqliteDataSourceContent);

                                #region Set SQLite ConnectionParameters

                                // When the data source named sqliteDataSource configures its
                                // connection, the handler swaps in the file just written, with an
                                // empty password. This happens while the document is built below,
                                // so the file must outlive CreateDocument; the finally block
                                // removes it only afterwards. Sources with other names keep their
                                // saved parameters.
                                datasource.ConfigureDataConnection += (s,ev) => {
                                    var dataSource = s as SqlDataSource;
                                    if(dataSource != null){
                                        if(dataSource.Name == "sqliteDataSource"){
                                dataSource.ConnectionParameters = 
                                    new SQLiteConnectionParameters(){
                                        DB = dataFileName,
                                        Password = string.Empty
                                    };
                                        }
                                    }
                                };
                                #endregion
                            }
                        }
                        else
                        {
                            using (MemoryStream xtraMemory = new MemoryStream())
                            {
                                xtraMemory.Write(elranexReport.FileContent.Content, 0, elranexReport.FileContent.Content.Length);
                                xtraMemory.Flush();
                                xtraMemory.Position = 0;

                                xtraReport = XtraReport.FromStream(xtraMemory, true);
                            }
                        }

                    }

                    // A callback, when given, sets and hides every parameter. Otherwise an entity
                    // object supplies values through AnalyzerUtil. With neither, parameters keep
                    // their layout values and visibility. A callback that returns null for an
                    // unknown name sets that parameter to null.
                    if (xtraReport.Parameters?.Count > 0)
                    {
                        foreach (Parameter paramItem in xtraReport.Parameters)
                        {
                            string paramName = paramItem.Name;

                            if (parameterValueFunc != null){
                                paramItem.Value = parameterValueFunc(paramName);
                                paramItem.Visible = false;
                            }
                            else if (entityObject != null){
                                paramItem.Value = AnalyzerUtil.GetReportParameterExpressionValue(paramName, elranexReport, entityObject);
                                paramItem.Visible = false;
                            }
                        }
                    }

                    // Passing false builds the pages before the call returns, so the export calls
                    // below see a complete document.
                    xtraReport.CreateDocument(false);

                    switch (reportFormat)
                    {
                        case ReportExportFormat.PDF:
                            xtraReport.ExportToPdf(ms);
                            break;
                        case ReportExportFormat.CSV:
                            xtraReport.ExportToCsv(ms);
                            break;
                        case ReportExportFormat.HTML:
                            xtraReport.ExportToHtml(ms);
                            break;
                        case ReportExportFormat.IMAGE:
                            xtraReport.ExportToImage(ms);
                            break;
                        case ReportExportFormat.MHT:
                            xtraReport.ExportToMht(ms);
                            break;
                        case ReportExportFormat.RTF:
                            xtraReport.ExportToRtf(ms);
                            break;
                        case ReportExportFormat.TEXT:
                            xtraReport.ExportToText(ms);
                            break;
                        case ReportExportFormat.XLS:
                            xtraReport.ExportToXls(ms);
                            break;
                        case ReportExportFormat.XLSX:
                            xtraReport.ExportToXlsx(ms);
                            break;
                        // Any format not listed above falls back to plain text.
                        default:
                            xtraReport.ExportToText(ms);
                            break;
                    }

                    // The stream is rewound so Read copies every exported byte; a MemoryStream
                    // hands back the full count in one call.
                    ms.Seek(0, SeekOrigin.Begin);
                    result = new byte[ms.Length];
                    ms.Read(result, 0, result.Length);
                    ms.Dispose();
                }
                catch (Exception exc)
                {
                    // The message is traced and the exception rethrown with its original stack, so
                    // callers still see the failure after the finally block runs.
                    System.Diagnostics.Trace.TraceError(exc.Message);
                    throw;
                }
                finally
                {
                    // Each cleanup step has its own try, so a failing Dispose does not stop the
                    // folder delete, and neither error replaces an exception already on its way
                    // out.
                    try{
                        if (xtraReport != null)
                        {
                            xtraReport.Dispose();
                        }
                    }
                    catch (Exception exc1){
                        System.Diagnostics.Trace.TraceError("Error in disposing xtraReport" + exc1.Message);
                    }
                    
                    try{
                        // The recursive delete removes the folder with all its contents, including
                        // the SQLite file written above.
                        dataFolderDirectory?.Delete(true);
                    }
                    catch (Exception exc2){
                        System.Diagnostics.Trace.TraceError(exc2.ToString());
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Zips the SQLite database, the layout XML with its parameter values set, and the PDF.
        /// Without sqliteDataSourceContent the database stored with the report is taken.
        /// </summary>
        public static byte[] CreateArchivePackage(ElranexReport elranexReport,
            SolleRioDataModel dataService,
            string blobName,
            byte[] sqliteDataSourceContent,
            Func<string, object> parameterValueFunc = null)
        {
            // Stays null when the report has no layout bytes, though by then the report has
            // already been executed.
            byte[] returnValue = null;

            if (sqliteDataSourceContent == null && elranexReport.DataSource?.Content?.Length > 0)
            {
                sqliteDataSourceContent = CompressionUtil.Decompress(elranexReport.DataSource.Content);
            }

            // The report runs with the same database bytes that go into the zip, so the PDF and
            // the packaged data match.
            byte[] pdfBytes = elranexReport.ExecuteReport(
                dataService,
                parameterValueFunc: parameterValueFunc,
                sqliteDataSourceContent: sqliteDataSourceContent);

            byte[] reportFileContent = null;
            XtraReport xtraReport = null;

            // The layout is loaded a second time so the parameter values can be written into the
            // saved XML. Unlike ExecuteReport, no entity object is used, so without a callback the
            // XML keeps the stored values.
            if (elranexReport.FileContent?.Content?.Length > 0){
                
                using (MemoryStream xtraMemory = new MemoryStream()){
                    xtraMemory.Write(elranexReport.FileContent.Content, 0, elranexReport.FileContent.Content.Length);
                    xtraMemory.Flush();
                    xtraMemory.Position = 0;

                    xtraReport = XtraReport.FromStream(xtraMemory, true);
                }

                if (xtraReport.Parameters?.Count > 0)
                {
                    foreach (Parameter paramItem in xtraReport.Parameters)
                    {
                        string paramName = paramItem.Name;

                        if (parameterValueFunc != null)
                        {
                            paramItem.Value = parameterValueFunc(paramName);
                            paramItem.Visible = false;
                        }
                    }
                }

                using (MemoryStream layoutStream = new MemoryStream()){
                    // SaveLayoutToXml writes the layout with the values just set, and these bytes
                    // become the Report.xml entry.
                    xtraReport.SaveLayoutToXml(layoutStream);
                    layoutStream.Flush();
                    layoutStream.Position = 0;

                    reportFileContent = new byte[layoutStream.Length];
                    layoutStream.Read(reportFileContent, 0, reportFileContent.Length);
                }

                // The Guid suffix gives each call a folder of its own, so packages built for the
                // same report at once neither share the zip nor delete it from under each other.
                string tempPath = Path.Combine(Path.GetTempPath(), elranexReport.Id.ToString() + "_" + Guid.NewGuid().ToString());

                try {

                    if (!Directory.Exists(tempPath))
                        Directory.CreateDirectory(tempPath);

                    // CombineWithinDirectory throws when the report name would put the zip outside
                    // tempPath, for example a name containing ..\ segments.
                    string zipPath = CombineWithinDirectory(tempPath, elranexReport.Name + "_package.zip");

                    // The folder is new, so Update mode starts an empty zip. The zip file is read back
                    // only after the archive has been disposed, because only then is the central
                    // directory written.
                    using (var archive = System.IO.Compression.ZipFile.Open(zipPath, System.IO.Compression.ZipArchiveMode.Update)){
                        // Each entry stream is closed before the next CreateEntry. The entry names
                        // are fixed except the PDF's, which comes from blobName.
                        using (Stream entryStream = archive.CreateEntry("sqlitedb.db").Open())
                        {
                            entryStream.Write(sqliteDataSourceContent, 0, sqliteDataSourceContent.Length);
                        }

                        using (Stream entryStream = archive.CreateEntry("Report.xml").Open())
                        {
                            entryStream.Write(reportFileContent, 0, reportFileContent.Length);
                        }

                        using (Stream entryStream = archive.CreateEntry(blobName + ".PDF").Open())
                        {
                            entryStream.Write(pdfBytes, 0, pdfBytes.Length);
                        }
                    }

                    returnValue = File.ReadAllBytes(zipPath);

                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.TraceError(exc.Message);
                    throw;
                }
                finally{
                    try{
                        // Delete errors are swallowed, so cleanup never replaces the returned
                        // bytes or a rethrown exception.
                        Directory.Delete(tempPath, true);
                    }
                    catch
                    {
                    }
                }

            }

            return returnValue;
        }



        /// <summary>
        /// Builds a folder under the system temp path from the report name and a new Guid, so each
        /// call gets its own. ExecuteReport deletes the returned folder in its finally block.
        /// </summary>
        public static DirectoryInfo CreateDataDirectory(ElranexReport elranexReport){
            var dataFolderDirectory = new DirectoryInfo(Path.Combine(Path.GetTempPath(), elranexReport.Name + "_" + Guid.NewGuid().ToString()));
            if (!dataFolderDirectory.Exists)
            {
                dataFolderDirectory.Create();
            }

            return dataFolderDirectory;
        }

        /// <summary>
        /// Resolves fileName against baseDirectory and throws if the result leaves it. With base
        /// /tmp/r_1 and file ../x.db, the full path is /tmp/x.db, which does not start with
        /// /tmp/r_1/, so it throws. The added trailing separator stops a sibling such as /tmp/r_12
        /// from passing the prefix test. A rooted fileName makes Path.Combine return it unchanged,
        /// so it fails too. The comparison ignores case.
        /// </summary>
        private static string CombineWithinDirectory(string baseDirectory, string fileName)
        {
            string basePath = Path.GetFullPath(baseDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("The file name '" + fileName + "' resolves outside of its directory.");

            return fullPath;
        }

        #region Object Data Source Helpers
        /// <summary>
        /// Only the report's own DataSource is examined; a data source that is not an
        /// ObjectDataSource leaves the report unchanged.
        /// </summary>
        public static void HandleObjectDataSources(SolleRioDataModel dataService, XtraReport xtraReport){
            if(xtraReport.DataSource is ObjectDataSource){
                HandleObjectDataSource(dataService, xtraReport, (ObjectDataSource)xtraReport.DataSource);
            }
        }

        public static void HandleObjectDataSource(SolleRioDataModel dataService, XtraReport xtraReport, ObjectDataSource ds)
        {
            Type type;
            // A data source set to a Type object has the runtime type System.RuntimeType, and its
            // type is then resolved from its assembly-qualified name. Otherwise the name from
            // DataSourceType goes through ExtractEntityTypeName and is looked up in the data
            // model's assembly.
            if (ds.DataSource?.GetType().FullName == "System.RuntimeType")
            {
                type = System.Type.GetType(((dynamic)ds.DataSource).AssemblyQualifiedName);
            }
            else
            {
                var entityTypeName = SolleRioDataModel.ExtractEntityTypeName(((dynamic)ds.DataSourceType).AssemblyQualifiedName, "");
                type = typeof(SolleRioDataModel).Assembly.GetType(entityTypeName);
            }

            // When no type resolves, the data source stays as the layout defined it.
            if (type != null){
                
                XDocument document = null;
                // The layout is saved to XML and parsed so AnalyzerUtil can read from the document
                // which properties to expand.
                using (MemoryStream layoutStream = new MemoryStream()){
                    xtraReport.SaveLayoutToXml(layoutStream);
                    layoutStream.Flush();
                    layoutStream.Position = 0;

                    document = XDocument.Load(layoutStream);
                }

                if (document != null){
                    IList<string> expandableProperties = AnalyzerUtil.GetObjectDataSourceExpandableProperties(document);

                    // The entity data set replaces whatever the object data source held, and the
                    // report binds to it when it is built.
                    ds.DataSource = dataService.GetEntityDataSet(type, expandableProperties);
                }

            }
        }
        #endregion

    }
}
