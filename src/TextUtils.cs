using System.Globalization;

public static class TextUtils
{
    /// <summary>
    /// Groups the digits in thousands: 12500 gives "12,500".
    /// </summary>
    public static string IntFormater(int value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Minutes and seconds: 83.4 seconds give "01:23".
    /// </summary>
    public static string TimeFormater(float seconds)
    {
        int whole = (int)seconds;
        return string.Format("{0:00}:{1:00}", whole / 60, whole % 60);
    }
}
