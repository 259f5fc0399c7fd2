/*
 * Adds two flag-based queries on top of the shared repository listing: one returns items whose
 * IsOpened flag is set, the other items that are opened or selected. Both stay IQueryable, so
 * callers can add further filters before the query runs.
 */
using System.Data.Entity;
using System.Linq;
using XamlFiddle.DataLayer.Entities;

namespace XamlFiddle.BusinessLayer.Repositories
{
    public interface IXamlFiddleItemRepository : IRepository<XamlFiddleItem>
    {
        IQueryable<XamlFiddleItem> GetOpenedOrSelectedItems();
        IQueryable<XamlFiddleItem> GetOpenedItems();
    }

    public class XamlFiddleItemRepository : RepositoryBase<XamlFiddleItem>, IXamlFiddleItemRepository
    {
        public XamlFiddleItemRepository(DbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<XamlFiddleItem> GetOpenedOrSelectedItems()
        {
            return List().Where(x => x.IsSelected || x.IsOpened);
        }

        public IQueryable<XamlFiddleItem> GetOpenedItems()
        {
            return List().Where(x => x.IsOpened);
        }
    }
}
