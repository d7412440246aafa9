/*
 * Values equal the Windows LCIDs for Russian and English (US); Unknown is -1.
 */
namespace VALVANIA.Mapping.BLL.Contracts.Enums
{
    public enum Language
    {
        Russian = 1049,
        English = 1033,
        Unknown = -1
    }
}
