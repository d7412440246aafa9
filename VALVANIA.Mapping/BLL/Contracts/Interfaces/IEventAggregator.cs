/*
 * Each method has a matching event with the same argument type, such as AddMappings with
 * OnAddMappings or WindowClose with OnWindowClose, so senders call the method and listeners
 * subscribe to the event.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using System;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public interface IEventAggregator
    {
        event EventHandler<Exception> OnExceptionThrowned;
        event EventHandler<string> OnShowMessage;
        event EventHandler<EventArgs> OnWindowShow;
        event EventHandler<EventArgs> OnWindowClose;
        /// <summary>
        /// Carries MappingSavedDTO records, the type IDomainService.RefreshMappings also takes.
        /// </summary>
        event EventHandler<IEnumerable<MappingSavedDTO>> OnAddMappings;

        void ThrowException(object sender, Exception ex);
        void ShowMessage(object sender, string message);
        void WindowShow(object sender, EventArgs e);
        void WindowClose(object sender, EventArgs e);
        void AddMappings(object sender, IEnumerable<MappingSavedDTO> savedMappings);

        /// <summary>
        /// Three separate language channels, each with a Language payload: update, selection, and
        /// selection in Revit.
        /// </summary>
        void UpdateLanguge(object sender, Language e);
        event EventHandler<Language> OnUpdateLanguge;

        void LangugeSelected(object sender, Language e);
        event EventHandler<Language> OnLangugeSelected;

        void LanguageSelectedInRevit(object sender, Language e);
        event EventHandler<Language> OnLanguageSelectedInRevit;
    }
}
