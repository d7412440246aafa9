/*
 * Reads and writes Revit element parameters as ParameterWithValueDTO objects. A parameter is found
 * by GUID when its id parses as one, and by name otherwise. In the name case the read methods
 * record Guid.Empty, and that is what later steers SetParameterValue back to a name lookup. Read
 * values go through ParameterInteractionUtils.ConvertFromRevit and written values through
 * ConvertToRevit. Both use the conversion id stored in the DTO, so a value can be read and written
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Revit.Models;
using VALVANIA.Filters.BLL.Services.Revit.Utils;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices
{
	internal static class ParameterElementService
	{
		public static ICollection<ParameterWithValueDTO> GetParameterValues(Element element, IEnumerable<ParameterInfo> parameters)
		{
			// Null or empty input returns a shared empty array. A null element instead gives an
			// empty list, because every lookup below returns null.
			if (parameters == null || !parameters.Any()) return Array.Empty<ParameterWithValueDTO>();

			ICollection<ParameterWithValueDTO> parameterValues = new List<ParameterWithValueDTO>();

			foreach (ParameterInfo parameter in parameters)
			{
				ParameterWithValueDTO parameterValue = GetParameterValue(element, parameter);
				// Parameters the element lacks are dropped. The result can be shorter than the
				// input and keeps the input order minus those gaps.
				if (parameterValue == null) continue;
				
				parameterValues.Add(parameterValue);
			}

			return parameterValues;
		}

		public static ParameterWithValueDTO GetParameterValue(Element element, ParameterInfo parameter)
		{
			if (element == null) return null;
			if (parameter == null) return null;

			Parameter parameterInElement = null;
			// When ParameterId is not a GUID, TryParse leaves parameterGuid as Guid.Empty and the
			// name is used. That empty GUID is copied into the DTO and makes a later
			// SetParameterValue look the parameter up by name.
			if (Guid.TryParse(parameter.ParameterId, out Guid parameterGuid))
				parameterInElement = element.GetParameterByGuid(parameterGuid);
			else
				parameterInElement = element.GetParameterByName(parameter.ParameterName);

			if (parameterInElement == null) return null;
			
			// The value is dynamic, so ConvertFromRevit binds at run time to whatever type
			// GetValue returns. A null value is stored as null and not converted.
			dynamic value = parameterInElement.GetValue();

			ParameterWithValueDTO parameterValue = new ParameterWithValueDTO
			{
				ParameterKey = parameter.Key,
				ParameterGuid = parameterGuid,
				ParameterName = parameter.ParameterName,
				ValueConversionId = (int)parameter.Conversion,
				ParameterValue = value == null ? null : ParameterInteractionUtils.ConvertFromRevit(value, (int)parameter.Conversion),
				IsReadOnly = parameterInElement.IsReadOnly
			};

			return parameterValue;
		}

		/// <summary>
		/// Builds a DTO straight from a model parameter with no ParameterInfo, so there is no key
		/// and conversion None is used for both reading and writing back.
		/// </summary>
		public static ParameterWithValueDTO GetParameterValue(Element element, Parameter revitParameter)
		{
			if (element == null) return null;
			if (revitParameter == null) return null;

			dynamic value = revitParameter.GetValue();

			// A non-shared parameter has no usable GUID, so Guid.Empty is stored. A later write
			// then finds the parameter by its definition name.
			ParameterWithValueDTO parameterValue = new ParameterWithValueDTO
			{
				ParameterKey = null,
				ParameterGuid = revitParameter.IsShared ? revitParameter.GUID : new Guid(),
				ParameterName = revitParameter.Definition.Name,
				ValueConversionId = (int)ConversionParameter.None,
				ParameterValue = value == null ? null : ParameterInteractionUtils.ConvertFromRevit(value, (int)ConversionParameter.None),
				IsReadOnly = revitParameter.IsReadOnly
			};

			return parameterValue;
		}
		
		/// <summary>
		/// Filters missing parameters like GetParameterValues, but each entry carries the value
		/// from GetEmptyValue instead of the current value.
		/// </summary>
		public static ICollection<ParameterWithValueDTO> GetEmptyParametersValues(Element element, IEnumerable<ParameterInfo> parameters)
		{
			if (parameters == null || !parameters.Any()) return Array.Empty<ParameterWithValueDTO>();

			ICollection<ParameterWithValueDTO> parameterValues = new List<ParameterWithValueDTO>();

			foreach (ParameterInfo parameter in parameters)
			{
				ParameterWithValueDTO parameterValue = GetEmptyParameterValue(element, parameter);
				if (parameterValue == null) continue;
				
				parameterValues.Add(parameterValue);
			}

			return parameterValues;
		}

		public static ParameterWithValueDTO GetEmptyParameterValue(Element element, ParameterInfo parameter)
		{
			if (element == null) return null;
			if (parameter == null) return null;

			Parameter parameterInElement = null;
			if (Guid.TryParse(parameter.ParameterId, out Guid parameterGuid))
				parameterInElement = element.GetParameterByGuid(parameterGuid);
			else
				parameterInElement = element.GetParameterByName(parameter.ParameterName);

			if (parameterInElement == null) return null;
			dynamic value = parameterInElement.GetEmptyValue();
			// A parameter whose empty value is null is left out, not returned with a null value.
			if (value == null) return null;

			// The empty value is stored as returned, without ConvertFromRevit, and IsReadOnly is
			// not set here.
			ParameterWithValueDTO parameterValue = new ParameterWithValueDTO
			{
				ParameterKey = parameter.Key,
				ParameterGuid = parameterGuid,
				ParameterName = parameter.ParameterName,
				ValueConversionId = (int)parameter.Conversion,
				ParameterValue = value
			};

			return parameterValue;
		}

		public static bool SetParametersValues(Element element, IEnumerable<ParameterWithValueDTO> parameters)
		{
			// False is returned only for missing input. Once the loop runs, the result is true
			// whatever each SetParameterValue reports.
			if (parameters == null || !parameters.Any()) return false;
			if (element == null) return false;

			foreach (ParameterWithValueDTO parameter in parameters)
			{
				SetParameterValue(element, parameter);
			}

			return true;
		}

		public static bool SetParameterValue(Element element, ParameterWithValueDTO parameter)
		{
			if (element == null) return false;
			if (parameter == null) return false;
			// A null value is never written, so this path cannot clear a parameter and reports
			// false instead.
			if (parameter.ParameterValue == null) return false;


			Parameter parameterInElement = null;
			// Example: a DTO read with ParameterId "Comments" (not a GUID) holds Guid.Empty, so
			// the parameter is found here by ParameterName.
			if (parameter.ParameterGuid != default)
				parameterInElement = element.GetParameterByGuid(parameter.ParameterGuid);
			else
				parameterInElement = element.GetParameterByName(parameter.ParameterName);

			if (parameterInElement == null) return false;
			

			// ValueConversionId is the same id used when reading, so the value converts back to
			// the form Revit expects. The method returns whatever SetValue reports.
			dynamic valueToRevit = ParameterInteractionUtils.
				ConvertToRevit(parameter.ParameterValue, parameter.ValueConversionId);
			return ParameterInteractionUtils.
				SetValue(parameterInElement, valueToRevit);
		}


	}


}
