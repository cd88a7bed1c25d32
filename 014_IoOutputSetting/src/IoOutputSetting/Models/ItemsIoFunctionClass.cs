/*
 * One function setting, joined to its port entries through the shared ListId.
 */
using System;

namespace IoOutputSetting.Models
{
	public class ItemsIoFunctionClass
	{
		public Int32 ListId { get; set; }
		public Int32 FunctionNumber { get; set; }
        public Int32 FunctionSelect { get; set; }
		public Boolean Pack { get; set; }
	}
}
