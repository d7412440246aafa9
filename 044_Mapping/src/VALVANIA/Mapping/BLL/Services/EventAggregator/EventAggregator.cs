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
    }
}
