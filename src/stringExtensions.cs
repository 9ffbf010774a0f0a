/*
 * Splits on whole-string separators and keeps empty parts, so "a,,b" split by "," gives three
 * parts.
 */
using System;

public static class stringExtensions
{
    public static string[] Split(this string host, params string[] separator)
    {
        return host.Split(separator, StringSplitOptions.None);
    }
}
