/*
 * Group view model for variable monitors. It creates one variable view model per variable of a
 * program and rebinds them by position when the program changes. It also rebuilds the visible
 * number ranges in the shared monitor model and runs a background symbol fetch. The fetch runs
 * only while the group is visible, has a program number and the program is running. Changes to
 * Visibility, ProgramNo or the running state go through StartStopSymbolGetProc, which cancels the
 * fetch or starts it again. The fetch reads symbols in blocks of consecutive variable numbers and
 * writes them into the view models.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BaseVariable;
using Monitor.ViewModels.Base;
using Monitor.Views.BaseVariable;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Monitor.Models;
using IFR;
using Common;

namespace Monitor.ViewModels.BaseVariable
{
    public abstract class BaseVariableGroupViewModel : BaseGroupViewModel
    {
        protected BaseVariableMonitorModel monitorModel;

        /// <summary>
        /// Source for the running symbol fetch, or null when none is running. It is replaced only
        /// under lockObj.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// Write-only. Only a real change of value starts or stops the symbol fetch.
        /// </summary>
        public System.Windows.Visibility Visibility { set { if (visibility != value) { visibility = value; StartStopSymbolGetProc(); } } }
        public System.Windows.Visibility visibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Each assignment rebuilds the ranges. Unlike the port flag group, the numbers are not
        /// sorted here, so runs follow the order of this list.
        /// </summary>
        public List<BaseVariableViewModel> VisibleVariableViewModels
        {
            get => visibleVariableViewModels;
            internal set
            {
                visibleVariableViewModels = value;
                SendVisibleNoToModel();
            }
        }
        private List<BaseVariableViewModel> visibleVariableViewModels = new List<BaseVariableViewModel>();

        /// <summary>
        /// Serializes StartStopSymbolGetProc, which can be reached from changes of visibility,
        /// program number and running state.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// The program whose fetch was last started, or -1 once fetching has stopped. It lets a
        /// repeated call for the same program keep the current fetch.
        /// </summary>
        private int getSymbolPrgNo = -1;

        public BaseVariableGroupViewModel() : base(null, null) { }

        public BaseVariableGroupViewModel(IUnityContainer container, BaseVariableMonitorModel monitorModel, int? programNo, Type variableViewModelType) : base(container, monitorModel)
        {
            this.monitorModel = monitorModel;

            VariableViewModels = new List<BaseVariableViewModel>();
            // View models receive only their number here. They are bound to models later by
            // SetReceiveModelPropertyChanged in ChangeProgramNoProc.
            foreach (var variableModel in monitorModel.VariableModels.Where(model => model.ProgramNo == (programNo ?? 1)))
            {
                var vm = (BaseVariableViewModel)container.Resolve(
                    variableViewModelType,
                    new ParameterOverride("no", variableModel.No)
                    );
                VariableViewModels.Add(vm);
            }

            ProgramNo = programNo;
            DisplayFormatVisibility = System.Windows.Visibility.Collapsed;
        }

        protected override void ChangeProgramNoProc()
        {
            if (monitorModel == null)
            {
                return;
            }

            // Without a program, each view model is unbound from its model and marked not running.
            if (ProgramNo == null)
            {
                foreach (var variableViewModel in VariableViewModels)
                {
                    variableViewModel.SetReceiveModelPropertyChanged(null);
                    variableViewModel.SetIsProgramRunning(false);
                }
            }
            else
            {
                // Rebinds by position, so the new program needs at least as many variable models
                // as VariableViewModels.Count, or ElementAt throws.
                var variableModels = monitorModel?.VariableModels.Where(variableModel => variableModel.ProgramNo == ProgramNo)?.ToList();
                for (int i = 0; i < VariableViewModels.Count; i++)
                {
                    VariableViewModels[i].SetReceiveModelPropertyChanged(variableModels?.ElementAt(i));
                    VariableViewModels[i].SetIsProgramRunning(IsProgramRunning);
                }
            }

            // Ranges are rebuilt first, and then the symbol fetch is restarted or stopped for the
            // new program.
            SendVisibleNoToModel();
            StartStopSymbolGetProc();
        }

        protected override void ChangeIsProgramRunningProc()
        {
            VariableViewModels.ForEach(variableViewModel =>
            {
                variableViewModel.SetIsProgramRunning(IsProgramRunning);
            });

            SendVisibleNoToModel();
            StartStopSymbolGetProc();
        }

        protected override bool IsCorrectDisplayNumberProc(int displayNumber)
        {
            // Matches on the variable number itself, and the index of the match becomes
            // DisplayRowIndex.
            var variableViewModel = VariableViewModels.FirstOrDefault(variable => variable.No == displayNumber);
            if (variableViewModel != null)
            {
                DisplayRowIndex = VariableViewModels.IndexOf(variableViewModel);
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void SendVisibleNoToModel()
        {
            if (monitorModel == null)
            {
                return;
            }

            lock (monitorModel.VisibleNumberRangesLockObj)
            {
                List<MonitorNumberRange> visibleNumberRanges
                    = new List<MonitorNumberRange>();

                // Keeps the other groups' part of the shared list, as in the port flag group:
                // program 0 keeps non-zero entries and any other group keeps the program 0
                // entries.
                if (ProgramNo == 0)
                {
                    visibleNumberRanges.AddRange(monitorModel.VisibleNumberRanges.Where(range => range.ProgramNo != 0));
                }
                else
                {
                    visibleNumberRanges.AddRange(monitorModel.VisibleNumberRanges.Where(range => range.ProgramNo == 0));
                }

                // Runs are cut wherever the next number is not one more than the previous one. For
                // example, Nos [10,11,12,20] give the ranges (10,12) and (20,20).
                if (ProgramNo != null && IsProgramRunning && VisibleVariableViewModels.Any())
                {
                    int start = VisibleVariableViewModels[0].No;
                    for (int i = 1; i < VisibleVariableViewModels.Count(); i++)
                    {
                        if (VisibleVariableViewModels[i - 1].No != VisibleVariableViewModels[i].No - 1)
                        {
                            int end = VisibleVariableViewModels[i - 1].No;
                            visibleNumberRanges.Add(new MonitorNumberRange((int)programNo, start, end));
                            start = VisibleVariableViewModels[i].No;
                        }
                    }

                    int lastEnd = VisibleVariableViewModels.Last().No;
                    visibleNumberRanges.Add(new MonitorNumberRange((int)programNo, start, lastEnd));
                }
                monitorModel.VisibleNumberRanges = visibleNumberRanges;
            }
        }

        private void StartStopSymbolGetProc()
        {
            lock (lockObj)
            {
                // Stopping cancels and discards the token and resets getSymbolPrgNo to -1, so a
                // later start is never skipped. It also blanks every symbol.
                if (visibility != System.Windows.Visibility.Visible ||
                    ProgramNo == null || IsProgramRunning == false)
                {
                    tokenSource?.Cancel();
                    tokenSource?.Dispose();
                    tokenSource = null;
                    getSymbolPrgNo = -1;
                    VariableViewModels.ForEach(vm =>
                    {
                        vm.ClearSymbol();
                    });
                    return;
                }

                // A fetch for this program was already started, so it is left running.
                if (getSymbolPrgNo == ProgramNo)
                {
                    return;
                }

                // The previous fetch is cancelled before the new one starts. The token goes into
                // the state object, where it is checked between reads, and into StartNew, which
                // skips the task if the token is cancelled before it starts.
                tokenSource?.Cancel();
                tokenSource?.Dispose();
                tokenSource = null;
                getSymbolPrgNo = (int)ProgramNo;
                tokenSource = new CancellationTokenSource();
                Task.Factory.StartNew(
                    GetSymbolProc,
                    new KeyValuePair<CancellationToken, int>(tokenSource.Token, getSymbolPrgNo),
                    tokenSource.Token);
            }
        }

        private void GetSymbolProc(object obj)
        {
            var token = ((KeyValuePair<CancellationToken, int>)obj).Key;
            var prgNo = ((KeyValuePair<CancellationToken, int>)obj).Value;

            var log = string.Format("Start get symbol: {0} PrgNo.{1}", GetType().Name, prgNo);
            Logger.GetLogger().Info(log);

            VariableViewModels.ForEach(vm =>
            {
                vm.ClearSymbol();
            });

            // Maps a position in the current batch (from 0) to an index in VariableViewModels. A
            // batch grows while the numbers stay consecutive. It is flushed at 16 entries, at the
            // last item, or at a gap. A gap does not advance i, so the item after the gap starts
            // the next batch. For example, Nos 1,2,3,7 give the batch {0:0,1:1,2:2} and then
            // {0:3}.
            var indexDic = new Dictionary<int, int>();
            int i = 0;
            while (i < VariableViewModels.Count)
            { 
                bool isGetExecute = false;
                if (!indexDic.Any() || VariableViewModels[indexDic.Values.Last()].No + 1 == VariableViewModels[i].No)
                {
                    indexDic.Add(indexDic.Count, i);
                    if (indexDic.Count == 16 || i == VariableViewModels.Count - 1)
                    {
                        isGetExecute = true;
                    }
                    i++;
                }
                else
                {
                    isGetExecute = true;
                }

                if (isGetExecute)
                {
                    // The first view model's bound model performs the read for the whole batch. It
                    // asks for indexDic.Count symbols starting at the batch's first number and
                    // program prgNo.
                    var symbols = VariableViewModels.First().GetSymbol(VariableViewModels[indexDic.Values.First()].No , indexDic.Count, prgNo);
                    // Cancellation is checked only after each read, so a cancelled fetch returns
                    // without writing that batch.
                    if (token.IsCancellationRequested)
                    {
                        log = string.Format("Abort get symbol: {0} PrgNo.{1}", GetType().Name, prgNo);
                        Logger.GetLogger().Info(log);
                        return;
                    }

                    foreach(var dic in indexDic)
                    {
                        // Symbols are indexed by batch position. A null result sets each symbol in
                        // the batch to null.
                        VariableViewModels[dic.Value].SetSymbol(symbols != null ? symbols[dic.Key] : null);
                    }

                    indexDic.Clear();
                }
            }

            log = string.Format("Finish get symbol: {0} PrgNo.{1}", GetType().Name, prgNo);
            Logger.GetLogger().Info(log);
        }
    }
}
