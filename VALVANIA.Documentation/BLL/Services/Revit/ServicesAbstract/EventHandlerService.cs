/*
 * Runs a caller-supplied function inside one Revit transaction when Revit raises the external
 * event, and reports the outcome through three events. SetFunction must be given a function before
 * Execute runs. SuccessEvent fires before Commit, inside the open transaction. CompletedEvent
 * fires on every path, with a null result when the function threw. Dispose swaps in a function
 * returning -1 and drops all subscribers.
 */
using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract
{
    internal class EventHandlerService : IExternalEventHandler, IDisposable
    {
        public string TransactionName { get; set; }

        public event EventHandler<object> SuccessEvent;
        public event EventHandler<object> CompletedEvent;
        public event EventHandler<Exception> ExceptionEvent;

        private Func<object> _func;
        private readonly Func<object> _disposedFunction = () => -1;

        public Func<object> Func => _func;

        public void Execute(UIApplication app)
        {
            object result = null;
            // A null or empty TransactionName falls back to the class name.
            var transactionName = string.IsNullOrEmpty(TransactionName) ? GetName() : TransactionName;

            using (var transaction = new Transaction(app.ActiveUIDocument.Document, transactionName))
            {
                try
                {
                    transaction.Start();

                    result = Func.Invoke();

                    // Success handlers run while the transaction is still open, so an exception
                    // from them or from Commit sends control to the rollback path.
                    SuccessEvent?.Invoke(this, result);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // A transaction that never started, or that rolled back itself, has nothing
                    // left to undo.
                    if (transaction.HasStarted() && !transaction.HasEnded())
                        transaction.RollBack();

                    ExceptionEvent?.Invoke(this, ex);
                }
            }

            CompletedEvent?.Invoke(this, result);
        }

        public string GetName() => nameof(EventHandlerService);

        void IDisposable.Dispose()
        {
            _func = _disposedFunction;

            TransactionName = string.Empty;

            SuccessEvent = null;
            CompletedEvent = null;
            ExceptionEvent = null;
        }

        /// <summary>
        /// A null function is rejected at once.
        /// </summary>
        public void SetFunction(Func<object> function) => _func = function ?? throw new ArgumentNullException();
    }
}
