/*
 * Migrates the SQLite schema, applying changes that no migration class covers automatically, with
 * SQL from the generator registered for the System.Data.SQLite provider.
 */
using System.Data.Entity.Migrations;
using System.Data.SQLite.EF6.Migrations;

namespace XamlFiddle.DataLayer
{
    public sealed class Configuration : DbMigrationsConfiguration<XamlFiddleDbContext>
    {
        public Configuration()
        {
            // IsSelected, IsOpened and XamlRevisions have no explicit migration.
            AutomaticMigrationsEnabled = true;
            SetSqlGenerator("System.Data.SQLite", new SQLiteMigrationSqlGenerator());
        }
    }
}
