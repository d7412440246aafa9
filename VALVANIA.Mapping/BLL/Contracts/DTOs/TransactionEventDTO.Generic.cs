/*
 * Holds callbacks for completion, the step before completion and failure, typed by the result.
 */
using System;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class TransactionEventDTO<TResult>
    {
        public EventHandler<TResult> OnComplete;
        public EventHandler<TResult> OnBeforeComplete;
        public EventHandler<Exception> OnException;
    }
}
