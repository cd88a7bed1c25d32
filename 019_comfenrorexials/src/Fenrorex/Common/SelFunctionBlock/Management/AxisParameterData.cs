/*
 * Holds one set of axis parameters in fixed shapes. Every per-axis list is built with eight
 * entries. The slotted tables hold three AVD slots, four acceleration/deceleration slots and four
 * zone slots, and each slot is again eight entries wide. Data moves in and out only as new
 * collections: getters build a new collection from the stored one, and setters copy their argument
 * into a new collection before storing it, so adding or replacing entries on one side does not
 * reach the other. Setters then pad the stored list up to eight through
 * ExpandFailureShortageAxisList, and axis, zone and slot numbers are one-based, turned into
 * indexes by subtracting one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Common.SelFunctionBlock.SubData;

namespace Fenrorex.Common.SelFunctionBlock.Management
{

	/// <summary>
	/// 軸パラメータの管理クラス
	/// </summary>
	public class AxisParameterData
	{

		/// <summary>
		/// 軸AVD保持軸数（最大値）
		/// </summary>
		private const byte MaxNoAxisAvdMax = 3;

		/// <summary>
		/// ゾーン保持数（最大値）
		/// </summary>
		private const byte MaxNoZone = 4;

		/// <summary>
		/// アクセル、減速乗数保持数（最大値）
		/// </summary>
		private const byte MaxNoAcmx = 4;

		/// <summary>
		/// 最大軸数
		/// </summary>
		private const byte MaxQuantityNoAxis = 8;


		/// <summary>
		/// 軸本数の設定（押当パターン）
		/// </summary>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		private Collection<bool> m_patternAxis;

		/// <summary>
		/// 軸型式名
		/// </summary>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		private Collection<string> m_actuatorModelName;

		/// <summary>
		/// ゾーン値（DIゾーン、モータエンコーダ）
		/// </summary>
		/// <remarks>
		/// 配列インデックス0 はゾーン番号1であることに注意
		/// </remarks>
		private Collection<Collection<ZoneData>> m_zoneValue;

		/// <summary>
		/// アクセル、減速乗数（PTP/CP共通項目）
		/// </summary>
		private Collection<Collection<int>> m_acmxMaxValue;
		/// <summary>
		/// Paired with m_acmxMaxValue slot by slot: both start as four slots of eight zeros, and
		/// their getters and setters choose a slot with a one-based number from 1 to 4.
		/// </summary>
		private Collection<Collection<int>> m_acmxMinValue;

		/// <summary>
		/// 軸AVD初期値
		/// </summary>
		private Collection<AvdData> m_axisAvdInitialValue;

		/// <summary>
		/// 軸AVD上限値
		/// </summary>
		private Collection<Collection<AvdData>> m_axisAvdMaxValue;

		/// <summary>
		/// 直動リニア軸数
		/// </summary>
		private int m_quantityAxisOfScara1;

		/// <summary>
		/// 直角リニア軸数
		/// </summary>
		private int m_quantityAxisOfScara2;

		/// <summary>
		/// 直動リニア軸の軸AVD初期値
		/// </summary>
		private AvdData m_avdLinierAxisInitialValue;

		/// <summary>
		/// 直動リニア軸の軸AVD上限値
		/// </summary>
		private AvdData m_avdLinierAxisMaxValue;

		/// <summary>
		/// 直動リニア軸の軸AVD初期値
		/// </summary>
		private AvdData m_cpAvdInitialValueOfScara1;

		/// <summary>
		/// 直角リニア軸の軸AVD上限値
		/// </summary>
		private AvdData m_cpAvdMaxValueOfScara1;

		/// <summary>
		/// 直交リニア軸の軸AVD初期値
		/// </summary>
		private AvdData m_cpAvdInitialValueOfScara2;

		/// <summary>
		/// 直交リニア軸の軸AVD上限値
		/// </summary>
		private AvdData m_cpAvdMaxValueOfScara2;

		/// <summary>
		/// 直交リニア軸、直角リニア軸の軸AVD初期値
		/// </summary>
		private AvdData m_ptpAvdScaraAxisInitialValue;

		/// <summary>
		/// 押当推力値
		/// </summary>
		private Collection<int> m_pushTorquelimitValue;

		/// <summary>
		/// 通常トルク上限値上限値
		/// </summary>
		private Collection<int> m_normalTotqueLimitMaxValue;

		/// <summary>
		/// 押当トルク上限値上限値
		/// </summary>
		private Collection<int> m_pushTorqueLimitMaxValue;

		/// <summary>
		/// 最高速度値
		/// </summary>
		private Collection<int> m_vlmxValue;

		/// <summary>
		/// 位置決め幅値
		/// </summary>
		private Collection<int> m_pbndValue;

		/// <summary>
		/// ソフトリミットゾーン設定上限値
		/// </summary>
		private Collection<int> m_softLimitMaxValue;

		/// <summary>
		/// ソフトリミットゾーン設定下限値
		/// </summary>
		private Collection<int> m_softLimitMinValue;

		/// <summary>
		/// ドライバ警告なし時点の出力値域設定
		/// </summary>
		private Collection<int> m_noOutPortOlwnoDriverWarning;

		/// <summary>
		/// 出力軸域設定値（ポート0-15用）
		/// </summary>
		private Collection<Collection<int>> m_rangeOfOutPortOutdtAxis;

		/// <summary>
		/// 出力軸域設定値（ポート16-27用）
		/// </summary>
		private Collection<Collection<int>> m_rangeOfOutPortOutdtAxisArea2;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AxisParameterData()
		{
			// The single AVD values get objects here, so the properties below have something to
			// pass to AvdData's copy constructor before any setter runs.
			m_avdLinierAxisInitialValue = new AvdData();
			m_avdLinierAxisMaxValue = new AvdData();
			m_cpAvdInitialValueOfScara1 = new AvdData();
			m_cpAvdMaxValueOfScara1 = new AvdData();
			m_cpAvdInitialValueOfScara2 = new AvdData();
			m_cpAvdMaxValueOfScara2 = new AvdData();
			m_ptpAvdScaraAxisInitialValue = new AvdData();
			m_patternAxis = new Collection<bool>();
			m_actuatorModelName = new Collection<string>();
			m_axisAvdInitialValue = new Collection<AvdData>();
			m_pushTorquelimitValue = new Collection<int>();
			m_normalTotqueLimitMaxValue = new Collection<int>();
			m_pushTorqueLimitMaxValue = new Collection<int>();
			m_vlmxValue = new Collection<int>();
			m_pbndValue = new Collection<int>();
			m_softLimitMaxValue = new Collection<int>();
			m_softLimitMinValue = new Collection<int>();
			m_noOutPortOlwnoDriverWarning = new Collection<int>();
			m_rangeOfOutPortOutdtAxis = new Collection<Collection<int>>();
			m_rangeOfOutPortOutdtAxisArea2 = new Collection<Collection<int>>();
			m_axisAvdMaxValue = new Collection<Collection<AvdData>>();
			m_acmxMaxValue = new Collection<Collection<int>>();
			m_acmxMinValue = new Collection<Collection<int>>();
			m_zoneValue = new Collection<Collection<ZoneData>>();

			// The outer slots must exist before the per-axis loop below, which appends to slots 0
			// to 2 of this table by fixed index; without them those appends would throw
			// ArgumentOutOfRangeException.
			for(int i = 0; i < MaxNoAxisAvdMax; i++)
			{
				m_axisAvdMaxValue.Add(new Collection<AvdData>());
			}

			// Both acceleration tables get their four empty slots together, so slot numbers 1 to 4
			// line up between the max and min tables.
			for(int i = 0; i < MaxNoAcmx; i++)
			{
				m_acmxMaxValue.Add(new Collection<int>());
				m_acmxMinValue.Add(new Collection<int>());
			}

			for(int i = 0; i < MaxNoZone; i++)
			{
				m_zoneValue.Add(new Collection<ZoneData>());
			}

			// Each pass appends one entry to every per-axis list and to each slot of the nested
			// tables, so after eight passes all of them hold eight entries, for example
			// m_zoneValue becomes 4 slots of 8 ZoneData. The fixed indexes in this loop match the
			// slot counts 3, 4 and 4, so changing one of those constants also means changing the
			// matching lines here.
			for(int i = 0; i < MaxQuantityNoAxis; i++)
			{
				m_patternAxis.Add(false);
				// Starts as an empty string per axis; SetActuatorModelName only replaces single
				// entries, so the list length stays eight.
				m_actuatorModelName.Add("");
				m_axisAvdInitialValue.Add(new AvdData());
				m_pushTorquelimitValue.Add(0);
				m_normalTotqueLimitMaxValue.Add(0);
				m_pushTorqueLimitMaxValue.Add(0);
				m_vlmxValue.Add(0);
				m_pbndValue.Add(0);
				m_softLimitMaxValue.Add(0);
				m_softLimitMinValue.Add(0);
				m_noOutPortOlwnoDriverWarning.Add(0);
				// Each axis gets an empty inner list; the two output-range setters write by index
				// and rely on these eight entries existing.
				m_rangeOfOutPortOutdtAxis.Add(new Collection<int>());
				m_rangeOfOutPortOutdtAxisArea2.Add(new Collection<int>());
				m_axisAvdMaxValue[0].Add(new AvdData());
				m_axisAvdMaxValue[1].Add(new AvdData());
				m_axisAvdMaxValue[2].Add(new AvdData());
				m_acmxMaxValue[0].Add(0);
				m_acmxMaxValue[1].Add(0);
				m_acmxMaxValue[2].Add(0);
				m_acmxMaxValue[3].Add(0);
				m_acmxMinValue[0].Add(0);
				m_acmxMinValue[1].Add(0);
				m_acmxMinValue[2].Add(0);
				m_acmxMinValue[3].Add(0);
				m_zoneValue[0].Add(new ZoneData());
				m_zoneValue[1].Add(new ZoneData());
				m_zoneValue[2].Add(new ZoneData());
				m_zoneValue[3].Add(new ZoneData());
			}
		}

		/// <summary>
		/// 軸本数の設定（押当パターン）取得関数
		/// </summary>
		/// <returns>軸本数の設定（押当パターン）</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<bool> GetPatternAxis()
		{
			Collection<bool> returnValue;
			// The catch only rethrows with the original stack, so any exception from the copy
			// reaches the caller unchanged; the same pattern recurs in the methods below.
			try
			{
				// The copy goes through a List because Collection's list constructor wraps its
				// argument instead of copying it, so returning new Collection<bool>(m_patternAxis)
				// would hand out the stored list.
				returnValue = new Collection<bool>(new List<bool>(m_patternAxis));
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return returnValue;
		}

		/// <summary>
		/// 軸本数の設定（押当パターン）設定関数
		/// </summary>
		/// <param name="patternAxis">軸本数の設定（押当パターン）</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetPatternAxis(Collection<bool> patternAxis)
		{
			try
			{
				// A null argument makes the List constructor throw ArgumentNullException before
				// the field is touched, so the previous pattern stays in place.
				var tmpCollection = new List<bool>(patternAxis);

				m_patternAxis = new Collection<bool>(tmpCollection);

				// Pads to eight with false: passing {true, true} stores {true, true, false, false,
				// false, false, false, false}, while a longer list keeps its length.
				m_patternAxis = ExpandFailureShortageAxisList<bool>(m_patternAxis);

			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

		}

		/// <summary>
		/// 軸型式名取得関数
		/// </summary>
		/// <returns>軸型式名</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<string> GetActuatorModelName()
		{
			List<string> tmpCollection;

			try
			{
				tmpCollection = new List<string>(m_actuatorModelName);

			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			// The caller gets a new collection of the names, so editing it does not change the
			// stored names.
			return new Collection<string>(tmpCollection);
		}

		/// <summary>
		/// 軸型式名設定関数
		/// </summary>
		/// <param name="noAxis">軸番号</param>
		/// <param name="actuatorName">軸型式名</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetActuatorModelName(int noAxis, string actuatorName)
		{
			try
			{
				// noAxis is one-based: 1 writes index 0 and 8 writes index 7. A value of 0 or 9
				// makes the Collection indexer throw ArgumentOutOfRangeException, and nothing is
				// written.
				m_actuatorModelName[noAxis - 1] = actuatorName;
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// ゾーン値を取得する関数
		/// </summary>
		/// <param name="noZone">ゾーン番号</param>
		/// <returns>ゾーン値</returns>
		/// <remarks>
		/// 配列インデックス0 はゾーン番号1であることに注意
		/// </remarks>
		public Collection<ZoneData> GetZoneValue(int noZone)
		{
			List<ZoneData> tmpCollection;
			try
			{
				// noZone must be 1 to 4, matching the four slots the constructor builds, or the
				// indexer throws. The returned collection is new, but its elements are added as
				// stored, without a per-element copy.
				tmpCollection = new List<ZoneData>(m_zoneValue[noZone - 1]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<ZoneData>(tmpCollection);
		}

		/// <summary>
		/// ゾーン値を設定する関数
		/// </summary>
		/// <param name="noZone">ゾーン</param>
		/// <param name="zoneData">ゾーン値</param>
		/// <remarks>
		/// 配列インデックス0 はゾーン番号1であることに注意
		/// </remarks>
		public void SetZoneValue(int noZone, Collection<ZoneData> zoneData)
		{
			try
			{
				List<ZoneData> tmpCollection = new List<ZoneData>(zoneData);

				// The slot is replaced with a new collection rather than edited, so a collection
				// obtained earlier from GetZoneValue keeps its own entries.
				m_zoneValue[noZone - 1] = new Collection<ZoneData>(tmpCollection);

				// Short input is padded to eight with default(ZoneData): three zones in store
				// three entries followed by five defaults in slot noZone - 1.
				m_zoneValue[noZone - 1] = ExpandFailureShortageAxisList<ZoneData>(m_zoneValue[noZone - 1]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// アクセル、減速乗数（PTP/CP共通項目） アクセル上限値取得関数
		/// </summary>
		/// <param name="noAcmx">アクセル・減速乗数保持番号</param>
		/// <returns>アクセル上限値</returns>
		/// <remarks>
		/// 配列インデックス0 はアクセル・減速乗数保持番号1であることに注意
		/// </remarks>
		public Collection<int> GetAcmxMaxValue(int noAcmx)
		{
			List<int> tmpCollection;

			try
			{
				// noAcmx 1 to 4 selects one of the four slots. The result is a flat copy of ints,
				// so the caller can change it without touching the stored values.
				tmpCollection = new List<int>(m_acmxMaxValue[noAcmx - 1]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// アクセル、減速乗数（PTP/CP共通項目） アクセル上限値設定関数
		/// </summary>
		/// <param name="noAcmx">アクセル・減速乗数保持番号</param>
		/// <param name="acmxMaxValue">アクセル上限値</param>
		/// <remarks>
		/// 配列インデックス0 はアクセル・減速乗数保持番号1であることに注意
		/// </remarks>
		public void SetAcmxMaxValue(int noAcmx, Collection<int> acmxMaxValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(acmxMaxValue);

				m_acmxMaxValue[noAcmx - 1] = new Collection<int>(tmpCollection);

				// Pads the slot to eight with zeros: {5} given for noAcmx 2 stores index 1 as {5,
				// 0, 0, 0, 0, 0, 0, 0}.
				m_acmxMaxValue[noAcmx - 1] = ExpandFailureShortageAxisList<int>(m_acmxMaxValue[noAcmx - 1]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

		}

		/// <summary>
		/// アクセル、減速乗数（PTP/CP共通項目） 減速上限値取得関数
		/// </summary>
		/// <param name="noAcmx">アクセル・減速乗数保持番号</param>
		/// <returns>減速上限(最小値)</returns>
		/// <remarks>
		/// 配列インデックス0 はアクセル・減速乗数保持番号1であることに注意
		/// </remarks>
		public Collection<int> GetAcmxMinValue(int noAcmx)
		{
			List<int> tmpCollection;

			try
			{
				// Same one-based slot rule as GetAcmxMaxValue, applied to the min table.
				tmpCollection = new List<int>(m_acmxMinValue[noAcmx - 1]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// アクセル、減速乗数（PTP/CP共通項目） 減速上限値設定関数
		/// </summary>
		/// <param name="noAcmx">アクセル・減速乗数保持番号</param>
		/// <param name="acmxMinValue">減速上限値</param>
		/// <remarks>
		/// 配列インデックス0 はアクセル・減速乗数保持番号1であることに注意
		/// </remarks>
		public void SetAcmxMinValue(int noAcmx, Collection<int> acmxMinValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(acmxMinValue);

				m_acmxMinValue[noAcmx - 1] = new Collection<int>(tmpCollection);

				// Padding works as in SetAcmxMaxValue; a null acmxMinValue throws before the slot
				// is replaced.
				m_acmxMinValue[noAcmx - 1] = ExpandFailureShortageAxisList<int>(m_acmxMinValue[noAcmx - 1]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

		}

		/// <summary>
		/// 軸AVD最高速度を取得する関数
		/// </summary>
		/// <param name="typeController">コントローラタイプ</param>
		/// <param name="noAvdData">表示軸AVD保持番号</param>
		/// <returns>最高速度</returns>
		/// <remarks>
		/// 配列インデックス0 は軸AVD保持番号1であることに注意
		/// </remarks>
		public Collection<AvdData> GetAxisAvdMaxValue(CommonDefine.TypeController typeController, int noAvdData)
		{
			List<AvdData> tmpCollection = new List<AvdData>();
			// Slot 0 is the default and is used by every controller type other than MselPCXPGX,
			// whatever noAvdData holds.
			int indexAvd = 0;

			try
			{
				// コントローラタイプがにありえない値だった場合は例外スロー
				if(!Enum.IsDefined(typeof(CommonDefine.TypeController), typeController))
				{
					// Reached for an integer cast to TypeController that matches no named member,
					// for example (TypeController)99; no slot is read.
					throw new ArgumentOutOfRangeException();
				}

				// Only MselPCXPGX picks the slot from noAvdData: 3 gives index 2, while 0 or 4
				// makes the indexer below throw ArgumentOutOfRangeException.
				if(typeController == CommonDefine.TypeController.MselPCXPGX)
				{
					// MSEL/PCX/PGXは表示軸ＡＶＤ保持番号は1となり、軸AVDは1番目にセットする
					indexAvd = noAvdData - 1;
				}

				// Entries are added as stored, without calling AvdData's copy constructor, so only
				// the returned collection is new.
				for(int i = 0; i < m_axisAvdMaxValue[indexAvd].Count; i++)
				{
					tmpCollection.Add(m_axisAvdMaxValue[indexAvd][i]);
				}

			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<AvdData>(tmpCollection);
		}

		/// <summary>
		/// 軸AVD最高速度を設定する関数
		/// </summary>
		/// <param name="typeController">コントローラタイプ</param>
		/// <param name="noAvdData">表示軸AVD保持番号</param>
		/// <param name="avdMaxValue">最高速度値</param>
		/// <remarks>
		/// 配列インデックス0 は軸AVD保持番号1であることに注意
		/// </remarks>
		public void SetAxisAvdMaxValue(
			CommonDefine.TypeController typeController,
			int noAvdData,
			Collection<AvdData> avdMaxValue)
		{
			int indexAvd = 0;
			var tmpCollection = new List<AvdData>();

			try
			{
				// コントローラタイプがにありえない値だった場合は例外スロー
				if(!Enum.IsDefined(typeof(CommonDefine.TypeController), typeController))
				{
					// Same controller check as the getter, made before the argument is copied, so
					// an undefined type changes nothing.
					throw new ArgumentOutOfRangeException();
				}

				// For any other controller the write goes to slot 0, so two calls with different
				// noAvdData both replace the same slot.
				if(typeController == CommonDefine.TypeController.MselPCXPGX)
				{
					// MSEL/PCX/PGXは表示軸ＡＶＤ保持番号は1となり、軸AVDは1番目にセットする
					indexAvd = noAvdData - 1;
				}

				// A null avdMaxValue makes this copy throw ArgumentNullException, leaving the slot
				// unchanged; otherwise the stored slot no longer shares a collection with the
				// caller.
				tmpCollection = new List<AvdData>(avdMaxValue);

				m_axisAvdMaxValue[indexAvd] = new Collection<AvdData>(tmpCollection);

				// Pads the slot to eight with default(AvdData) when fewer axes were given.
				m_axisAvdMaxValue[indexAvd] = ExpandFailureShortageAxisList<AvdData>(m_axisAvdMaxValue[indexAvd]);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

		}

		/// <summary>
		/// 軸AVD初期値を取得する関数
		/// </summary>
		/// <returns>軸AVD初期値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<AvdData> GetAvdAxisInitialValue()
		{
			var tmpCollection = new List<AvdData>();

			try
			{
				// Each element is rebuilt with AvdData's copy constructor rather than added as
				// stored, unlike GetAxisAvdMaxValue.
				for(int i = 0; i < m_axisAvdInitialValue.Count; i++)
				{
					tmpCollection.Add(new AvdData(m_axisAvdInitialValue[i]));
				}
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<AvdData>(tmpCollection);
		}

		/// <summary>
		/// 軸AVD初期値を設定する関数
		/// </summary>
		/// <param name="axisAvdInitialValue">軸AVD初期値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetAvdAxisInitialValue(Collection<AvdData> axisAvdInitialValue)
		{
			var tmpCollection = new List<AvdData>();

			try
			{
				// The constructor's eight AvdData objects are replaced by a collection copied from
				// the argument, not overwritten one by one.
				tmpCollection = new List<AvdData>(axisAvdInitialValue);

				m_axisAvdInitialValue = new Collection<AvdData>(tmpCollection);
				// Fewer than eight entries are followed by default(AvdData) up to the eighth axis.
				m_axisAvdInitialValue = ExpandFailureShortageAxisList<AvdData>(m_axisAvdInitialValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

		}

		/// <summary>
		/// 直動リニア軸数を取得する関数
		/// </summary>
		public int QuantityAxisOfScara1
		{
			get
			{
				// Stored and returned as given, with no range check.
				return this.m_quantityAxisOfScara1;
			}
			set
			{
				this.m_quantityAxisOfScara1 = value;
			}
		}

		/// <summary>
		/// 直交リニア軸数を取得する関数
		/// </summary>
		public int QuantityAxisOfScara2
		{
			get
			{
				// No other member of this class reads this count, and no check ties it to
				// m_quantityAxisOfScara1.
				return this.m_quantityAxisOfScara2;
			}
			set
			{
				this.m_quantityAxisOfScara2 = value;
			}
		}

		/// <summary>
		/// 直動リニア軸の軸AVD初期値を取得する関数
		/// </summary>
		public AvdData AvdLinierAxisInitialValue
		{
			get
			{
				// The property hands out and takes in copies made by AvdData's copy constructor,
				// so the field object itself is never shared with a caller.
				return new AvdData(this.m_avdLinierAxisInitialValue);
			}
			set
			{
				this.m_avdLinierAxisInitialValue = new AvdData(value);
			}
		}

		/// <summary>
		/// 直動リニア軸の軸AVD上限値を取得する関数
		/// </summary>
		public AvdData AvdLinierAxisMaxValue
		{
			get
			{
				return new AvdData(this.m_avdLinierAxisMaxValue);
			}
			set
			{
				this.m_avdLinierAxisMaxValue = new AvdData(value);
			}
		}

		/// <summary>
		/// 直動リニア軸の軸AVD初期値を取得する関数
		/// </summary>
		public AvdData CpAvdInitialValueOfScara1
		{
			get
			{
				// Same copy-in, copy-out pattern as AvdLinierAxisInitialValue, and likewise for
				// the other AVD properties below.
				return new AvdData(this.m_cpAvdInitialValueOfScara1);
			}
			set
			{
				this.m_cpAvdInitialValueOfScara1 = new AvdData(value);
			}
		}

		/// <summary>
		/// 直動リニア軸の軸AVD上限値を取得する関数
		/// </summary>
		public AvdData CpAvdMaxValueOfScara1
		{
			get
			{
				return new AvdData(this.m_cpAvdMaxValueOfScara1);
			}
			set
			{
				this.m_cpAvdMaxValueOfScara1 = new AvdData(value);
			}
		}

		/// <summary>
		/// 直動リニア軸の軸AVD初期値を取得する関数
		/// </summary>
		public AvdData CpAvdInitialValueOfScara2
		{
			get
			{
				return new AvdData(this.m_cpAvdInitialValueOfScara2);
			}
			set
			{
				this.m_cpAvdInitialValueOfScara2 = new AvdData(value);
			}
		}

		/// <summary>
		/// 直動リニア軸の軸AVD上限値を取得する関数
		/// </summary>
		public AvdData CpAvdMaxValueOfScara2
		{
			get
			{
				return new AvdData(this.m_cpAvdMaxValueOfScara2);
			}
			set
			{
				this.m_cpAvdMaxValueOfScara2 = new AvdData(value);
			}
		}

		/// <summary>
		/// 直動リニア軸+直角リニア軸の軸AVD初期値を取得する関数
		/// </summary>
		public AvdData PtpAvdScaraAxispInitialValue
		{
			get
			{
				// Kept as one value for both axis kinds rather than one per axis.
				return new AvdData(this.m_ptpAvdScaraAxisInitialValue);
			}
			set
			{
				this.m_ptpAvdScaraAxisInitialValue = new AvdData(value);
			}
		}

		/// <summary>
		/// 押当推力値を取得する関数
		/// </summary>
		/// <returns>押当推力値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetPushTorqueLimitValue()
		{
			List<int> tmpCollection;

			try
			{
				// A new list of ints, so edits by the caller leave the stored limits unchanged.
				tmpCollection = new List<int>(m_pushTorquelimitValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// 押当推力値を設定する関数
		/// </summary>
		/// <param name="pushTorquelimitValue">押当推力値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetPushTorqueLimitValue(Collection<int> pushTorquelimitValue)
		{
			try
			{
				// A null argument throws ArgumentNullException here, before the field is replaced.
				List<int> tmpCollection = new List<int>(pushTorquelimitValue);

				m_pushTorquelimitValue = new Collection<int>(tmpCollection);

				// Pads to eight with zeros, so index 7 (axis 8) is always readable after a set
				// with fewer values.
				m_pushTorquelimitValue = ExpandFailureShortageAxisList<int>(m_pushTorquelimitValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 通常トルク上限値上限値を取得する関数
		/// </summary>
		/// <returns>通常トルク上限値上限値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetNormalTorqueLimitMaxValue()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_normalTotqueLimitMaxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// 通常トルク上限値上限値を設定する関数
		/// </summary>
		/// <param name="normalTotqueLimitMaxValue">通常トルク上限値上限値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetNormalTorqueLimitMaxValue(Collection<int> normalTotqueLimitMaxValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(normalTotqueLimitMaxValue);

				m_normalTotqueLimitMaxValue = new Collection<int>(tmpCollection);

				// Same copy-then-pad sequence as the other int setters; five values in give five
				// values and three zeros.
				m_normalTotqueLimitMaxValue = ExpandFailureShortageAxisList<int>(m_normalTotqueLimitMaxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 押当トルク上限値上限値を取得する関数
		/// </summary>
		/// <returns>押当トルク上限値上限値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetPushTorqueLimitMaxValue()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_pushTorqueLimitMaxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// 押当トルク上限値上限値を設定する関数
		/// </summary>
		/// <param name="pushTorqueLimitMaxValue">押当トルク上限値上限値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetPushTorqueLimitMaxValue(Collection<int> pushTorqueLimitMaxValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(pushTorqueLimitMaxValue);

				m_pushTorqueLimitMaxValue = new Collection<int>(tmpCollection);

				// A list longer than eight keeps every value, so readers must not assume a count
				// of exactly eight after this set.
				m_pushTorqueLimitMaxValue = ExpandFailureShortageAxisList<int>(m_pushTorqueLimitMaxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 最高速度値を取得する関数
		/// </summary>
		/// <returns>最高速度値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetVlmxValue()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_vlmxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// 最高速度値を設定する関数
		/// </summary>
		/// <param name="vlmxValue">最高速度値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetVlmxValue(Collection<int> vlmxValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(vlmxValue);

				m_vlmxValue = new Collection<int>(tmpCollection);

				// For example {1000, 800} is stored as {1000, 800, 0, 0, 0, 0, 0, 0}, so axes 3 to
				// 8 read as zero.
				m_vlmxValue = ExpandFailureShortageAxisList<int>(m_vlmxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 位置決め幅値を取得する関数
		/// </summary>
		/// <returns>位置決め幅値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetPbndValue()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_pbndValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// 位置決め幅値を設定する関数
		/// </summary>
		/// <param name="pbndValue">位置決め幅値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetPbndValue(Collection<int> pbndValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(pbndValue);

				m_pbndValue = new Collection<int>(tmpCollection);

				// Pads to eight with zeros, as for the other per-axis int lists.
				m_pbndValue = ExpandFailureShortageAxisList<int>(m_pbndValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// ソフトリミットゾーン設定上限値を取得する関数
		/// </summary>
		/// <returns>ソフトリミットゾーン設定上限値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetSoftLimitMaxValue()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_softLimitMaxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// ソフトリミットゾーン設定上限値を設定する関数
		/// </summary>
		/// <param name="softLimitMaxValue">ソフトリミットゾーン設定上限値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetSoftLimitMaxValue(Collection<int> softLimitMaxValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(softLimitMaxValue);

				m_softLimitMaxValue = new Collection<int>(tmpCollection);

				// Upper and lower soft limits are padded separately, so they can differ in length
				// when one input has more than eight values.
				m_softLimitMaxValue = ExpandFailureShortageAxisList<int>(m_softLimitMaxValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// ソフトリミットゾーン設定下限値を取得する関数
		/// </summary>
		/// <returns>ソフトリミットゾーン設定下限値</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetSoftLimitMinValue()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_softLimitMinValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// ソフトリミットゾーン設定下限値を設定する関数
		/// </summary>
		/// <param name="softLimitMinValue">ソフトリミットゾーン設定下限値</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetSoftLimitMinValue(Collection<int> softLimitMinValue)
		{
			try
			{
				List<int> tmpCollection = new List<int>(softLimitMinValue);

				m_softLimitMinValue = new Collection<int>(tmpCollection);

				// Pads to eight with zeros; nothing here compares the result with
				// m_softLimitMaxValue.
				m_softLimitMinValue = ExpandFailureShortageAxisList<int>(m_softLimitMinValue);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// ドライバ警告なし時点の出力値域設定を取得する関数
		/// </summary>
		/// <returns>ドライバ警告なし時点の出力値域設定</returns>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public Collection<int> GetNoOutPortOlwnoDriverWarning()
		{
			List<int> tmpCollection;

			try
			{
				tmpCollection = new List<int>(m_noOutPortOlwnoDriverWarning);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return new Collection<int>(tmpCollection);
		}

		/// <summary>
		/// ドライバ警告なし時点の出力値域設定を設定する関数
		/// </summary>
		/// <param name="noOutPortOlwnoDriverWarning">ドライバ警告なし時点の出力値域設定</param>
		/// <remarks>
		/// 配列インデックス0 は軸番号1であることに注意
		/// </remarks>
		public void SetNoOutPortOlwnoDriverWarning(Collection<int> noOutPortOlwnoDriverWarning)
		{
			try
			{
				List<int> tmpCollection = new List<int>(noOutPortOlwnoDriverWarning);

				m_noOutPortOlwnoDriverWarning = new Collection<int>(tmpCollection);

				// Pads to eight with zeros after the copy, as for the other per-axis int lists.
				m_noOutPortOlwnoDriverWarning = ExpandFailureShortageAxisList<int>(m_noOutPortOlwnoDriverWarning);
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 出力軸域設定値（ポート0-15用）取得関数
		/// </summary>
		/// <returns>出力軸域設定値（ポート0-15用）</returns>
		public Collection<Collection<int>> GetRangeOfOutPortOutdtAxis()
		{
			Collection<Collection<int>> returnCollection;

			try
			{
				// Copies two levels: a new outer collection holding a new copy of each inner list,
				// so the caller can edit port values without changing the stored ones.
				returnCollection = new Collection<Collection<int>>();
				for(int i = 0; i < m_rangeOfOutPortOutdtAxis.Count; i++)
				{
					var tmpCollection = new List<int>(m_rangeOfOutPortOutdtAxis[i]);
					returnCollection.Add(new Collection<int>(tmpCollection));
				}
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return returnCollection;
		}

		/// <summary>
		/// 出力軸域設定値（ポート0-15用）設定関数
		/// </summary>
		/// <param name="rangeOfOutPortOutdtAxisArea">出力軸域設定値（ポート0-15用）</param>
		public void SetRangeOfOutPortOutdtAxis(Collection<Collection<int>> rangeOfOutPortOutdtAxisArea)
		{
			try
			{
				// Checked explicitly because the loop below would otherwise fail on Count with a
				// NullReferenceException instead.
				if(rangeOfOutPortOutdtAxisArea == null)
				{
					throw new System.ArgumentNullException();
				}

				// Replaces stored entries by index: three lists in overwrite axes 1 to 3 and keep
				// axes 4 to 8 as they were. A ninth list makes the indexer throw after the first
				// eight are already replaced, and a null inner list throws ArgumentNullException
				// after the earlier indexes were written.
				for(int i = 0; i < rangeOfOutPortOutdtAxisArea.Count; i++)
				{
					var tmpCollection = new List<int>(rangeOfOutPortOutdtAxisArea[i]);

					m_rangeOfOutPortOutdtAxis[i] = new Collection<int>(tmpCollection);
				}

				m_rangeOfOutPortOutdtAxis =
					ExpandFailureShortageAxisList<Collection<int>>(m_rangeOfOutPortOutdtAxis);

			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 出力軸域設定値（ポート16-27用）取得関数
		/// </summary>
		/// <returns>出力軸域設定値（ポート16-27用）</returns>
		public Collection<Collection<int>> GetRangeOfOutPortOutdtAxisArea2()
		{
			Collection<Collection<int>> returnCollection;

			try
			{
				returnCollection = new Collection<Collection<int>>();
				// Same two-level copy as GetRangeOfOutPortOutdtAxis, for the second port table.
				for(int i = 0; i < m_rangeOfOutPortOutdtAxisArea2.Count; i++)
				{
					var tmpCollection = new List<int>(m_rangeOfOutPortOutdtAxisArea2[i]);
					returnCollection.Add(new Collection<int>(tmpCollection));
				}
			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}

			return returnCollection;
		}

		/// <summary>
		/// 出力軸域設定値（ポート16-27用）設定関数
		/// </summary>
		/// <param name="rangeOfOutPortOutdtAxisArea">出力軸域設定値（ポート16-27用）</param>
		public void SetRangeOfOutPortOutdtAxisArea2(Collection<Collection<int>> rangeOfOutPortOutdtAxisArea)
		{
			try
			{
				if(rangeOfOutPortOutdtAxisArea == null)
				{
					throw new System.ArgumentNullException();
				}

				// Same index-by-index replacement as SetRangeOfOutPortOutdtAxis: missing axes keep
				// their old lists, and an exception midway leaves the earlier indexes already
				// replaced.
				for(int i = 0; i < rangeOfOutPortOutdtAxisArea.Count; i++)
				{
					var tmpCollection = new List<int>(rangeOfOutPortOutdtAxisArea[i]);

					m_rangeOfOutPortOutdtAxisArea2[i] = new Collection<int>(tmpCollection);
				}

				m_rangeOfOutPortOutdtAxisArea2 =
					ExpandFailureShortageAxisList<Collection<int>>(m_rangeOfOutPortOutdtAxisArea2);

			}
			catch
			{
				// 例外は上位へスロー
				throw;
			}
		}

		/// <summary>
		/// 配列の要素数を最大軸数（8個）になるように拡張します。
		/// </summary>
		/// <typeparam name="T">配列の型</typeparam>
		/// <param name="target">対象配列</param>
		/// <returns>拡張後の配列</returns>
		private Collection<T> ExpandFailureShortageAxisList<T>(Collection<T> target)
		{
			// Starts at the current count, so it only appends. For int, {7, 9} becomes {7, 9, 0,
			// 0, 0, 0, 0, 0}, an empty input becomes eight zeros, and a list of ten stays ten.
			// default(T) is 0 for int, false for bool and null for reference types. The argument
			// is changed in place and also returned, so callers assign the result back to the same
			// field.
			for(int i = target.Count; i < MaxQuantityNoAxis; i++)
			{
				target.Add(default(T));
			}
			return target;
		}
	}
}
