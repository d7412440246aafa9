/*
 * Holds one pairing of a VALVANIA name and Guid with an ADSK name and Guid.
 */
using System;
namespace VALVANIA.Mapping.DAL.Models
{
    public class DefaultMapping
    {
        public string VALVANIAName { get; set; }
        public Guid VALVANIAGuid { get; set; }
        public string ADSKName { get; set; }
        public Guid ADSKGuid { get; set; }
    }
}
