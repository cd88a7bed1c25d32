/*
 * Holds app-wide clipboard state for copying and pasting diagram items in two separate buffers,
 * one for regular items and one for user-defined items, each pairing copied diagram nodes with
 * copied item models. A Replace call refills a buffer from the current selection and a model
 * collection, a Clear call empties both halves of its buffer, and the Can properties report
 * whether the node half holds anything. Because every member is static, all callers share the same
 * buffers.
 */
using EditArea.Models;
using Infragistics.Controls.Charts;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Collections.Generic;

namespace EditArea.Services
{
    public class PasteService
    {
        public static bool CanPaste
        {
            get
            {
                // Only the node list is checked, so a buffer whose model list is empty, as after
                // replacing with null models, still reports true when nodes were copied.
                if (CopiedItems == null || CopiedItems.Count() == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public static ObservableCollection<DiagramNode> CopiedItems { get; private set; } = new ObservableCollection<DiagramNode>();
        public static ObservableCollection<ItemModelBase> CopiedModels { get; private set; } = new ObservableCollection<ItemModelBase>();

        public static void ReplaceCopiedItems(SelectedDiagramItemCollection selectedItems, ObservableCollection<ItemModelBase> models)
        {
            CopiedItems.Clear();

            // Selected items that are not DiagramNode are skipped, and the node objects themselves
            // are stored rather than copies of them.
            foreach (var item in selectedItems)
            {
                if (item is DiagramNode)
                {
                    CopiedItems.Add(item as DiagramNode);
                }
            }

            ReplaceCopiedModels(models);
        }

        public static void ClearCopiedItems()
        {
            CopiedItems.Clear();
            CopiedModels.Clear();
        }

        private static void ReplaceCopiedModels(ObservableCollection<ItemModelBase> models)
        {
            CopiedModels.Clear();

            if (models == null)
            {
                return;
            }

            // The result of DeepCopy is stored instead of the passed collection, and each of its
            // items gets ItemGUID reassigned before it enters the buffer.
            var copiedModels = Common.Helper.CopyObject.DeepCopy(models);
            foreach (var item in copiedModels)
            {
                item.ItemGUID = new Guid();
            }

            CopiedModels.AddRange(copiedModels);
        }

        public static bool CanUserDefPaste
        {
            get
            {
                // Mirrors CanPaste for the user-defined buffer, which the regular Replace and
                // Clear calls leave untouched.
                if (CopiedUserItems == null || CopiedUserItems.Count() == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public static ObservableCollection<DiagramNode> CopiedUserItems { get; private set; } = new ObservableCollection<DiagramNode>();
        public static ObservableCollection<ItemModelBase> CopiedUserModels { get; private set; } = new ObservableCollection<ItemModelBase>();

        public static void ReplaceCopiedUserItems(SelectedDiagramItemCollection selectedItems, ObservableCollection<ItemModelBase> models)
        {
            CopiedUserItems.Clear();

            foreach (var item in selectedItems)
            {
                if (item is DiagramNode)
                {
                    CopiedUserItems.Add(item as DiagramNode);
                }
            }

            ReplaceCopiedUserModels(models);
        }

        public static void ClearCopiedUserItems()
        {
            CopiedUserItems.Clear();
            CopiedUserModels.Clear();
        }

        private static void ReplaceCopiedUserModels(ObservableCollection<ItemModelBase> models)
        {
            CopiedUserModels.Clear();

            if (models == null)
            {
                return;
            }

            var copiedModels = Common.Helper.CopyObject.DeepCopy(models);
            foreach (var item in copiedModels)
            {
                item.ItemGUID = new Guid();
            }

            CopiedUserModels.AddRange(copiedModels);
        }

    }
}
