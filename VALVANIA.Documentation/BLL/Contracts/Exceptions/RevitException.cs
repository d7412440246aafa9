/*
 * Exception whose only addition is a constructor that passes its message through.
 */
using System;

namespace VALVANIA.Documentation.BLL.Contracts.Exceptions;
public class RevitException: Exception
{
    public RevitException(string message) : base(message)
    {
    }
}
