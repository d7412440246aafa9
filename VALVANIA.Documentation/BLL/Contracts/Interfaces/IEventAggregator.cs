/*
 * A publish and subscribe hub grouped by topic. Each raising method takes the same argument type
 * as the event of its topic; for example, ShowMessage takes a string and OnShowMessage is an
 * EventHandler<string>.
 */
using System;
using VALVANIA.Documentation.BLL.Contracts.Enums;
namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;

//Шаблон aggregator event используется для очереди выполняемых процессов
public interface IEventAggregator
{
    #region Exceptions

    /// <summary>
    /// Paired with OnExceptionThrowned, whose handlers receive the Exception.
    /// </summary>
    void ThrowException(object sender, Exception ex);
    event EventHandler<Exception> OnExceptionThrowned;

    #endregion

    #region Messages

    void ShowMessage(object sender, string message);
    event EventHandler<string> OnShowMessage;
    #endregion
    #region ProjectPreset

    /// <summary>
    /// Preset load and unload carry only EventArgs, so subscribers learn that the state changed but
    /// not which preset.
    /// </summary>
    void ProjectPresetLoaded(object sender, EventArgs e);
    event EventHandler<EventArgs> OnProjectPresetLoaded;

    void ProjectPresetUnloaded(object sender, EventArgs e);
    event EventHandler<EventArgs> OnProjectPresetUnloaded;

    #endregion
    #region View

    /// <summary>
    /// Each of the three windows has three events: a close request and separate show and close
    /// notifications. The raising methods come after all nine events.
    /// </summary>
    event EventHandler<EventArgs> OnCloseCollectScheduleView;

    //Открытие окна 
    event EventHandler<EventArgs> OnCollectScheduleViewShow;

    //Закрытие окна 
    event EventHandler<EventArgs> OnCollectScheduleViewClose;
    event EventHandler<EventArgs> OnClosePlaceOnSheetMainScheduleView;

    //Открытие окна 
    event EventHandler<EventArgs> OnPlaceOnSheetMainScheduleViewShow;

    //Закрытие окна 
    event EventHandler<EventArgs> OnPlaceOnSheetMainScheduleViewClose;

    event EventHandler<EventArgs> OnClosePlaceOnSheetScheduleView;

    //Открытие окна
    event EventHandler<EventArgs> OnPlaceOnSheetScheduleViewShow;

    //Закрытие окна
    event EventHandler<EventArgs> OnPlaceOnSheetScheduleViewClose;
    /// <summary>
    /// Nine raising methods, one per view event above, in the same order of window and kind.
    /// </summary>
    void CloseCollectScheduleView(object sender, EventArgs e);
    void CollectScheduleViewShow(object sender, EventArgs e);
    void CollectScheduleViewClose(object sender, EventArgs e);
    void ClosePlaceOnSheetMainScheduleView(object sender, EventArgs e);
    void PlaceOnSheetMainScheduleViewShow(object sender, EventArgs e);
    void PlaceOnSheetMainScheduleViewClose(object sender, EventArgs e);
    void ClosePlaceOnSheetScheduleView(object sender, EventArgs e);
    void PlaceOnSheetScheduleViewShow(object sender, EventArgs e);
    void PlaceOnSheetScheduleViewClose(object sender, EventArgs e);
    #endregion
    #region Language

    /// <summary>
    /// All three language pairs carry a Language value, such as Russian (1049), and differ here
    /// only in name.
    /// </summary>
    void UpdateLanguge(object sender, Language e);
    event EventHandler<Language> OnUpdateLanguge;

    void LangugeSelected(object sender, Language e);
    event EventHandler<Language> OnLangugeSelected;

    void LanguageSelectedInRevit(object sender, Language e);
    event EventHandler<Language> OnLanguageSelectedInRevit;
    #endregion
}
