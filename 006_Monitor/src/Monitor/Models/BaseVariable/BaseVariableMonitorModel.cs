/*
 * Creates one variable model per number in the given ranges, resolving the requested type through
 * the Unity container with "programNo" and "no" overrides. Global ranges come first with program
 * number 0, then local ranges repeated for every program from 1 to ProgramCount. Both range
 * collections are enumerated directly, so neither may be null.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.Base;
using System;
using System.Collections.Generic;

namespace Monitor.Models.BaseVariable
{
    public abstract class BaseVariableMonitorModel : BaseMonitorModel
    {
        public List<BaseVariableModel> VariableModels { get; private set; } = new List<BaseVariableModel>();

        public BaseVariableMonitorModel(IUnityContainer container)
            : base(container)
        {
        }

        protected void Initialize(IUnityContainer container, Type variableModelType, IEnumerable<MonitorNumberRange> globalRanges, IEnumerable<MonitorNumberRange> localRanges)
        {
            // グローバル
            foreach (var range in globalRanges)
            {
                for (var no = range.MinNo; no <= range.MaxNo; no++)
                {
                    var model = container.Resolve(variableModelType,
                                                  new ParameterOverride("programNo", 0),
                                                  new ParameterOverride("no", no)) as BaseVariableModel;
                    VariableModels.Add(model);
                }
            }

            // ローカル
            foreach (var range in localRanges)
            {
                for (var no = range.MinNo; no <= range.MaxNo; no++)
                {
                    // Local models are ordered by number first, then by program. For example,
                    // range 1..2 with two programs yields (1,1), (2,1), (1,2), (2,2) as (program,
                    // number).
                    for (var programNo = 1; programNo <= ProgramCount; programNo++)
                    {
                        var model = container.Resolve(variableModelType,
                                                      new ParameterOverride("programNo", programNo),
                                                      new ParameterOverride("no", no)) as BaseVariableModel;
                        VariableModels.Add(model);
                    }
                }
            }

            SetRangeString(globalRanges, localRanges);
        }
    }
}
