// Stand-in for the store data layer: its extension methods.
using System;
using System.Collections.Generic;

namespace MELDADEX.Store.Core.EntityFramework.Extensions
{
    public static class EnumerableExtensions
    {
        public static void Each<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
