/*
 * Wraps a GalralinReportInfo that may be null for caching, and builds the cache key from a name.
 */
using System;
using JetBrains.Annotations;

namespace Ixtetor.Galralin.Reporting
{
    [Serializable]
    public class GalralinReportInfoCacheItem
    {
        private const string CacheKeyFormat = "n:{0}";

        [CanBeNull]
        public GalralinReportInfo Value { get; set; }

        public GalralinReportInfoCacheItem()
        {

        }

        public GalralinReportInfoCacheItem(GalralinReportInfo value)
        {
            Value = value;
        }

        /// <summary>
        /// Prefixes the name with "n:". For example, "SALES" gives "n:SALES", and a null name gives
        /// just "n:".
        /// </summary>
        public static string CalculateCacheKey(string name)
        {
            return string.Format(CacheKeyFormat, name);
        }
    }
}
