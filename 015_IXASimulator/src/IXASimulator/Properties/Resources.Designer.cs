namespace IXASimulator.Properties
{
	/// <summary>
	/// リソース文字列 (Resources.resx)
	/// </summary>
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("IXASimulator.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture { get; set; }

		// シミュレータ起動済みのメッセージ
		internal static string String13
		{
			get { return ResourceManager.GetString("String13", Culture); }
		}

		// エラーメッセージのタイトル
		internal static string String5
		{
			get { return ResourceManager.GetString("String5", Culture); }
		}
	}
}
