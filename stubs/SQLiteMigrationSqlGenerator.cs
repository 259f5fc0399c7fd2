// Stand-in for the System.Data.SQLite.EF6.Migrations package, which is not served here: SQLite SQL for
// the operations that the migrations, EF's automatic migration and its history table use.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.SQLite.EF6.Migrations
{
    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        private readonly DbProviderServices _services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            ProviderManifest = _services.GetProviderManifest(providerManifestToken);
            return migrationOperations.SelectMany(Generate).Select(sql => new MigrationStatement { Sql = sql }).ToList();
        }

        private IEnumerable<string> Generate(MigrationOperation operation)
        {
            switch (operation)
            {
                case CreateTableOperation create:
                    var key = "PRIMARY KEY ([" + string.Join("], [", create.PrimaryKey.Columns) + "])";
                    return new[] { "CREATE TABLE " + Table(create.Name) + " (" + string.Join(", ", create.Columns.Select(c => Column(c, false)).Append(key)) + ")" };
                case AddColumnOperation add:
                    return new[] { "ALTER TABLE " + Table(add.Table) + " ADD COLUMN " + Column(add.Column, true) };
                case DropColumnOperation drop:
                    return new[] { "ALTER TABLE " + Table(drop.Table) + " DROP COLUMN [" + drop.Name + "]" };
                case DropTableOperation drop:
                    return new[] { "DROP TABLE " + Table(drop.Name) };
                case HistoryOperation history:
                    return history.CommandTrees.Select(tree => Inline(_services.CreateCommandDefinition(ProviderManifest, tree).CreateCommand()));
                default:
                    throw new NotSupportedException(operation.GetType().Name);
            }
        }

        private string Column(ColumnModel column, bool added)
        {
            var sql = "[" + column.Name + "] " + (column.StoreType ?? ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name);
            // SQLite refuses to add a NOT NULL column without a default.
            return column.IsNullable == false ? sql + " NOT NULL" + (added ? " DEFAULT " + Literal(column.ClrDefaultValue) : "") : sql;
        }

        // A MigrationStatement holds text alone, so history rows' values go in as literals.
        private static string Inline(DbCommand command)
        {
            return Regex.Replace(command.CommandText, @"@\w+", m => Literal(command.Parameters[m.Value].Value));
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case byte[] bytes:
                    return "X'" + Convert.ToHexString(bytes) + "'";
                case bool flag:
                    return flag ? "1" : "0";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        // SQLite has no schemas, so EF's "dbo." is dropped.
        private static string Table(string name)
        {
            return "[" + name.Substring(name.IndexOf('.') + 1) + "]";
        }
    }
}
