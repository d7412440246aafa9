/*
 * Shows a window for placing schedules on sheets, reached through a preset check, a schedule
 * lookup and a sheet lookup in turn. Execute stores the UIApplication and subscribes to view
 * activation on first use. PlaceOnSheet then chains the two domain-service calls and hands both
 * results to ShowWindow. The view reference is static, so the activation handler can close it when
 * the active document changes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Views;

namespace VALVANIA.Documentation.Revit.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class PlaceOnSheetCommand : IExternalCommand
    {
        #region Private

        /// <summary>
        /// Static, so the first-run setup and the window reference persist across Execute calls and
        /// instances.
        /// </summary>
        private static bool _firstTime = true;

        private static UIApplication _uIApplication;

        private static IPlaceOnSheetScheduleView _placeOnSheetScheduleView;

        #endregion Private

        #region Public

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (_firstTime)
            {
                _uIApplication = commandData.Application;

                // Attached once; repeated clicks reuse the existing subscription.
                commandData.Application.ViewActivated += OnViewActivated;

                _firstTime = false;
            }

            ServiceModule serviceModule = ServiceModule.GetInstance();

            serviceModule.
                DomainService(_uIApplication)
                .CheckAndLoadProjectPreset(PlaceOnSheet);

            return Result.Succeeded;
        }

        #endregion Public

        #region Private

        private void OnViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // Only compares documents when both views and their documents exist.
            if (e.PreviousActiveView?.Document != null && e.CurrentActiveView?.Document != null)
            {
                if (!e.PreviousActiveView.Document.Title.Equals(e.CurrentActiveView.Document.Title))
                {
                    if (_placeOnSheetScheduleView != null)
                    {
                        _placeOnSheetScheduleView.Close();
                    }
                }
                else if (!e.PreviousActiveView.Document.PathName.Equals(e.CurrentActiveView.Document.PathName))
                {
                    if (_placeOnSheetScheduleView != null)
                    {
                        _placeOnSheetScheduleView.Close();
                    }
                }
            }
        }
        #region Place On Sheet

        private void PlaceOnSheet()
        {
            // Ignores the click while a placement window is already loaded, so a second one is not
            // opened.
            if (_placeOnSheetScheduleView != null && _placeOnSheetScheduleView.IsLoaded)
            {
                return;
            }

            ServiceModule serviceModule = ServiceModule.GetInstance();

            serviceModule
                .DomainService(_uIApplication)
                .GetPlaceOnSheetData((schedule, e) => 
                {
                    // On a schedule-lookup error no window is opened; any previous view is closed
                    // and the sheet lookup is skipped.
                    if (e != null)
                    {
                        if (_placeOnSheetScheduleView != null)
                        {
                            _placeOnSheetScheduleView.Close();
                        }

                    }
                    else
                    {
                        // Sheets are fetched only after schedules succeed, so ShowWindow receives
                        // both results together.
                        serviceModule
                            .DomainService(_uIApplication)
                            .GetSheets((sheets, exception) =>
                            {
                                // A sheet-lookup error likewise ends the flow without a window,
                                // unlike the main-schedule command, which opens one with null
                                // sheets.
                                if (exception != null)
                                {
                                    if (_placeOnSheetScheduleView != null)
                                    {
                                        _placeOnSheetScheduleView.Close();
                                    }
                                }
                                else
                                {
                                    ShowWindow(schedule, sheets);
                                }
                            });
                    }
                });
        }

        private void ShowWindow(System.Collections.Generic.IEnumerable<ScheduleDTO> schedule, System.Collections.Generic.IEnumerable<SheetDTO> sheets)
        {
            ServiceModule serviceModule = ServiceModule.GetInstance();

            IPlaceOnSheetScheduleApplication placeOnSheetScheduleApplication = serviceModule
                .PlaceOnSheetScheduleApplication(_uIApplication);

            // The application is filled before the view is created with it, the active document's
            // title and the sheet list.
            placeOnSheetScheduleApplication.Fill(schedule);

            _placeOnSheetScheduleView = serviceModule
                .PlaceOnSheetScheduleView(
                    placeOnSheetScheduleApplication,
                    _uIApplication.ActiveUIDocument.Document.Title,
                    sheets);

            _placeOnSheetScheduleView.Show();
        }
        #endregion Place On Sheet

        #endregion Private
    }
}
