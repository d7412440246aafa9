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
   }
}
