/*
 * Creates the XamlFiddleItems table, keyed by a string Id, on Up, and removes the whole table on
 * Down.
 */
using System;
using System.Data.Entity.Migrations;
using System.Linq;

namespace XamlFiddle.DataLayer
{
    public partial class InitialCreate : DbMigration
    {
        public override void Up()
        {
            // Id is capped at 128 characters and becomes the primary key. Title and CsharpCode are
            // required, while Xaml may be null.
            CreateTable(
                "dbo.XamlFiddleItems",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        Title = c.String(nullable: false, maxLength: 500),
                        LastSaved = c.Boolean(nullable: false),
                        IsPublic = c.Boolean(nullable: false),
                        Compiler = c.Int(nullable: false),
                        Xaml = c.String(maxLength: int.MaxValue),
                        CsharpCode = c.String(nullable: false, maxLength: int.MaxValue),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            // Every stored row goes with the table.
            DropTable("dbo.XamlFiddleItems");
        }
    }
}
