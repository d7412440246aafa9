using System;
using System.Collections.Generic;
namespace VALVANIA.Mapping.DAL.Models
{
    public class VALVANIAParameter
    {
        private string Name { get; set; }
        private Guid GlobalID { get; set; }
        /// <summary>
        /// Target names only, possibly several, carrying no Guid of their own.
        /// </summary>
        private IEnumerable<string> ObjectName { get; set; }
    }
}
