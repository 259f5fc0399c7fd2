/*
 * One saved XAML snapshot, linked to its item only by the item's id string.
 */
using System;

namespace XamlFiddle.DataLayer.Entities
{
    public class XamlRevision : EntityBase
    {
        public string XamlFiddleItemId { get; set; }

        public DateTime DateCreated { get; set; }

        public string Xaml { get; set; }
    }
}
