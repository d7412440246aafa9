/*
 * Exception type with no members of its own beyond Exception.
 */
using System;

namespace VALVANIA.Documentation.BLL.Contracts.Exceptions;
public class DataBaseException : Exception 
{
}
