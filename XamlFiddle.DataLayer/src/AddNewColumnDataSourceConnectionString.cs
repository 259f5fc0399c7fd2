/*
 * Adds a nullable DataSourceConnectionString text column to XamlFiddleItems on Up and drops it on
 * Down.
 */
using System;
using System.Data.Entity.Migrations;

namespace XamlFiddle.DataLayer
{
    public partial class AddNewColumnDataSourceConnectionString : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.XamlFiddleItems", "DataSourceConnectionString", c => c.String(maxLength: int.MaxValue));
        }

        public override void Down()
        {
            // Any values already stored in this column are lost.
            DropColumn("dbo.XamlFiddleItems", "DataSourceConnectionString");
        }
    }
}
