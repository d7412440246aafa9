/*
 * Acts as a Revit external-event handler that runs the configured function inside one transaction
 * and reports the outcome through events. TransactionBuilder fills its settable state (function,
 * name, preprocessor, subscriptions) before a run. Dispose returns that state to defaults and the
 * placeholder function, releasing nothing. The same instance is therefore reused for every run.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices
{
	internal class TransactionEventHandlerService : 
		IExternalEventHandler, IDisposable
	{
		private Func<object> _func;
		private readonly Func<object> _disposedFunction;

		//--------------------------------------------------------------------------------------------

		public string TransactionName { get; set; } = string.Empty;
		public IFailuresPreprocessor FailurePreprocessor { get; set; } = null;
		
		public Func<object> Func 
		{ 
			get => _func;
			set
			{
				if (value == null) throw new ArgumentNullException();
				_func = value;
			}
		}

		public event EventHandler<object> EventBeforeCompleted;

		/// <summary>
		/// Вызывается после завершения транзакции
		/// </summary>
		public event EventHandler<object> EventCompleted;
		
		/// <summary>
		/// Вызывается в случае исключения
		/// </summary>
		public event EventHandler<Exception> EventException;

		//--------------------------------------------------------------------------------------------


		public TransactionEventHandlerService()
		{
			// The placeholder returns -1 boxed, so an Execute with no configured function still
			// starts and commits a transaction that changes nothing.
			_disposedFunction = () => -1;
			_func = _disposedFunction;
		}

		public void Execute(UIApplication app)
		{
			object result = null;

			// An empty name falls back to GetName, so the transaction always gets a non-empty
			// name.
			string tranactionName = string.IsNullOrEmpty(TransactionName) ? GetName() : TransactionName;
			using (Transaction transaction = new Transaction(app.ActiveUIDocument.Document, tranactionName))
			{
				try
				{
					if (FailurePreprocessor != null)
					{
						// The preprocessor is applied before Start so it governs the failures of
						// this transaction.
						FailureHandlingOptions failureHandlingOptions = transaction.GetFailureHandlingOptions();
						failureHandlingOptions.SetFailuresPreprocessor(FailurePreprocessor);
						transaction.SetFailureHandlingOptions(failureHandlingOptions);
					}

					transaction.Start();
					result = Func.Invoke();
					// Subscribers receive the result while the transaction is still open, so model
					// changes they make are committed with it.
					EventBeforeCompleted?.Invoke(this, result);
					transaction.Commit();
				}
				catch (Exception ex)
				{
					// Any exception, including one thrown during Start, Commit or by
					// EventBeforeCompleted, rolls back a started transaction and is reported
					// instead of rethrown.
					if (transaction.HasStarted() && !transaction.HasEnded()) transaction.RollBack();
					EventException?.Invoke(this, ex);
				}
			}

			// Fires after both success and failure. The result is null if the function threw, but
			// keeps the function's value if only Commit or EventBeforeCompleted failed.
			EventCompleted?.Invoke(this, result);
		}

		public string GetName()
		{
			return "TransactionEventHandlerService";
		}

		public void Dispose()
		{
			_func = _disposedFunction;
			TransactionName = string.Empty;
			FailurePreprocessor = null;
			EventCompleted = null;
			EventBeforeCompleted = null;
			EventException = null;
		}
	}
}
