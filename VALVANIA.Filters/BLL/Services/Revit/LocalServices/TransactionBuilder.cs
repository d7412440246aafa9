/*
 * Wraps one TransactionEventHandlerService and its ExternalEvent in a fluent setup that runs a
 * function inside a named Revit transaction. Call SetGlobalOnExceptionHandler, then
 * InitializeTransaction, then SetFunction. Then call Raise to queue the work for Revit, or Execute
 * to run it at once. After each run the service is reset through Dispose.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices
{
	internal class TransactionBuilder
	{
		private readonly ExternalEvent _externalEvent;
		private readonly TransactionEventHandlerService _eventHandlerService;
		private EventHandler<Exception> _exceptionHandler;

		public TransactionBuilder(TransactionEventHandlerService eventHandlerService)
		{
			_eventHandlerService = eventHandlerService
				?? throw new ArgumentNullException(nameof(_eventHandlerService));

			// ExternalEvent.Create registers the handler, so Raise later makes Revit call its
			// Execute in a valid API context.
			ExternalEvent externalEvent = ExternalEvent.Create(_eventHandlerService);
			
			if (externalEvent == null)
			{
				throw new ArgumentNullException(nameof(_externalEvent));
			}

			_externalEvent = externalEvent;
		}
		
		public void SetGlobalOnExceptionHandler(EventHandler<Exception> eventHandler)
		{
			_exceptionHandler = eventHandler;
		}

		public TransactionBuilder InitializeTransaction(string transactionName)
		{
			// Dispose wipes the previous function, name, preprocessor and subscriptions.
			// SetFunction must come after this call, and the global handler must already be set,
			// or no exception handler is subscribed.
			_eventHandlerService.Dispose();
			_eventHandlerService.TransactionName = transactionName;
			_eventHandlerService.EventException += _exceptionHandler;
			return this;
		}

		public TransactionBuilder InitializeTransaction(string name, IFailuresPreprocessor failuresPreprocessor)
		{
			// The base overload runs first because its Dispose would clear a preprocessor assigned
			// earlier.
			InitializeTransaction(name);
			_eventHandlerService.FailurePreprocessor = failuresPreprocessor;
			return this;
		}

		public TransactionBuilder SetFunction<TResult>(Func<TResult> function)
		{
			if (function == null) throw new ArgumentNullException(nameof(function));
			// The lambda boxes TResult into object, so any return type fits the service's
			// Func<object>.
			_eventHandlerService.Func = () => function.Invoke();

			return this;
		}

		/// <summary>
		/// Вызывает запрос на выполнение метода
		/// </summary>
		public void Raise()
		{
			// Raise returns immediately. The dispose subscription resets the service only after
			// Revit has run the queued handler.
			_eventHandlerService.EventCompleted += ServiceEventHandler_OnDispose;
			_externalEvent.Raise();
		}

		public void Execute(UIApplication uiApplication)
		{
			_eventHandlerService.EventCompleted += ServiceEventHandler_OnDispose;
			_eventHandlerService.Execute(uiApplication);
		}

		private void ServiceEventHandler_OnDispose(object sender, object e) => _eventHandlerService.Dispose();
	}
}
