/*
 * Generic repository that wraps one Entity Framework DbSet per entity type, with every operation
 * going through the DbContext passed in at construction. Create, Update and Delete only change
 * what the context tracks, and nothing reaches the database until SaveChanges runs, as
 * UnitOfWork.Save does.
 */
using System.Linq;
using System.Data.Entity;
using XamlFiddle.DataLayer;

namespace XamlFiddle.BusinessLayer
{
    public interface IRepository<T> where T : EntityBase
    {
        IQueryable<T> List(int? skip = null, int? take = null);

        T Create(T entity);

        T Read(object keys);

        void Update(T entity);

        void Delete(T entity);

        void Delete(object keys);
    }

    public abstract class RepositoryBase<T> : IRepository<T> where T : EntityBase
    {
        protected readonly DbContext _dbContext;
        public RepositoryBase(DbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public T Create(T entity)
        {
            return _dbContext.Set<T>().Add(entity);
        }

        public virtual void Delete(T entity)
        {
            _dbContext.Set<T>().Remove(entity);
        }

        public virtual void Delete(object keys)
        {
            var item = Read(keys);
            if (item == null) return;
            _dbContext.Set<T>().Remove(item);
        }

        public IQueryable<T> List(int? skip = null, int? take = null)
        {
            // Entity Framework only accepts Skip on an ordered query, so a constant key supplies
            // an ordering without picking a column, and the row order stays undefined.
            IQueryable<T> q = _dbContext.Set<T>()
                .OrderBy(s => 0);

            if (skip != null)
                q = q.Skip(skip.Value);

            if (take != null)
                q = q.Take(take.Value);

            return q;
        }

        public virtual T Read(object keys)
        {
            return _dbContext.Set<T>().Find(keys);
        }

        public void Update(T entity)
        {
            // Marking the entity Modified makes SaveChanges write all its properties, and attaches
            // the entity first if the context was not tracking it.
            _dbContext.Entry(entity).State = EntityState.Modified;
        }
    }
}
