// Stand-in for the criteria-to-LINQ converters (DevExpress, not served): each turns a parsed
// criteria into a predicate expression over the query's element type, and AppendWhere adds it to
// a query through the query's own provider.
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DevExpress.Data.Linq
{
    /// <summary>
    /// Builds the predicate: property paths become member accesses, values are converted to the
    /// type of the property they are compared with, and strings are ordered ordinally.
    /// </summary>
    public abstract class CriteriaConverterBase
    {
        /// <summary>
        /// Whether a null object on a property path makes the comparison see null instead of
        /// throwing, as in-memory objects need.
        /// </summary>
        protected abstract bool NullSafePaths { get; }

        internal Expression Convert(ParameterExpression parameter, CriteriaOperator criteria)
        {
            var group = criteria as GroupOperator;
            if (group != null)
            {
                var parts = group.Operands.Select(o => Convert(parameter, o));
                return group.OperatorType == GroupOperatorType.And ? parts.Aggregate(Expression.AndAlso) : parts.Aggregate(Expression.OrElse);
            }
            var not = criteria as NotOperator;
            if (not != null)
                return Expression.Not(Convert(parameter, not.Operand));
            var binary = criteria as BinaryOperator;
            if (binary != null)
                return Compare(parameter, binary);
            // Any operator other than a group, a not or a binary operator is read here as a
            // boolean operand, so In, Between and function operators are not translated the way
            // DevExpress's converters translate them.
            var operand = Operand(parameter, criteria, typeof(bool));
            return operand.Type == typeof(bool) ? operand : Expression.Equal(operand, Expression.Constant(true, operand.Type));
        }

        private Expression Compare(ParameterExpression parameter, BinaryOperator binary)
        {
            var left = Operand(parameter, binary.LeftOperand, null);
            var right = Operand(parameter, binary.RightOperand, left.Type);
            if (binary.LeftOperand is OperandValue)
                left = Operand(parameter, binary.LeftOperand, right.Type);
            if (left.Type != right.Type)
            {
                var common = Nullable(left.Type);
                left = Expression.Convert(left, common);
                right = Expression.Convert(right, common);
            }
            if (left.Type == typeof(string) && binary.OperatorType != BinaryOperatorType.Equal && binary.OperatorType != BinaryOperatorType.NotEqual)
            {
                left = Expression.Call(typeof(string).GetMethod("CompareOrdinal", new[] { typeof(string), typeof(string) }), left, right);
                right = Expression.Constant(0);
            }
            switch (binary.OperatorType)
            {
                case BinaryOperatorType.Equal:
                    return Expression.Equal(left, right);
                case BinaryOperatorType.NotEqual:
                    return Expression.NotEqual(left, right);
                case BinaryOperatorType.Greater:
                    return Expression.GreaterThan(left, right);
                case BinaryOperatorType.Less:
                    return Expression.LessThan(left, right);
                case BinaryOperatorType.LessOrEqual:
                    return Expression.LessThanOrEqual(left, right);
                // Every operator type not listed above, Like and the arithmetic and bitwise ones
                // included, becomes a >= comparison in this stub, whereas DevExpress builds the
                // matching arithmetic or bitwise expression for those.
                default:
                    return Expression.GreaterThanOrEqual(left, right);
            }
        }

        private Expression Operand(ParameterExpression parameter, CriteriaOperator operand, Type type)
        {
            var property = operand as OperandProperty;
            if (property != null)
                return Path(parameter, property.PropertyName);
            var value = operand as OperandValue;
            if (value == null)
                return Convert(parameter, operand);
            if (type == null)
                return Expression.Constant(value.Value, value.Value?.GetType() ?? typeof(object));
            return Expression.Constant(ChangeType(value.Value, type), type.IsValueType && value.Value == null ? Nullable(type) : type);
        }

        private Expression Path(Expression instance, string path)
        {
            Expression result = instance;
            foreach (var name in path.Split('.'))
            {
                var member = Expression.PropertyOrField(result, name);
                if (NullSafePaths && result != instance && !result.Type.IsValueType)
                {
                    var type = Nullable(member.Type);
                    result = Expression.Condition(Expression.Equal(result, Expression.Constant(null, result.Type)),
                        Expression.Constant(null, type), Expression.Convert(member, type));
                }
                else
                {
                    result = member;
                }
            }
            return result;
        }

        private static Type Nullable(Type type)
        {
            return type.IsValueType && System.Nullable.GetUnderlyingType(type) == null ? typeof(Nullable<>).MakeGenericType(type) : type;
        }

        private static object ChangeType(object value, Type type)
        {
            var target = System.Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || target.IsInstanceOfType(value))
                return value;
            if (target == typeof(Guid))
                return Guid.Parse(value.ToString());
            if (target.IsEnum)
                return value is string ? Enum.Parse(target, (string)value) : Enum.ToObject(target, value);
            if (target == typeof(DateTimeOffset))
                return DateTimeOffset.Parse(value.ToString(), CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// For queries run by a query provider such as a database.
    /// </summary>
    public class CriteriaToExpressionConverter : CriteriaConverterBase
    {
        protected override bool NullSafePaths => false;
    }

    /// <summary>
    /// For queries over objects in memory.
    /// </summary>
    public class CriteriaToExpressionConverterForObjects : CriteriaConverterBase
    {
        protected override bool NullSafePaths => true;
    }

    /// <summary>
    /// For queries sent to a data service.
    /// </summary>
    public class CriteriaToODataExpressionConverter : CriteriaConverterBase
    {
        protected override bool NullSafePaths => false;
    }
}

namespace DevExpress.Data.Linq.Helpers
{
    public static class CriteriaToQueryableExtender
    {
        /// <summary>
        /// The query with a Where for the criteria, made by the query's provider; a null criteria
        /// gives the query back as it is.
        /// </summary>
        public static IQueryable AppendWhere(this IQueryable source, CriteriaConverterBase converter, CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null))
                return source;
            return source.Provider.CreateQuery(WhereCall(source, converter, criteria));
        }

        public static IQueryable<T> AppendWhere<T>(this IQueryable<T> source, CriteriaConverterBase converter, CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null))
                return source;
            return source.Provider.CreateQuery<T>(WhereCall(source, converter, criteria));
        }

        private static Expression WhereCall(IQueryable source, CriteriaConverterBase converter, CriteriaOperator criteria)
        {
            var parameter = Expression.Parameter(source.ElementType, "x");
            var predicate = Expression.Lambda(converter.Convert(parameter, criteria), parameter);
            var where = typeof(Queryable).GetMethods()
                .First(m => m.Name == "Where" && m.GetParameters()[1].ParameterType.GetGenericArguments()[0].GetGenericArguments().Length == 2)
                .MakeGenericMethod(source.ElementType);
            return Expression.Call(where, source.Expression, Expression.Quote(predicate));
        }
    }
}
