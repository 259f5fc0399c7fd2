/*
 * Lists the revisions that belong to one XamlFiddleItem, newest DateCreated first, as a composable
 * query over the shared repository listing.
 */
using System.Data.Entity;
using System.Linq;
using XamlFiddle.DataLayer.Entities;

namespace XamlFiddle.BusinessLayer.Repositories
{
    public interface IXamlRevisionRepository : IRepository<XamlRevision>
    {
        IQueryable<XamlRevision> GetByXamlId(string xamlItemId);
    }

    public class XamlRevisionRepository : RepositoryBase<XamlRevision>, IXamlRevisionRepository
    {
        public XamlRevisionRepository(DbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<XamlRevision> GetByXamlId(string xamlItemId)
        {
            // An id with no matching revisions yields an empty sequence.
            return List().Where(x => x.XamlFiddleItemId == xamlItemId).OrderByDescending(x => x.DateCreated);
        }
    }
}
