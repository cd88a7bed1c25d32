/*
 * Links one input port number to the ListId of its function entry.
 */
using System;

namespace IoOutputSetting.Models
{
	public class ItemsInputPortClass
	{
		public Int32 PortNumber { get; set; }
		public Int32 ListId { get; set; }
	}
}
