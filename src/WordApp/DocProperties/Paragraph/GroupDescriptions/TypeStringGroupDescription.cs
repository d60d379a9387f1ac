/*
 * Groups items under a label mapped from their exact runtime type; AddMapping replaces an earlier
 * label for the same type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace WordApp.DocProperties.Paragraph.GroupDescriptions
{
	public class TypeStringGroupDescription : GroupDescription
	{
		private Dictionary<Type, string> typeStringMapping;

		public TypeStringGroupDescription()
		{
			typeStringMapping = new Dictionary<Type, string>();
		}

		public void AddMapping(Type type, string mappedString)
		{
			typeStringMapping[type] = mappedString;
		}

		public override object GroupNameFromItem(object item, int level, CultureInfo culture)
		{
			// Subclasses of a mapped type get no label, and a null or unmapped item yields a null
			// group name.
			if (item != null && typeStringMapping.TryGetValue(item.GetType(), out var mappedString))
				return mappedString;

			return null;
		}
	}
}
