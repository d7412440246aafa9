/*
 * Exception for a parameter value that could not be read; its message is the localized resource
 * text, a space, then the parameter name.
 */
using VALVANIA.Filters.BLL.Services.Localization.Resx;

namespace VALVANIA.Filters.BLL.Services.Revit.Exceptions;

internal class ParameterFailedToReadException : Exception
{
    public ParameterFailedToReadException() : base() { }
    public ParameterFailedToReadException(string parameterName) : base($"{Strings.ExceptionParameterFailedToRead} {parameterName}") { }
    public ParameterFailedToReadException(string parameterName, Exception inner) : base($"{Strings.ExceptionParameterFailedToRead} {parameterName}", inner) { }
}
