// Stand-in for the host CAD program's API (Autodesk.Revit.DB): dynamic model updaters. An updater is registered
// under its id with triggers (document, element filter, kind of change); when a transaction commits, each enabled
// updater whose triggers match is run once with the ids of the elements added, modified and deleted since the
// transaction started (found by comparing the model with the transaction's start copy). Not the real API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The order updaters run in; the program names it by number only.</summary>
    public enum ChangePriority { }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        string GetAdditionalInformation();
        ChangePriority GetChangePriority();
        UpdaterId GetUpdaterId();
        string GetUpdaterName();
    }

    /// <summary>An add-in id and a GUID; two ids of the same pair are equal.</summary>
    public partial class UpdaterId
    {
        private readonly Guid _addIn;
        private readonly Guid _guid;
        public UpdaterId(AddInId id, Guid guid) { _addIn = id?.GetGUID() ?? Guid.Empty; _guid = guid; }
        public override bool Equals(object obj) => obj is UpdaterId other && other._addIn == _addIn && other._guid == _guid;
        public override int GetHashCode() => _addIn.GetHashCode() ^ _guid.GetHashCode();
    }

    public partial class ChangeType
    {
        internal enum Kind { Addition, Deletion, Any }
        internal Kind Of { get; }
        private ChangeType(Kind kind) { Of = kind; }
        internal static readonly ChangeType Addition = new ChangeType(Kind.Addition);
        internal static readonly ChangeType Deletion = new ChangeType(Kind.Deletion);
        internal static readonly ChangeType AnyChange = new ChangeType(Kind.Any);
    }

    public partial class Element
    {
        public static ChangeType GetChangeTypeElementAddition() => ChangeType.Addition;
        public static ChangeType GetChangeTypeElementDeletion() => ChangeType.Deletion;
        /// <summary>Any change of an element that stays in the model (its parameters, location, type...).</summary>
        public static ChangeType GetChangeTypeAny() => ChangeType.AnyChange;
    }

    /// <summary>What an updater is handed when it runs: the changed element ids that match its triggers.</summary>
    public partial class UpdaterData
    {
        private readonly Document _doc;
        private readonly ICollection<ElementId> _added, _modified, _deleted;
        internal UpdaterData(Document doc, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            _doc = doc; _added = added; _modified = modified; _deleted = deleted;
        }
        public Document GetDocument() => _doc;
        public ICollection<ElementId> GetAddedElementIds() => _added;
        public ICollection<ElementId> GetModifiedElementIds() => _modified;
        public ICollection<ElementId> GetDeletedElementIds() => _deleted;
    }

    public static partial class UpdaterRegistry
    {
        private class Trigger
        {
            public Document Document;
            public ElementFilter Filter;
            public ChangeType Change;
        }

        private class Registration
        {
            public IUpdater Updater;
            public bool IsOptional;
            public List<Trigger> Triggers = new List<Trigger>();
        }

        private static readonly Dictionary<UpdaterId, Registration> _updaters = new Dictionary<UpdaterId, Registration>();

        public static bool IsUpdaterRegistered(UpdaterId id) => id != null && _updaters.ContainsKey(id);

        public static void RegisterUpdater(IUpdater updater, bool isOptional)
        {
            UpdaterId id = updater.GetUpdaterId();
            if (_updaters.ContainsKey(id))
                throw new Exceptions.ArgumentException("The updater is already registered.");
            _updaters[id] = new Registration { Updater = updater, IsOptional = isOptional };
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            if (!_updaters.Remove(id))
                throw new Exceptions.ArgumentException("The updater is not registered.");
        }

        public static void AddTrigger(UpdaterId id, Document document, ElementFilter filter, ChangeType change)
        {
            if (!_updaters.TryGetValue(id, out Registration r))
                throw new Exceptions.ArgumentException("The updater is not registered.");
            r.Triggers.Add(new Trigger { Document = document, Filter = filter, Change = change });
        }

        public static void RemoveDocumentTriggers(UpdaterId id, Document document)
        {
            if (!_updaters.TryGetValue(id, out Registration r))
                throw new Exceptions.ArgumentException("The updater is not registered.");
            r.Triggers.RemoveAll(t => t.Document == document);
        }

        /// <summary>
        /// Runs, inside the committing transaction, every updater with a trigger on the document: the model is
        /// compared with the start copy (an element is modified when its stored form differs); an updater gets the
        /// ids that pass its triggers' filters (a deleted element is judged as it was before).
        /// </summary>
        internal static void RunUpdaters(Document doc, XElement start)
        {
            if (start == null || !_updaters.Values.Any(r => r.Triggers.Any(t => t.Document == doc)))
                return;
            Dictionary<ElementId, XElement> before = start.Elements("Element")
                .ToDictionary(x => new ElementId((long)x.Attribute("id")), x => x);
            List<Element> now = doc.Elements.ToList();
            List<Element> added = now.Where(e => !before.ContainsKey(e.Id)).ToList();
            List<Element> modified = now.Where(e => before.TryGetValue(e.Id, out XElement x)
                && !XNode.DeepEquals(x, ModelFile.WriteElement(e))).ToList();
            HashSet<ElementId> present = new HashSet<ElementId>(now.Select(e => e.Id));
            List<Element> deleted = new List<Element>();
            foreach (KeyValuePair<ElementId, XElement> p in before.Where(p => !present.Contains(p.Key)))
            {
                Element gone = ModelFile.ReadElement(doc, p.Value);
                gone.Id = p.Key;
                deleted.Add(gone);
            }

            foreach (Registration r in _updaters.Values.ToList())
            {
                List<Trigger> triggers = r.Triggers.Where(t => t.Document == doc).ToList();
                if (triggers.Count == 0)
                    continue;
                Func<ChangeType.Kind, List<Element>, List<ElementId>> pick = (kind, elements) => elements
                    .Where(e => triggers.Any(t => t.Change.Of == kind && (t.Filter == null || t.Filter.PassesFilter(e))))
                    .Select(e => e.Id).ToList();
                List<ElementId> a = pick(ChangeType.Kind.Addition, added);
                List<ElementId> m = pick(ChangeType.Kind.Any, modified);
                List<ElementId> d = pick(ChangeType.Kind.Deletion, deleted);
                if (a.Count + m.Count + d.Count > 0)
                    r.Updater.Execute(new UpdaterData(doc, a, m, d));
            }
        }
    }
}
