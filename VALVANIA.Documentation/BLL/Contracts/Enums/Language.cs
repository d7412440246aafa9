namespace VALVANIA.Documentation.BLL.Contracts.Enums;

//Тут перечислены кода языков в виде неизменяемой структуры
public enum Language
{
    /// <summary>
    /// Values match the Windows locale identifiers for Russian (1049) and English (1033).
    /// </summary>
    Russian = 1049,
    English = 1033,

    /// <summary>
    /// Negative so it can never clash with a real locale identifier.
    /// </summary>
    Unknown = -1,
}
