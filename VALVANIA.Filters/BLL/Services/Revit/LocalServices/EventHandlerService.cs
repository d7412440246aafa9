using System;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices;

/// <summary>
/// The event handler type responsible for executing requests in the Revit API context.
/// </summary>
internal class EventHandlerService : IExternalEventHandler, IDisposable
{
    #region Private Fields

    private Func<object> _func;

    private readonly Func<object> _disposedFunction = () => null;

    #endregion

    #region Public Events

    public event EventHandler<Exception> EventException;
    public event EventHandler<object> EventCompleted;

    #endregion

    #region Public Properties

    /// <summary>
    /// The function responsible for executing inside the event handler.
    /// </summary>
    public Func<object> Func
    {
        get => _func;
        // Null is rejected so that Execute always has a function to call.
        set => _func = value ?? throw new ArgumentNullException();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The method implemented by the IExternalEventHandler interface responsible for executing the 'Func' method.
    /// </summary>
    public void Execute(UIApplication app)
    {
        object result = null;

        try
        {
            // Exceptions are not rethrown into the host; they go only to EventException
            // subscribers.
            result = Func();
        }
        catch (Exception ex)
        {
            EventException?.Invoke(this, ex);
        }

        // Completion fires even after an exception, with a null result in that case.
        EventCompleted?.Invoke(this, result);
    }

    public string GetName() => "TransactionEventHandlerService";

    /// <summary>
    /// Free reference to pointer-like operating types and unsubscribe from events.
    /// </summary>
    public void Dispose()
    {
        // A no-op function replaces the real one so later runs return null instead of repeating
        // stale work.
        _func = _disposedFunction;

        // Only exception subscribers are cleared; EventCompleted subscribers stay attached.
        EventException = null;
    }

    #endregion
}
