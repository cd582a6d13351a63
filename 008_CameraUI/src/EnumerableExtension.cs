/*
 * Sorts items by a string key so that digit runs compare as numbers. Every run is left-padded with
 * zeros to the length of the longest run in the whole source, so img2 and img10 become img02 and
 * img10 and sort in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CameraUI
{
    public static class EnumerableExtension
    {
        public static IEnumerable<T> OrderByAlphaNumeric<T>(this IEnumerable<T> source, Func<T, string> selector, bool descending = false)
        {
            // If the source is empty or no key contains a digit, Max returns null and max becomes
            // 0, so padding changes nothing. The source is enumerated once here and again by the
            // sort.
            int max = source
                .SelectMany(i => Regex
                .Matches(selector(i), @"\d+")
                .Cast<Match>()
                .Select(m => (int?)m.Value.Length)).Max() ?? 0;
            return descending ? source.OrderByDescending(i => Regex.Replace(selector(i), @"\d+", m => m.Value.PadLeft(max, '0'))) : source.OrderBy(i => Regex.Replace(selector(i), @"\d+", m => m.Value.PadLeft(max, '0')));

        }
    }
}
