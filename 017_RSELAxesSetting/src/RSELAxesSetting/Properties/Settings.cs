using System.Configuration;

namespace RselAxesSetting.Properties
{
    /// <summary>
    /// ユーザー設定(ウィンドウ位置)
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized serializes access to this single shared instance across threads.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// 10 applies until a user-scoped value has been saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public double WindowLeft
        {
            get { return (double)this[nameof(WindowLeft)]; }
            set { this[nameof(WindowLeft)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public double WindowTop
        {
            get { return (double)this[nameof(WindowTop)]; }
            set { this[nameof(WindowTop)] = value; }
        }
    }
}
