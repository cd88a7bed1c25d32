using System.Collections.ObjectModel;

namespace SelCommand
{
    /// <summary>
    /// 軸グループ構成データクラス
    /// </summary>
    public class AxisGroupData
    {
        /// <summary>
        /// 駆動軸
        /// </summary>
        public bool[] AxisPattern = new bool[8];

        /// <summary>
        /// ユニット
        /// </summary>
        public int[] SlaveUnit = new int[8];

        /// <summary>
        /// 軸
        /// </summary>
        public int[] UnitAxis = new int[8];

        /// <summary>
        /// アクチュエータ名称
        /// </summary>
        public string[] ActuatorName = new string[8];

        /// <summary>
        /// 最高速度（コンバート前）
        /// </summary>
        public int[] VlmxValue = new int[8];
        /// <summary>
        /// 最高加速度_最高速度の1%以下/s
        /// </summary>
        public int[] AcmxMaxValue1 = new int[8];
        /// <summary>
        /// 最高加速度_最高速度の1%以下？
        /// </summary>
        public int[] AcmxMaxValue2 = new int[8];
        /// <summary>
        /// 最高加速度_最高速度の1%以下/s
        /// </summary>
        public int[] AcmxMaxValue3 = new int[8];
        /// <summary>
        /// 最高加速度_最高速度の1%以下/s
        /// </summary>
        public int[] AcmxMaxValue4 = new int[8];
        /// <summary>
        /// 最高加速度_最高速度の1%以下/s
        /// </summary>
        public int[] AcmxMinValue1 = new int[8];
        /// <summary>
        /// 最高加速度_最高速度の1%以下？
        /// </summary>
        public int[] AcmxMinValue2 = new int[8];
        /// <summary>
        /// 最低加速度_最低速度の1%以下
        /// </summary>
        public int[] AcmxMinValue3 = new int[8];
        /// <summary>
        /// 最低加速度_最高速度の1%以下
        /// </summary>
        public int[] AcmxMinValue4 = new int[8];

        /// <summary>
        /// 押し付けトルクリミット（コンバート前）
        /// </summary>
        public int[] PushTorqueLimit = new int[8];

        /// <summary>
        /// ゾーンマックス座標1
        /// </summary>
        public int[] ZoneMax1 = new int[8];
        /// <summary>
        /// ゾーンマックス座標2
        /// </summary>
        public int[] ZoneMax2 = new int[8];
        /// <summary>
        /// ゾーンマックス座標3
        /// </summary>
        public int[] ZoneMax3 = new int[8];
        /// <summary>
        /// ゾーンマックス座標4
        /// </summary>
        public int[] ZoneMax4 = new int[8];
        /// <summary>
        /// ゾーンミニ座標1
        /// </summary>
        public int[] ZoneMin1 = new int[8];
        /// <summary>
        /// ゾーンミニ座標2
        /// </summary>
        public int[] ZoneMin2 = new int[8];
        /// <summary>
        /// ゾーンミニ座標3
        /// </summary>
        public int[] ZoneMin3 = new int[8];
        /// <summary>
        /// ゾーンミニ座標4
        /// </summary>
        public int[] ZoneMin4 = new int[8];
        /// <summary>
        /// ゾーンアウト座標1
        /// </summary>
        public int[] ZoneOut1 = new int[8];
        /// <summary>
        /// ゾーンアウト座標2
        /// </summary>
        public int[] ZoneOut2 = new int[8];
        /// <summary>
        /// ゾーンアウト座標3
        /// </summary>
        public int[] ZoneOut3 = new int[8];
        /// <summary>
        /// ゾーンアウト座標4
        /// </summary>
        public int[] ZoneOut4 = new int[8];

        /// <summary>
        /// ゾーン信号出力専用I/Oポート戦略ポート（ポジションNo.）
        /// </summary>
        public Collection<Collection<int>> OutPortOutdt = new Collection<Collection<int>>();

        /// <summary>
        /// ゾーン信号出力専用I/Oポート戦略ポート２（ポジションNo.）
        /// </summary>
        public Collection<Collection<int>> OutPortOutdtArea2 = new Collection<Collection<int>>();

        /// <summary>
        /// オーバーロード警告時間閾値（コンバート前）
        /// </summary>
        public int[] OverLoadWrn = new int[8];

        /// <summary>
        /// ソフトリミット＋
        /// </summary>
        public int[] SoftLimitMax = new int[8];

        /// <summary>
        /// ソフトリミット－
        /// </summary>
        public int[] SoftLimitMin = new int[8];

        /// <summary>
        /// AVD速度ユーザパラメータ初期値（コンバート前）
        /// </summary>
        public int[] AvdMaxVelocity = new int[8];

        /// <summary>
        /// AVD加速度ユーザパラメータ初期値Max（コンバート前）
        /// </summary>
        public int[] AvdMaxAcceleration = new int[8];

        /// <summary>
        /// AVD減速度ユーザパラメータ初期値Max（コンバート前）
        /// </summary>
        public int[] AvdMaxDeceleration = new int[8];

        /// <summary>
        /// AVD速度ユーザパラメータ初期値
        /// </summary>
        public int[] AvdInitVelocity = new int[8];

        /// <summary>
        /// AVD加速度ユーザパラメータ初期値
        /// </summary>
        public int[] AvdInitAcceleration = new int[8];

        /// <summary>
        /// AVD減速度ユーザパラメータ初期値
        /// </summary>
        public int[] AvdInitDeceleration = new int[8];

        /// <summary>
        /// 押し付けトルクリミット最大値
        /// </summary>
        public int[] PushTorqueLimitMax = new int[8];

        /// <summary>
        /// 位置決め幅初期値（速度選択）
        /// </summary>
        public int[] PbndInitialValue = new int[8];
    }
}
