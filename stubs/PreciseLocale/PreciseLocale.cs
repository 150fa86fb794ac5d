// Stand-in for the PreciseLocale plugin (the device's locale): the region of this machine's locale.
using System;
using System.Globalization;

public static class PreciseLocale
{
    // Two-letter region, upper case: from LC_ALL, else LANG (read on every call, e.g. "de_DE.UTF-8" gives
    // "DE"), else the current culture ("de-DE" gives "DE"). A locale without a region (C, POSIX,
    // C.UTF-8, the invariant culture) gives "US", which is outside the EU.
    public static string GetRegion()
    {
        foreach (var v in new[] { "LC_ALL", "LANG" })
        {
            string r = RegionOf(Environment.GetEnvironmentVariable(v));
            if (r != null) return r;
        }
        return RegionOf(CultureInfo.CurrentCulture.Name) ?? "US";
    }

    static string RegionOf(string locale)
    {
        if (string.IsNullOrEmpty(locale)) return null;
        locale = locale.Split('.', '@')[0];
        int i = locale.LastIndexOfAny(new[] { '_', '-' });
        string r = i < 0 ? null : locale.Substring(i + 1);
        return r != null && r.Length == 2 && char.IsLetter(r[0]) && char.IsLetter(r[1]) ? r.ToUpperInvariant() : null;
    }
}
