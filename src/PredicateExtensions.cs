/*
 * Builds LINQ filter expressions: True gives a starting predicate that matches everything, and And
 * adds each further condition to it.
 */
using System;
using System.Linq.Expressions;

namespace MvcMusicStore
{
    public static class PredicateExtensions
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return f => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            // Invoking right with left's parameters makes both conditions test the same element.
            var body = Expression.AndAlso(left.Body, Expression.Invoke(right, left.Parameters));
            return Expression.Lambda<Func<T, bool>>(body, left.Parameters);
        }
    }
}
