using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Text.RegularExpressions;
using XamlFiddle.DataLayer.Entities;

namespace XamlFiddle.DataLayer
{
    public class XamlFiddleDbContext : DbContext
    {
        public XamlFiddleDbContext() : base(new SQLiteConnection("Data Source=|DataDirectory|XamlFiddle.db"), true)
        {
        }

        public DbSet<XamlFiddleItem> XamlFiddleItems { get; set; }

        public DbSet<XamlRevision> XamlRevisions { get; set; }
    }

    /// <summary>
    /// EF6 on .NET has no machine-wide provider list, so SQLite is registered here.
    /// </summary>
    public class XamlFiddleDbConfiguration : DbConfiguration
    {
        public XamlFiddleDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetDatabaseInitializer(new MigrateDatabaseToLatestVersion<XamlFiddleDbContext, Configuration>());
            AddInterceptor(new SkipWithoutTakeInterceptor());
        }
    }

    /// <summary>
    /// SQLite's EF6 provider writes OFFSET without LIMIT for a Skip with no Take, which SQLite refuses;
    /// LIMIT -1 is no limit.
    /// </summary>
    internal class SkipWithoutTakeInterceptor : DbCommandInterceptor
    {
        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            command.CommandText = Regex.Replace(command.CommandText, @"(?<!LIMIT \S+) OFFSET ", " LIMIT -1 OFFSET ");
        }
    }
}
