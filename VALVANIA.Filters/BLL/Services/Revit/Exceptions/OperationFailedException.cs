/*
 * Exception for a Revit operation that fails, with the three usual constructors so callers can
 * attach a message and an inner cause.
 */
using System;
using Autodesk.Revit.DB;
namespace VALVANIA.Filters.BLL.Services.Revit.Exceptions;

internal class OperationFailedException : Exception
{
    public OperationFailedException() { }
    public OperationFailedException(string message) : base(message) { }
    public OperationFailedException(string message, Exception innerException) : base(message, innerException) {}
}
