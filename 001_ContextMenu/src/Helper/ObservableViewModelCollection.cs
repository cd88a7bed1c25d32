/*
 * Keeps a collection of view models in step with a source collection of models, building each view
 * model with the supplied factory. The constructor copies the source once. If the source raises
 * collection-change events, each event is replayed here by index, and anything that cannot be
 * mapped by index falls back to rebuilding the whole list from the source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Common.Helper
{
    /// <summary>
    /// Model のコレクションに追従する ViewModel のコレクション
    /// </summary>
    public class ObservableViewModelCollection<TViewModel, TModel> : ObservableCollection<TViewModel>
    {
        private readonly IEnumerable<TModel> _source;
        private readonly Func<TModel, TViewModel> _viewModelFactory;

        public ObservableViewModelCollection(IEnumerable<TModel> source, Func<TModel, TViewModel> viewModelFactory)
            : base(source.Select(viewModelFactory))
        {
            _source = source;
            _viewModelFactory = viewModelFactory;
            if (source is INotifyCollectionChanged notify) notify.CollectionChanged += OnSourceCollectionChanged;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Items are inserted at consecutive positions from NewStartingIndex; an Add that
                // reports index -1 falls through to default and rebuilds.
                case NotifyCollectionChangedAction.Add when e.NewStartingIndex >= 0:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        Insert(e.NewStartingIndex + i, _viewModelFactory((TModel)e.NewItems[i]));
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (e.OldItems.Count == 1)
                        Move(e.OldStartingIndex, e.NewStartingIndex);
                    else
                        Reset();
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0:
                    // Removing at the same index each time works because later items shift down:
                    // removing 3 items from index 2 takes out original positions 2, 3 and 4.
                    for (int i = 0; i < e.OldItems.Count; i++)
                        RemoveAt(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace when e.NewStartingIndex >= 0:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        this[e.NewStartingIndex + i] = _viewModelFactory((TModel)e.NewItems[i]);
                    break;
                default:
                    Reset();
                    break;
            }
        }

        /// <summary>
        /// A rebuild creates new view models for every model, so any state held only in the old
        /// view models is lost.
        /// </summary>
        private void Reset()
        {
            Clear();
            foreach (var model in _source) Add(_viewModelFactory(model));
        }
    }
}
