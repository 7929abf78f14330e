/*
 * Declares a contract for a paged list: an observable SearchResults collection, two methods that
 * take results together with their PaginationData, and members reporting the last local item, the
 * last pagination data and whether more can load.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ixtania.XForms.Pages.Base
{
    public interface IPaginationSupport<TPaginationType>
    {
        TPaginationType LastLocalItem { get; }
        bool IsLastLocalResult(TPaginationType item);

        ObservableCollection<TPaginationType> SearchResults { get; }
        void SetSearchResults(IEnumerable<TPaginationType> results, PaginationData pagination);
        void AddSearchResults(IEnumerable<TPaginationType> results, PaginationData pagination);

        bool CanLoadMore { get; }
        PaginationData LastPaginationData { get; }
    }
}
