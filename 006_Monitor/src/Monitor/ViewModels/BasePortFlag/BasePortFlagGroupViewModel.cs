/*
 * Group view model for port and flag monitors. It creates one row view model per row model of a
 * program and rebinds those same row view models by position when the program number or the
 * running state changes. After each such change, and whenever the visible rows change, it rebuilds
 * the number ranges that the shared monitor model should read. The selection drives ToZeroCommand
 * and ToOneCommand, which are enabled only when exactly one port flag is selected. The selection
 * also moves tooltips from the previously selected items to the newly selected ones.
 */
using Microsoft.Practices.Unity;
using Monitor.Models;
using Monitor.Models.BasePortFlag;
using Monitor.ViewModels.Base;
using Monitor.Views.BasePortFlag;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Monitor.ViewModels.BasePortFlag
{
    public abstract class BasePortFlagGroupViewModel : BaseGroupViewModel
    {
        protected BasePortFlagMonitorModel monitorModel;

        /// <summary>
        /// Each assignment immediately rebuilds this group's visible number ranges in the monitor
        /// model.
        /// </summary>
        public IEnumerable<BasePortFlagRowViewModel> VisibleRowViewModels
        {
            get => visibleRowViewModels;
            internal set
            {
                visibleRowViewModels = value;
                SendVisibleNoToModel();
            }
        }

        private IEnumerable<BasePortFlagRowViewModel> visibleRowViewModels = new List<BasePortFlagRowViewModel>();


        public IEnumerable<BasePortFlagViewModel> SelectPortFlagViewModels
        {
            get
            {
                return selectPortFlagViewModels;
            }
            internal set
            {
                // Runs only when SetProperty reports a change. It refreshes the commands'
                // CanExecute state (ReleaseCommand may be null), clears the tooltips of the old
                // selection, gives each newly selected item a tooltip built from the whole
                // selection, and then remembers the selection so the next change can clear it.
                if (SetProperty(ref selectPortFlagViewModels, value))
                {
                    ToZeroCommand.RaiseCanExecuteChanged();
                    ToOneCommand.RaiseCanExecuteChanged();
                    ReleaseCommand?.RaiseCanExecuteChanged();

                    prevSelectPortFlagViewModels.ToList().ForEach(viewModel =>
                    {
                        viewModel.SetToopTip(null);
                    });

                    SelectPortFlagViewModels.ToList().ForEach(viewMode =>
                    {
                        viewMode.SetToopTip(SelectPortFlagViewModels);
                    });
                    prevSelectPortFlagViewModels = SelectPortFlagViewModels;
                }

            }
        }
        private IEnumerable<BasePortFlagViewModel> selectPortFlagViewModels = new List<BasePortFlagViewModel>();

        /// <summary>
        /// The selection whose tooltips were last set, kept so that those tooltips can be cleared
        /// when the selection changes.
        /// </summary>
        private IEnumerable<BasePortFlagViewModel> prevSelectPortFlagViewModels = new List<BasePortFlagViewModel>();


        /// <summary>
        /// With no monitor model, the Change procedures and SendVisibleNoToModel return at once,
        /// and both commands do nothing.
        /// </summary>
        public BasePortFlagGroupViewModel() : base(null, null)
        {
            ToZeroCommand = new DelegateCommand(() => { });
            ToOneCommand = new DelegateCommand(() => { });
        }

        public BasePortFlagGroupViewModel(IUnityContainer container, BasePortFlagMonitorModel monitorModel, int? programNo, Type rowViewModelType) : base(container, monitorModel)
        {
            this.monitorModel = monitorModel;

            RowViewModels = new List<BasePortFlagRowViewModel>();
            // A null program number takes program 1's rows as the template; otherwise the rows of
            // the given program are used. For example, programNo 0 selects the rows with ProgramNo
            // 0. The number of row view models is fixed here and reused for every later program.
            foreach (var rowModel in this.monitorModel.RowModels.Where(row => row.ProgramNo == (programNo ?? 1)))
            {
                var vm = container.Resolve(
                    rowViewModelType,
                    new ParameterOverride("rowModel", rowModel)
                    ) as BasePortFlagRowViewModel;
                RowViewModels.Add(vm);
            }

            ProgramNo = programNo;
            DisplayFormatVisibility = System.Windows.Visibility.Visible;
            
            ToZeroCommand = new DelegateCommand(ExecutoToZeroCommand, CanExecuteCommand);
            ToOneCommand = new DelegateCommand(ExecuteToOneCommand, CanExecuteCommand);
        }

        protected override void ChangeProgramNoProc()
        {
            if (monitorModel == null)
            {
                return;
            }

            // Without a program, each row is detached from its model and marked not running.
            if (ProgramNo == null)
            {
                foreach (var rowViewModel in RowViewModels)
                {
                    rowViewModel.SetRowModel(null);
                    rowViewModel.SetIsProgramRunning(false);
                }
            }
            else
            {
                // Rebinds by position: the i-th row view model gets the i-th row model of the new
                // program. ElementAt throws if that program has fewer row models than
                // RowViewModels.Count.
                var rowModels = monitorModel?.RowModels.Where(rowModel => rowModel.ProgramNo == ProgramNo)?.ToList();
                for (int i = 0; i < RowViewModels.Count; i++)
                {
                    RowViewModels[i].SetRowModel(rowModels?.ElementAt(i));
                    RowViewModels[i].SetIsProgramRunning(IsProgramRunning);
                }
            }

            // Ranges are rebuilt after rebinding, so they reflect the new program and running
            // state.
            SendVisibleNoToModel();
        }

        protected override void ChangeIsProgramRunningProc()
        {
            if (monitorModel == null)
            {
                return;
            }

            RowViewModels.ForEach(rowViewModel =>
            {
                rowViewModel.SetIsProgramRunning(IsProgramRunning);
            });

            SendVisibleNoToModel();
        }

        protected override bool IsCorrectDisplayNumberProc(int displayNumber)
        {
            // Matches the first row whose non-null bits contain the number. For example, if row 2
            // holds bits 16 to 23, displayNumber 18 sets DisplayRowIndex to 2 and returns true.
            var rowViewModel = RowViewModels.FirstOrDefault(
                row => row.Bit.Where(bit => bit != null).Select(bit => bit.No).Contains(displayNumber));
            if (rowViewModel != null)
            {
                DisplayRowIndex = RowViewModels.IndexOf(rowViewModel);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Holds the model's lock for the whole read-modify-write, because several groups share one
        /// VisibleNumberRanges list.
        /// </summary>
        protected void SendVisibleNoToModel()
        {
            if (monitorModel == null)
            {
                return;
            }

            lock (monitorModel.VisibleNumberRangesLockObj)
            {
                int[] visibleNos = new int[] { };

                // Numbers are gathered only when a program is set and running; otherwise the array
                // stays empty and this group's ranges drop out of the list.
                if (ProgramNo != null && IsProgramRunning)
                {
                    visibleNos = VisibleRowViewModels.SelectMany(vm => vm.Bit).Where(vm => vm != null).Select(vm => vm.No).OrderBy(no => no).ToArray();
                }

                var visibleNumberRanges = new List<MonitorNumberRange>();
                // The program 0 group keeps the entries of non-zero programs, and any other group,
                // including one with a null program, keeps the program 0 entries. So each group
                // replaces only its own part of the shared list.
                if (ProgramNo == 0)
                {
                    visibleNumberRanges.AddRange(monitorModel.VisibleNumberRanges.Where(range => range.ProgramNo != 0));
                }
                else
                {
                    visibleNumberRanges.AddRange(monitorModel.VisibleNumberRanges.Where(range => range.ProgramNo == 0));
                }

                // Splits the sorted numbers into runs of consecutive values. For example,
                // [3,4,5,9,10] gives (3,5) when 5 is followed by 9, and then (9,10) after the
                // loop.
                if (ProgramNo != null && visibleNos.Any())
                {
                    int start = visibleNos[0];
                    for (int i = 1; i < visibleNos.Length; i++)
                    {
                        if (visibleNos[i - 1] != visibleNos[i] - 1)
                        {
                            int end = visibleNos[i - 1];
                            visibleNumberRanges.Add(new MonitorNumberRange((int)programNo, start, end));
                            start = visibleNos[i];
                        }
                    }

                    int lastEnd = visibleNos.Last();
                    visibleNumberRanges.Add(new MonitorNumberRange((int)programNo, start, lastEnd));
                }
                // The list is replaced as a whole while the lock is still held.
                monitorModel.VisibleNumberRanges = visibleNumberRanges;
            }
        }

        protected void ExecutoToZeroCommand()
        {
            // Acts on the first selected item, which CanExecuteCommand requires to be the only
            // one.
            SelectPortFlagViewModels.FirstOrDefault()?.ExecuteToZero();
        }

        protected void ExecuteToOneCommand()
        {
            SelectPortFlagViewModels.FirstOrDefault()?.ExecuteToOne();
        }

        protected bool CanExecuteCommand()
        {
            // Both an empty selection and a selection of several items disable the commands.
            return SelectPortFlagViewModels.Count() == 1;
        }
    }
}
