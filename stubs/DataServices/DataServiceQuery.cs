// Stand-in for the WCF Data Services 5 client query (OData V3, not served for .NET Framework
// here). A query names an entity set or service operation with its options; LINQ operators on it
// stay DataServiceQuery objects and are run with LINQ to Objects over the service's entities, as
// a service evaluates $filter, and the answer is handed back as client copies.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace System.Data.Services.Client
{
    public class DataServiceQuery<TElement> : IOrderedQueryable<TElement>
    {
        private readonly DataServiceQueryProvider provider;

        internal DataServiceQuery(DataServiceContext context, string name, IDictionary<string, string> options, IEnumerable<string> expands)
        {
            provider = new DataServiceQueryProvider(context, name, options, expands.ToList(),
                p => context.Fetch<TElement>(p.Name, p.Options, p.RequestUri));
            Expression = Expression.Constant(this);
        }

        internal DataServiceQuery(DataServiceQueryProvider provider, Expression expression)
        {
            this.provider = provider;
            Expression = expression;
        }

        public Expression Expression { get; }

        public Type ElementType => typeof(TElement);

        public IQueryProvider Provider => provider;

        public Uri RequestUri => provider.RequestUri;

        /// <summary>
        /// Builds a fresh query from the name, options and expansions only, so LINQ operators
        /// applied before the call are dropped; the library's AddQueryOption keeps them by
        /// extending the query's expression.
        /// </summary>
        public DataServiceQuery<TElement> AddQueryOption(string name, object value)
        {
            var options = new Dictionary<string, string>(provider.Options) { [name] = Convert.ToString(value) };
            return new DataServiceQuery<TElement>(provider.Context, provider.Name, options, provider.Expands);
        }

        /// <summary>
        /// Like AddQueryOption here, this drops LINQ operators applied earlier, which the library's
        /// Expand keeps in the query's expression.
        /// </summary>
        public DataServiceQuery<TElement> Expand(string path)
        {
            return new DataServiceQuery<TElement>(provider.Context, provider.Name, provider.Options,
                provider.Expands.Concat(path.Split(',')));
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return provider.Execute<IEnumerable<TElement>>(Expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return RequestUri.ToString();
        }
    }

    internal class DataServiceQueryProvider : IQueryProvider
    {
        private readonly Func<DataServiceQueryProvider, IEnumerable> fetch;

        public DataServiceQueryProvider(DataServiceContext context, string name, IDictionary<string, string> options, List<string> expands, Func<DataServiceQueryProvider, IEnumerable> fetch)
        {
            Context = context;
            Name = name;
            Options = options;
            Expands = expands;
            this.fetch = fetch;
        }

        public DataServiceContext Context { get; }

        public string Name { get; }

        public IDictionary<string, string> Options { get; }

        public List<string> Expands { get; }

        /// <summary>
        /// Holds only the query options and expansions, whereas the library's request URI also
        /// carries LINQ operators translated into $filter, $orderby and similar options.
        /// </summary>
        public Uri RequestUri
        {
            get
            {
                var query = Options.Select(o => o.Key + "=" + o.Value).ToList();
                if (Expands.Count > 0)
                    query.Add("$expand=" + string.Join(",", Expands));
                return new Uri(Context.BaseUri, Name + (query.Count > 0 ? "?" + string.Join("&", query) : ""));
            }
        }

        public IQueryable<T> CreateQuery<T>(Expression expression)
        {
            return new DataServiceQuery<T>(this, expression);
        }

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(DataServiceQuery<>).MakeGenericType(elementType),
                Reflection.BindingFlags.NonPublic | Reflection.BindingFlags.Instance, null, new object[] { this, expression }, null);
        }

        /// <summary>
        /// Runs the expression over the service's root set, then copies the answer to the client.
        /// </summary>
        public TResult Execute<TResult>(Expression expression)
        {
            var source = Queryable.AsQueryable(fetch(this));
            var rewritten = new NullPropagation().Visit(new RootReplacer(this, source).Visit(expression));
            IQueryProvider objects = (IQueryProvider)source.Provider;
            if (typeof(IEnumerable).IsAssignableFrom(typeof(TResult)) && rewritten.Type != typeof(string))
            {
                var answer = rewritten is ConstantExpression ? source : objects.CreateQuery(rewritten);
                var results = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(answer.ElementType));
                foreach (var result in answer)
                    results.Add(Context.Materialize(result, Expands));
                return (TResult)results;
            }
            return (TResult)Context.Materialize(objects.Execute<TResult>(rewritten), Expands);
        }

        public object Execute(Expression expression)
        {
            return Execute<object>(expression);
        }

        /// <summary>
        /// As a data service evaluates a filter: a property of a null navigation property gives the
        /// property type's default value instead of throwing.
        /// </summary>
        private class NullPropagation : ExpressionVisitor
        {
            protected override Expression VisitMember(MemberExpression node)
            {
                var instance = Visit(node.Expression);
                if (instance == null || instance.Type.IsValueType || instance is ConstantExpression || instance is ParameterExpression)
                    return node.Update(instance);
                return Expression.Condition(Expression.Equal(instance, Expression.Constant(null, instance.Type)),
                    Expression.Default(node.Type), node.Update(instance));
            }
        }

        private class RootReplacer : ExpressionVisitor
        {
            private readonly DataServiceQueryProvider root;
            private readonly IQueryable source;

            public RootReplacer(DataServiceQueryProvider root, IQueryable source)
            {
                this.root = root;
                this.source = source;
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                var query = node.Value as IQueryable;
                if (query != null && query.Provider == root)
                    return Expression.Constant(source, typeof(IQueryable<>).MakeGenericType(query.ElementType));
                return node;
            }
        }
    }
}
