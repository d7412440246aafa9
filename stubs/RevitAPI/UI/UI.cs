// Stand-in for the Revit API (Autodesk.Revit.UI, .UI.Events, .UI.Selection): only the members the VALVANIA add-ins call,
// with plain in-memory behaviour. The host plays Revit: it sets the active document, raises ViewActivated, answers
// PickObject and runs the raised external events (ExternalEvent.RunPending).
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    /// <summary>Raise queues the handler; the host runs the queue when "idle" (RunPending), as Revit does.</summary>
    public class ExternalEvent
    {
        private static readonly List<ExternalEvent> _pending = new List<ExternalEvent>();
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler) { _handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        /// <summary>
        /// In this stub, Raise returns nothing, unlike Revit, whose Raise returns an
        /// ExternalEventRequest saying whether the request was accepted; a second Raise before
        /// RunPending adds nothing here, so the handler runs once.
        /// </summary>
        public void Raise()
        {
            lock (_pending)
            {
                if (!_pending.Contains(this)) _pending.Add(this);
            }
        }

        /// <summary>Host side: runs the raised handlers (and those they raise); returns one line per handler run.</summary>
        public static IList<string> RunPending(UIApplication application)
        {
            var log = new List<string>();
            while (true)
            {
                ExternalEvent next;
                lock (_pending)
                {
                    if (_pending.Count == 0) break;
                    next = _pending[0];
                    _pending.RemoveAt(0);
                }
                var name = next._handler.GetType().Name;
                try
                {
                    name = next._handler.GetName() ?? name;
                    next._handler.Execute(application);
                    log.Add("external event \"" + name + "\" ran");
                }
                catch (Exception ex)
                {
                    log.Add("external event \"" + name + "\" failed: " + ex.GetType().FullName + ": " + ex.Message);
                }
            }
            return log;
        }
    }

    public class UIApplication
    {
        private UIDocument _activeUIDocument;

        public UIApplication(ApplicationServices.Application application) { Application = application; }

        public ApplicationServices.Application Application { get; }
        /// <summary>
        /// In this stub, the handle is fixed at IntPtr.Zero, unlike Revit, which gives the handle
        /// of its main window.
        /// </summary>
        public IntPtr MainWindowHandle => IntPtr.Zero;

        /// <summary>The ribbon of the session: tab name to its panels.</summary>
        public IDictionary<string, List<RibbonPanel>> Tabs { get; } = new Dictionary<string, List<RibbonPanel>>();

        /// <summary>
        /// In this stub, ActiveUIDocument has a setter so that the host can open a document; in
        /// Revit, ActiveUIDocument is read-only. Setting it here also links the UIDocument back to
        /// this UIApplication and adds its document to the Application.
        /// </summary>
        public UIDocument ActiveUIDocument
        {
            get => _activeUIDocument;
            set
            {
                _activeUIDocument = value;
                if (value != null)
                {
                    value.Application = this;
                    Application.AddDocument(value.Document);
                }
            }
        }

        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        /// <summary>Host side: makes the view active in its document and raises ViewActivated with this as sender.</summary>
        public void ActivateView(View view)
        {
            var previous = _activeUIDocument?.Document.ActiveView;
            if (_activeUIDocument == null || _activeUIDocument.Document != view.Document)
                ActiveUIDocument = new UIDocument(view.Document);
            view.Document.ActiveView = view;
            ViewActivated?.Invoke(this, new ViewActivatedEventArgs(previous, view));
        }
    }

    public class UIControlledApplication
    {
        private readonly UIApplication _application;

        public UIControlledApplication(UIApplication application, ApplicationServices.ControlledApplication controlledApplication)
        {
            _application = application;
            ControlledApplication = controlledApplication;
        }

        public ApplicationServices.ControlledApplication ControlledApplication { get; }
        public IntPtr MainWindowHandle => _application.MainWindowHandle;

        public event EventHandler<ViewActivatedEventArgs> ViewActivated
        {
            add => _application.ViewActivated += value;
            remove => _application.ViewActivated -= value;
        }

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName)) throw new ArgumentNullException(nameof(tabName));
            if (_application.Tabs.ContainsKey(tabName)) throw new ArgumentException("The tab \"" + tabName + "\" already exists.");
            _application.Tabs[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_application.Tabs.TryGetValue(tabName, out var panels)) throw new ArgumentException("The tab \"" + tabName + "\" does not exist.");
            if (panels.Any(x => x.Name == panelName)) throw new ArgumentException("The panel \"" + panelName + "\" already exists.");
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            if (!_application.Tabs.TryGetValue(tabName, out var panels)) throw new ArgumentException("The tab \"" + tabName + "\" does not exist.");
            return panels.ToList();
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }

        public Document Document { get; }
        public Selection.Selection Selection { get; } = new Selection.Selection();
        internal UIApplication Application { get; set; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set
            {
                if (value == null || value.Document != Document) throw new ArgumentException("The view does not belong to the document.");
                if (Application != null) Application.ActivateView(value);
                else Document.ActiveView = value;
            }
        }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }
}

namespace Autodesk.Revit.UI.Events
{
    using Autodesk.Revit.DB;

    public class ViewActivatedEventArgs : EventArgs
    {
        internal ViewActivatedEventArgs(View previousActiveView, View currentActiveView)
        {
            PreviousActiveView = previousActiveView;
            CurrentActiveView = currentActiveView;
        }

        public View PreviousActiveView { get; }
        public View CurrentActiveView { get; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using Autodesk.Revit.DB;

    public enum ObjectType { Element = 1 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class Selection
    {
        private List<ElementId> _ids = new List<ElementId>();

        /// <summary>Host side: answers PickObject (the user's pick); without it, PickObject is cancelled as by Esc.</summary>
        public Func<ObjectType, ISelectionFilter, string, Reference> PickHandler { get; set; }

        public ICollection<ElementId> GetElementIds() => _ids.ToList();

        public void SetElementIds(ICollection<ElementId> elementIds) => _ids = elementIds.ToList();

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            if (PickHandler == null) throw new Exceptions.OperationCanceledException("The user cancelled the pick: " + statusPrompt);
            return PickHandler(objectType, selectionFilter, statusPrompt)
                ?? throw new Exceptions.OperationCanceledException("The user cancelled the pick: " + statusPrompt);
        }
    }
}

namespace Autodesk.Revit.UI
{
    /// <summary>Prints the message to the console (the host's "dialog") and records it.</summary>
    public class TaskDialog
    {
        /// <summary>Stand-in side: the messages shown, as title and text.</summary>
        public static List<(string Title, string Text)> Shown { get; } = new List<(string, string)>();

        /// <summary>
        /// In this stub, Show prints and records the message, returns nothing and waits for no
        /// click, unlike Revit, whose Show opens a modal dialog and returns a TaskDialogResult.
        /// </summary>
        public static void Show(string title, string mainInstruction)
        {
            Shown.Add((title, mainInstruction));
            Console.WriteLine("[TaskDialog] " + title + ": " + mainInstruction);
        }
    }
}
