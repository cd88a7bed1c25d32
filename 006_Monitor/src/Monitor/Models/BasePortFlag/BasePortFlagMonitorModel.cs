/*
 * Groups port or flag entries into rows of sixteen per program number and routes each monitored
 * 16-bit word to the row that holds its numbers. Initialized builds the global rows with program
 * number 0 first, then the same local ranges again for each program from 1 to ProgramCount. Each
 * row is resolved through the Unity container with "programNo" and "no" overrides.
 * SetMonitoringValue later picks a row by program number and contained number and hands it the
 * word to split into bits.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Monitor.Models.BasePortFlag
{
    public abstract class BasePortFlagMonitorModel : BaseMonitorModel
    {
        public List<BasePortFlagRowModel> RowModels { get; private set; } = new List<BasePortFlagRowModel>();

        public BasePortFlagMonitorModel(IUnityContainer container)
            : base(container)
        {
        }

        protected void Initialized(IUnityContainer container, Type rowModelType, IEnumerable<MonitorNumberRange> globalRanges, IEnumerable<MonitorNumberRange> localRanges)
        {
            if (globalRanges != null)
            {
                // グローバル
                foreach (var range in globalRanges)
                {
                    AddRowModels(container, rowModelType, 0, range.MinNo, range.MaxNo);
                }
            }

            if (localRanges != null)
            {
                // ローカル
                for (var programNo = 1; programNo <= ProgramCount; programNo++)
                {
                    foreach (var range in localRanges)
                    {
                        AddRowModels(container, rowModelType, programNo, range.MinNo, range.MaxNo);
                    }
                }
            }

            SetRangeString(globalRanges, localRanges);
        }

        private void AddRowModels(IUnityContainer container, Type rowModelType, int programNo, int minNo, int maxNo)
        {
            const int RowModelCount = 16;

            // The inner loop advances no by sixteen per pass, and numbers past maxNo leave null
            // slots. For example, range 0..20 gives one row for 0..15 and one for 16..20 with
            // eleven empty slots.
            for (var no = minNo; no <= maxNo;)
            {
                var noArray = new int?[RowModelCount];
                for (var i = 0; i < RowModelCount; i++)
                {
                    if (no <= maxNo)
                    {
                        noArray[i] = no;

                    }
                    no++;
                }

                var model = container.Resolve(rowModelType,
                                              new ParameterOverride("programNo", programNo),
                                              new ParameterOverride("no", noArray)) as BasePortFlagRowModel;

                RowModels.Add(model);
            }
        }

        public void SetMonitoringValue(int programNo, int startNo, ushort value)
        {
            // startNo may be any number in the row, not only its first. If no row matches, nothing
            // is set. SingleOrDefault throws when two rows of the same program hold that number,
            // as overlapping ranges would cause.
            RowModels.Where(rowModel => rowModel.ProgramNo == programNo)
                     .SingleOrDefault(rowModel => rowModel.Models.Select(model => model?.No).Contains(startNo))?.Set(value);
        }
    }
}
