using System;
using System.ComponentModel;

namespace VALVANIA.Documentation.BLL.Contracts.Enums;

public static class EnumExtension
{
    /// <summary>
    /// Текст атрибута Description значения перечисления, иначе его имя.
    /// </summary>
    public static string GetDescription(this Enum value)
    {
        // GetField finds nothing when ToString is not a single member name, as with an undefined
        // number or combined flags, so the plain ToString text is returned.
        var field = value.GetType().GetField(value.ToString());
        return field != null && Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute
            ? attribute.Description
            : value.ToString();
    }
}
