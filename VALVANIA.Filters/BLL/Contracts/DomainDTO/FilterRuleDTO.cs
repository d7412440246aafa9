/*
 * Carries one view filter rule both ways: the configuration window builds it from a row, and the
 * Revit service returns one for each existing filter.
 */
using System.Collections.Generic;
using System.Drawing;
using VALVANIA.Filters.BLL.Contracts.Enums;

namespace VALVANIA.Filters.BLL.Contracts.DomainDTO
{
    /// <summary>
    /// Правило фильтра вида
    /// </summary>
    public class FilterRuleDTO
    {
        public string PluginPrefix { get; set; }

        public long ParameterId { get; set; }

        public string ParameterName { get; set; }

        /// <summary>
        /// String, int, double or bool, as StorageType says; CreateFilterRule parses it from the
        /// row's text.
        /// </summary>
        public dynamic ParameterValue { get; set; }

        public ParameterStorageType StorageType { get; set; }

        public Color Color { get; set; }

        public bool Visibility { get; set; }

        public string FilterName { get; set; }

        public long FilterId { get; set; }

        public int CopyNumber { get; set; }

        public IEnumerable<int> Categories { get; set; }
    }
}
