using System;
using System.Globalization;

namespace VALVANIA.Documentation.BLL.Contracts.Exceptions;
/// <summary>
/// Raised by the Revit helper services with a message read in the given culture.
/// </summary>
public class ServiceException : Exception
{
    public ServiceException(string message, CultureInfo culture) : base(message)
    {
    }
}
