/*
 * Builds the grid of output port states for the view. The list is filled once at construction and
 * rebuilt on each UpdateOutputPortList call. Ports are read from the model one at a time and
 * grouped into rows of sixteen. Each row is keyed by its first port number and holds one state per
 * column. Two port ranges are covered, giving 19 rows for the first range and 188 for the second.
 */
using IoOutputSetting.Models;
using System;

namespace IoOutputSetting.ViewModels
{
    public class OutputPortListClass : BindableBase
    {
        private MainModelClass MainModel { get; set; }
        /// <summary>
        /// Bound row collection. UpdateOutputPortList clears it and refills it from the model, so
        /// rows are never patched one by one.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OutputListItemsClass> Data { get; set; } = new System.Collections.ObjectModel.ObservableCollection<OutputListItemsClass>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">MainModelClass</param>
        public OutputPortListClass(MainModelClass model)
        {
            this.MainModel = model;
            UpdateOutputPortList();
        }
        /// <summary>
        /// データを更新する
        /// </summary>
        public void UpdateOutputPortList()
        {
            Data.Clear();
            // One scratch buffer serves every row. Each block of sixteen states is assigned into
            // the new row's properties before the next block overwrites the buffer.
            Common.Enum.PortStatus[] status = new Common.Enum.PortStatus[16];

            // 出力
            for (int basePort = 300; basePort <(300+303); basePort += 16)
            {
                // The first range runs while base < 603, giving bases 300, 316, …, 588. That is 19
                // rows, and the last one covers ports 588 to 603.
                for(int offset = 0; offset<16; offset++)
                {
                    status[offset] = this.MainModel.GetOutputPortStatus(basePort + offset);
                }

                // Column n of a row shows port base + n − 1. PortNumber holds only the block's
                // first port.
                Data.Add(new OutputListItemsClass(this.MainModel)
                {
                    PortNumber = basePort,
                    SelectedColumn1ImageFile = status[0],
                    SelectedColumn2ImageFile = status[1],
                    SelectedColumn3ImageFile = status[2],
                    SelectedColumn4ImageFile = status[3],
                    SelectedColumn5ImageFile = status[4],
                    SelectedColumn6ImageFile = status[5],
                    SelectedColumn7ImageFile = status[6],
                    SelectedColumn8ImageFile = status[7],
                    SelectedColumn9ImageFile = status[8],
                    SelectedColumn10ImageFile = status[9],
                    SelectedColumn11ImageFile = status[10],
                    SelectedColumn12ImageFile = status[11],
                    SelectedColumn13ImageFile = status[12],
                    SelectedColumn14ImageFile = status[13],
                    SelectedColumn15ImageFile = status[14],
                    SelectedColumn16ImageFile = status[15]

                });
            }

            // The second range runs while base < 7007, giving bases 4000, 4016, …, 6992. That is
            // 188 rows, and the last one covers ports 6992 to 7007.
            for (int basePort = 4000; basePort < (4000 + 3007); basePort += 16)
            {
                for (int offset = 0; offset < 16; offset++)
                {
                    status[offset] = this.MainModel.GetOutputPortStatus(basePort + offset);
                }

                Data.Add(new OutputListItemsClass(this.MainModel)
                {
                    PortNumber = basePort,
                    SelectedColumn1ImageFile = status[0],
                    SelectedColumn2ImageFile = status[1],
                    SelectedColumn3ImageFile = status[2],
                    SelectedColumn4ImageFile = status[3],
                    SelectedColumn5ImageFile = status[4],
                    SelectedColumn6ImageFile = status[5],
                    SelectedColumn7ImageFile = status[6],
                    SelectedColumn8ImageFile = status[7],
                    SelectedColumn9ImageFile = status[8],
                    SelectedColumn10ImageFile = status[9],
                    SelectedColumn11ImageFile = status[10],
                    SelectedColumn12ImageFile = status[11],
                    SelectedColumn13ImageFile = status[12],
                    SelectedColumn14ImageFile = status[13],
                    SelectedColumn15ImageFile = status[14],
                    SelectedColumn16ImageFile = status[15]

                });
            }
        }
    }
}
