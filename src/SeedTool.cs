/*
 * Maps a list of seed arguments to a repeatable whole number between two bounds, so within a run
 * the same arguments give the same pick.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SeedTool
{
    static Dictionary<string, ulong> _rawValueCache = new Dictionary<string, ulong>();

    public static long GetValue(long a, long b, params object[] seedArgs)
    {
        long n = System.Math.Min(a, b);
        long m = System.Math.Max(a, b);

        string seed = "";
        foreach (var arg in seedArgs)
        {
            // Arguments are joined as text with no separator, so (1, 23) and (12, 3) both give the
            // seed 123 and the same value.
            seed += arg;
        }

        ulong raw;
        if (_rawValueCache.ContainsKey(seed))
        {
            raw = _rawValueCache[seed];
        }
        else
        {
            // The first 16 hex characters form a 64-bit number, cached per seed string.
            raw = ulong.Parse(MD5.Encryption(seed, true).Substring(0, 16), System.Globalization.NumberStyles.HexNumber);
            _rawValueCache.Add(seed, raw);
        }

        // The range is inclusive: a=5, b=2 gives n=2 and space 4, so raw % 4 lies in 0..3 and the
        // result in 2..5.
        long space = m - n + 1L;
        ulong value = raw % (ulong)space;

        return n + (long)value;
    }
}
