/*
 * Formats whole amounts such as money with comma thousands separators for display.
 */
using System.Globalization;

public static class Currency
{
    // 1234567 -> "1,234,567", whatever the machine's culture
    public static string currency(int a)
    {
        return a.ToString("#,0", CultureInfo.InvariantCulture);
    }
}
