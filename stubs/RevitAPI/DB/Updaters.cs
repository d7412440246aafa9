// Stand-in for the Revit API (Autodesk.Revit.DB: dynamic model update): only the members the VALVANIA add-ins call.
// Registered updaters run inside Transaction.Commit when a triggering parameter of an element passing the trigger's filter changed.
namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        /// <summary>
        /// The GUID is dropped here, unlike Revit's AddInId, which keeps it.
        /// </summary>
        public AddInId(Guid val) { }
    }

    public class UpdaterId : IEquatable<UpdaterId>
    {
        private readonly Guid _guid;

        /// <summary>
        /// The add-in id is ignored and only the GUID makes up identity, unlike Revit's UpdaterId,
        /// which keeps the add-in id.
        /// </summary>
        public UpdaterId(AddInId addInId, Guid guid) { _guid = guid; }

        public bool Equals(UpdaterId other) => !(other is null) && other._guid == _guid;
        public override bool Equals(object obj) => Equals(obj as UpdaterId);
        public override int GetHashCode() => _guid.GetHashCode();
    }

    public enum ChangePriority { }

    /// <summary>A change of one parameter (by its definition id).</summary>
    public class ChangeType
    {
        internal ChangeType(ElementId parameterId) { ParameterId = parameterId; }
        internal ElementId ParameterId { get; }
    }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        UpdaterId GetUpdaterId();
        ChangePriority GetChangePriority();
        string GetUpdaterName();
        string GetAdditionalInformation();
    }

    public class UpdaterData
    {
        private readonly Document _document;
        private readonly List<ElementId> _modified;
        private readonly List<ElementId> _added;

        internal UpdaterData(Document document, List<ElementId> modified, List<ElementId> added)
        {
            _document = document;
            _modified = modified;
            _added = added;
        }

        public Document GetDocument() => _document;
        public ICollection<ElementId> GetModifiedElementIds() => _modified.ToList();
        public ICollection<ElementId> GetAddedElementIds() => _added.ToList();
    }

    public static class UpdaterRegistry
    {
        private static readonly List<(IUpdater Updater, Document Document)> _registered = new List<(IUpdater, Document)>();
        private static readonly List<(UpdaterId Id, ElementFilter Filter, ChangeType Change)> _triggers = new List<(UpdaterId, ElementFilter, ChangeType)>();

        /// <summary>
        /// isOptional is ignored here; Revit uses it to decide whether a missing updater is
        /// reported when the model opens.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, Document document, bool isOptional)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId(), document))
                throw new ArgumentException("The updater \"" + updater.GetUpdaterName() + "\" is already registered.");
            _registered.Add((updater, document));
        }

        public static void UnregisterUpdater(UpdaterId id, Document document)
        {
            if (!IsUpdaterRegistered(id, document)) throw new ArgumentException("The updater is not registered.");
            _registered.RemoveAll(x => x.Updater.GetUpdaterId().Equals(id) && x.Document == document);
            if (!_registered.Any(x => x.Updater.GetUpdaterId().Equals(id))) RemoveAllTriggers(id);
        }

        public static bool IsUpdaterRegistered(UpdaterId id, Document document) =>
            _registered.Any(x => x.Updater.GetUpdaterId().Equals(id) && x.Document == document);

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            if (!_registered.Any(x => x.Updater.GetUpdaterId().Equals(id))) throw new ArgumentException("The updater is not registered.");
            _triggers.Add((id, filter, change));
        }

        public static void RemoveAllTriggers(UpdaterId id) => _triggers.RemoveAll(x => x.Id.Equals(id));

        /// <summary>Runs, once each, the updaters whose triggers match the changes of the open transaction.</summary>
        internal static void RunUpdaters(Document document)
        {
            var changes = document.ChangedParameters.ToList();
            var added = document.AddedIds.ToList();
            foreach (var (updater, _) in _registered.Where(x => x.Document == document).ToList())
            {
                var id = updater.GetUpdaterId();
                var triggers = _triggers.Where(t => t.Id.Equals(id)).ToList();
                var modified = changes
                    .Where(c => !added.Contains(c.Element) && document.GetElement(c.Element) is Element e
                        && triggers.Any(t => t.Change.ParameterId == c.Parameter && t.Filter.Passes(e)))
                    .Select(c => c.Element).Distinct().ToList();
                // The added list is always empty and added elements are left out of modified,
                // unlike Revit, where an addition trigger reports them.
                if (modified.Count > 0) updater.Execute(new UpdaterData(document, modified, new List<ElementId>()));
            }
        }
    }
}
