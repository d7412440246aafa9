using System;

namespace VALVANIA.Documentation.BLL.Services.EventAggregators
{
    /// <summary>
    /// Исключение возникающее при рекурсивном использовании метода <see cref="IEventAggregator.GetChildrenPositionForElement(int, int)"/>
    /// </summary>
    public class GetChildrenPositionForElementLockRecursionException : Exception
    {
    }
}
