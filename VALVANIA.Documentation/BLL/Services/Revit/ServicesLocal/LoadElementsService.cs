/*
 * Checks whether named schedules and families exist in a Revit document, copies missing schedules
 * from one document into another, deletes a schedule by name and loads a family from a file. Every
 * name lookup goes through the injected CollectorService. The copy and delete methods change
 * documentTo, so they run inside the caller's open transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using VALVANIA.Documentation.BLL.Services.Revit.Options;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal
{
    internal class LoadElementsService
    {
        private readonly CollectorService _collectorService;

        public LoadElementsService(CollectorService collectorService)
        {
            _collectorService = collectorService;
        }

        public bool IsScheduleLoaded(Document relatedDocument, string idName)
        {
            return _collectorService.IsElementInDocument<ViewSchedule>(relatedDocument, idName);
        }

        public bool IsFamilyLoaded(Document relatedDocument, string idName)
        {
            return _collectorService.IsElementInDocument<Family>(relatedDocument, idName);
        }

        /// <summary>
        /// Stops at the first name that is not found; an empty sequence returns true.
        /// </summary>
        public bool AreSchedulesLoaded(Document relatedDocument, IEnumerable<string> scheduleNames)
        {
            foreach (var scheduleName in scheduleNames)
            {
                if (!IsScheduleLoaded(relatedDocument, scheduleName)) return false;
            }

            return true;
        }

        public void LoadSchedules(Document documentTo, Document documentFrom,
            IEnumerable<string> scheduleNames)
        {
            // Returns early when none of the requested schedules exist in documentFrom.
            var allElement =
                _collectorService.GetElementsByNames<ViewSchedule>(documentFrom, scheduleNames);
            if (allElement == null || !allElement.Any()) return;

            var schedulesInDocument =
                _collectorService.GetElementsByNames<ViewSchedule>(documentTo, scheduleNames);

            var documentScheduleNames = schedulesInDocument.Select(e => e.Name);
            
            // Keeps only source schedules whose names are not already in documentTo. For example,
            // source A and B with target B copies only A, so repeated calls add no duplicates.
            var needToMoveSchedules = allElement.Where(e => !documentScheduleNames.Contains(e.Name));
            var schedules = needToMoveSchedules
                .Select(schedule => schedule.Id).ToList();

            // Copies with no view transform and default paste options, and is skipped when nothing
            // remains to copy.
            if (schedules.Any()) ElementTransformUtils.CopyElements(documentFrom, schedules, documentTo, null, new CopyPasteOptions());
        }

        /// <summary>
        /// Single-name form: does nothing if the source lacks the schedule or the target already
        /// has it.
        /// </summary>
        public void LoadSchedule(Document documentTo, Document documentFrom, string scheduleName)
        {
            var schedule = _collectorService.GetElementByName<ViewSchedule>(documentFrom, scheduleName);
            if (schedule == null) return;
            var scheduleInDocument = _collectorService.GetElementByName<ViewSchedule>(documentTo, scheduleName);
            if (scheduleInDocument != null) return;
            ElementTransformUtils.CopyElements(documentFrom, new List<ElementId> { schedule.Id }, documentTo, null, new CopyPasteOptions());
        }

        public void DeleteSchedule(
            Document documentTo, string nameOfScheduleToDelete)
        {
            var elementToDelete = _collectorService.GetElementByName<ViewSchedule>(documentTo, nameOfScheduleToDelete);
            // A missing schedule is ignored.
            if (elementToDelete == null) return;
            documentTo.Delete(elementToDelete.Id);
        }

        public Family LoadFamily(Document documentTo, string nameOfFamily,
            bool overwriteParameterValues = false)
        {
            var familyLoadOptions = new FamilyLoadOptions(overwriteParameterValues);
            // nameOfFamily is used as the family file path. The bool result of Document.LoadFamily
            // is discarded, and only the out family is returned.
            documentTo.LoadFamily(nameOfFamily, familyLoadOptions, out var family);
            return family;
        }
    }
}
