using Autodesk.Revit.DB;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using Autodesk.Revit.UI;

namespace VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract
{
    /// <summary>
    /// Класс для построения и выполнения транзакций
    /// </summary>
    internal partial class TransactionBuider
    {
        private readonly EventHandlerService _eventHandlerService;
        private readonly ExternalEvent _externalEvent;

        public TransactionBuider(EventHandlerService eventHandlerService)
        {
            _eventHandlerService = eventHandlerService;
            _externalEvent = ExternalEvent.Create(_eventHandlerService);
        }

        /// <summary>
        /// Сбрасывает имя, функцию и обработчики предыдущей транзакции
        /// </summary>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider InitializeComponent()
        {
            _eventHandlerService.Dispose();
            return this;
        }

        /// <summary>
        /// Устанавливает события транзакции из DTO объекта без типа результата
        /// </summary>
        /// <param name="transactionEvent">DTO объект, содержащий обработчики событий</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetEvents(TransactionEventDTO transactionEvent)
        {
            if (transactionEvent is not null)
            {
                _eventHandlerService.EventBeforeCompleted += (o, e) => transactionEvent.OnBeforeComplete?.Invoke(o, e);
                _eventHandlerService.EventCompleted += (o, e) => transactionEvent.OnComplete?.Invoke(o, e);
                _eventHandlerService.EventException += (o, e) => transactionEvent.OnException?.Invoke(o, e);
            }
            return this;
        }

        private void ServiceEventHandler_OnDispose(object sender, object result) => _eventHandlerService.Dispose();

        /// <summary>
        /// Устанавливает имя транзакции
        /// </summary>
        /// <param name="value">Имя транзакции</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetName(String value)
        {
            _eventHandlerService.TransactionName = value;
            return this;
        }

        /// <summary>
        /// Устанавливает обработчик события, вызываемый перед успешным завершением транзакции
        /// </summary>
        /// <typeparam name="T">Тип аргументов события</typeparam>
        /// <param name="eventBeforeComplited">Обработчик события</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetEventBeforeCompleted<T>(EventHandler<T> eventBeforeComplited)
        {
            // Handlers are added, not replaced, so calling this twice runs both; a callback fires
            // only when the produced result is of type T and is skipped silently otherwise.
            _eventHandlerService.EventBeforeCompleted += (o, e) => { if (e is T v) eventBeforeComplited?.Invoke(o, v); };
            return this;
        }

        /// <summary>
        /// Устанавливает обработчик события, вызываемый после успешного завершения транзакции
        /// </summary>
        /// <typeparam name="T">Тип аргументов события</typeparam>
        /// <param name="eventComplited">Обработчик события</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetEventCompleted<T>(EventHandler<T> eventComplited)
        {
            _eventHandlerService.EventCompleted += (o, e) => { if (e is T v) eventComplited?.Invoke(o, v); };
            return this;
        }

        /// <summary>
        /// Устанавливает функцию, которая будет выполнена в рамках транзакции
        /// </summary>
        /// <typeparam name="TResult">Тип результата выполнения функции</typeparam>
        /// <param name="function">Функция для выполнения</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetFunction<TResult>(Func<TResult> function)
        {
            if (function == null) throw new ArgumentNullException(nameof(function));
            // The wrapper boxes a value-type result, letting one service hold functions of any
            // result type; the later type check in callbacks relies on this.
            _eventHandlerService.Func = () => function();
            return this;
        }

        /// <summary>
        /// Устанавливает обработчик исключения, возникающего во время выполнения транзакции
        /// </summary>
        /// <param name="eventException">Обработчик события</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetEventException(EventHandler<Exception> eventException)
        {
            // Exception handlers accumulate with each call, just like the completion handlers.
            _eventHandlerService.EventException += eventException;
            return this;
        }

        /// <summary>
        /// Устанавливает события, возникающие в ходе выполнения транзакции, используя DTO объект
        /// </summary>
        /// <typeparam name="TResult">Тип результата выполнения функции</typeparam>
        /// <param name="transactionEvent">DTO объект, содержащий обработчики событий</param>
        /// <returns>Текущий экземпляр TransactionBuider для цепочки вызовов</returns>
        public TransactionBuider SetEvents<TResult>(TransactionEventDTO<TResult> transactionEvent)
        {
            if (transactionEvent is not null)
            {
                if(transactionEvent.OnBeforeComplete is not null)
                {
                    // The null check is repeated inside the lambda because the DTO property is
                    // read again when the event fires and may have changed by then.
                    _eventHandlerService.EventBeforeCompleted += (o, e) => { if (e is TResult v) transactionEvent.OnBeforeComplete?.Invoke(o, v); };
                }
                if (transactionEvent.OnComplete is not null)
                {
                    _eventHandlerService.EventCompleted += (o, e) => { if (e is TResult v) transactionEvent.OnComplete?.Invoke(o, v); };
                }
                if (transactionEvent.OnException is not null)
                {
                    _eventHandlerService.EventException += transactionEvent.OnException;
                }
            }
            return this;
        }

        /// <summary>
        /// Запускает выполнение транзакции
        /// </summary>
        public void Raise()
        {
            // The disposal handler joins EventCompleted last, after any callbacks registered
            // earlier, so it runs after them; calling Raise again subscribes it a second time.
            _eventHandlerService.EventCompleted += ServiceEventHandler_OnDispose;
            // Raise only queues the request; the transaction runs later when Revit calls the
            // external event handler, so configuration must be complete before this call and
            // results arrive only through the callbacks.
            _externalEvent.Raise();
        }
    }
}
