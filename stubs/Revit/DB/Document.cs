// Stand-in for the host CAD program's API (Autodesk.Revit.DB): a document that holds its elements in memory,
// with transactions that commit or roll back, and a plain XML model file. Not the real API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Settings
    {
        internal Settings(Document doc) { Categories = new Categories(doc); }
        public Categories Categories { get; }
    }

    public partial class Document : IDisposable
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 100000;
        internal int _openTransactions;
        private ElementId _activeViewId = ElementId.InvalidElementId;

        internal Document(ApplicationServices.Application application = null)
        {
            Application = application;
            Settings = new Settings(this);
        }

        public ApplicationServices.Application Application { get; }
        public Settings Settings { get; }
        public string Title { get; internal set; } = "Project1";
        public string PathName { get; internal set; } = "";
        public bool IsFamilyDocument { get; internal set; }
        /// <summary>
        /// These are fixed at false here. In Revit they report whether the document is workshared,
        /// linked or read-only.
        /// </summary>
        public bool IsWorkshared => false;
        public bool IsLinked => false;
        public bool IsModified { get; private set; }
        public bool IsModifiable => _openTransactions > 0;
        public bool IsReadOnly => false;
        public DisplayUnit DisplayUnitSystem { get; internal set; } = DisplayUnit.METRIC;

        public View ActiveView
        {
            get => GetElement(_activeViewId) as View;
            internal set => _activeViewId = value?.Id ?? ElementId.InvalidElementId;
        }

        public ProjectInfo ProjectInformation => Elements.OfType<ProjectInfo>().FirstOrDefault();

        /// <summary>Stand-in only: every element of the document.</summary>
        internal IEnumerable<Element> Elements => _elements.Values.ToList();

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out var e) ? e : null;
        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        internal void EnsureModifiable()
        {
            if (!IsModifiable)
                throw new Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
            IsModified = true;
        }

        /// <summary>Stand-in only: adds an element under a new id (the creation methods and model loading use it).</summary>
        internal T AddElement<T>(T element, ElementId id = null) where T : Element
        {
            element.Document = this;
            element.Id = id ?? new ElementId(_nextId++);
            if (element.Id.Value >= _nextId) _nextId = element.Id.Value + 1;
            _elements[element.Id] = element;
            return element;
        }

        /// <summary>Stand-in only: creates an element inside an open transaction (named apart from the Create property).</summary>
        internal T CreateElement<T>(T element) where T : Element
        {
            EnsureModifiable();
            return AddElement(element);
        }

        internal Element CloneElement(Element source)
        {
            var x = ModelFile.WriteElement(source);
            var copy = ModelFile.ReadElement(this, x);
            copy.UniqueId = Guid.NewGuid().ToString();
            return AddElement(copy);
        }

        public ICollection<ElementId> Delete(ElementId id) => Delete(new List<ElementId> { id });

        public ICollection<ElementId> Delete(ICollection<ElementId> ids)
        {
            EnsureModifiable();
            var deleted = new List<ElementId>();
            var queue = new Queue<ElementId>(ids);
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                if (!_elements.ContainsKey(id))
                {
                    if (!deleted.Contains(id) && ids.Contains(id)) throw new Exceptions.ArgumentException("The element does not exist in the document.");
                    continue;
                }
                _elements.Remove(id);
                deleted.Add(id);
                // dependent elements go with their owner: hosted instances, elements owned by a deleted view, instances of a deleted type
                foreach (var e in _elements.Values.Where(e => e.HostedBy == id || e.OwnerViewId == id || e.GetTypeId() == id).ToList())
                    queue.Enqueue(e.Id);
            }
            return deleted;
        }

        /// <summary>
        /// Does nothing here. In Revit it updates the model's geometry and derived data after
        /// changes.
        /// </summary>
        public void Regenerate() { }
        public bool Close(bool saveModified = false) { if (saveModified && PathName != "") Save(); return true; }
        public void Dispose() { }

        public void Save()
        {
            if (string.IsNullOrEmpty(PathName)) throw new Exceptions.InvalidOperationException("The document has never been saved.");
            SaveAs(PathName);
        }

        public void SaveAs(string path)
        {
            if (IsModifiable) throw new Exceptions.InvalidOperationException("The document has an open transaction.");
            ModelFile.Write(this).Save(path);
            PathName = path;
            Title = System.IO.Path.GetFileNameWithoutExtension(path);
            IsModified = false;
        }

        // a transaction keeps the model as it was when it started, to go back to on roll-back
        internal XElement Snapshot() => ModelFile.Write(this);

        internal void Restore(XElement snapshot)
        {
            var kept = new Dictionary<ElementId, Element>(_elements);
            _elements.Clear();
            foreach (var x in snapshot.Elements("Element"))
            {
                var id = new ElementId((long)x.Attribute("id"));
                if (kept.TryGetValue(id, out var existing))
                {
                    ModelFile.ReadInto(existing, x);
                    _elements[id] = existing;
                }
                else AddElement(ModelFile.ReadElement(this, x), id);
            }
            _activeViewId = new ElementId((long)snapshot.Attribute("activeView"));
        }
    }

    public partial class Transaction : IDisposable
    {
        private readonly Document _doc;
        private XElement _snapshot;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        internal bool _isSub;

        public Transaction(Document doc) : this(doc, "") { }
        public Transaction(Document doc, string name) { _doc = doc; Name = name; }
        internal string Name { get; private set; }

        /// <summary>
        /// An empty name is accepted here. Revit throws when a transaction is started without a
        /// name.
        /// </summary>
        public TransactionStatus Start() => Start(Name);
        public TransactionStatus Start(string name)
        {
            if (_status == TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has already been started.");
            if (_doc._openTransactions > 0 && !_isSub) throw new Exceptions.InvalidOperationException("Another transaction is already open.");
            if (_isSub && _doc._openTransactions == 0) throw new Exceptions.InvalidOperationException("A sub-transaction needs an open transaction.");
            Name = name;
            _snapshot = _doc.Snapshot();
            _doc._openTransactions++;
            return _status = TransactionStatus.Started;
        }
        public TransactionStatus Commit()
        {
            if (_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            // Here Commit always ends Committed once the updaters have run. Revit's commit also
            // runs failure processing and can end with the transaction rolled back.
            if (!_isSub) UpdaterRegistry.RunUpdaters(_doc, _snapshot);
            _doc._openTransactions--;
            return _status = TransactionStatus.Committed;
        }
        public TransactionStatus RollBack()
        {
            if (_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            _doc.Restore(_snapshot);
            _doc._openTransactions--;
            return _status = TransactionStatus.RolledBack;
        }
        public TransactionStatus GetStatus() => _status;
        public bool HasStarted() => _status == TransactionStatus.Started;
        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;
        public bool IsValidObject => true;
        public void Dispose() { if (_status == TransactionStatus.Started) RollBack(); }
    }

    /// <summary>Runs inside an open transaction; rolls back only its own changes.</summary>
    public partial class SubTransaction : IDisposable
    {
        private readonly Transaction _inner;
        public SubTransaction(Document doc) { _inner = new Transaction(doc, "") { _isSub = true }; }
        public TransactionStatus Start() => _inner.Start();
        public TransactionStatus Commit() => _inner.Commit();
        public TransactionStatus RollBack() => _inner.RollBack();
        public TransactionStatus GetStatus() => _inner.GetStatus();
        public bool HasStarted() => _inner.HasStarted();
        public bool HasEnded() => _inner.HasEnded();
        public bool IsValidObject => true;
        public void Dispose() => _inner.Dispose();
    }

    public partial class TransactionGroup : IDisposable
    {
        private readonly Document _doc;
        private XElement _snapshot;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        public TransactionGroup(Document doc) : this(doc, "") { }
        public TransactionGroup(Document doc, string name) { _doc = doc; Name = name; }
        internal string Name { get; set; }
        public bool IsFailureHandlingForcedModal { get; set; }
        public TransactionStatus Start() => Start(Name);
        public TransactionStatus Start(string name)
        {
            if (_doc._openTransactions > 0) throw new Exceptions.InvalidOperationException("A transaction is open.");
            Name = name; _snapshot = _doc.Snapshot();
            return _status = TransactionStatus.Started;
        }
        private void EnsureStarted()
        {
            if (_status != TransactionStatus.Started) throw new Exceptions.InvalidOperationException("The transaction group has not been started.");
            if (_doc._openTransactions > 0) throw new Exceptions.InvalidOperationException("A transaction inside the group is still open.");
        }
        public TransactionStatus Commit() { EnsureStarted(); return _status = TransactionStatus.Committed; }
        /// <summary>
        /// Does the same as Commit here. In Revit it merges the group's transactions into one undo
        /// step, and this document keeps no undo steps.
        /// </summary>
        public TransactionStatus Assimilate() { EnsureStarted(); return _status = TransactionStatus.Committed; }
        public TransactionStatus RollBack() { EnsureStarted(); _doc.Restore(_snapshot); return _status = TransactionStatus.RolledBack; }
        public TransactionStatus GetStatus() => _status;
        public bool HasStarted() => _status == TransactionStatus.Started;
        public bool HasEnded() => _status == TransactionStatus.Committed || _status == TransactionStatus.RolledBack;
        public void Dispose() { if (_status == TransactionStatus.Started && _doc._openTransactions == 0) RollBack(); }
    }
}
