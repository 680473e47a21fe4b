/*
 * Output formats for exporting a report, ranging from PDF to PACKAGE.
 */
namespace BrareLin.Utils
{
	public enum ReportExportFormat
	{
		PDF,
		CSV,
		HTML,
		IMAGE,
		MHT,
		RTF,
		TEXT,
		XLS,
		XLSX,
		PACKAGE
	}
}
