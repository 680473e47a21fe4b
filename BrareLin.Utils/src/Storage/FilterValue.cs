namespace BrareLin.Utils.Storage
{
    using System;

    /// <summary>
    /// Value to filter data from a repository
    /// </summary>
    public class FilterValue
    {
        /// <summary>
        /// Shared by every public constructor; it sets Type to string, and each overload then sets
        /// it to the type of its own value.
        /// </summary>
        private FilterValue(string fieldName, string comparisonOperator)
        {
            this.FieldName = fieldName;
            this.ComparisonOperator = comparisonOperator;
            // Matters for no public path, since each public constructor overwrites Type
            // afterwards.
            this.Type = typeof(string).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, string value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(string).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, bool value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(bool).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, DateTime value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(DateTime).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, double value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(double).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, Guid value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(Guid).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, int value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(int).FullName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="comparisonOperator"></param>
        public FilterValue(string fieldName, long value, string comparisonOperator = "eq")
            : this(fieldName, comparisonOperator)
        {
            this.Value = value;
            this.Type = typeof(long).FullName;
        }

        public string FieldName { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Holds a full CLR type name such as "System.Int32", set only at construction, so a reader
        /// can tell how to format Value; assigning Value later does not change it.
        /// </summary>
        public string Type { get; private set; }

        /// <summary>
        /// Defaults to "eq" in every public constructor.
        /// </summary>
        public string ComparisonOperator { get; set; }
    }
}
