/*
 * Marker attribute with no data, which SetSettingList looks for on list element types.
 */
using System;

namespace CalvoMex.Data
{
	public class SavedSettingAttribute:Attribute
	{
		public SavedSettingAttribute()
		{

		}

	}
}
