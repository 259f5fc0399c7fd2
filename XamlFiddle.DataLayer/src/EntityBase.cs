/*
 * Base of all entities: a string key of up to 128 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace XamlFiddle.DataLayer
{
    public abstract class EntityBase
    {
        [MaxLength(128)]
        public string Id { get; set; }
    }
}
