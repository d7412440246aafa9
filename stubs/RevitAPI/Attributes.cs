// Stand-in for the Revit API (Autodesk.Revit.Attributes, .Exceptions, .ApplicationServices, .Creation, .DB.Events):
// only the members the VALVANIA add-ins call, with plain in-memory behaviour.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    public enum RegenerationOption { Manual }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : System.Exception
    {
        public OperationCanceledException(string message) : base(message) { }
    }

    public class InvalidOperationException : System.Exception
    {
        public InvalidOperationException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.DB.Events
{
    /// <summary>Placeholder: the namespace is imported by the add-ins, no type of it is used.</summary>
    public class DocumentChangedEventArgs : EventArgs { }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public enum LanguageType { English_USA = 0, Russian = 13 }

    /// <summary>Session-wide settings; the host sets the language.</summary>
    public class ControlledApplication
    {
        public LanguageType Language { get; set; } = LanguageType.English_USA;
    }

    public class Application
    {
        internal readonly List<Document> OpenDocuments = new List<Document>();

        public DocumentSet Documents => new DocumentSet(OpenDocuments);

        /// <summary>Opens a model file of the stand-in's own format (see Autodesk.Revit.StandIn.ModelFile).</summary>
        public Document OpenDocumentFile(string modelPathName)
        {
            var document = StandIn.ModelFile.Load(modelPathName);
            document.Application = this;
            OpenDocuments.Add(document);
            return document;
        }

        /// <summary>Registers a document as open in the session (the active document).</summary>
        internal void AddDocument(Document document)
        {
            document.Application = this;
            if (!OpenDocuments.Contains(document)) OpenDocuments.Add(document);
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Document
    {
        private readonly DB.Document _document;

        internal Document(DB.Document document) { _document = document; }

        /// <summary>Places an instance of the symbol at the location, owned by the view (annotation on a sheet).</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, View specView)
        {
            var instance = symbol.CreateInstance(specView?.Id, location);
            _document.AddElement(instance);
            return instance;
        }
    }
}
