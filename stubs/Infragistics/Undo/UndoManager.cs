// Stands in for Infragistics.Undo (UndoManager, UndoTransaction, UndoUnit): an undo/redo history of changes.
// Undoing a unit runs it; whatever changes it records meanwhile (property setters, collections with undo) become
// the redo history entry; a unit that records nothing gets its own reverse recorded. Redo works the same way back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Infragistics.Undo
{
    public abstract class UndoUnit
    {
        public virtual string Description { get; set; }
        public virtual string DetailedDescription { get; set; }

        /// <summary>Performs the change back; returns false when it could not.</summary>
        internal abstract bool Execute(UndoManager manager);

        /// <summary>The unit that does the opposite, recorded when executing recorded nothing.</summary>
        internal abstract UndoUnit Reverse();
    }

    internal sealed class DelegateUndoUnit : UndoUnit
    {
        private readonly Func<bool> _method;
        private readonly Func<bool> _reverseMethod;

        public DelegateUndoUnit(Func<bool> method, Func<bool> reverseMethod) { _method = method; _reverseMethod = reverseMethod; }
        internal override bool Execute(UndoManager manager) => _method == null || _method();
        internal override UndoUnit Reverse() => new DelegateUndoUnit(_reverseMethod, _method) { Description = Description, DetailedDescription = DetailedDescription };
    }

    internal sealed class PropertyChangeUndoUnit : UndoUnit
    {
        private readonly object _owner;
        private readonly string _propertyName;
        private readonly object _oldValue;
        private readonly object _newValue;

        public PropertyChangeUndoUnit(object owner, string propertyName, object oldValue, object newValue)
        {
            _owner = owner; _propertyName = propertyName; _oldValue = oldValue; _newValue = newValue;
        }

        internal override bool Execute(UndoManager manager)
        {
            var property = _owner.GetType().GetProperty(_propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property == null || !property.CanWrite) return false;
            property.SetValue(_owner, _oldValue);
            return true;
        }

        internal override UndoUnit Reverse() => new PropertyChangeUndoUnit(_owner, _propertyName, _newValue, _oldValue);
    }

    public class UndoTransaction : UndoUnit
    {
        private readonly UndoManager _manager;
        internal readonly List<UndoUnit> Units = new List<UndoUnit>();

        internal UndoTransaction(UndoManager manager, string description, string detailedDescription)
        {
            _manager = manager; Description = description; DetailedDescription = detailedDescription;
        }

        public bool IsOpen { get; internal set; } = true;

        public bool IsClosed => !IsOpen;

        public void Commit() => _manager.CloseTransaction(this, true);

        public void Rollback() => _manager.CloseTransaction(this, false);

        /// <summary>Runs the units last-first, so that the changes recorded meanwhile undo them in the right order.</summary>
        internal override bool Execute(UndoManager manager)
        {
            var ok = true;
            for (int i = Units.Count - 1; i >= 0; i--) ok &= manager.ExecuteUnit(Units[i]);
            return ok;
        }

        internal override UndoUnit Reverse() => throw new NotSupportedException();
    }

    [Serializable]
    public class UndoManager
    {
        [NonSerialized] private List<UndoUnit> _undoHistory = new List<UndoUnit>();
        [NonSerialized] private List<UndoUnit> _redoHistory = new List<UndoUnit>();
        [NonSerialized] private List<UndoTransaction> _openTransactions = new List<UndoTransaction>();
        [NonSerialized] private List<UndoUnit> _capture;
        private int _suspendCount;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _undoHistory = new List<UndoUnit>();
            _redoHistory = new List<UndoUnit>();
            _openTransactions = new List<UndoTransaction>();
        }

        /// <summary>Most history entries kept; 0 means no limit.</summary>
        public int UndoLimit { get; set; }

        public bool IsPerformingUndo { get; private set; }
        public bool IsPerformingRedo { get; private set; }
        public bool IsSuspended => _suspendCount > 0;
        public bool CanUndo => _undoHistory.Count > 0 && !IsPerformingUndo && !IsPerformingRedo;
        public bool CanRedo => _redoHistory.Count > 0 && !IsPerformingUndo && !IsPerformingRedo;

        /// <summary>The outermost open transaction, or null.</summary>
        public UndoTransaction RootTransaction => _openTransactions.FirstOrDefault();

        public UndoTransaction OpenTransaction => _openTransactions.LastOrDefault();

        public void Suspend() => _suspendCount++;
        public void Resume() { if (_suspendCount > 0) _suspendCount--; }

        public UndoTransaction StartTransaction(string description, string detailedDescription)
        {
            var transaction = new UndoTransaction(this, description, detailedDescription);
            _openTransactions.Add(transaction);
            return transaction;
        }

        public UndoUnit AddChange(string description, string detailedDescription, Func<bool> undoMethod, Func<bool> redoMethod, object target = null)
        {
            return AddChange(new DelegateUndoUnit(undoMethod, redoMethod) { Description = description, DetailedDescription = detailedDescription });
        }

        public UndoUnit AddPropertyChange(object owner, string propertyName, object oldValue, object newValue)
        {
            if (owner == null) throw new ArgumentNullException(nameof(owner));
            return AddChange(new PropertyChangeUndoUnit(owner, propertyName, oldValue, newValue) { Description = propertyName });
        }

        /// <summary>Records a unit: into the change being undone/redone, else the open transaction, else the history.</summary>
        public UndoUnit AddChange(UndoUnit unit)
        {
            if (IsSuspended) return null;
            if (_capture != null) _capture.Add(unit);
            else if (_openTransactions.Count > 0) _openTransactions[_openTransactions.Count - 1].Units.Add(unit);
            else
            {
                _redoHistory.Clear();
                Push(_undoHistory, unit);
            }
            return unit;
        }

        public void ClearHistory()
        {
            _undoHistory.Clear();
            _redoHistory.Clear();
        }

        public void Undo() => Undo(1);

        public void Undo(int count) => Perform(count, true);

        public void Redo() => Redo(1);

        public void Redo(int count) => Perform(count, false);

        private void Perform(int count, bool undo)
        {
            RootTransaction?.Commit();
            var from = undo ? _undoHistory : _redoHistory;
            var to = undo ? _redoHistory : _undoHistory;
            for (int n = 0; n < count && from.Count > 0; n++)
            {
                var unit = from[from.Count - 1];
                from.RemoveAt(from.Count - 1);
                var previous = _capture;
                _capture = new List<UndoUnit>();
                if (undo) IsPerformingUndo = true; else IsPerformingRedo = true;
                try
                {
                    ExecuteUnit(unit);
                }
                finally
                {
                    IsPerformingUndo = IsPerformingRedo = false;
                    var recorded = _capture;
                    _capture = previous;
                    if (recorded.Count == 1) Push(to, recorded[0]);
                    else if (recorded.Count > 1)
                    {
                        var group = new UndoTransaction(this, unit.Description, unit.DetailedDescription) { IsOpen = false };
                        group.Units.AddRange(recorded);
                        Push(to, group);
                    }
                }
            }
        }

        /// <summary>Runs one unit; if it recorded no change of its own, its reverse is recorded.</summary>
        internal bool ExecuteUnit(UndoUnit unit)
        {
            int before = _capture.Count;
            var ok = unit.Execute(this);
            if (_capture.Count == before && !(unit is UndoTransaction)) _capture.Add(unit.Reverse());
            return ok;
        }

        internal void CloseTransaction(UndoTransaction transaction, bool commit)
        {
            int index = _openTransactions.IndexOf(transaction);
            if (index < 0) return;
            // inner transactions still open close with their parent
            for (int i = _openTransactions.Count - 1; i > index; i--) CloseTransaction(_openTransactions[i], commit);
            _openTransactions.RemoveAt(index);
            transaction.IsOpen = false;
            if (!commit)
            {
                var previous = _capture;
                _capture = new List<UndoUnit>();
                Suspend();
                try { transaction.Execute(this); }
                finally { Resume(); _capture = previous; }
                return;
            }
            if (transaction.Units.Count == 0) return;
            AddChange(transaction);
        }

        private void Push(List<UndoUnit> history, UndoUnit unit)
        {
            history.Add(unit);
            if (UndoLimit > 0 && history.Count > UndoLimit) history.RemoveAt(0);
        }
    }
}
