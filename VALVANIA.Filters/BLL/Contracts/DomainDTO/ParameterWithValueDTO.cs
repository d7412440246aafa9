/*
 * Plain data holder for one parameter value read from an element, together with the keys that
 * identify that parameter.
 */
using System;

namespace VALVANIA.Filters.BLL.Contracts.DomainDTO
{
    /// <summary>
    /// Значение параметра элемента
    /// </summary>
    public class ParameterWithValueDTO
    {
        public string ParameterKey { get; set; }

        public Guid ParameterGuid { get; set; }

        public string ParameterName { get; set; }

        public int ValueConversionId { get; set; }

        public dynamic ParameterValue { get; set; }

        public bool IsReadOnly { get; set; }
    }
}
