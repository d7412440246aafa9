// Stand-in for the Revit API (Autodesk.Revit.DB: document, elements, ids, categories, transactions):
// only the members the VALVANIA add-ins call, with plain in-memory behaviour.
using System.Collections;
using System.IO;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long id) { Value = id; }
        public ElementId(BuiltInCategory category) { Value = (long)category; }

        public static ElementId InvalidElementId => new ElementId(-1L);
        public long Value { get; }

        public bool Equals(ElementId other) => !(other is null) && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    /// <summary>An in-memory set of elements. Changes need an open transaction and are undone on RollBack.</summary>
    public class Document
    {
        private readonly Dictionary<long, Element> _elements = new Dictionary<long, Element>();
        private long _nextId = 100000;
        internal Transaction OpenTransaction;
        internal bool Loading;

        internal Document()
        {
            Create = new Creation.Document(this);
            Loading = true;
            ProjectInformation = AddElement(new ProjectInfo { Name = "Project Information", Category = Category.Of(BuiltInCategory.OST_ProjectInformation) });
            Loading = false;
        }

        public string Title { get; set; } = "Project1";
        public string PathName { get; set; } = "";
        public bool IsFamilyDocument { get; set; }
        public View ActiveView { get; set; }
        public ProjectInfo ProjectInformation { get; }
        public BindingMap ParameterBindings { get; } = new BindingMap();
        public Creation.Document Create { get; }
        internal ApplicationServices.Application Application { get; set; }

        /// <summary>All elements, in creation order (stand-in side, for the host and the collectors).</summary>
        public IEnumerable<Element> Elements => _elements.Values.ToList();

        public Element GetElement(ElementId id) => !(id is null) && _elements.TryGetValue(id.Value, out var e) ? e : null;

        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            foreach (var id in elementIds.ToList())
            {
                var element = GetElement(id);
                if (element == null) throw new ArgumentException("The element " + id + " does not exist in the document.");
                // Elements owned by a deleted view (placed annotations, title blocks) go with it.
                var owned = _elements.Values.Where(x => x.OwnerViewId == id).Select(x => x.Id).ToList();
                // A deleted filter leaves the views it was applied to.
                foreach (var view in _elements.Values.OfType<View>().Where(v => v.Filters.Contains(id)).ToList()) view.RemoveFilter(id);
                RemoveElement(element);
                deleted.Add(id);
                foreach (var o in owned.Where(o => GetElement(o) != null)) { RemoveElement(GetElement(o)); deleted.Add(o); }
            }
            return deleted;
        }

        /// <summary>
        /// Does nothing here, whereas Revit regenerates the model.
        /// </summary>
        public void Regenerate() { }

        public Units GetUnits() => new Units();

        /// <summary>
        /// The type group is ignored: any existing element type counts as valid, while Revit also
        /// checks that the type fits the group.
        /// </summary>
        public bool IsDefaultElementTypeIdValid(ElementTypeGroup defaultTypeId, ElementId typeId) => GetElement(typeId) is ElementType;

        /// <summary>Loads the families of a family file (a model file of the stand-in's format) into this document.</summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            if (!File.Exists(filename)) return false;
            var source = StandIn.ModelFile.Load(filename);
            var sourceFamily = source.Elements.OfType<Family>().FirstOrDefault();
            if (sourceFamily == null) return false;
            var existing = Elements.OfType<Family>().FirstOrDefault(x => x.Name == sourceFamily.Name);
            if (existing != null)
            {
                // Unlike Revit, familyInUse is always passed as true, and the loaded family is
                // kept as it is even when the options allow overwriting.
                if (!familyLoadOptions.OnFamilyFound(true, out _)) return false;
                family = existing;
                return true;
            }
            var ids = source.Elements.Where(x => x is Family || x is FamilySymbol).Select(x => x.Id).ToList();
            var map = ElementTransformUtils.CopyElements(source, ids, this, null, new CopyPasteOptions());
            family = (Family)GetElement(map.First());
            return true;
        }

        /// <summary>
        /// Unlike Revit, saveModified is ignored and nothing is saved; the document is only dropped
        /// from the session's open documents.
        /// </summary>
        public bool Close(bool saveModified)
        {
            Application?.OpenDocuments.Remove(this);
            return true;
        }

        #region Stand-in machinery (element store, change log)

        internal readonly HashSet<ElementId> AddedIds = new HashSet<ElementId>();
        internal readonly List<(ElementId Element, ElementId Parameter)> ChangedParameters = new List<(ElementId, ElementId)>();
        internal readonly List<string> ChangeLog = new List<string>();

        /// <summary>Host side: what the committed transactions changed, one line per change.</summary>
        public IList<string> History { get; } = new List<string>();

        /// <summary>Adds an element (loader and the stand-in's own creation methods).</summary>
        internal T AddElement<T>(T element) where T : Element
        {
            if (element.Id == null || element.Id.Value <= 0 || _elements.ContainsKey(element.Id.Value))
                element.Id = new ElementId(_nextId++);
            else if (element.Id.Value >= _nextId) _nextId = element.Id.Value + 1;
            element.Document = this;
            Changing("added " + element.Describe(), () => _elements.Remove(element.Id.Value));
            _elements[element.Id.Value] = element;
            if (!Loading) AddedIds.Add(element.Id);
            foreach (var p in element.Parameters) p.Owner = element;
            return element;
        }

        private void RemoveElement(Element element)
        {
            Changing("deleted " + element.Describe(), () => { _elements[element.Id.Value] = element; element.IsValidObject = true; });
            _elements.Remove(element.Id.Value);
            element.IsValidObject = false;
        }

        /// <summary>Checks that a transaction is open and records how to undo a change.</summary>
        internal void Changing(string description, Action undo)
        {
            if (Loading) return;
            if (OpenTransaction == null)
                throw new Exceptions.InvalidOperationException("Modifying the document \"" + Title + "\" outside of a transaction: " + description);
            OpenTransaction.Undo.Add(undo);
            ChangeLog.Add(description);
        }

        #endregion
    }

    public class Element
    {
        internal List<Parameter> Parameters = new List<Parameter>();
        internal Dictionary<Guid, Entity> Entities = new Dictionary<Guid, Entity>();
        private string _name = "";
        private bool _pinned;

        public ElementId Id { get; internal set; }
        public Document Document { get; internal set; }
        public Category Category { get; set; }
        public bool IsValidObject { get; internal set; } = true;

        public virtual string Name
        {
            get => _name;
            set
            {
                var old = _name;
                Document?.Changing("renamed " + Describe() + " to \"" + value + "\"", () => _name = old);
                _name = value;
            }
        }

        public bool Pinned
        {
            get => _pinned;
            set
            {
                var old = _pinned;
                Document?.Changing("pinned=" + value + " " + Describe(), () => _pinned = old);
                _pinned = value;
            }
        }

        /// <summary>Stand-in side: the view that owns the element (annotations, title blocks on a sheet).</summary>
        internal ElementId OwnerViewId { get; set; }

        /// <summary>Stand-in side: the element's box in sheet coordinates.</summary>
        internal BoundingBoxXYZ BoundingBox { get; set; }

        internal virtual bool IsElementType => false;

        public Parameter get_Parameter(Guid guid) => Parameters.FirstOrDefault(x => x.IsShared && x.GUID == guid);

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            Parameters.FirstOrDefault(x => ((InternalDefinition)x.Definition).Id.Value == (long)parameterId);

        public Parameter LookupParameter(string name) => Parameters.FirstOrDefault(x => x.Definition.Name == name);

        /// <summary>
        /// The view is ignored and the stored sheet box is returned, whereas Revit computes the box
        /// for the given view.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        public static ChangeType GetChangeTypeParameter(ElementId id) => new ChangeType(id);

        public Entity GetEntity(Schema schema) =>
            schema != null && Entities.TryGetValue(schema.GUID, out var entity) ? entity.Copy() : new Entity();

        public void SetEntity(Entity entity)
        {
            var guid = entity.Schema.GUID;
            Entities.TryGetValue(guid, out var old);
            Document?.Changing("stored entity " + entity.Schema.SchemaName + " on " + Describe() + ": " + entity,
                () => { if (old == null) Entities.Remove(guid); else Entities[guid] = old; });
            Entities[guid] = entity.Copy();
        }

        public bool DeleteEntity(Schema schema)
        {
            if (!Entities.TryGetValue(schema.GUID, out var old)) return false;
            Document?.Changing("deleted entity " + schema.SchemaName + " on " + Describe(), () => Entities[schema.GUID] = old);
            Entities.Remove(schema.GUID);
            return true;
        }

        public IList<Guid> GetEntitySchemaGuids() => Entities.Keys.ToList();

        /// <summary>Stand-in side: adds a parameter to the element.</summary>
        internal Parameter AddParameter(Parameter parameter)
        {
            parameter.Owner = this;
            Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>A copy of the element for another document (parameters of the project are matched there by name).</summary>
        internal Element CopyTo(Document destination)
        {
            var copy = (Element)MemberwiseClone();
            copy.Id = null;
            copy.Document = null;
            copy.IsValidObject = true;
            copy.Parameters = Parameters.Select(p => p.CopyFor(destination)).ToList();
            copy.Entities = Entities.ToDictionary(x => x.Key, x => x.Value.Copy());
            copy.CopyState();
            return copy;
        }

        internal virtual void CopyState() { }

        internal string Describe() => GetType().Name + " " + Id + " \"" + _name + "\"";
    }

    public class ProjectInfo : Element { }

    public class Category
    {
        private static readonly Dictionary<BuiltInCategory, Category> _all = new Dictionary<BuiltInCategory, Category>();

        private Category(BuiltInCategory builtInCategory)
        {
            Id = new ElementId(builtInCategory);
            Name = builtInCategory.ToString().Substring(4);
        }

        public ElementId Id { get; }
        public string Name { get; }

        public static Category GetCategory(Document document, BuiltInCategory categoryId) =>
            Enum.IsDefined(typeof(BuiltInCategory), categoryId) ? Of(categoryId) : null;

        internal static Category Of(BuiltInCategory builtInCategory)
        {
            lock (_all)
            {
                if (!_all.TryGetValue(builtInCategory, out var c)) _all[builtInCategory] = c = new Category(builtInCategory);
                return c;
            }
        }
    }

    public class CategorySet
    {
        internal readonly List<Category> Items = new List<Category>();

        internal void Insert(Category category) { if (!Items.Contains(category)) Items.Add(category); }
        public CategorySetIterator ForwardIterator() => new CategorySetIterator(Items);
    }

    /// <summary>Iterator over a list, as the Revit set iterators behave (MoveNext before the first Current).</summary>
    public class ListIterator
    {
        private readonly IList _items;
        private int _index = -1;

        internal ListIterator(IList items) { _items = items; }

        public bool MoveNext() => ++_index < _items.Count;
        public object Current => _index >= 0 && _index < _items.Count ? _items[_index] : null;
    }

    public class CategorySetIterator : ListIterator
    {
        internal CategorySetIterator(IList items) : base(items) { }
    }

    public class DocumentSet
    {
        private readonly List<Document> _documents;

        internal DocumentSet(List<Document> documents) { _documents = documents.ToList(); }

        public DocumentSetIterator ForwardIterator() => new DocumentSetIterator(_documents);
    }

    public class DocumentSetIterator : ListIterator
    {
        internal DocumentSetIterator(IList items) : base(items) { }
    }

    public class ElementSet { }

    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; }
    }

    /// <summary>Collects the document's changes; RollBack undoes them, Commit runs the triggered updaters.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private readonly string _name;
        private FailureHandlingOptions _options = new FailureHandlingOptions();
        private bool _started;
        private bool _ended;
        internal readonly List<Action> Undo = new List<Action>();

        public Transaction(Document document, string name)
        {
            _document = document;
            _name = name;
        }

        /// <summary>
        /// Returns nothing, unlike Revit's Start, which returns a TransactionStatus; the same holds
        /// for Commit and RollBack.
        /// </summary>
        public void Start()
        {
            if (_document.OpenTransaction != null)
                throw new Exceptions.InvalidOperationException("A transaction is already open in the document.");
            _document.OpenTransaction = this;
            _document.AddedIds.Clear();
            _document.ChangedParameters.Clear();
            _document.ChangeLog.Clear();
            _started = true;
        }

        public void Commit()
        {
            if (!_started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            UpdaterRegistry.RunUpdaters(_document);
            var preprocessor = _options.Preprocessor;
            // The accessor here never reports failures, so a preprocessor can only choose to roll
            // back or continue.
            if (preprocessor != null && preprocessor.PreprocessFailures(new FailuresAccessor(_document)) == FailureProcessingResult.ProceedWithRollBack)
            {
                RollBack();
                return;
            }
            foreach (var line in _document.ChangeLog) _document.History.Add("[" + _name + "] " + line);
            Close();
        }

        public void RollBack()
        {
            if (!_started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            for (var i = Undo.Count - 1; i >= 0; i--) Undo[i]();
            Close();
        }

        public bool HasStarted() => _started || _ended;

        public bool HasEnded() => _ended;

        public FailureHandlingOptions GetFailureHandlingOptions() => _options;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _options = options;

        public void Dispose()
        {
            if (_started) RollBack();
        }

        private void Close()
        {
            _started = false;
            _ended = true;
            Undo.Clear();
            _document.OpenTransaction = null;
            _document.ChangeLog.Clear();
        }
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor Preprocessor;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            Preprocessor = preprocessor;
            return this;
        }
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue, ProceedWithRollBack }

    public enum FailureSeverity { None, Warning, Error }

    /// <summary>The stand-in raises no failures: the list of messages is always empty.</summary>
    public class FailuresAccessor
    {
        private readonly Document _document;

        internal FailuresAccessor(Document document) { _document = document; }

        public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>();
        public FailureSeverity GetSeverity() => FailureSeverity.None;
        public void DeleteWarning(FailureMessageAccessor failure) { }
        public bool IsElementsDeletionPermitted(IList<ElementId> idsToDelete) => true;
        public void DeleteElements(IList<ElementId> idsToDelete) => _document.Delete(idsToDelete.ToList());
        public void ResolveFailure(FailureMessageAccessor failure) { }
    }

    public class FailureMessageAccessor
    {
        private FailureMessageAccessor() { }
        public FailureSeverity GetSeverity() => FailureSeverity.Warning;
        public ICollection<ElementId> GetFailingElementIds() => new List<ElementId>();
    }
}
