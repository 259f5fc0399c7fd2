/*
 * Tests the unit of work, the repositories and the migrations against a fresh SQLite file for each
 * test. Each test forces database initialization and stages entities through UnitOfWork.Execute,
 * whose Key tells whether the save succeeded, or through ExecuteWithoutSave. It then checks the
 * stored rows with raw SQL through a new context. The migration tests move DbMigrator to earlier
 * targets and back.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.Linq;
using Xunit;
using XamlFiddle.BusinessLayer;
using XamlFiddle.DataLayer;
using XamlFiddle.DataLayer.Entities;

namespace XamlFiddle.Tests
{
    public class UnitOfWorkTests
    {
        public UnitOfWorkTests()
        {
            // xUnit builds a new instance for each test, so each test gets its own empty directory
            // and therefore its own XamlFiddle.db.
            AppDomain.CurrentDomain.SetData("DataDirectory", Directory.CreateTempSubdirectory().FullName);
        }

        // EF initializes a database once a process per connection string, as the first UnitOfWork does.
        private static void Initialize()
        {
            // The connection string text is the same in every test even though the file differs,
            // so initialization is forced here; without true, a later test would find no tables.
            new XamlFiddleDbContext().Database.Initialize(true);
        }

        private static List<string> Query(string sql)
        {
            return new XamlFiddleDbContext().Database.SqlQuery<string>(sql).ToList();
        }

        private static XamlFiddleItem Item(string id, bool opened = false, bool selected = false)
        {
            return new XamlFiddleItem { Id = id, Title = id, CsharpCode = "code", IsOpened = opened, IsSelected = selected };
        }

        private static XamlRevision Revision(string id, string itemId, int day)
        {
            return new XamlRevision { Id = id, XamlFiddleItemId = itemId, DateCreated = new DateTime(2026, 1, day) };
        }

        private static bool Save(params EntityBase[] entities)
        {
            // The cast to EntityBase gives both branches one type, and ToList makes the creates
            // run while the lambda runs, before the save.
            return UnitOfWork.Execute(uw => entities.Select(e => e is XamlRevision r ? uw.XamlRevisionRepository.Create(r) : (EntityBase)uw.XamlFiddleItemRepository.Create((XamlFiddleItem)e)).ToList()).Key;
        }

        [Fact]
        public void OlderDatabaseIsUpgraded()
        {
            Initialize();
            Save(Item("old"));
            // Allowing data loss lets the migrator drop columns added after the target, including
            // the automatic ones.
            var migrator = new DbMigrator(new Configuration { AutomaticMigrationDataLossAllowed = true });
            migrator.Update("AddNewColumnDataSourceConnectionString");
            // The initializer upgrades the database back to the latest version, re-adding IsOpened
            // with a default, so "old" is expected among the rows that are not opened.
            Initialize();

            Assert.True(Save(Item("a", opened: true)));
            Assert.Equal(new[] { "old" }, Query("SELECT Id FROM XamlFiddleItems WHERE NOT IsOpened"));
            // History ids come newest first and begin with a 15-digit timestamp and an underscore,
            // so Reverse and Substring(16) leave the bare names, oldest first.
            var applied = migrator.GetDatabaseMigrations().Reverse().Select(m => m.Substring(16));
            Assert.Equal(new[] { "InitialCreate", "AddNewColumnDataSourceConnectionString", "AddNewColumnFilePathInSysToXamlFiddleItemTable", "AutomaticMigration" }, applied);
        }

        [Fact]
        public void RollBackRunsDownMethods()
        {
            Initialize();
            var configuration = new Configuration();
            var migrator = new DbMigrator(configuration);
            // Going back means undoing the automatic migration, which would drop columns, so
            // without permission the update throws.
            Assert.Throws<AutomaticDataLossException>(() => migrator.Update("AddNewColumnFilePathInSysToXamlFiddleItemTable"));

            configuration.AutomaticMigrationDataLossAllowed = true;
            migrator.Update("InitialCreate");
            Assert.Equal(new[] { "Id", "Title", "LastSaved", "IsPublic", "Compiler", "Xaml", "CsharpCode" }, Query("SELECT name FROM pragma_table_info('XamlFiddleItems')"));
            // Target "0" undoes every migration, the history table included, which leaves
            // sqlite_master empty.
            migrator.Update("0");
            Assert.Empty(Query("SELECT name FROM sqlite_master"));
        }

        [Fact]
        public void ExecuteSavesBothRepositoriesAtOnce()
        {
            Initialize();
            var result = UnitOfWork.Execute(uw => uw.XamlFiddleItemRepository.Create(Item("a")).Id + uw.XamlRevisionRepository.Create(Revision("r", "a", 1)).Id);
            Assert.Equal(new KeyValuePair<bool, string>(true, "ar"), result);
            Assert.Equal(new[] { "r" }, Query("SELECT Id FROM XamlRevisions WHERE XamlFiddleItemId IN (SELECT Id FROM XamlFiddleItems)"));
        }

        [Fact]
        public void ExecuteWithoutSaveDiscardsStagedWork()
        {
            Initialize();
            UnitOfWork.ExecuteWithoutSave(uw => uw.XamlFiddleItemRepository.Create(Item("a")));
            Assert.Empty(Query("SELECT Id FROM XamlFiddleItems"));
        }

        [Fact]
        public void RepositoryListsCreatesReadsUpdatesAndDeletes()
        {
            Initialize();
            Save(Item("a"), Item("b", opened: true), Item("c"));
            Assert.Equal(new[] { 2, 1 }, UnitOfWork.ExecuteWithoutSave(uw => new[] { uw.XamlFiddleItemRepository.List(skip: 1).Count(), uw.XamlFiddleItemRepository.List(1, 1).Count() }));

            UnitOfWork.Execute(uw =>
            {
                var items = uw.XamlFiddleItemRepository;
                // Update replaces the whole row, so "b" takes IsOpened false from the new object
                // and appears in the NOT IsOpened query.
                items.Update(new XamlFiddleItem { Id = "b", Title = "B", CsharpCode = "code" });
                items.Delete(items.Read("a"));
                // The object cast picks the delete-by-key overload.
                items.Delete((object)"c");
                return 0;
            });
            Assert.Equal(new[] { "B" }, Query("SELECT Title FROM XamlFiddleItems WHERE NOT IsOpened"));
        }

        [Fact]
        public void OpenedOrSelectedItemsComeOnce()
        {
            Initialize();
            Save(Item("both", true, true), Item("opened", true), Item("selected", selected: true), Item("neither"));
            // Ids are sorted before joining, so the check does not depend on query order; "both"
            // must appear only once.
            var ids = UnitOfWork.ExecuteWithoutSave(uw => new[] { uw.XamlFiddleItemRepository.GetOpenedOrSelectedItems(), uw.XamlFiddleItemRepository.GetOpenedItems() }.Select(q => string.Join(" ", q.Select(i => i.Id).OrderBy(i => i))).ToList());
            Assert.Equal(new[] { "both opened selected", "both opened" }, ids);
        }

        [Fact]
        public void RevisionsComeNewestFirst()
        {
            Initialize();
            Save(Revision("old", "a", 1), Revision("new", "a", 2), Revision("other", "b", 3));
            // The day 2 revision comes before the day 1 one, and item b's revision is left out.
            Assert.Equal(new[] { "new", "old" }, UnitOfWork.ExecuteWithoutSave(uw => uw.XamlRevisionRepository.GetByXamlId("a").Select(r => r.Id).ToList()));
        }

        [Fact]
        public void FailedSaveUnknownKeyAndNullIdRaiseNoError()
        {
            Initialize();
            var console = new StringWriter();
            // The failed save's exception is written to the console, so the output is captured to
            // check for it.
            Console.SetOut(console);
            // The empty Title fails validation, so the revision staged alongside it is not saved
            // either.
            Assert.False(Save(Revision("r", "a", 1), new XamlFiddleItem { Id = "a", Title = "", CsharpCode = "code" }));
            Assert.Contains("DbEntityValidationException", console.ToString());
            Assert.Empty(Query("SELECT Id FROM XamlRevisions"));

            Save(Revision("r", "a", 1));
            Assert.True(UnitOfWork.Execute(uw => { uw.XamlRevisionRepository.Delete((object)"unknown"); return 0; }).Key);
            Assert.Empty(UnitOfWork.ExecuteWithoutSave(uw => uw.XamlRevisionRepository.GetByXamlId(null).Concat(uw.XamlRevisionRepository.GetByXamlId("unknown")).ToList()));
            Assert.Single(Query("SELECT Id FROM XamlRevisions"));
        }
    }
}
