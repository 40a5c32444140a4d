/*
 * Builds, from a type's public and non-public instance fields, a map from field name to FieldInfo,
 * using the property name for auto-property backing fields.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace MsgPack
{
	public class ReflectionCacheEntry {
		private const BindingFlags FieldBindingFlags =
			BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField | BindingFlags.SetField;

		public ReflectionCacheEntry(Type t) {
			FieldInfo[] fields = t.GetFields(FieldBindingFlags);
			IDictionary<string, FieldInfo> fieldMap = new Dictionary<string, FieldInfo>(fields.Length);
			for (int i = 0; i < fields.Length; i++) {
				FieldInfo field = fields[i];
				string name = field.Name;
				// A name like <Hp>k__BackingField has '>' at 3, so Substring(1, 2) yields "Hp"; a
				// '>' at index 1 or none leaves the name as is.
				if (name[0] == '<') {
					int index;
					if ((index = name.IndexOf('>')) > 1)
						name = name.Substring(1, index - 1);
				}
				// Indexer assignment, so a later field mapping to the same name replaces the
				// earlier one instead of throwing.
				fieldMap[name] = field;
			}
			FieldMap = fieldMap;
		}

		public IDictionary<string, FieldInfo> FieldMap { get; private set; }
	}
}
