using System;
namespace VALVANIA.Mapping.DAL.Models
{
    /// <summary>
    /// Pairs one source item with exactly one target, each holding its own Guid.
    /// </summary>
    public class DefaultMapping
    {
        private string Name { get; set; }
        private Guid GlobalID { get; set; }
        private string ObjectName { get; set; }
        private Guid ObjectID { get; set; }
    }
}
