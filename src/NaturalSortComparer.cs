using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Compares runs of digits as numbers, so "level9" comes before "level10". With inverse true the
/// order is ascending, as both callers want; false reverses it.
/// </summary>
public class NaturalSortComparer<T> : IComparer<string>
{
    private readonly bool inverse;

    public NaturalSortComparer(bool inverse)
    {
        this.inverse = inverse;
    }

    public int Compare(string x, string y)
    {
        // Splitting on a captured group puts the digit runs at the odd indices.
        string[] xParts = Regex.Split(x, "([0-9]+)");
        string[] yParts = Regex.Split(y, "([0-9]+)");
        int result = 0;
        for (int i = 0; result == 0 && i < xParts.Length && i < yParts.Length; i++)
        {
            if (i % 2 == 1)
            {
                string xDigits = xParts[i].TrimStart('0');
                string yDigits = yParts[i].TrimStart('0');
                result = xDigits.Length != yDigits.Length
                    ? xDigits.Length.CompareTo(yDigits.Length)
                    : string.CompareOrdinal(xDigits, yDigits);
            }
            else
            {
                result = string.CompareOrdinal(xParts[i], yParts[i]);
            }
        }
        if (result == 0)
        {
            result = xParts.Length.CompareTo(yParts.Length);
        }
        return inverse ? result : -result;
    }
}
