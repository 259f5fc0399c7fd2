using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace XamlFiddle.DataLayer
{
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class AddNewColumnFilePathInSysToXamlFiddleItemTable : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddNewColumnFilePathInSysToXamlFiddleItemTable));
        
        string IMigrationMetadata.Id
        {
            get { return "202502091333170_AddNewColumnFilePathInSysToXamlFiddleItemTable"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
