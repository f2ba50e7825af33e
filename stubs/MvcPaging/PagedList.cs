// Stand-in for the MvcPaging package, which NuGet doesn't serve here: only what this site calls.
using System.Collections.Generic;
using System.Linq;

namespace MvcPaging
{
    /// <summary>
    /// This stub has only PageNumber and HasNextPage, unlike MvcPaging's interface, which also has
    /// TotalItemCount and PageCount.
    /// </summary>
    public interface IPagedList<T> : IEnumerable<T>
    {
        int PageNumber { get; }
        bool HasNextPage { get; }
    }

    public class PagedList<T> : List<T>, IPagedList<T>
    {
        public int PageNumber { get; set; }
        public bool HasNextPage { get; set; }
    }

    public static class PagingExtensions
    {
        public static IPagedList<T> ToPagedList<T>(this IEnumerable<T> source, int pageIndex, int pageSize)
        {
            var all = source.ToList();
            var page = new PagedList<T> { PageNumber = pageIndex + 1, HasNextPage = (pageIndex + 1) * pageSize < all.Count };
            page.AddRange(all.Skip(pageIndex * pageSize).Take(pageSize));
            return page;
        }
    }
}
