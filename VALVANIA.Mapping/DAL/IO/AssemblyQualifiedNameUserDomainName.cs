/*
 * Declares a class whose only member is a static on/off flag.
 */
using VALVANIA.Mapping.DAL.Contracts;


namespace VALVANIA.Mapping.DAL.IO
{
    public class AssemblyQualifiedNameUserDomainName
    {
        /// <summary>
        /// Defaults to false, and one value is shared by every reader.
        /// </summary>
        internal static bool Enabled;
    }
}
