/*
 * Untyped variant with object results, which IRevitService.SaveMappings takes as an optional
 * argument.
 */
using System;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class TransactionEventDTO
    {
        public EventHandler<object> OnComplete;
        public EventHandler<object> OnBeforeComplete;
        public EventHandler<Exception> OnException;
    }
}
