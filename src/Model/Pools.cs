using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Lists are taken from a pool and cleared back into it.
    /// </summary>
    public static class Pools
    {
        private static class ListPool<T>
        {
            public static readonly ConcurrentBag<List<T>> Lists = new ConcurrentBag<List<T>>();
        }

        public static List<T> GetList<T>()
        {
            return ListPool<T>.Lists.TryTake(out List<T> list) ? list : new List<T>();
        }

        public static void Release<T>(List<T> list)
        {
            list.Clear();
            ListPool<T>.Lists.Add(list);
        }
    }
}
