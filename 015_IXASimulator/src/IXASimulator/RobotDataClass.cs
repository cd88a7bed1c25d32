namespace IXASimulator
{
	/// <summary>
	/// ロボット機種データ
	/// </summary>
	public class RobotDataClass
	{
		/// <summary>
		/// 軸構成: 1 = 3軸タイプ (第4軸なし。先端の向きは第1・第2軸から決まる)、0 = 4軸タイプ。
		/// 機種名 IXA-3xxx が3軸、IXA-4xxx が4軸。
		/// </summary>
		public int GetAxisOfNumber(string robotModel)
		{
			return (robotModel != null && robotModel.StartsWith("IXA-3")) ? 1 : 0;
		}

		/// <summary>
		/// 第2スライドのZ軸オフセット量 (-1 = 第2スライドなし)。第2スライドを持つ機種はこの表にない。
		/// </summary>
		public double GetAmountOfAxisZOffsetAt2ndSlide(string robotModel)
		{
			return -1;
		}
	}
}
