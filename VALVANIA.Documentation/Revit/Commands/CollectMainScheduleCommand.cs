/*
 * Drives a two-step flow: a window for collecting the main schedule, then a window for placing it
 * on a sheet. Execute stores the UIApplication, subscribes to view activation once and passes
 * CollectSchedule to the preset check. CollectSchedule fetches the data for ShowWindow, whose
 * place action calls OnPlace. Both window references are static, so the view-activation handler
 * can close them when the active document switches.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Views;
using System;

namespace VALVANIA.Documentation.Revit.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CollectMainScheduleCommand : IExternalCommand
    {
        #region Private

        /// <summary>
        /// Static, so the one-time setup survives across Execute calls and is shared by every
        /// instance of the command.
        /// </summary>
        private static bool _firstTime = true;

        private static UIApplication _uIApplication;

        private static ICollectScheduleView _collectScheduleView;

        private static IPlaceOnSheetMainSheduleView _placeOnSheetMainSheduleView;

        #endregion Private

        #region Public

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (_firstTime)
            {
                _uIApplication = commandData.Application;

                // Subscribed only on the first run; without the flag, each click would attach
                // another handler and close the windows several times per switch.
                commandData.Application.ViewActivated += OnViewActivated;

                _firstTime = false;
            }

            ServiceModule serviceModule = ServiceModule.GetInstance();

            // No window is opened here; CollectSchedule is handed to the preset check as a
            // callback, and Succeeded is returned regardless of what that callback does.
            serviceModule.
                DomainService(_uIApplication)
                .CheckAndLoadProjectPreset(CollectSchedule);

            return Result.Succeeded;
        }

        #endregion Public

        #region Private

        private void OnViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // Skips activations where either side has no view or document, such as when there was
            // no previously active view.
            if (e.PreviousActiveView?.Document != null && e.CurrentActiveView?.Document != null)
            {
                if (!e.PreviousActiveView.Document.Title.Equals(e.CurrentActiveView.Document.Title))
                {
                    if (_collectScheduleView != null)
                    {
                        _collectScheduleView.Close();
                    }

                    if (_placeOnSheetMainSheduleView != null)
                    {
                        _placeOnSheetMainSheduleView.Close();
                    }
                }
                else if (!e.PreviousActiveView.Document.PathName.Equals(e.CurrentActiveView.Document.PathName))
                {
                    if (_collectScheduleView != null)
                    {
                        _collectScheduleView.Close();
                    }

                    if (_placeOnSheetMainSheduleView != null)
                    {
                        _placeOnSheetMainSheduleView.Close();
                    }
                }
            }
        }

        private void CollectSchedule()
        {
            // Keeps a single collect window: a second click while it is loaded does nothing.
            if (_collectScheduleView != null && _collectScheduleView.IsLoaded)
            {
                return;
            }

            ServiceModule serviceModule = ServiceModule.GetInstance();

            serviceModule
                .DomainService(_uIApplication)
                .GetMainScheduleData(ShowWindow);
        }

        private void ShowWindow(MainScheduleInformationDTO shedule)
        {
            ServiceModule serviceModule = ServiceModule.GetInstance();

            ICollectScheduleApplication collectScheduleApplication = serviceModule
                .CollectScheduleApplication(_uIApplication);

            collectScheduleApplication.Fill(shedule);

            // OnPlace becomes the place action, so the schedule DTO handed back there drives the
            // second window.
            collectScheduleApplication.AttachOnPlace(OnPlace);

            _collectScheduleView = serviceModule
                .CollectScheduleView(_uIApplication);

            _collectScheduleView.Show();
        }

        private void OnPlace(MainScheduleInformationDTO shedule)
        {
            // Closing the collect window comes first, even when the guard below then returns
            // because a place window is already loaded.
            if(_collectScheduleView != null)
            {
                _collectScheduleView.Close();
            }

            if (_placeOnSheetMainSheduleView != null && _placeOnSheetMainSheduleView.IsLoaded)
            {
                return;
            }

            ServiceModule serviceModule = ServiceModule.GetInstance();

            IPlaceOnSheetMainScheduleApplication placeOnSheetMainScheduleApplication = serviceModule
                .PlaceOnSheetMainScheduleApplication(_uIApplication);

            serviceModule
                .DomainService(_uIApplication)
                .GetSheets((sheets, e) => 
                {
                    // A failed sheet lookup still opens the place window, only with null instead
                    // of a sheet list; a successful one passes the sheets through.
                    if(e != null)
                    {
                        _placeOnSheetMainSheduleView = serviceModule
                            .PlaceOnSheetMainScheduleView(
                                placeOnSheetMainScheduleApplication,
                                _uIApplication.ActiveUIDocument.Document.Title,
                                null);
                    }
                    else
                    {
                        _placeOnSheetMainSheduleView = serviceModule
                            .PlaceOnSheetMainScheduleView(
                                placeOnSheetMainScheduleApplication,
                                _uIApplication.ActiveUIDocument.Document.Title,
                                sheets);
                    }

                    placeOnSheetMainScheduleApplication.Fill(shedule);

                    _placeOnSheetMainSheduleView.Show();
                });
        }

        #endregion Private
    }
}
