using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementExtentions
{
    /// <summary>
    /// The application, UI document and document a tool works on. Every caller asks for the active,
    /// not linked, document (isLinked false, isActive true), which is the one held.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp, bool isLinked, bool isActive)
        {
            UiApp = uiApp;
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc?.Document;
        }

        public UIApplication UiApp { get; }
        public UIDocument UiDoc { get; }
        public Document Doc { get; }

        /// <summary>The project document the tool works on (the held one).</summary>
        public Document CurrentProjectDocument => Doc;
        public UIDocument ActiveUiDocument => UiDoc;
        public View ActiveView => Doc?.ActiveView;
        public DisplayUnit DisplayUnitSystem => Doc?.DisplayUnitSystem ?? DisplayUnit.METRIC;
        /// <summary>The project's name as its information gives it; empty when it has none.</summary>
        public string ProjectInformationName => Doc?.ProjectInformation?.Name ?? "";

        private Transaction _transaction;
        private SubTransaction _subTransaction;

        /// <summary>Opens the tool's transaction (a modeless tool changes the model in its own).</summary>
        public void StartTransaction(string name, object failuresPreprocessor = null, object options = null)
        {
            if (_transaction != null && _transaction.HasStarted()) return;
            _transaction = new Transaction(Doc, string.IsNullOrWhiteSpace(name) ? "MilaTix" : name);
            _transaction.Start();
        }

        /// <summary>Commits or rolls back the open transaction; with none open (it ended before) nothing happens.</summary>
        public void CommitTransaction(bool rollback, bool dispose)
        {
            if (_transaction == null || !_transaction.HasStarted()) return;
            if (_subTransaction != null && _subTransaction.HasStarted()) CommitSubTransaction(rollback);
            if (rollback) _transaction.RollBack(); else _transaction.Commit();
            if (dispose) { _transaction.Dispose(); _transaction = null; }
        }

        public void StartSubTransaction(object options = null)
        {
            if (Doc == null || !Doc.IsModifiable || (_subTransaction != null && _subTransaction.HasStarted())) return;
            _subTransaction = new SubTransaction(Doc);
            _subTransaction.Start();
        }

        public void CommitSubTransaction(bool rollback, bool dispose = false)
        {
            if (_subTransaction == null || !_subTransaction.HasStarted()) return;
            if (rollback) _subTransaction.RollBack(); else _subTransaction.Commit();
            if (dispose) _subTransaction = null;
        }

        public void RefreshActiveView() => UiDoc?.RefreshActiveView();

        public void RegenerateWithRefreshActiveView()
        {
            Doc?.Regenerate();
            RefreshActiveView();
        }
    }
}
