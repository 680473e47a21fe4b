// Stand-in for the filter criteria language (DevExpress, not served): a parser for the criteria
// text the code passes ([Property.Path], 'text', numbers, true/false, ? and ?name parameters,
// = <> < > <= >=, And, Or, Not, parentheses) into a tree of operators.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// ToString is not overridden here, so it gives the type name, where DevExpress's
    /// CriteriaOperator prints the criteria text.
    /// </summary>
    public abstract class CriteriaOperator
    {
        /// <summary>
        /// Null for an empty or null text, which filters nothing out.
        /// </summary>
        public static CriteriaOperator Parse(string criteria)
        {
            OperandValue[] parameters;
            return Parse(criteria, out parameters);
        }

        /// <summary>
        /// parameters lists the ? and ?name placeholders in order, as the nodes of the returned
        /// criteria, so a value set on one is the value the criteria compares with.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, out OperandValue[] parameters)
        {
            var parser = new CriteriaParser(criteria ?? "");
            var result = parser.ParseAll();
            parameters = parser.Parameters.ToArray();
            return result;
        }

        public static CriteriaOperator operator |(CriteriaOperator left, CriteriaOperator right)
        {
            if (ReferenceEquals(left, null))
                return right;
            if (ReferenceEquals(right, null))
                return left;
            return new GroupOperator(GroupOperatorType.Or, left, right);
        }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public class OperandParameter : OperandValue
    {
        public OperandParameter(string parameterName, object value) : base(value)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }

    /// <summary>
    /// Internal here, while DevExpress exposes OperandProperty, BinaryOperator, GroupOperator,
    /// NotOperator and their operator-type enums as public types.
    /// </summary>
    internal class OperandProperty : CriteriaOperator
    {
        public OperandProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    internal enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual,
        GreaterOrEqual
    }

    internal class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type)
        {
            LeftOperand = left;
            RightOperand = right;
            OperatorType = type;
        }

        public CriteriaOperator LeftOperand { get; }

        public CriteriaOperator RightOperand { get; }

        public BinaryOperatorType OperatorType { get; }
    }

    internal enum GroupOperatorType
    {
        And,
        Or
    }

    internal class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = operands;
        }

        public GroupOperatorType OperatorType { get; }

        public CriteriaOperator[] Operands { get; }
    }

    internal class NotOperator : CriteriaOperator
    {
        public NotOperator(CriteriaOperator operand)
        {
            Operand = operand;
        }

        public CriteriaOperator Operand { get; }
    }

    /// <summary>
    /// Recursive descent: Or binds looser than And, And looser than Not, Not looser than a
    /// comparison.
    /// </summary>
    internal class CriteriaParser
    {
        private static readonly Dictionary<string, BinaryOperatorType> Comparisons = new Dictionary<string, BinaryOperatorType>
        {
            ["="] = BinaryOperatorType.Equal,
            ["=="] = BinaryOperatorType.Equal,
            ["<>"] = BinaryOperatorType.NotEqual,
            ["!="] = BinaryOperatorType.NotEqual,
            ["<"] = BinaryOperatorType.Less,
            [">"] = BinaryOperatorType.Greater,
            ["<="] = BinaryOperatorType.LessOrEqual,
            [">="] = BinaryOperatorType.GreaterOrEqual,
        };

        private readonly string text;
        private int position;

        public CriteriaParser(string text)
        {
            this.text = text;
        }

        public List<OperandValue> Parameters { get; } = new List<OperandValue>();

        public CriteriaOperator ParseAll()
        {
            if (Peek() == null)
                return null;
            var result = ParseOr();
            if (Peek() != null)
                throw Error("Unexpected '" + Peek() + "'");
            return result;
        }

        private CriteriaOperator ParseOr()
        {
            var operands = new List<CriteriaOperator> { ParseAnd() };
            while (Keyword("or") || Symbol("||"))
                operands.Add(ParseAnd());
            return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.Or, operands.ToArray());
        }

        private CriteriaOperator ParseAnd()
        {
            var operands = new List<CriteriaOperator> { ParseNot() };
            while (Keyword("and") || Symbol("&&"))
                operands.Add(ParseNot());
            return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.And, operands.ToArray());
        }

        private CriteriaOperator ParseNot()
        {
            if (Keyword("not") || Symbol("!"))
                return new NotOperator(ParseNot());
            var left = ParseOperand();
            var symbol = Peek();
            if (symbol != null && Comparisons.ContainsKey(symbol))
            {
                Next();
                return new BinaryOperator(left, ParseOperand(), Comparisons[symbol]);
            }
            return left;
        }

        private CriteriaOperator ParseOperand()
        {
            var token = Next();
            if (token == null)
                throw Error("Operand expected");
            if (token == "(")
            {
                var inner = ParseOr();
                if (Next() != ")")
                    throw Error("')' expected");
                return inner;
            }
            if (token.StartsWith("["))
                return new OperandProperty(token.Substring(1, token.Length - 2));
            if (token.StartsWith("'"))
                return new OperandValue(token.Substring(1, token.Length - 2).Replace("''", "'"));
            if (token.StartsWith("?"))
            {
                var parameter = token.Length > 1 ? new OperandParameter(token.Substring(1), null) : new OperandValue(null);
                Parameters.Add(parameter);
                return parameter;
            }
            if (char.IsDigit(token[0]) || token[0] == '-' || token[0] == '.')
            {
                // Any literal with a point or an exponent becomes a decimal here, while the
                // DevExpress parser reads such a literal as a double and takes an m suffix to mean
                // decimal.
                if (token.Contains(".") || token.Contains("e") || token.Contains("E"))
                    return new OperandValue(decimal.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture));
                long number = long.Parse(token, CultureInfo.InvariantCulture);
                return new OperandValue(number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number);
            }
            switch (token.ToLowerInvariant())
            {
                case "true":
                    return new OperandValue(true);
                case "false":
                    return new OperandValue(false);
                case "null":
                    return new OperandValue(null);
            }
            throw Error("Unexpected '" + token + "'");
        }

        private bool Keyword(string keyword)
        {
            if (!string.Equals(Peek(), keyword, StringComparison.OrdinalIgnoreCase))
                return false;
            Next();
            return true;
        }

        private bool Symbol(string symbol)
        {
            if (Peek() != symbol)
                return false;
            Next();
            return true;
        }

        private string Peek()
        {
            int saved = position;
            var token = Next();
            position = saved;
            return token;
        }

        /// <summary>
        /// The next token: a bracketed property path, a quoted string ('' is a quote), a number, a
        /// parameter, a word, or an operator.
        /// </summary>
        private string Next()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
                position++;
            if (position >= text.Length)
                return null;
            int start = position;
            char c = text[position];
            if (c == '[')
            {
                position = text.IndexOf(']', position);
                if (position < 0)
                    throw Error("']' expected");
                position++;
            }
            else if (c == '\'')
            {
                position++;
                while (true)
                {
                    if (position >= text.Length)
                        throw Error("Unterminated string");
                    if (text[position] == '\'' && (position + 1 >= text.Length || text[position + 1] != '\''))
                        break;
                    position += text[position] == '\'' ? 2 : 1;
                }
                position++;
            }
            else if (char.IsLetterOrDigit(c) || c == '_' || c == '?' || c == '.'
                || (c == '-' && position + 1 < text.Length && char.IsDigit(text[position + 1])))
            {
                position++;
                while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_' || text[position] == '.'))
                    position++;
            }
            else
            {
                var two = position + 1 < text.Length ? text.Substring(position, 2) : null;
                position += two != null && (Comparisons.ContainsKey(two) || two == "&&" || two == "||") ? 2 : 1;
            }
            return text.Substring(start, position - start);
        }

        private FormatException Error(string message)
        {
            // Syntax errors come out as FormatException here; DevExpress's parser throws its own
            // CriteriaParserException.
            return new FormatException(message + " at " + position + " in criteria: " + text);
        }
    }
}
