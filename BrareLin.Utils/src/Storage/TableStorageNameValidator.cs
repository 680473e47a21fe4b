namespace BrareLin.Utils.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Validates the table storage name with the azure storage naming restrictions
    /// <example>
    /// Table storage restriction: Particularly, the full table name should not be longer than 63 characters, 
    /// and the table name cannot be “table”, “tables”, or any case-variant thereof (such as “Tables”).
    /// This validator not consider the suffix =~ *table* append for azure tables.
    /// </example>
    /// </summary>
	public class TableStorageNameValidator
    {
        private readonly string _tableName;
        /// <summary>
        /// A letter followed by 2 to 62 letters or digits, so the whole name is 3 to 63 characters:
        /// "Log" and "Logs2024" pass, "2Logs" and "my_table" fail.
        /// </summary>
        private const string RegularExpression = "^[A-Za-z][A-Za-z0-9]{2,62}$";
        private readonly List<string> _reservedWords;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableStorageNameValidator"/> class.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <exception cref="System.NullReferenceException">tableName</exception>
        public TableStorageNameValidator(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new NullReferenceException(tableName);
            }
            _tableName = tableName;
            // Reserved words are held in lowercase and compared with the lowercased name.
            this._reservedWords = new List<string> { "tables" };

        }

        /// <summary>
        /// The table name is valid by using two methods. First we search against the reserved words to see whether 
        /// the table name is a reserved word or not. The second method checks the table name against the regular expression.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return !this._reservedWords.Contains(this._tableName.ToLowerInvariant()) && Regex.IsMatch(_tableName, RegularExpression);
        }



    }
}
