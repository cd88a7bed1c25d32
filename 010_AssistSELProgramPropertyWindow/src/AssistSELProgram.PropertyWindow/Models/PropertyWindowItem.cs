using EditArea.Constants;
using EditArea.Models;
using EventAggregator;
using Fenrorex.Sel.Property;
using Infragistics.Undo;
using log4net;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using SelCommon.Enums;

namespace PropertyWindow.Models
{
    /// <summary>
    /// The model of the operator information to be displayed in the property window.
    /// </summary>
    public class PropertyWindowItem
    {
        #region Declarations

        /// <summary>
        /// Log controler.
        /// </summary>
        protected ILog _log = Common.Logger.GetLogger();
        #endregion

        #region Properties

        /// <summary>
        /// Event aggregator
        /// </summary>
        internal IEventAggregator Ea { private get; set; }

        /// <summary>
        /// Property data list
        /// </summary>
        private ObservableCollection<ExpansionPropertyDataFormat> _propertyDataList
            = new ObservableCollection<ExpansionPropertyDataFormat>();

        /// <summary>
        /// Property data list
        /// </summary>
        internal ObservableCollection<ExpansionPropertyDataFormat> PropertyDataList
        {
            get { return _propertyDataList; }
            set { _propertyDataList = value; }
        }

        /// <summary>
        /// Undo manage
        /// </summary>
        internal UndoManager _UndoManager { get; private set; }
        #endregion

        #region Private Properties

        /// <summary>
        /// Item model base
        /// </summary>
        private ItemModelBase ItemModelBase { get; set; }

        /// <summary>
        /// FENROREX property item
        /// </summary>
        private BasePropertyItem FENROREXPropertyItem
        {
            // Reading this requires ItemModelBase to be set, since it is dereferenced without a
            // check.
            get { return ItemModelBase.ItemInstance; }
        }

        /// <summary>
        /// Edit area model
        /// </summary>
        private BaseEditAreaModel EditAreaModel { get; set; }

