/*
 * A saved fiddle, stored as one row of XamlFiddleItems.
 */
using System.ComponentModel.DataAnnotations;

namespace XamlFiddle.DataLayer.Entities
{
    public class XamlFiddleItem : EntityBase
    {
        /// <summary>
        /// Required rejects both null and empty strings, so an item with Title "" fails validation
        /// and makes its whole save fail.
        /// </summary>
        [Required, MaxLength(500)]
        public string Title { get; set; }

        public bool LastSaved { get; set; }

        public bool IsPublic { get; set; }

        public int Compiler { get; set; }

        public string Xaml { get; set; }

        [Required]
        public string CsharpCode { get; set; }

        public string DataSourceConnectionString { get; set; }

        public string FilePathInSys { get; set; }

        public bool IsSelected { get; set; }

        public bool IsOpened { get; set; }
    }
}
