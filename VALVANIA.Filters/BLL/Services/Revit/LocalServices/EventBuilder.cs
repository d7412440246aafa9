using System;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices;

/// <summary>
/// The class that serves as the builder. Needed to simplify the steps for building operation objects.
/// </summary>
internal class EventBuilder
{
    #region Private Fields

    private EventHandler<Exception> _exceptionHandler;

    private readonly EventHandlerService _eventHandlerService;
    private readonly ExternalEvent _externalEvent;

    #endregion

    #region Constructors

    public EventBuilder(
        EventHandlerService eventHandlerService)
    {
        _eventHandlerService = eventHandlerService
            ?? throw new ArgumentNullException(nameof(_eventHandlerService));

        // The external event must be created in a valid API context, which is usually during
        // add-in startup.
        var externalEvent = ExternalEvent.Create(_eventHandlerService);

        if (externalEvent == null)
        {
            throw new ArgumentNullException(nameof(_externalEvent));
        }

        _externalEvent = externalEvent;
    }

    #endregion

    #region Public Methods

    public EventBuilder InitializeEvent()
    {
        // Dispose resets the function and clears exception subscribers, so the handler set
        // afterwards is the only one attached.
        _eventHandlerService.Dispose();
        // The handler must be set through SetGlobalOnExceptionHandler before this call, or null is
        // subscribed.
        _eventHandlerService.EventException += _exceptionHandler;

        return this;
    }

    public void SetGlobalOnExceptionHandler(EventHandler<Exception> eventHandler)
    {
        _exceptionHandler = eventHandler;
    }

    /// <summary>
    /// A method for assigning an executable public function.
    /// </summary>
    /// <typeparam name="TResult">The type of the result produced by the function.</typeparam>
    /// <param name="function">Function to be called.</param>
    /// <returns>The current instance of the builder.</returns>
    /// <exception cref="ArgumentNullException">Value cannot be null.</exception>
    public EventBuilder SetFunction<TResult>(Func<TResult> function)
    {
        if (function == null)
        {
            throw new ArgumentNullException(nameof(function));
        }

        // The typed function is wrapped so the service can hold it as a function returning object.
        _eventHandlerService.Func = () => function();

        return this;
    }

    /// <summary>
    /// Метод, запускающий выполнение функции.
    /// </summary>
    public void Raise()
    {
        // After each run the service is disposed, so every Raise needs a new SetFunction. The
        // earlier subscription is dropped first, so only one stays attached.
        _eventHandlerService.EventCompleted -= ServiceEventHandler_OnDispose;
        _eventHandlerService.EventCompleted += ServiceEventHandler_OnDispose;
        // Raise only queues the event; the function runs later in the host's context, not before
        // this returns.
        _externalEvent.Raise();
    }

    #endregion

    #region Private Methods

    private void ServiceEventHandler_OnDispose(object sender, object e) => _eventHandlerService.Dispose();

    #endregion
}
