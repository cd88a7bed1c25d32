namespace Fenrorex.Sel.Property
{
	/// <summary>
	/// コンボボックス用インデックス
	/// </summary>
	internal static class ComboboxIndexDefine
	{
		/// <summary>未選択インデックス番号</summary>
		public const int None = -1;
		/// <summary>0インデックス番号</summary>
		public const int Zero = 0;
		/// <summary>1インデックス番号</summary>
		public const int One = 1;
		/// <summary>2インデックス番号</summary>
		public const int Two = 2;
		/// <summary>3インデックス番号</summary>
		public const int Three = 3;
		/// <summary>4インデックス番号</summary>
		public const int Four = 4;
		/// <summary>5インデックス番号</summary>
		public const int Five = 5;
		/// <summary>6インデックス番号</summary>
		public const int Six = 6;
		/// <summary>7インデックス番号</summary>
		public const int Seven = 7;
		/// <summary>8インデックス番号</summary>
		public const int Eight = 8;
		/// <summary>9インデックス番号</summary>
		public const int Nine = 9;
		/// <summary>10インデックス番号</summary>
		public const int Ten = 10;
	}
}
