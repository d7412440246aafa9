// Stand-in for Revit's model files (not part of the Revit API): reads a document from the stand-in's own plain text
// format and prints a document's state. Used by Application.OpenDocumentFile, Document.LoadFamily, the host and tests.
//
// FORMAT: one item per line; blank lines and lines starting with '#' are ignored. A line is a keyword followed by
// tokens separated by spaces; a token holding spaces is written in double quotes, wholly or after '=' (name="A B").
// Elements get ids from 100000 in file order. References name another element by its name. Numbers use '.' as
// decimal separator; lengths and sizes are in feet (Revit's internal unit).
//   document title=<text> [path=<text>] [family=true]      title/path of the document (default: the file's name/path)
//   parameter name=<text> type=<T> [guid=<guid>]           project parameter, or shared parameter when guid is given.
//                                                          T: String|Text|Integer|YesNo|Length|Number
//   bind parameter=<name> categories=<OST_x>,<OST_y>       instance binding: every element of these categories
//                                                          gets the parameter (empty unless the element sets it)
//   fillpattern name=<text> [solid=true]
//   view name=<text> type=<ViewType> [viewtemplate=<view name>] [active=true]
//   schedule name=<text> [categories=<OST_x>,...]          a schedule; the following "row" lines are its body, or
//                                                          the following "field" lines its columns (then RefreshData
//                                                          lists the elements of these categories)
//   row <cell> <cell> ...                                  one body row of the last schedule
//   field heading=<text> [parameter=<name>]                one column of the last schedule: the parameter's value, or
//                                                          without parameter the count of the elements
//   symbol name=<text> family=<text> category=<OST_x> [size=<w>,<h>] [@<param>:<T>=<default>]...
//                                                          family type (and its family); size gives its instances'
//                                                          box (title block sheet size); @ tokens are the parameters
//                                                          of its instances
//   sheet name=<text> number=<text> [titleblock=<symbol name>] [active=true]
//   instance symbol=<symbol name> [name=<text>] [mep=true] [@<param>=<value>]...
//                                                          family instance (mep=true: it has a MEP model with connectors)
//   element class=<Element|CableTray|Duct> [category=<OST_x>] name=<text> [@<param>=<value>]...
//   filter name=<text> categories=<OST_x>,...               an existing view filter without rules
// A parameter value token is @<name>=<value> (or "@<name with spaces>=<value>"); the parameter must be declared by a
// parameter line, a binding or the symbol, or carry its type: @<name>:<T>=<value>. YesNo values are 0/1.
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.StandIn
{
    public static class ModelFile
    {
        /// <summary>Reads a model file.</summary>
        public static Document Load(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("The model file does not exist.", path);
            var document = Parse(File.ReadAllText(path));
            if (document.Title == "Project1") document.Title = Path.GetFileNameWithoutExtension(path);
            if (document.PathName == "") document.PathName = Path.GetFullPath(path);
            return document;
        }

        /// <summary>Builds a document from the text of a model file.</summary>
        public static Document Parse(string text)
        {
            var document = new Document { Loading = true };
            var lineNumber = 0;
            ViewSchedule schedule = null;
            try
            {
                foreach (var raw in text.Split('\n'))
                {
                    lineNumber++;
                    var line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    var tokens = Tokenize(line);
                    var keyword = tokens[0];
                    var values = tokens.Skip(1).Where(t => !t.StartsWith("@") && t.Contains("="))
                        .GroupBy(t => t.Substring(0, t.IndexOf('=')))
                        .ToDictionary(g => g.Key, g => g.Last().Substring(g.Key.Length + 1));
                    var parameters = tokens.Skip(1).Where(t => t.StartsWith("@")).ToList();
                    string Get(string key, string fallback = null) => values.TryGetValue(key, out var v) ? v : fallback;
                    Element created = null;
                    switch (keyword)
                    {
                        case "document":
                            document.Title = Get("title", document.Title);
                            document.PathName = Get("path", document.PathName);
                            document.IsFamilyDocument = Get("family") == "true";
                            break;
                        case "parameter":
                            var (storage, spec) = ParseType(Get("type", "String"));
                            var definition = new InternalDefinition(Get("name"), spec);
                            created = Get("guid") is string guid
                                ? new SharedParameterElement(definition, storage, Guid.Parse(guid))
                                : new ParameterElement(definition, storage);
                            break;
                        case "bind":
                            var parameterElement = Find<ParameterElement>(document, Get("parameter"));
                            var binding = new InstanceBinding();
                            foreach (var c in Get("categories", "").Split(',')) binding.Categories.Insert(Category.Of(ParseCategory(c)));
                            document.ParameterBindings.Insert(parameterElement.GetDefinition(), binding);
                            break;
                        case "fillpattern":
                            created = new FillPatternElement { IsSolid = Get("solid") == "true" };
                            break;
                        case "view":
                            var view = new View { ViewType = (ViewType)Enum.Parse(typeof(ViewType), Get("type", "FloorPlan")) };
                            if (Get("viewtemplate") is string template) view.ViewTemplateId = Find<View>(document, template).Id;
                            created = view;
                            break;
                        case "schedule":
                            created = schedule = new ViewSchedule();
                            if (Get("categories") is string listed) schedule.Categories.AddRange(listed.Split(',').Select(c => Category.Of(ParseCategory(c))));
                            break;
                        case "field":
                            (schedule ?? throw new FormatException("a field line must follow a schedule line")).Fields.Add((Get("heading", ""), Get("parameter")));
                            break;
                        case "row":
                            (schedule ?? throw new FormatException("a row line must follow a schedule line")).Body.Add(tokens.Skip(1).ToArray());
                            break;
                        case "symbol":
                            var category = Category.Of(ParseCategory(Get("category")));
                            var family = document.Elements.OfType<Family>().FirstOrDefault(x => x.Name == Get("family"))
                                ?? document.AddElement(new Family { Name = Get("family"), Category = category });
                            var symbol = new FamilySymbol { Family = family, Category = category };
                            if (Get("size") is string size)
                            {
                                var wh = Numbers(size);
                                symbol.InstanceBox = new BoundingBoxXYZ { Min = XYZ.Zero, Max = new XYZ(wh[0], wh[1], 0) };
                            }
                            foreach (var p in parameters) symbol.InstanceParameters.Add(MakeParameter(document, p));
                            parameters.Clear();
                            created = symbol;
                            break;
                        case "sheet":
                            created = new ViewSheet();
                            break;
                        case "instance":
                            var instance = Find<FamilySymbol>(document, Get("symbol")).CreateInstance(null, XYZ.Zero);
                            if (Get("mep") == "true") instance.MEPModel = new MEPModel();
                            created = instance;
                            break;
                        case "element":
                            created = Get("class", "Element") switch
                            {
                                "CableTray" => new CableTray(),
                                "Duct" => new Duct(),
                                "Element" => new Element(),
                                var other => throw new FormatException("unknown element class " + other),
                            };
                            if (Get("category") is string elementCategory) created.Category = Category.Of(ParseCategory(elementCategory));
                            break;
                        case "filter":
                            var filter = new ParameterFilterElement();
                            filter.SetCategories(Get("categories", "").Split(',').Select(c => new ElementId(ParseCategory(c))).ToList());
                            created = filter;
                            break;
                        default:
                            throw new FormatException("unknown keyword " + keyword);
                    }
                    if (created == null) continue;
                    if (Get("name") is string name) created.Name = name;
                    document.AddElement(created);
                    if (created is ViewSheet newSheet)
                    {
                        newSheet.SheetNumber = Get("number", "A" + newSheet.Id);
                        if (Get("titleblock") is string titleBlock)
                            document.AddElement(Find<FamilySymbol>(document, titleBlock).CreateInstance(newSheet.Id, XYZ.Zero));
                    }
                    if (created is View activeView && Get("active") == "true") document.ActiveView = activeView;
                    foreach (var p in parameters)
                    {
                        var name0 = ParameterName(p);
                        var existing = created.LookupParameter(name0);
                        if (existing != null) existing.Initialize(ParseValue(existing.StorageType, p.Substring(p.IndexOf('=') + 1)));
                        else created.AddParameter(MakeParameter(document, p));
                    }
                }
                AddBoundParameters(document);
            }
            catch (Exception ex) when (!(ex is FormatException && ex.Message.StartsWith("line ")))
            {
                throw new FormatException("line " + lineNumber + ": " + ex.Message, ex);
            }
            document.Loading = false;
            return document;
        }

        /// <summary>Prints the document: its elements with parameters, filters, overrides and stored entities.</summary>
        public static string Print(Document document)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Document \"" + document.Title + "\" (" + document.PathName + ")" + (document.IsFamilyDocument ? " family" : "")
                + ", active view: " + document.ActiveView?.Name);
            foreach (var e in document.Elements)
            {
                sb.Append("  " + e.Id + " " + e.GetType().Name + " \"" + e.Name + "\"");
                if (e.Category != null) sb.Append(" [" + e.Category.Name + "]");
                if (e is FamilyInstance fi) sb.Append(" symbol=\"" + fi.Symbol?.Name + "\"");
                if (e is ViewSheet vs) sb.Append(" number=" + vs.SheetNumber);
                if (e.OwnerViewId != null) sb.Append(" view=" + e.OwnerViewId);
                if (e is FamilyInstance { Location: { } location }) sb.Append(" at=" + location);
                if (e.Pinned) sb.Append(" pinned");
                sb.AppendLine();
                foreach (var p in e.Parameters.Where(p => p.HasValue)) sb.AppendLine("      " + p.Definition.Name + " = " + p);
                foreach (var entity in e.Entities.Values) sb.AppendLine("      entity " + entity.Schema.SchemaName + ": " + entity);
                if (e is ParameterFilterElement filter)
                    sb.AppendLine("      categories " + string.Join(",", filter.GetCategories()) + "; rules " + filter.GetElementFilter());
                if (e is View view)
                    foreach (var f in view.Filters)
                        sb.AppendLine("      filter " + f + " visible=" + view.GetFilterVisibility(f) + " enabled=" + view.GetIsFilterEnabled(f)
                            + " " + view.GetFilterOverrides(f));
                if (e is ViewSchedule schedule)
                    foreach (var row in schedule.Body) sb.AppendLine("      | " + string.Join(" | ", row));
            }
            return sb.ToString();
        }

        private static void AddBoundParameters(Document document)
        {
            foreach (var pair in document.ParameterBindings.Items)
            {
                var definition = (InternalDefinition)pair.Key;
                var categories = ((ElementBinding)pair.Value).Categories;
                foreach (var e in document.Elements.Where(e => !e.IsElementType && e.Category != null && categories.Items.Contains(e.Category)))
                    if (!e.Parameters.Any(p => p.Definition == definition))
                        e.AddParameter(new Parameter(definition, definition.Element.StorageType, (definition.Element as SharedParameterElement)?.GuidValue ?? Guid.Empty));
            }
        }

        private static Parameter MakeParameter(Document document, string token)
        {
            var name = ParameterName(token);
            var value = token.Substring(token.IndexOf('=') + 1);
            var head = token.Substring(1, token.IndexOf('=') - 1);
            Parameter parameter;
            if (head.Contains(":"))
            {
                var (storage, spec) = ParseType(head.Substring(head.IndexOf(':') + 1));
                parameter = new Parameter(new InternalDefinition(name, spec), storage);
            }
            else
            {
                var parameterElement = Find<ParameterElement>(document, name);
                parameter = new Parameter(parameterElement.GetDefinition(), parameterElement.StorageType,
                    (parameterElement as SharedParameterElement)?.GuidValue ?? Guid.Empty);
            }
            parameter.Initialize(ParseValue(parameter.StorageType, value));
            return parameter;
        }

        private static string ParameterName(string token)
        {
            var head = token.Substring(1, token.IndexOf('=') - 1);
            return head.Contains(":") ? head.Substring(0, head.IndexOf(':')) : head;
        }

        private static object ParseValue(StorageType storage, string value)
        {
            switch (storage)
            {
                case StorageType.Integer: return int.Parse(value, CultureInfo.InvariantCulture);
                case StorageType.Double: return double.Parse(value, CultureInfo.InvariantCulture);
                default: return value;
            }
        }

        private static (StorageType, ForgeTypeId) ParseType(string type)
        {
            switch (type)
            {
                case "String":
                case "Text": return (StorageType.String, SpecTypeId.String.Text);
                case "Integer": return (StorageType.Integer, SpecTypeId.Int.Integer);
                case "YesNo": return (StorageType.Integer, SpecTypeId.Boolean.YesNo);
                case "Length": return (StorageType.Double, SpecTypeId.Length);
                case "Number": return (StorageType.Double, SpecTypeId.Number);
                default: throw new FormatException("unknown parameter type " + type);
            }
        }

        private static BuiltInCategory ParseCategory(string name) => (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), name);

        private static double[] Numbers(string text) => text.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        private static T Find<T>(Document document, string name) where T : Element =>
            document.Elements.OfType<T>().FirstOrDefault(x => x.Name == name)
            ?? throw new FormatException("no " + typeof(T).Name + " named \"" + name + "\"");

        private static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            var any = false;
            foreach (var ch in line)
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (ch == ' ' && !quoted)
                {
                    if (any) tokens.Add(current.ToString());
                    current.Clear();
                    any = false;
                }
                else { current.Append(ch); any = true; }
            }
            if (any) tokens.Add(current.ToString());
            return tokens;
        }
    }
}
