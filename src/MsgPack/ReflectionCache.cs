/*
 * Static map from a Type to its ReflectionCacheEntry, guarded by locking the dictionary, with
 * entries built lazily on the first Lookup; RemoveCache and Clear drop entries so the next Lookup
 * rebuilds them.
 */
using System;
using System.Collections.Generic;

namespace MsgPack {
	public static class ReflectionCache {
		private static Dictionary<Type, ReflectionCacheEntry> _cache;

		static ReflectionCache() {
			_cache = new Dictionary<Type, ReflectionCacheEntry>();
		}

		public static ReflectionCacheEntry Lookup(Type type) {
			ReflectionCacheEntry entry;
			lock (_cache)
				if (_cache.TryGetValue(type, out entry))
					return entry;

			// Built outside the lock; if two callers miss at once, each builds an entry and the
			// later store wins.
			entry = new ReflectionCacheEntry(type);
			lock (_cache)
				_cache[type] = entry;
			return entry;
		}

		public static void RemoveCache(Type type) {
			lock (_cache)
				_cache.Remove(type);
		}

		public static void Clear() {
			lock (_cache)
				_cache.Clear();
		}
	}
}
