using System;

using Autodesk.Revit.UI;

using VALVANIA.Documentation.BLL.Contracts.DTOs;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract
{
    /// <summary>
    /// Builds one request to Revit: a named transaction running a function through an external event.
    /// </summary>
    internal class TransactionBuider
    {
        private EventHandlerService _eventHandlerService;
        private ExternalEvent _externalEvent;

        /// <summary>
        /// Starts a new request with its own handler and external event.
        /// </summary>
        public TransactionBuider InitializeComponent()
        {
            _eventHandlerService = new EventHandlerService();
            _externalEvent = ExternalEvent.Create(_eventHandlerService);
            return this;
        }

        public TransactionBuider SetName(string name)
        {
            _eventHandlerService.TransactionName = name;
            return this;
        }

        /// <summary>
        /// OnComplete is called only when the function returned a result (not after an exception).
        /// </summary>
        public TransactionBuider SetEvents(TransactionEventDTO events)
        {
            if (events is not null)
            {
                _eventHandlerService.SuccessEvent += (o, e) => events.OnBeforeComplete?.Invoke(o, e);
                _eventHandlerService.CompletedEvent += (o, e) => { if (e is not null) events.OnComplete?.Invoke(o, e); };
                _eventHandlerService.ExceptionEvent += (o, e) => events.OnException?.Invoke(o, e);
            }
            return this;
        }

        public TransactionBuider SetEvents<TResult>(TransactionEventDTO<TResult> events)
        {
            if (events is not null)
            {
                _eventHandlerService.SuccessEvent += (o, e) => { if (e is TResult v) events.OnBeforeComplete?.Invoke(o, v); };
                _eventHandlerService.CompletedEvent += (o, e) => { if (e is TResult v) events.OnComplete?.Invoke(o, v); };
                _eventHandlerService.ExceptionEvent += (o, e) => events.OnException?.Invoke(o, e);
            }
            return this;
        }

        public TransactionBuider SetFunction<TResult>(Func<TResult> function)
        {
            _eventHandlerService.SetFunction(() => function());
            return this;
        }

        /// <summary>
        /// Queues the request; Revit runs it when it is idle.
        /// </summary>
        public void Raise()
        {
            _externalEvent.Raise();
        }
    }
}
