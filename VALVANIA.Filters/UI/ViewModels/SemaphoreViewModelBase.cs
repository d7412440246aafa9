/*
 * Runs asynchronous work for derived view models one at a time, using a single shared semaphore
 * slot.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VALVANIA.Filters.UI.ViewModels
{
    public class SemaphoreViewModelBase : ViewModelBase
    {
        internal SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1);

        /// <summary>
        /// Not reentrant: if a task calls this again, it waits for the slot it already holds and
        /// never finishes.
        /// </summary>
        internal async Task ExecuteWithSemaphore(Func<Task> task)
        {
            await _semaphoreSlim.WaitAsync();
            try
            {
                await task();
            }
            finally
            {
                // Releasing in finally keeps the slot free even when the task throws.
                _semaphoreSlim.Release();
            }
        }
    }
}
