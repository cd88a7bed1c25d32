/*
 * One monitor setting: the axis and function it carries and its DataSize, the number of
 * consecutive output port entries sharing its ListId.
 */
using System;

namespace IoOutputSetting.Models
{
	public class ItemsMonitorDataClass
	{
		public Int32 ListId { get; set; }
		public Int32 AxisGroupNumber { get; set; }           /* 相対軸グループ番号  */
		public Int32 AxisNumber { get; set; }                /* 相対軸番号          */
		public Int32 FunctionNumber { get; set; }                /* ファンクション番号   */
		public Int32 DataSize { get; set; }                  /* データサイズ        */
		public Boolean Pack { get; set; }
	}
}
