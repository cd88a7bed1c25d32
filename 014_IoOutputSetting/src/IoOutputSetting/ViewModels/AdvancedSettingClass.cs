/*
 * Turns the model's ByteSwap and WordSwap booleans into integer settings for data binding. Both
 * properties read and write straight through to the shared MainModelClass instance, so no copy of
 * the flags is kept here, and each setter raises a change notification after updating the model.
 */
using System;
using System.Windows.Threading;

using IoOutputSetting.Common.Enum;
using IoOutputSetting.Properties;


namespace IoOutputSetting.ViewModels
{
    using Models;

    public class AdvancedSettingClass : BindableBase
    {
        private MainModelClass MainModel { get; set; }

        public AdvancedSettingClass(MainModelClass model)
        {
            this.MainModel = model;
        }

        /////////////////////////////////////////////////////////////////////
        // ByteSwap
        /////////////////////////////////////////////////////////////////////

        public Int32 ByteSwapSetting
        {
            get
            {
                var setting = 0;
                // A true flag reads as 1 and a false flag reads as 0.
                if (MainModel.ByteSwap == true)
                {
                    setting = 1;
                }
                return setting;
            }

            set
            {
                var swapSetting = false;
                // Only 1 sets the flag; any other value, such as 0, 2 or -1, clears it, so the
                // getter then reads back 0.
                if (value == 1)
                {
                    swapSetting = true;
                }
                MainModel.ByteSwap = swapSetting;
                OnPropertyChanged(nameof(ByteSwapSetting));
            }
        }

        /////////////////////////////////////////////////////////////////////
        // WordSwap
        /////////////////////////////////////////////////////////////////////

        public Int32 WordSwapSetting
        {
            get
            {
                var setting = 0;
                if (MainModel.WordSwap == true)
                {
                    setting = 1;
                }
                return setting;
            }

            set
            {
                var swapSetting = false;
                if (value == 1)
                {
                    swapSetting = true;
                }
                MainModel.WordSwap = swapSetting;
                OnPropertyChanged(nameof(WordSwapSetting));
            }
        }
    }
}
