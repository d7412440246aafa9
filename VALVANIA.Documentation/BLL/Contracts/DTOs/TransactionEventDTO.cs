/*
 * Bundles of callbacks passed to IRevitService calls, for before completion, completion and
 * exception. The generic form passes a typed result instead of object.
 */
using System;

namespace VALVANIA.Documentation.BLL.Contracts.DTOs;
public class TransactionEventDTO
{
    public EventHandler<object> OnComplete; //возвращает атеваемый документ

    public EventHandler<object> OnBeforeComplete; //возвращает атеваемый документ

    public EventHandler<Exception> OnException;
}

public class TransactionEventDTO<TResult>
{
    public EventHandler<TResult> OnComplete;
    public EventHandler<TResult> OnBeforeComplete;
    public EventHandler<Exception> OnException;
}
