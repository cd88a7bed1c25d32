/*
 * One output port entry; Monitor marks entries owned by a monitor setting.
 */
using System;

namespace IoOutputSetting.Models
{
	public class ItemsOutputPortClass
	{
		public Int32 PortNumber { get; set; }
		public Boolean Monitor { get; set; }
		public Int32 ListId { get; set; }
	}
}
