/*
 * Acts as a publish and subscribe hub: services subscribe to its events and other code calls its
 * raise methods, each passing the sender and payload to the matching event. Handlers run
 * synchronously on the caller's thread, in subscription order, before the raise method returns.
 */
using System;
using System.Collections.Generic;

using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Enums;


namespace VALVANIA.Mapping.BLL.Services.EventAggregator
{
    /// <summary>
    /// Holds only events. A field-like event stays null until its first handler subscribes, so any
    /// code raising one must check for null.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        public event EventHandler<Exception> OnException;
        public event EventHandler<string> OnLog;
        public event EventHandler<IEnumerable<MappingSavedDTO>> OnMappingSaveCompleted;
        public event EventHandler<EventArgs> OnLoadAllData;
        public event EventHandler<EventArgs> OnSaveData;
        /// <summary>
        /// Start and stop of a long task carry a Language value, not EventArgs.
        /// </summary>
        public event EventHandler<Language> StartLongProcess;
        public event EventHandler<Language> StopLongProcess;
        public event EventHandler<Language> OnSelectedLanguageChanged;

        /// <summary>
        /// Each event in this group has a raise method below; the events above can only be
        /// subscribed to from outside, since a field-like event is raised only inside its class.
        /// </summary>
        public event EventHandler<Exception> OnExceptionThrowned;
        public event EventHandler<string> OnShowMessage;
        public event EventHandler<EventArgs> OnWindowShow;
        public event EventHandler<EventArgs> OnWindowClose;
        public event EventHandler<IEnumerable<MappingSavedDTO>> OnAddMappings;
        public event EventHandler<Language> OnUpdateLanguge;
        public event EventHandler<Language> OnLangugeSelected;
        public event EventHandler<Language> OnLanguageSelectedInRevit;

        /// <summary>
        /// Raises OnExceptionThrowned, not OnException; with no subscriber the exception is
        /// silently dropped, and a handler that throws stops later handlers and reaches the caller.
        /// </summary>
        public void ThrowException(object sender, Exception ex) => OnExceptionThrowned?.Invoke(sender, ex);
        public void ShowMessage(object sender, string message) => OnShowMessage?.Invoke(sender, message);
        public void WindowShow(object sender, EventArgs e) => OnWindowShow?.Invoke(sender, e);
        public void WindowClose(object sender, EventArgs e) => OnWindowClose?.Invoke(sender, e);
        public void AddMappings(object sender, IEnumerable<MappingSavedDTO> savedMappings) => OnAddMappings?.Invoke(sender, savedMappings);
        public void UpdateLanguge(object sender, Language e) => OnUpdateLanguge?.Invoke(sender, e);
        /// <summary>
        /// LocalizationService handles this by setting the culture and then raising OnUpdateLanguge
        /// through UpdateLanguge.
        /// </summary>
        public void LangugeSelected(object sender, Language e) => OnLangugeSelected?.Invoke(sender, e);
        public void LanguageSelectedInRevit(object sender, Language e) => OnLanguageSelectedInRevit?.Invoke(sender, e);
    }
}