        /// <summary>
        /// Property data collection
        /// </summary>
        private Collection<PropertyData> PropertyDataCollection
        {
            get
            {
                // Builds one entry per ItemPropertyData, in that order. The value comes from the
                // PropertyDataList entry with the same identifier when there is one, otherwise
                // from the stored value. Example: stored A=1, B=2 and a list holding A=5 give A=5,
                // B=2. Properties left out of the list, such as disabled ones, keep their stored
                // value. A new collection is built on every read; it is empty when no item is
                // loaded.
                var collection = new Collection<PropertyData>();
                if (ItemModelBase == null)
                {
                    return collection;
                }
                foreach (var data in ItemModelBase.ItemPropertyData)
                {
                    var tmpData = PropertyDataList.FirstOrDefault(
                        n => n.PropertyIdentifier == data.PropertyIdentifier);
                    if (tmpData != null)
                    {
                        collection.Add(new PropertyData(tmpData.PropertyIdentifier, tmpData.PropertyValue));
                    }
                    else
                    {
                        collection.Add(new PropertyData(data.PropertyIdentifier, data.PropertyValue));
                    }
                }
                return collection;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Wheter if has changes.
        /// </summary>
        internal bool IsPropertySetting
        {
            // True only when an item is loaded and has at least one property. The whole merged
            // collection is built just to count it.
            get { return PropertyDataCollection.Count > 0; }
        }

        /// <summary>
        /// Sets the property window items.
        /// </summary>
        /// <param name="items">The items.</param>
        internal void SetPropertyWindowItems(List<object> items)
        {
            // Maybe nullable...
            ItemModelBase = items[0] as ItemModelBase;
            // items[0] must be the item model and items[1] the edit area model. Each failed step
            // returns early and leaves what was already assigned in place. For example,
            // ItemModelBase stays set when EditAreaModel cannot be obtained.
            if (ItemModelBase == null)
            {
                _log.Error("ItemModelBase acquisition failed. Do not display the Properties window");
                return;
            }
            EditAreaModel = items[1] as BaseEditAreaModel;
            if (EditAreaModel == null)
            {
                _log.Error("EditAreaModel acquisition failed. Do not display the Properties window");
                return;
            }
            if (FENROREXPropertyItem == null)
            {
                _log.Info("FENROREXPropertyItem acquisition failed. Do not display the Properties window");
                return;
            }
            var propertyList = FENROREXPropertyItem.GetPropertyDataList();
            if (propertyList == null)
            {
                _log.Error("PropertyDataList acquisition failed. Do not display the Properties window");
                return;
            }
            // Only enabled properties enter PropertyDataList. The list can therefore be shorter
            // than the item's full list, and its positions need not match indexes into
            // GetPropertyDataList. Entries are appended to whatever the list already holds;
            // ClearProperties is what empties it.
            foreach (var data in propertyList)
            {
                if (data.IsEnabled)
                {
                    PropertyDataList.Add(new ExpansionPropertyDataFormat(data));
                }
            }
            // for debug
            var operaterCnt = propertyList.Where(prop => prop.IsEnabled).Count();
            _log.Debug(string.Format("[Count] Property count : {0}", operaterCnt));
            // Perform an item's link processing with other items.
            foreach (var data in PropertyDataList)
            {
                // Linkage runs only after every entry has been added. UpdatePropertyLinkage looks
                // up dependents in PropertyDataList, and a dependent may come after its source.
                UpdatePropertyLinkage(data);
            }

            // Make SLCT type not editable : BranchNumber(vaiable), BranchNumber(port), Type
            if (EditAreaModel is UserDefinedItemEditAreaModel &&
                (EditAreaModel as UserDefinedItemEditAreaModel).Editmode != UserDefineEditMode.None)
            {
                // These fields are locked after the linkage pass, so linkage cannot make them
                // editable again during setup.
                if (ItemModelBase.ItemType == "SLCT")
                {
                    foreach (var data in PropertyDataList)
                    {
                        if (data.PropertyIdentifier == StaticConstants.SLCTItemBranchNumberVariablePropertyName ||
                            data.PropertyIdentifier == StaticConstants.SLCTItemBranchNumberPortPropertyName ||
                            data.PropertyIdentifier == StaticConstants.SLCTItemTypePropertyName)
                        {
                            data.IsEdit = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the undo manager.
        /// </summary>
        /// <param name="undoManager">The undo manager.</param>
        internal void SetUndoManager(UndoManager undoManager)
        {
            _UndoManager = undoManager;
        }

        /// <summary>
        /// Clears the property window item.
        /// </summary>
        internal void ClearProperties()
        {
            _log.Debug("Clear property data list.");
            // After this, undo and redo callbacks see no loaded item and publish the reselect
            // event. The emptied list lets the next SetPropertyWindowItems start from nothing.
            if (ItemModelBase != null)
            {
                ItemModelBase = null;
            }
            if (EditAreaModel != null)
            {
                EditAreaModel = null;
            }
            PropertyDataList.Clear();
        }

        /// <summary>
        /// Updates the property data list.
        /// </summary>
        /// <param name="param">The parameter.</param>
        internal void UpdatePropertyDataList(object[] param)
        {
            PropertyDataFormat editItem;
            object newVal;
            if (!GetEditingData(param, out editItem, out newVal))
            {
                return;
            }
            var sourceProp = this.PropertyDataList.FirstOrDefault(
                n => n.PropertyIdentifier == editItem.PropertyIdentifier);
            if (sourceProp == null)
            {
                return;
            }
            // Undo function processing...!
            SetUndoRedoOperation(sourceProp, newVal);
            // This assignment must stay after SetUndoRedoOperation, because that method reads
            // data.PropertyValue as the old value, both for AddPropertyChange and for the
            // deep-copied undo value. Assigning first would record the new value as old and new
            // alike.
            sourceProp.PropertyValue = newVal;
        }

        /// <summary>
        /// Setting for the undo function and redo function process.
        /// It reflects the editing result of the property editing area in the workbook screen.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="newVal">The new value.</param>
        private void SetUndoRedoOperation(ExpansionPropertyDataFormat data, object newVal)
        {
            // Undo・Redo information transmission processing
            _UndoManager.AddPropertyChange(data, "PropertyValue", data.PropertyValue, newVal);
            // Program id and item id are captured now, so undo and redo reselect the item that was
            // edited even if another item is selected when they run.
            var sPno = EditAreaModel.Program.ProgramId;
            var sPid = ItemModelBase.Id;
            EditAreaSubroutine editType = new EditAreaSubroutine();
            // For any edit area model other than the two checked here, editType keeps its default
            // value.
            if (EditAreaModel is SubroutineEditAreaModel)
            {
                editType = EditAreaSubroutine.Subroutine;
            }
            else if (EditAreaModel is UserDefinedItemEditAreaModel)
            { 
                editType = EditAreaSubroutine.UsrDefinedItem;
            }
            // The value to restore is deep-copied when the edit is registered, so later changes to
            // the live value object cannot alter what undo puts back.
            object undoValue =  Common.Helper.CopyObject.DeepCopy(data.PropertyValue);

            // Undo function process
            Func<bool> UndoCallMethod = () =>
            {
                if (editType != EditAreaSubroutine.UsrDefinedItem )
                {
                    // Display the property window in the lower layer.
                    Ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue("PropertyWindow"));
                }

                // In the plain program area the item is reselected only when the window does not
                // show it already, that is, when no item is loaded or an item with another id is
                // loaded.
                if (editType == EditAreaSubroutine.None)
                {
                    if (ItemModelBase == null || ItemModelBase != null && ItemModelBase.Id != sPid)
                    {
                        Ea.GetEvent<SelectItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                    }
                }

                if (editType == EditAreaSubroutine.Subroutine)
                {
                    Ea.GetEvent<SelectedSubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                } else if (editType == EditAreaSubroutine.UsrDefinedItem)
                {
                    // Control to make only the changed item the selected state.
                    Ea.GetEvent<SelectedUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                }

                // The entry is looked up again by identifier instead of using data directly,
                // because PropertyDataList may hold other entries by the time undo runs:
                // ClearProperties empties it and SetPropertyWindowItems fills it with new ones. If
                // no entry has the identifier, undo still returns true without restoring anything.
                var redoProp = PropertyDataList.Where(
                    p => p.PropertyIdentifier == data.PropertyIdentifier).FirstOrDefault();
                if (redoProp == null)
                {
                    return true;
                }

                // After the restored value is applied, linkage and the completion flag are
                // recomputed, so dependent editable states and IsItemPropertyCompleted match the
                // restored value.
                redoProp.SetPropertyData(new PropertyData(data.PropertyIdentifier, undoValue));
                redoProp.OnPropertyChanged("PropertyValue");

                UpdatePropertyLinkage(new ExpansionPropertyDataFormat(redoProp));
                // In undo there is no direct write-back to the item instance. UpdateUsageInfo
                // writes PropertyDataCollection to it, so this call is how the restored value
                // reaches the item.
                UpdateUsageInfo();
                UpdateIsCompletedSetting();

                // SLCT items get an extra UI selection event after the value change, chosen by
                // edit area type.
                if (ItemModelBase != null)
                {
                    if (ItemModelBase.ItemType == "SLCT")
                    {
                        if (editType == EditAreaSubroutine.None)
                        {
                            Ea.GetEvent<SelectUIItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                        }
                        else if (editType == EditAreaSubroutine.Subroutine)
                        {
                            Ea.GetEvent<SelectedUISubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                        }
                        else if (editType == EditAreaSubroutine.UsrDefinedItem)
                        {
                            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                        }
                    }
                }

                return true;
            };

            // Redo function process
            Func<bool> RedoCallMethod = () =>
            {
                if (editType != EditAreaSubroutine.UsrDefinedItem)
                {
                    // Display the property window in the lower layer.
                    Ea.GetEvent<OpenProgramAreaWindowEvent>().Publish(new ProgramAreaWindowValue("PropertyWindow"));
                }

                if (editType == EditAreaSubroutine.None)
                {
                    if (ItemModelBase == null || ItemModelBase != null && ItemModelBase.Id != sPid)
                    {
                        Ea.GetEvent<SelectItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                    }
                }

                if (editType == EditAreaSubroutine.Subroutine)
                {
                    Ea.GetEvent<SelectedSubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                }
                else if (editType == EditAreaSubroutine.UsrDefinedItem)
                {
                    // Control to make only the changed item the selected state.
                    Ea.GetEvent<SelectedUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                }

                var redoProp = PropertyDataList.Where(
                    p => p.PropertyIdentifier == data.PropertyIdentifier).FirstOrDefault();
                if (redoProp == null)
                {
                    return true;
                }
                redoProp.SetPropertyData(new PropertyData(data.PropertyIdentifier, newVal));
                redoProp.OnPropertyChanged("PropertyValue");
                // In redo, UpdateUsageInfo is queued on BackgroundDispatcher below rather than run
                // inline. The redone value is therefore written to the item instance here directly
                // instead of waiting for the queued call.
                FENROREXPropertyItem.SetPropertyData(PropertyDataCollection);

                UpdatePropertyLinkage(new ExpansionPropertyDataFormat(redoProp));

                BackgroundDispatcher.BeginInvoke(new Action(() => 
                {
                    UpdateUsageInfo();
                }));

                UpdateIsCompletedSetting();

                if (ItemModelBase != null)
                {
                    if (ItemModelBase.ItemType == "SLCT")
                    {
                        if (editType == EditAreaSubroutine.None)
                        {
                            Ea.GetEvent<SelectUIItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                        }
                        else if (editType == EditAreaSubroutine.Subroutine)
                        {
                            Ea.GetEvent<SelectedUISubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                        }
                        else if (editType == EditAreaSubroutine.UsrDefinedItem)
                        {
                            Ea.GetEvent<SelectedUIUserDefItemChangedEvent>().Publish(new SelectItemIndexValue(sPno, sPid));
                        }
                    }
                }
                return true;
            };

            // Both callbacks close over this instance, so they read ItemModelBase, EditAreaModel
            // and PropertyDataList as they are when undo or redo runs, not as they were at
            // registration.
            _UndoManager.AddChange(this.GetType().Name, MethodBase.GetCurrentMethod().Name, UndoCallMethod, RedoCallMethod, null);
        }

        /// <summary>
        /// Gets FENROREX.dll from the items in the [Items] block of Workbook.
        /// and 
        /// Method to set in item.item_instance in the 'set' method
        /// Set to Item_instance in the set method, and then it will be set to Workbook.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns></returns>
        internal bool SetPropertyFenrorexDll(object[] param)
        {
            PropertyDataFormat editItem;
            if (!GetEditingDataOnly(param, out editItem))
            {
                return false;
            }
            if (!SetPropertyData(editItem))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check excution propertyies by fenrorex.dll.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <returns></returns>
        internal bool CheckPropertyFenrorexDll(object[] param)
        {
            PropertyDataFormat editItem;
            if (!GetEditingDataOnly(param, out editItem))
            {
                return false;
            }
            if (!CheckPropertyData(editItem))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the error.
        /// </summary>
        /// <param name="errorIndex">Index of the error.</param>
        /// <param name="errorMsg">The error MSG.</param>
        /// <returns></returns>
        internal bool CheckError(out int errorIndex, out string errorMsg)
        {
            _log.Info("Check error method start.");
            Dictionary<int, string> errDic = null;
            errorIndex = 0;
            errorMsg = string.Empty;
            try
            {
                // The check runs on the merged collection, so edits not yet written to the item
                // are checked too. If it throws, the exception message becomes errorMsg with
                // errorIndex 0. Of several errors only the first entry of the dictionary is
                // reported.
                errDic = FENROREXPropertyItem.CheckError(PropertyDataCollection);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
                errorMsg = ex.Message;
                return false;
            }

            if (errDic == null)
            {
                _log.Error("Error info is null.");
                return false;
            }
            if (errDic.Count > 0)
            {
                errorIndex = errDic.ElementAtOrDefault(0).Key;
                errorMsg = errDic.ElementAtOrDefault(0).Value;
                return false;
            }
            _log.Info("Check error method end.");
            return true;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Name of the property. If the property information is missing, return string.Empty.</returns>
        internal string GetPropertyName(int index)
        {
            // The index counts over the item's full property list, disabled properties included,
            // not over PropertyDataList.
            var list = FENROREXPropertyItem.GetPropertyDataList();
            if (list == null)
            {
                return string.Empty;
            }
            var data = list.ElementAtOrDefault(index);
            if (data == null)
            {
                return string.Empty;
            }
            return data.PropertyName;
        }

        /// <summary>
        /// Whether the property value specified by the property identifier is equal to the argument value.
        /// </summary>
        /// <param name="param">Property identifeir, New value</param>
        /// <param name="propName">The property name.</param>
        /// <returns>whether the specified value equals the property property equals the property value</returns>
        internal bool IsEqualsPropValue(object[] param, string propName)
        {
            if (param == null || param.Count() < 2)
            {
                return false;
            }
            PropertyDataFormat editItem;
            if (!GetEditingDataOnly(param, out editItem))
            {
                return false;
            }
            // The comparison is against the stored value in ItemPropertyData, not the edited one
            // in PropertyDataList. No match, or more than one match, gives false.
            var items = ItemModelBase.ItemPropertyData.Where(
                prop => prop.PropertyIdentifier == editItem.PropertyIdentifier);
            if (items == null || items.Count() != 1)
            {
                return false;
            }
            var item = items.First();

            // param[1] is compared as passed, without the conversion GetEditingData applies. Null
            // and an empty string count as equal in either direction.
            if (object.Equals(item.PropertyValue, param[1]))
            {
                return true;
            }
            else if ((item.PropertyValue == null || ((item.PropertyValue is string) && string.IsNullOrEmpty(item.PropertyValue as string))) &&
                (param[1] == null || (param[1] is string) && string.IsNullOrEmpty(param[1] as string)))
            {
                // Item property values and property values are judged to be the same even though there are null and blank spaces. 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <param name="param">Property identifeir, New value</param>
        /// <returns>Name of the property. If the property information is missing, return string.Empty.</returns>
        internal string GetPropertyName(object[] param)
        {
            PropertyDataFormat editItem;
            if (!GetEditingDataOnly(param, out editItem))
            {
                return string.Empty;
            }
            return editItem.PropertyName;

        }

        /// <summary>
        /// Set the properties variable in the [ITEM] section in the workbook.
        /// </summary>
        /// <returns> true:Success, false:Failure </returns>
        internal bool SetPropertyDataCollection()
        {
            ItemModelBaseHelper helper = new ItemModelBaseHelper();
            try
            {
                // For UserDefinedItem
                if (!(EditAreaModel is UserDefinedItemEditAreaModel))
                {
                    // Save var information in ItemModelBase.
                    helper.SaveCurrentStatus(ItemModelBase);

                    // Only for models that are not user-defined: for EXSR the first merged
                    // property is read as a subroutine program number. Example: "3" selects
                    // subroutine 3, and a value that is not an integer publishes nothing.
                    if (ItemModelBase.ItemInstance is EXSRItem &&
                        (EXSRItem)ItemModelBase.ItemInstance != null &&
                        PropertyDataCollection.FirstOrDefault() != null)
                    {
                        PropertyData propertyData = PropertyDataCollection.First();
                        int progNo;
                        // Control to make only the changed item the selected state.
                        if (propertyData.PropertyValue != null &&
                            int.TryParse(propertyData.PropertyValue.ToString(), out progNo))
                        {
                            Ea.GetEvent<SelectedSubroutineItemChangedEvent>().Publish(new SelectItemIndexValue(progNo));
                        }
                    }
                }
               FENROREXPropertyItem.SetPropertyData(PropertyDataCollection);
                UpdateIsCompletedSetting();
                // For UserDefinedItem
                if (!(EditAreaModel is UserDefinedItemEditAreaModel))
                {
                    helper.UpdateUsageInfo(ItemModelBase, EditAreaModel);
                }
                else
                {
                    // User-defined items get their item state updated instead of usage
                    // information.
                    helper.UpdateItemState(ItemModelBase, EditAreaModel, null);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
                // Any exception returns false after logging. Steps already carried out, such as
                // the write-back, are not rolled back.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the usage information.
        /// </summary>
        private void UpdateUsageInfo()
        {
            var helper = new ItemModelBaseHelper();
            try
            {
                // UserDefinedItem以外
                if (!(EditAreaModel is UserDefinedItemEditAreaModel))
                {
                    // Save var information in ItemModelBase.
                    helper.SaveCurrentStatus(ItemModelBase);
                }
                // Exceptions are logged and swallowed, so callers cannot tell that the write-back
                // or usage update failed.
                FENROREXPropertyItem.SetPropertyData(PropertyDataCollection);
                helper.UpdateOnlyUsageInfo(ItemModelBase, EditAreaModel, true);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
            }
            return;
        }

        /// <summary>
        /// Allow the linkage process with items.
        /// </summary>
        internal void LinkageConfirmation(object[] param)
        {
            PropertyDataFormat editItem;
            if (!GetEditingDataOnly(param, out editItem))
            {
                return;
            }
            // Update an associated item
            UpdatePropertyLinkage(new ExpansionPropertyDataFormat(editItem));
        }

        internal bool CheckEditModeStarting(object param)
        {
            // Anything that is not an ExpansionPropertyDataFormat cannot start editing.
            var data = param as ExpansionPropertyDataFormat;
            if (data == null)
            {
                return false;
            }
            return data.IsEdit;
        }

        /// <summary>
        /// Update the completion flag
        /// </summary>
        internal void UpdateIsCompletedSetting()
        {
            // Starts true, so an empty list counts as complete. The loop stops at the first
            // incomplete entry.
            var bIsEdit = true;
            foreach (var data in PropertyDataList)
            {
                if (!IsCompleteProperty(data))
                {
                    // Unedited if one of them is incomplete
                    bIsEdit = false;
                    break;
                }
            }
            if (ItemModelBase != null)
            {
                ItemModelBase.IsItemPropertyCompleted = bIsEdit;
            }
            if (FENROREXPropertyItem != null)
            {
                FENROREXPropertyItem.IsConpletedSetting = bIsEdit;
                _log.Info(string.Format("IsCompletedSetting : {0}.", bIsEdit));
            }
        }

        /// <summary>
        /// Write log: editing information
        /// </summary>
        /// <param name="param">The parameter.</param>
        internal void WriteLogEditProperty(object[] param)
        {
            PropertyDataFormat editItem;
            object newVal;
            if (!GetEditingData(param, out editItem, out newVal))
            {
                return;
            }
            _log.Info(string.Format("[Update Property] Name : {0} | Value : {1}",
                editItem.PropertyName,
                newVal.ToString()));
        }

        internal bool IsAcceptableExsrNestLevel(object[] param)
        {
            if (ItemModelBase.ItemType != "EXSR")
            {
                return true;
            }
            // param must have at least two elements, since param[1] is read directly. Items other
            // than EXSR, and values that are not strings or are blank, are accepted here.
            if (!(param[1] is string) || string.IsNullOrWhiteSpace(param[1] as string))
            {
                return true;
            }
            int acceptableValue;
            if (!int.TryParse(param[1] as string, out acceptableValue))
            {
                return false;
            }
            // Values above SubroutineNum are rejected.
            if (acceptableValue > RuntimeConstants.GetInstance().SubroutineNum)
            {
                return false;
            }
            // The entered number is 1-based and is passed minus one. Example: "3" checks position
            // 2. If EditAreaModel is not an EditAreaModel, the null-conditional yields null and
            // the result is false.
            return (EditAreaModel as EditAreaModel)?.CanSubroutineBeCalledHere(ItemModelBase.Id, acceptableValue - 1) == true;
        }

        internal bool IsExsrOperandWithinRange(object[] param)
        {
            if (ItemModelBase.ItemType != "EXSR")
            {
                return true;
            }
            // Same rules as IsAcceptableExsrNestLevel without the call-site check.
            if (!(param[1] is string) || string.IsNullOrWhiteSpace(param[1] as string))
            {
                return true;
            }
            int acceptableValue;
            if (!int.TryParse(param[1] as string, out acceptableValue))
            {
                return false;
            }
            if (acceptableValue > RuntimeConstants.GetInstance().SubroutineNum)
            {
                return false;
            }
            return true;
        }

        #endregion
        #region Private Methods

        private bool IsCompleteProperty(ExpansionPropertyDataFormat data)
        {
            if (data == null)
            {
                return false;
            }
            // If the edit is invalid in the property item settings, regardless of the value
            // Join completion conditions
            if (!data.IsEdit)
            {
                return true;
            }
            // Since the property is not required, it will be checked even if it is blank
            //   and if it has already been saved, it will be supplemented by the name and others.
            if (!data.PropertyRequierd)
            {
                return true;
            }
            // Check the property value.
            if (data.PropertyValue == null)
            {
                // Only editable, required properties reach this point. They are incomplete when
                // the value is null and complete when its text is non-empty. Example: a numeric 0
                // gives "0" and counts as complete.
                return false;
            }
            // If the property value exists, it is complete
            if (!string.IsNullOrEmpty(data.PropertyValue.ToString()))
            {
                return true;
            }
            // If empty string
            if (data.PropertyRequierd)
            {
                return false;
            }
            switch (data.PropertyEditType)
            {
                case PropertyDataFormat.EditType.Numeric:
                case PropertyDataFormat.EditType.Enum:
                case PropertyDataFormat.EditType.Boolean:
                    {
                        return false;
                    }
                default:
                    {
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Check process
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// true: check ok
        /// false: check ng
        /// </returns>
        private bool CheckPropertyData(PropertyDataFormat data)
        {
            if (data == null)
            {
                return false;
            }
            try
            {
                // Validates the entry's current value. Any exception is logged and reported as
                // false.
                return data.CheckPropertyData(new PropertyData(data.PropertyIdentifier, data.PropertyValue));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Acquisition processing of each item class method
        /// </summary>
        /// <param name="data">PropertyData object returned by the retrieving method</param>
        /// <returns> true:Success, false:Failure </returns>
        private bool SetPropertyData(PropertyDataFormat data)
        {
            if (data == null)
            {
                return false;
            }
            try
            {
                return data.SetPropertyData(new PropertyData(data.PropertyIdentifier, data.PropertyValue));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Linkage between items of property
        /// 
        /// If you have a linked item that refers to the property you edited,
        ///  this updates the editable state of the linked item.
        /// </summary>
        /// <param name="source">The Edited Data.</param>
        private void UpdatePropertyLinkage(ExpansionPropertyDataFormat source)
        {
            // Get the party property
            var parties = PropertyDataList.Where(n => n.LinkIdentifier == source.PropertyIdentifier);
            // If the link source does not exist, exit.
            if (parties == null || parties.Count() <= 0)
            {
                // Dependents are the entries whose LinkIdentifier equals the source identifier.
                // The Where query is lazy and is evaluated again by Count and by the foreach.
                return;
            }
            foreach (var party in parties)
            {
                // The numeric comparison is tried first. When both values parse as int they
                // compare as numbers, so "05" equals "5". Greater and Less exist only on that
                // path. Example: source "5" with LinkValue "3" makes the dependent editable under
                // Greater and uneditable under Less. Otherwise Equal and NotEqual fall back to
                // object.Equals.
                _log.Debug(string.Format("[Link] key : {0} | ope : {1} | value {2}",
                    party.LinkIdentifier, party.LinkOperatorType.ToString(), party.LinkValue));

                // Change to uneditable when linking destination editable state is invalid
                if (!source._IsEdit)
                {
                    // An uneditable source makes each dependent uneditable, whatever its link
                    // rule.
                    party.IsEdit = source._IsEdit;
                }
                // if numeric
                else if (!ChangeIsEnableOfNum(source, party))
                {
                    // no numeric
                    ChangeIsEnableOfObject(source, party);
                }

                // Update editable state of linked link items
                UpdateIsEnableLinkDatas(party);
            }
        }

        /// <summary>
        /// Change editable state (except for numbers)
        /// </summary>
        /// <param name="source">PropertyDataFormat object to association</param>
        /// <param name="party">PropertyDataFormat object to be associated</param>
        private void ChangeIsEnableOfObject(ExpansionPropertyDataFormat source, ExpansionPropertyDataFormat party)
        {
            if (source == null || source.PropertyValue == null
                || party == null || party.LinkValue == null)
            {
                // When either value is null the dependent's editable state is left as it was.
                // Greater and Less also leave it unchanged on this non-numeric path.
                return;
            }

            switch (party.LinkOperatorType)
            {
                case PropertyDataFormat.LinkOpeType.Equal:
                    party.IsEdit = object.Equals(source.PropertyValue, party.LinkValue);
                    break;
                case PropertyDataFormat.LinkOpeType.NotEqual:
                    party.IsEdit = !object.Equals(source.PropertyValue, party.LinkValue);
                    break;
                default:
                    break;
            }
            _log.Info(string.Format("[Link] Name : {0} | Enable : {1}", party.PropertyName, party.IsEdit));
        }

        /// <summary>
        /// Change editable state (numbers only)
        /// </summary>
        /// <param name="source">PropertyDataFormat object to association</param>
        /// <param name="party">PropertyDataFormat object to be associated</param>
        /// <returns> true:Number judgment success, false:Number judgment failure</returns>
        private bool ChangeIsEnableOfNum(ExpansionPropertyDataFormat source, ExpansionPropertyDataFormat party)
        {
            // Source must be a number
            int sourceValue;
            if (!(source != null && source.PropertyValue != null && int.TryParse(source.PropertyValue.ToString(), out sourceValue)))
            {
                return false;
            }
            // Link target must be a number
            int partyValue;
            if (!(party != null && party.LinkValue != null && int.TryParse(party.LinkValue.ToString(), out partyValue)))
            {
                return false;
            }

            switch (party.LinkOperatorType)
            {
                case PropertyDataFormat.LinkOpeType.Equal:
                    party.IsEdit = (sourceValue == partyValue);
                    break;
                case PropertyDataFormat.LinkOpeType.NotEqual:
                    party.IsEdit = !(sourceValue == partyValue);
                    break;
                case PropertyDataFormat.LinkOpeType.Greater:
                    party.IsEdit = (sourceValue > partyValue);
                    break;
                case PropertyDataFormat.LinkOpeType.Less:
                    party.IsEdit = (sourceValue < partyValue);
                    break;
                default:
                    break;
            }
            _log.Info(string.Format("[Link] Name : {0} | Enable : {1}", party.PropertyName, party.IsEdit));

            return true;
        }

        /// <summary>
        /// Update the item's editable status (for linked items)
        /// </summary>
        /// <param name="party">PropertyDataFormat object to be associated</param>
        private void UpdateIsEnableLinkDatas(ExpansionPropertyDataFormat party)
        {
            // An editable dependent has its own dependents re-evaluated by their link rules. An
            // uneditable one forces uneditable down its chain without evaluating any rules. Only
            // entries whose state differs are changed and descended into, so branches that are
            // already uneditable end the recursion.
            if (party.IsEdit)
            {
                // if party is editable, update the lowest property (loop call)
                UpdatePropertyLinkage(new ExpansionPropertyDataFormat(party));
            }
            else
            {
                // If the linking destination is uneditable, update the items configured in the link destination one after another.
                // get the linking destination of party
                var nests = PropertyDataList.Where(n => n.LinkIdentifier == party.PropertyIdentifier);
                if (nests == null)
                {
                    return;
                }
                foreach (var nest in nests)
                {
                    // If the link target is different from the editable state, update and search the linked item (loop is the result of when the editable state is different due to the loop call)
                    if (nest.IsEdit != party.IsEdit)
                    {
                        nest.IsEdit = party.IsEdit;
                        // Find out what linked items the linked item also have.
                        UpdateIsEnableLinkDatas(nest);
                    }
                }
            }
        }

        /// <summary>
        /// Acquisition processing of editing target property items
        /// </summary>
        /// <param name="param">Property data of edit target passed from PropertyWindowView.xaml.cs</param>
        /// <param name="editItem">edit data</param>
        /// <returns> true:success, false:failure </returns>
        private bool GetEditingDataOnly(object[] param, out PropertyDataFormat editItem)
        {
            object tmpVal;
            return GetEditingData(param, out editItem, out tmpVal);
        }

        /// <summary>
        /// Acquisition processing of editing target property items and values after change
        /// </summary>
        /// <param name="param">Property data of edit target passed from PropertyWindowView.xaml.cs</param>
        /// <param name="editItem">edit data</param>
        /// <param name="newVal">value after changing</param>
        /// <returns></returns>
        private bool GetEditingData(object[] param, out PropertyDataFormat editItem, out object newVal)
        {
            editItem = null;
            // newVal starts as an empty string and stays so when Numeric input does not parse, yet
            // the method still returns true. Example: "12.5" gives the double 12.5, while "abc"
            // gives "". For FreeInput, Enum and Numeric, param[1] must not be null because
            // ToString is called on it. Unlisted edit types yield null.
            newVal = string.Empty;

            if (param == null || param.Count() < 2)
            {
                return false;
            }
            editItem = param[0] as PropertyDataFormat;
            if (editItem == null)
            {
                return false;
            }
            switch (editItem.PropertyEditType)
            {
                case PropertyDataFormat.EditType.FreeInput:
                case PropertyDataFormat.EditType.Enum:
                    {
                        newVal = param[1].ToString();
                        break;
                    }
                case PropertyDataFormat.EditType.Numeric:
                    {
                        double num;
                        if (double.TryParse(param[1].ToString(), out num))
                        {
                            newVal = num;
                        }
                        break;
                    }
                // Convert.ToBoolean accepts "True" or "false" in any case, returns false for null
                // and throws FormatException for other strings.
                case PropertyDataFormat.EditType.Boolean:
                    {
                        // NOTE 現在未使用
                        // Since it is a string, it is converted to Boolean type
                        newVal = Convert.ToBoolean(param[1]);
                        break;
                    }
                default:
                    {
                        newVal = null;
                        break;
                    }
            }
            return true;
        }

        #endregion
    }
}
