/*
 * Groups both repositories around one shared DbContext so their changes commit together in a
 * single SaveChanges call. Execute and ExecuteWithoutSave each open a fresh context, run the
 * callback and dispose the context afterwards. Only Execute saves, and it pairs the save outcome
 * with the callback's result.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using XamlFiddle.BusinessLayer.Repositories;
using XamlFiddle.DataLayer;

namespace XamlFiddle.BusinessLayer
{
    public sealed class UnitOfWork : IDisposable
    {
        private readonly DbContext _dbContext;
        public readonly IXamlFiddleItemRepository XamlFiddleItemRepository;
        public readonly IXamlRevisionRepository XamlRevisionRepository;

        public UnitOfWork(XamlFiddleDbContext dbContext)
        {
            _dbContext = dbContext;
            XamlFiddleItemRepository = new XamlFiddleItemRepository(dbContext);
            XamlRevisionRepository = new XamlRevisionRepository(dbContext);
        }

        public static KeyValuePair<bool, T> Execute<T>(Func<UnitOfWork, T> fn)
        {
            using (var uw = new UnitOfWork(new XamlFiddleDbContext()))
            {
                var result = fn.Invoke(uw);
                // The key is true when SaveChanges succeeded and false when it threw, and the
                // callback's value is returned either way. An exception from the callback itself
                // propagates without a save.
                return new KeyValuePair<bool, T>(uw.Save(), result);
            }
        }

        public static T ExecuteWithoutSave<T>(Func<UnitOfWork, T> fn)
        {
            using (var uw = new UnitOfWork(new XamlFiddleDbContext()))
            {
                return fn.Invoke(uw);
            }
        }

        public bool Save()
        {
            try
            {
                _dbContext.SaveChanges();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return false;
            }
        }

        public void Dispose()
        {
            _dbContext?.Dispose();
        }
    }
}
