using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EventAggregator;
using Prism.Events;
using Prism.Mvvm;
using PropertyWindow.Models;
using PropertyWindow.Services;
using SelCommon.Enums;

namespace PropertyWindow.ViewModels
{
    /// <summary>
    /// The property window of one kind of edit area (programs, or user-defined items): shows the properties of the
    /// selected item, edits them with the link rules, validation and undo, updates the items' completeness, and
    /// answers its edit area's property dialog requests.
    /// </summary>
    public class PropertyWindowViewModel : BindableBase, IDisposable
    {
        private readonly PropertyWindowItem _propertyWindowItem;
        private readonly IEventAggregator _ea;
        private readonly List<SubscriptionToken> _tokens = new List<SubscriptionToken>();
        private int _errorItemIndex = -1;
        private string _errorMessage = string.Empty;

        public PropertyWindowViewModel(EditType editType, PropertyWindowItem propertyWindowItem, IEventAggregator ea)
        {
            _propertyWindowItem = propertyWindowItem;
            _propertyWindowItem.Ea = ea;
            _ea = ea;
            var isUser = editType == EditType.UserDefinition;
            _tokens.Add((isUser ? (PubSubEvent<ShowPropertyWindowValue>)ea.GetEvent<ShowUserPropertyWindowEvent>() : ea.GetEvent<ShowPropertyWindowEvent>())
                .Subscribe(ShowProperties));
            _tokens.Add((isUser ? (PubSubEvent<ShowPropertyWindowValue>)ea.GetEvent<UpdateCompleteUserPropertiesEvent>() : ea.GetEvent<UpdateCompletePropertiesEvent>())
                .Subscribe(UpdateCompleteProperties));
            _tokens.Add((isUser ? (PubSubEvent<ShowPropertyDialogValue>)ea.GetEvent<ShowUserPropertyDialogEvent>() : ea.GetEvent<ShowPropertyDialogEvent>())
                .Subscribe(ShowPropertyDialog));
        }

        /// <summary>The rows of the property grid.</summary>
        public ObservableCollection<ExpansionPropertyDataFormat> PropertyDataList => _propertyWindowItem.PropertyDataList;

        /// <summary>The row whose value is in error (the grid reopens it for editing), or -1.</summary>
        public int ErrorItemIndex { get => _errorItemIndex; set => SetProperty(ref _errorItemIndex, value); }

        /// <summary>The message of the item's error check.</summary>
        public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }

        /// <summary>Whether a row may enter edit mode (the link rules).</summary>
        public bool CanStartEdit(object row) => _propertyWindowItem.CheckEditModeStarting(row);

        /// <summary>
        /// Ends the edit of a row with the editor's value {row, value}: checks it (EXSR operand and nest level, the
        /// item's own check), records it for undo, applies the link rules and commits it to the item, then runs the
        /// item's error check. Returns false when the value is refused or the item has an error (ErrorItemIndex set).
        /// </summary>
        public bool EndEdit(object[] param)
        {
            ErrorItemIndex = -1;
            ErrorMessage = string.Empty;
            PropertyGridService.HasError = false;
            var row = param?[0] as ExpansionPropertyDataFormat;
            if (row == null || _propertyWindowItem.IsEqualsPropValue(param, row.PropertyName))
            {
                return true;
            }

            // the value being edited, in a copy of the row: the row itself keeps the old value for undo
            var editing = new ExpansionPropertyDataFormat(row) { PropertyValue = param[1] };
            var edit = new object[] { editing, param[1] };
            if (!_propertyWindowItem.IsExsrOperandWithinRange(edit) || !_propertyWindowItem.IsAcceptableExsrNestLevel(edit)
                || !_propertyWindowItem.CheckPropertyFenrorexDll(edit))
            {
                return Refuse(PropertyDataList.IndexOf(row), _propertyWindowItem.GetPropertyName(edit));
            }

            var transaction = _propertyWindowItem._UndoManager.StartTransaction(GetType().Name, nameof(EndEdit));
            _propertyWindowItem.WriteLogEditProperty(edit);
            _propertyWindowItem.UpdatePropertyDataList(edit);
            _propertyWindowItem.LinkageConfirmation(edit);
            var committed = _propertyWindowItem.SetPropertyDataCollection();
            transaction.Commit();

            int errorIndex;
            string errorMessage;
            if (!_propertyWindowItem.CheckError(out errorIndex, out errorMessage))
            {
                // the item's error index counts all its properties; the grid shows the enabled ones
                var name = _propertyWindowItem.GetPropertyName(errorIndex);
                return Refuse(PropertyDataList.ToList().FindIndex(p => p.PropertyName == name), errorMessage);
            }
            return committed;
        }

        private bool Refuse(int index, string message)
        {
            ErrorItemIndex = index;
            ErrorMessage = message;
            PropertyGridService.HasError = true;
            return false;
        }

        private void ShowProperties(ShowPropertyWindowValue value)
        {
            _propertyWindowItem.ClearProperties();
            ErrorItemIndex = -1;
            if (value?.Items == null || value.Items.Count < 2)
            {
                return;
            }
            _propertyWindowItem.SetUndoManager(value.UndoManager);
            _propertyWindowItem.SetPropertyWindowItems(value.Items);
        }

        private void UpdateCompleteProperties(ShowPropertyWindowValue value)
        {
            if (value?.Items == null || value.Items.Count < 2)
            {
                return;
            }
            var item = new PropertyWindowItem { Ea = _ea };
            item.SetPropertyWindowItems(value.Items);
            item.UpdateIsCompletedSetting();
        }

        /// <summary>
        /// Opens the item's modal property dialog; its changes become undo entries of the edit area's undo manager
        /// (each request keeps its own dialog model, which its undo entries act on), then the window shows the new values.
        /// </summary>
        private void ShowPropertyDialog(ShowPropertyDialogValue value)
        {
            if (value?.Items == null || value.Items.Count < 2)
            {
                return;
            }
            var dialogItem = new PropertyDialogItem { Ea = _ea };
            dialogItem.SetUndoManager(value.UndoManager);
            dialogItem.SetProperties(value.Items);
            if (dialogItem.ShowPropertyDialog(value.Items) == true)
            {
                ShowProperties(new ShowPropertyWindowValue(value.Items, value.UndoManager));
                _propertyWindowItem.UpdateIsCompletedSetting();
            }
        }

        public void Dispose()
        {
            _tokens.ForEach(token => token.Dispose());
            _tokens.Clear();
            _propertyWindowItem.ClearProperties();
        }
    }
}
