using System.Globalization;

public static class MathFormat
{
    /// <summary>
    /// Seconds as minutes and seconds: 240 gives "04:00", 75 gives "01:15".
    /// </summary>
    public static string TimerMMSS(int seconds)
    {
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// 12345 gives "12,345", whatever the system's culture.
    /// </summary>
    public static string IntThousandSeparator(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }
}
