/*
 * Describes one parameter that filters can test; the configuration window turns each into a
 * selectable parameter from its Id, Name and StorageType.
 */
using System;
using VALVANIA.Filters.BLL.Contracts.Enums;

namespace VALVANIA.Filters.BLL.Contracts.DomainDTO
{
    /// <summary>
    /// Параметр, доступный для фильтров
    /// </summary>
    public class ParameterDataDTO
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public Guid Guid { get; set; }

        public bool IsShared { get; set; }

        public ParameterStorageType StorageType { get; set; }
    }
}
