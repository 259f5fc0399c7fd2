/*
 * Adds a nullable FilePathInSys text column to XamlFiddleItems on Up and drops it on Down.
 */
using System;
using System.Data.Entity.Migrations;

namespace XamlFiddle.DataLayer
{
    public partial class AddNewColumnFilePathInSysToXamlFiddleItemTable : DbMigration
    {
        public override void Up()
        {
            // With no nullable: false, existing rows get null here.
            AddColumn("dbo.XamlFiddleItems", "FilePathInSys", c => c.String(maxLength: int.MaxValue));
        }

        public override void Down()
        {
            DropColumn("dbo.XamlFiddleItems", "FilePathInSys");
        }
    }
}
