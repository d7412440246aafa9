/*
 * Holds a single static boolean flag, visible only within this assembly, starting false.
 */
using System.Resources;
using System.Runtime.CompilerServices;

namespace VALVANIA.Filters.BLL.Services;
          
public class PARAMFLAGFOUTEnumIntTypeInfo
{
	internal static bool Flag = false;
}
