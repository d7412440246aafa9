/*
 * Holds one assembly-wide switch as a static field, so code reads or sets it without creating an
 * instance.
 */
using AutoMapper;
using VALVANIA.Documentation.BLL.Contracts;
using VALVANIA.Documentation.BLL.Contracts.Data;
using VALVANIA.Documentation.BLL.Contracts.Data.Items;
using VALVANIA.Documentation.BLL.Services;
using VALVANIA.Documentation.BLL.Services.Data;
using VALVANIA.Documentation.DAL.Contracts;
using VALVANIA.Documentation.DAL.Contracts.Data;
using VALVANIA.Documentation.DAL.Contracts.Data.Items;
using VALVANIA.Documentation.DAL.Models.Data;
using VALVANIA.Documentation.DAL.Models.Data.Items;
using System.Linq.Expressions;

public class CodePageHeaderMethodImplAttributes
{
    /// <summary>
    /// Starts false, the default for bool, and only code in this assembly can change it.
    /// </summary>
    internal static bool enabled;
}
