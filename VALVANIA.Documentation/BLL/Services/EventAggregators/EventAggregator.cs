/*
 * Holds named events that other components raise and subscribe to, so senders and receivers never
 * reference each other directly. Each raising method passes its sender and argument to one event
 * with ?.Invoke, so raising an event that has no subscribers does nothing. Handlers run
 * synchronously on the raising thread in subscription order. An exception from a handler goes back
 * to whoever called the raising method and skips the remaining handlers.
 */
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using System;

namespace VALVANIA.Documentation.BLL.Services.EventAggregators
{
   public class EventAggregator : IEventAggregator
   {
        /// <summary>
        /// Field-like events stay null until a handler is added, so code raising them must use
        /// ?.Invoke or a null check.
        /// </summary>
        public event EventHandler<Exception> GenericExceptionArised;

        public event EventHandler<string> GenericInformationProvider;
        /// <summary>
        /// These events carry only EventArgs, so the event name alone tells subscribers which list
        /// or view changed.
        /// </summary>
        public event EventHandler<EventArgs> ProductListPrepared;
        public event EventHandler<EventArgs> QuestionListPrepared;
        public event EventHandler<EventArgs> DocumentationListPrepared;
        public event EventHandler<EventArgs> GroupFeatureViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> ProductFeatureViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> FeatureVersionFeatureViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> DocumentationFeatureViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> ProductGlossaryViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> FeatureVersionGlossaryViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> QuestionGlossaryViewsHaveBeenUpdated;
        public event EventHandler<EventArgs> DocumentationGlossaryViewsHaveBeenUpdated;
        /// <summary>
        /// Language is passed directly as the argument. EventHandler&lt;T&gt; has no EventArgs
        /// constraint, so a type not derived from EventArgs is allowed.
        /// </summary>
        public event EventHandler<Language> OnRequestControlsError;
        public event EventHandler<Language> OnRequestTranslationForControls;
        public event EventHandler<Language> OnLanguageChanged;

        public event EventHandler<Exception> OnExceptionThrowned;
        /// <summary>
        /// Nothing is thrown here; the exception is only raised as an event, so with no subscriber
        /// it is silently dropped. Its (object, Exception) shape is what lets DomainService pass it
        /// directly as a transaction's OnException.
        /// </summary>
        public void ThrowException(object sender, Exception ex) => OnExceptionThrowned?.Invoke(sender, ex);

        public event EventHandler<string> OnShowMessage;
        /// <summary>
        /// Plain text messages follow the same pattern, so a message raised before any window
        /// subscribes is lost.
        /// </summary>
        public void ShowMessage(object sender, string message) => OnShowMessage?.Invoke(sender, message);

        /// <summary>
        /// OnCloseCollectScheduleView and OnCollectScheduleViewClose are separate events with
        /// separate raisers. Raising one never reaches subscribers of the other, so the sender and
        /// the subscriber must use the same one. The same split applies to both placement views
        /// below.
        /// </summary>
        public event EventHandler<EventArgs> OnCloseCollectScheduleView;
        public void CloseCollectScheduleView(object sender, EventArgs e) => OnCloseCollectScheduleView?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnCollectScheduleViewShow;
        public void CollectScheduleViewShow(object sender, EventArgs e) => OnCollectScheduleViewShow?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnCollectScheduleViewClose;
        public void CollectScheduleViewClose(object sender, EventArgs e) => OnCollectScheduleViewClose?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnClosePlaceOnSheetMainScheduleView;
        public void ClosePlaceOnSheetMainScheduleView(object sender, EventArgs e) => OnClosePlaceOnSheetMainScheduleView?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnPlaceOnSheetMainScheduleViewShow;
        public void PlaceOnSheetMainScheduleViewShow(object sender, EventArgs e) => OnPlaceOnSheetMainScheduleViewShow?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnPlaceOnSheetMainScheduleViewClose;
        public void PlaceOnSheetMainScheduleViewClose(object sender, EventArgs e) => OnPlaceOnSheetMainScheduleViewClose?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnClosePlaceOnSheetScheduleView;
        public void ClosePlaceOnSheetScheduleView(object sender, EventArgs e) => OnClosePlaceOnSheetScheduleView?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnPlaceOnSheetScheduleViewShow;
        public void PlaceOnSheetScheduleViewShow(object sender, EventArgs e) => OnPlaceOnSheetScheduleViewShow?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnPlaceOnSheetScheduleViewClose;
        public void PlaceOnSheetScheduleViewClose(object sender, EventArgs e) => OnPlaceOnSheetScheduleViewClose?.Invoke(sender, e);
        /// <summary>
        /// DomainService raises this once the annotation family is found or loaded, before it runs
        /// the caller's continuation.
        /// </summary>
        public event EventHandler<EventArgs> OnProjectPresetLoaded;
        public void ProjectPresetLoaded(object sender, EventArgs e) => OnProjectPresetLoaded?.Invoke(sender, e);
        public event EventHandler<EventArgs> OnProjectPresetUnloaded;
        public void ProjectPresetUnloaded(object sender, EventArgs e) => OnProjectPresetUnloaded?.Invoke(sender, e);

        /// <summary>
        /// The three language events below are independent, and each passes the Language value
        /// itself. A subscriber to one of them is not told when another is raised.
        /// </summary>
        public event EventHandler<Language> OnUpdateLanguge;
        public void UpdateLanguge(object sender, Language e) => OnUpdateLanguge?.Invoke(sender, e);
        public event EventHandler<Language> OnLangugeSelected;
        public void LangugeSelected(object sender, Language e) => OnLangugeSelected?.Invoke(sender, e);
        public event EventHandler<Language> OnLanguageSelectedInRevit;
        public void LanguageSelectedInRevit(object sender, Language e) => OnLanguageSelectedInRevit?.Invoke(sender, e);
   }
}
