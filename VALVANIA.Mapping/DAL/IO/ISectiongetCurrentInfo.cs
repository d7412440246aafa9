/*
 * Declares a class whose only member is an internal static boolean.
 */
using System.ComponentModel.Design;
using VALVANIA.Mapping.DAL.Contracts.POS_Section;
using VALVANIA.Mapping.DAL.Models;

namespace VALVANIA.Mapping.DAL.IO;

public class ISectiongetCurrentInfo
{
	/// <summary>
	/// Starts false and is shared by all code in this assembly.
	/// </summary>
	internal static bool be;
}
