// Stand-in for the host CAD program's API (Autodesk.Revit.UI): the application, its documents, selection,
// commands and task dialogs. Not the real API.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Cancelled = 1, Succeeded = 0, Failed = -1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public partial class ExternalCommandData
    {
        internal ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; set; }
        public IDictionary<string, string> JournalData { get; set; } = new Dictionary<string, string>();
        public View View => Application?.ActiveUIDocument?.ActiveView;
    }

    public partial class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }
        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; internal set; }

        public UIDocument OpenAndActivateDocument(string path)
        {
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(path));
            return ActiveUIDocument;
        }
    }

    public partial class UIDocument
    {
        public UIDocument(Document document) { Document = document; Selection = new Selection.Selection(this); Application = new UIApplication(document?.Application) { ActiveUIDocument = this }; }
        public Document Document { get; }
        public UIApplication Application { get; }
        public Selection.Selection Selection { get; }
        public View ActiveView { get => Document.ActiveView; set => Document.ActiveView = value; }
        public View ActiveGraphicalView => Document.ActiveView;
        public void RefreshActiveView() { }
        public void ShowElements(ICollection<ElementId> ids) { Selection.SetElementIds(ids); }
        public void ShowElements(ElementId id) { ShowElements(new List<ElementId> { id }); }
        public void ShowElements(Element element) { ShowElements(element.Id); }
    }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }
    [Flags] public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    /// <summary>The host's message dialog: it writes its text to the console and answers with its first button.</summary>
    public partial class TaskDialog
    {
        public TaskDialog(string title) { Title = title; }
        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Ok;

        /// <summary>Every dialog shown, newest last (for the host example and tests to read).</summary>
        internal static readonly List<string> Shown = new List<string>();

        public TaskDialogResult Show()
        {
            var text = $"[{Title}] {MainInstruction} {MainContent}".Trim();
            Shown.Add(text);
            Console.WriteLine(text);
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.Ok)) return TaskDialogResult.Ok;
            if (CommonButtons.HasFlag(TaskDialogCommonButtons.Yes)) return TaskDialogResult.Yes;
            return TaskDialogResult.Close;
        }

        public static TaskDialogResult Show(string title, string mainInstruction) => new TaskDialog(title) { MainInstruction = mainInstruction }.Show();
        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) =>
            new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons }.Show();
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing = 0, Element = 1, PointOnElement = 2, Edge = 3, Face = 4, LinkedElement = 5, Subelement = 6 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>The user's selection. A pick takes the currently selected elements that the filter allows; with none, the user has cancelled.</summary>
    public partial class Selection
    {
        private readonly UIDocument _uiDoc;
        private List<ElementId> _ids = new List<ElementId>();
        internal Selection(UIDocument uiDoc) { _uiDoc = uiDoc; }

        public ICollection<ElementId> GetElementIds() => _ids.Where(id => _uiDoc.Document.GetElement(id) != null).ToList();
        public void SetElementIds(ICollection<ElementId> ids) { _ids = ids.ToList(); }

        private IEnumerable<Element> Allowed(ISelectionFilter filter) =>
            GetElementIds().Select(_uiDoc.Document.GetElement).Where(e => filter == null || filter.AllowElement(e));

        public Reference PickObject(ObjectType type) => PickObject(type, null, "");
        public Reference PickObject(ObjectType type, string prompt) => PickObject(type, null, prompt);
        public Reference PickObject(ObjectType type, ISelectionFilter filter) => PickObject(type, filter, "");
        public Reference PickObject(ObjectType type, ISelectionFilter filter, string prompt)
        {
            var e = Allowed(filter).FirstOrDefault() ?? throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            // a single pick consumes the element, so the next pick takes the next one
            _ids.Remove(e.Id);
            return new Reference(e);
        }

        public IList<Reference> PickObjects(ObjectType type) => PickObjects(type, null, "");
        public IList<Reference> PickObjects(ObjectType type, string prompt) => PickObjects(type, null, prompt);
        public IList<Reference> PickObjects(ObjectType type, ISelectionFilter filter) => PickObjects(type, filter, "");
        public IList<Reference> PickObjects(ObjectType type, ISelectionFilter filter, string prompt)
        {
            var picked = Allowed(filter).Select(e => new Reference(e)).ToList();
            if (picked.Count == 0) throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return picked;
        }

        public IList<Element> PickElementsByRectangle(ISelectionFilter filter, string prompt) => Allowed(filter).ToList();
        public XYZ PickPoint(string prompt = "") => throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
    }
}
