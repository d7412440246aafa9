/*
 * Holds a parameter's name, Guid and category names as settable properties.
 */
using System;
using System.Collections.Generic;
namespace VALVANIA.Mapping.DAL.Models
{
    public class VALVANIAParameter
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until set.
        /// </summary>
        public IEnumerable<string> Categories { get; set; }
    }
}
