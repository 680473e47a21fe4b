/*
 * Describes selectable value types as pairs of a CLR full type name and a display label, with
 * static lists for primitive values and dimension lists, plus a view onto the sequence type table.
 */
namespace SolleRio.DataModel
{
    public class DataSourceTypeEntry
    {
        public DataSourceTypeEntry(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public  string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Returns the SequenceTypes array itself through array covariance, so storing a plain
        /// DataSourceTypeEntry into the result throws ArrayTypeMismatchException, and reassigning
        /// SequenceTypes changes what this returns.
        /// </summary>
        public static DataSourceTypeEntry[] DataSourceTypes { get
            {
                return SequenceTypeEntry.SequenceTypes;
            }
        }

        public static DataSourceTypeEntry[] DataSourceTypes_Primitive { get; set; } = new DataSourceTypeEntry[]
        {
            new DataSourceTypeEntry(typeof(string).FullName, "String"),
            new DataSourceTypeEntry(typeof(double).FullName, "Number"),
            new DataSourceTypeEntry(typeof(bool).FullName, "Boolean"),
            new DataSourceTypeEntry(typeof(System.DateTime).FullName, "Date & Time"),
            new DataSourceTypeEntry(typeof(System.Guid).FullName, "Data Source"),
            new DataSourceTypeEntry(typeof(System.Collections.IEnumerable).FullName, "List"),
        };

        /// <summary>
        /// Holds the same first four entries as DataSourceTypes_Primitive, without the Guid and
        /// IEnumerable entries.
        /// </summary>
        public static DataSourceTypeEntry[] DimensionListTypes_Primitive { get; set; } = new DataSourceTypeEntry[]
        {
            new DataSourceTypeEntry(typeof(string).FullName, "String"),
            new DataSourceTypeEntry(typeof(double).FullName, "Number"),
            new DataSourceTypeEntry(typeof(bool).FullName, "Boolean"),
            new DataSourceTypeEntry(typeof(System.DateTime).FullName, "Date & Time")
        };


    }
}
