/*
 * Describes the two parameters the plugin relies on: the non-shared cable tray run id, and a
 * shared name parameter identified by GUID. From these descriptions it builds lists of shared
 * parameter ids and non-shared parameter names.
 */
using System.Collections.Generic;
using System.Linq;
using VALVANIA.Filters.BLL.Services.Revit.Models;

namespace VALVANIA.Filters.BLL.Services.Revit.Utils;

internal static class ParameterInfoUtils
{
    public static ParameterInfo RunId { get; private set; }
    public static ParameterInfo Name { get; private set; }

    static ParameterInfoUtils()
    {
        RunId = new ParameterInfo
        {
            Key = "RunId",
            ParameterId = "VALVANIA_idTraceCableTray",
            ParameterName = "VALVANIA_idTraceCableTray",
            IsShared = false,
            Conversion = Contracts.Enums.ConversionParameter.FindElement,
        };

        Name = new ParameterInfo
        {
            Key = "Name",
            ParameterId = "cbfaba97-b713-494f-85da-64dc99f86cf3",
            ParameterName = "VALVANIA_Наименование",
            IsShared = true,
            Conversion = Contracts.Enums.ConversionParameter.FindElement,
        };
    }

    /// <summary>
    /// Uses reflection to gather every public static property of type ParameterInfo, so adding
    /// another such property automatically adds it to both lists below.
    /// </summary>
    private static ICollection<ParameterInfo> GetParametersInfo()
    {
        List<ParameterInfo> result = new List<ParameterInfo>();

        System.Reflection.PropertyInfo[] properties = typeof(ParameterInfoUtils).GetProperties();
        foreach (System.Reflection.PropertyInfo item in properties)
        {
            object value = item.GetValue(null, null);
            if (value is ParameterInfo parameter)
                result.Add(parameter);
        }

        return result;
    }

    /// <summary>
    /// With the current properties this yields only the Name parameter's GUID string.
    /// </summary>
    public static ICollection<string> GetSharedParameterIds()
        => GetParametersInfo().Where(x => x.IsShared).Select(x => x.ParameterId).ToList();

    /// <summary>
    /// With the current properties this yields only the RunId parameter's name.
    /// </summary>
    public static ICollection<string> GetNonSharedParameterNames()
        => GetParametersInfo().Where(x => !x.IsShared).Select(x => x.ParameterName).ToList();
}
