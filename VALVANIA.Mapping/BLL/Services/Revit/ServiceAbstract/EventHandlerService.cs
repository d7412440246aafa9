/*
 * Runs a caller-supplied function inside a Revit document transaction when Revit invokes this
 * external event handler, and reports the outcome through three events. Callers set Func, and
 * optionally TransactionName, before raising the external event. Execute opens a transaction on
 * the active document, runs Func, raises the before-completed event and commits. On any exception
 * it rolls back and raises the exception event. A transaction that was created is disposed in the
 * finally block, and the completed event is raised afterwards. Dispose returns the handler to its
 * initial state: a no-op function, an empty name and no subscribers.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract
{
    internal partial class EventHandlerService : IExternalEventHandler, IDisposable
    {
        private string _transactionName;
        private Func<object> _func;
        private event EventHandler<object> onBeforeCompleted;
        private event EventHandler<object> onCompleted;
        private event EventHandler<Exception> onException;
        /// <summary>
        /// A shared no-op that returns null; the constructor and ResetState both install it, so
        /// Execute always has a function to call.
        /// </summary>
        private readonly Func<object> _disposedFunction;

        public EventHandlerService()
        {
            _disposedFunction = () => null;
            _func = _disposedFunction;
        }

        public string TransactionName
        {
            get => ReadTransactionName();
            set => StoreTransactionName(value);
        }

        /// <summary>
        /// Assigning null throws ArgumentNullException, so reads never return null while the no-op
        /// default is in place.
        /// </summary>
        public Func<object> Func
        {
            get => ReadFunc();
            set => StoreFunc(value);
        }

        /// <summary>
        /// Raised inside the open transaction, before Commit.
        /// </summary>
        public event EventHandler<object> EventBeforeCompleted
        {
            add => onBeforeCompleted += value;
            remove => onBeforeCompleted -= value;
        }

        /// <summary>
        /// Raised last, after a commit or a roll-back.
        /// </summary>
        public event EventHandler<object> EventCompleted
        {
            add => onCompleted += value;
            remove => onCompleted -= value;
        }

        public event EventHandler<Exception> EventException
        {
            add => onException += value;
            remove => onException -= value;
        }

        public string GetName() => GetHandlerName();

        /// <summary>
        /// When TransactionName is null or empty, the transaction is named after the handler
        /// instead.
        /// </summary>
        public void Execute(UIApplication uiapp)
        {
            Autodesk.Revit.DB.Transaction transaction = null;
            object result = null;
            try
            {
                // Example: with TransactionName "" PrepareResult returns true and the transaction
                // is named "EventHandlerService"; with "Move pipes" the transaction carries that
                // name.
                transaction = PrepareResult(out result) ? CreateDefaultTransaction(uiapp, out _) : CreateNamedTransaction(uiapp, out _);
                // result is passed as an out argument, so it aliases this local: if Commit throws
                // after Func returned, the completed event still receives Func's value, while an
                // exception from Func itself leaves it null.
                RunInTransaction(transaction, out result);
            }
            catch (Exception ex)
            {
                AbortTransaction(transaction, ex, out _);
            }
            finally
            {
                // If creating the transaction throws, the variable is still null, and this check
                // skips the Dispose call.
                if (HasTransaction(transaction))
                {
                    DisposeTransaction(transaction);
                }
            }

            // Raised outside the try, so it follows either a commit or a roll-back plus the
            // exception event.
            RaiseCompleted(result);
        }

        public void Dispose() => ResetState();

        private void StoreTransactionName(string transactionName)
        {
            this._transactionName = transactionName;
        }

        private string? ReadTransactionName()
        {
            return this._transactionName;
        }

        private void StoreFunc(Func<object>? func)
        {
            _func = func ?? throw new ArgumentNullException();
        }

        private Func<object>? ReadFunc()
        {
            return this._func;
        }

        /// <summary>
        /// After a reset, Execute would open a transaction named after the handler, run the no-op
        /// and commit it with no changes.
        /// </summary>
        private void ResetState()
        {
            this._func = this._disposedFunction;
            this.TransactionName = string.Empty;
            this.onBeforeCompleted = null;
            this.onCompleted = null;
            this.onException = null;
        }

        private static string GetHandlerName()
        {
            // nameof yields the constant "EventHandlerService", which serves both as the handler
            // name reported to Revit and as the fallback transaction name.
            return nameof(EventHandlerService);
        }

        /// <summary>
        /// Always sets result to null and returns true when the name is null or empty, which
        /// selects the default-named transaction.
        /// </summary>
        private bool PrepareResult(out object result)
        {
            result = null!;
            return string.IsNullOrEmpty(this.TransactionName);
        }

        private Autodesk.Revit.DB.Transaction CreateNamedTransaction(UIApplication uiapp, out string transactionName)
        {
            transactionName = this.TransactionName;
            return new Autodesk.Revit.DB.Transaction(uiapp.ActiveUIDocument.Document, transactionName);
        }

        private Autodesk.Revit.DB.Transaction CreateDefaultTransaction(UIApplication uiapp, out string transactionName)
        {
            transactionName = this.GetName();
            return new Autodesk.Revit.DB.Transaction(uiapp.ActiveUIDocument.Document, transactionName);
        }

        private void RunInTransaction(Autodesk.Revit.DB.Transaction transaction, out object result)
        {
            // onBeforeCompleted is raised before Commit, so handlers run while the transaction is still
            // open and their model changes are committed with the work; if Commit throws, success
            // has already been reported.
            transaction.Start();
            result = this.Func();
            this.onBeforeCompleted?.Invoke(this, result!);
            transaction.Commit();
        }

        private static void CommitTransaction(Autodesk.Revit.DB.Transaction transaction)
        {
            transaction.Commit();
        }

        private void AbortTransaction(Autodesk.Revit.DB.Transaction transaction, Exception ex, out Exception exception)
        {
            exception = ex;
            // Rolls back before raising onException so handlers see the document with the failed work
            // already undone; a transaction that never started or already ended has nothing to undo.
            if (transaction.HasStarted() && !transaction.HasEnded())
                transaction.RollBack();
            // Subscribers get the original exception, but the completed event still fires after
            // them.
            this.onException?.Invoke(this, exception);
        }

        private void RaiseCompleted(object result)
        {
            this.onCompleted?.Invoke(this, result);
        }

        private static bool HasTransaction(Autodesk.Revit.DB.Transaction? transaction)
        {
            return transaction is not null;
        }

        private static void DisposeTransaction(Autodesk.Revit.DB.Transaction transaction)
        {
            transaction.Dispose();
        }
    }
}
