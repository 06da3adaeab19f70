/*
 * Keeps every constructed WebGrid reachable by its ID for a limited time. Each entry holds a
 * strong reference, which a one-shot timer clears after CacheDuration minutes, and a weak
 * reference. Find restores the strong reference and restarts the timer. Add, Touch and Find first
 * prune entries whose grid has been collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FastReport.Olap.Web
{
	internal class WebGridCache
	{
		public static readonly WebGridCache Instance;

		static WebGridCache()
		{
			Instance = new WebGridCache();
		}

		List<CacheItem> cache = new List<CacheItem>();
		private readonly object syncRoot = new object();

		private WebGridCache()
		{
		}

		public void Add(WebGrid webGrid)
		{
			Clean();

			if (webGrid == null)
				throw new ArgumentNullException("webGrid");

			var item = new CacheItem 
			{
				StrongGrid = webGrid,
				WeakGrid = new WeakReference<WebGrid>(webGrid)
			};

			// The timer fires once because its period is infinite. It only drops the strong
			// reference, so the grid can be collected if nothing else holds it.
			item.Timer = new Timer((object state) =>
			{
				CacheItem theItem = (CacheItem)state;
				lock (syncRoot) theItem.StrongGrid = null;
			}, item, TimeSpan.FromMinutes(FastCubeGlobal.FastCubeOptions.CacheDuration), Timeout.InfiniteTimeSpan);

			lock (syncRoot) cache.Add(item);
		}

		public bool Touch(string id)
		{
			Clean();

			return Find(id) != null;
		}

		public WebGrid Find(string id)
		{
			Clean();

			lock (syncRoot) return cache.Find((item) => {
				if (item.WeakGrid.TryGetTarget(out var webGrid) && webGrid.ID == id)
				{
					item.StrongGrid = webGrid;
					item.Timer.Change(TimeSpan.FromMinutes(FastCubeGlobal.FastCubeOptions.CacheDuration), Timeout.InfiniteTimeSpan);
					return true;
				}
				else
					return false;
			})?.StrongGrid;
		}

		public void Remove(WebGrid webGrid)
		{
			// Keeps only entries whose grid is still alive and is not the given one.
			lock (syncRoot) cache = cache.Where((item) => {
				if (item.WeakGrid.TryGetTarget(out var theGrid))
					return theGrid != webGrid;

				return false;
			}).ToList();
		}

		private void Clean()
		{
			lock (syncRoot) cache = cache.Where((item) => {
				if (item.WeakGrid.TryGetTarget(out var webGrid))
					return true;

				return false;
			}).ToList();
		}

		class CacheItem
		{
			public WebGrid StrongGrid;
			public WeakReference<WebGrid> WeakGrid;
			public Timer Timer;
		}
	}
}
