/*
 * Converts between seconds counted from EPOCH and DateTime values; toEpochSeconds rounds
 * fractional seconds through Convert.ToInt64, so 2.5 s becomes 2.
 */
using System;

/// <summary>
/// Static functions for converting dates
/// </summary>
public static class DateTimeUtils {
    private static DateTime EPOCH = new DateTime(1970,1,1);

    public static DateTime fromEpochSeconds(long epochSeconds) {
        return EPOCH.AddSeconds((double) epochSeconds );
    }

    public static long toEpochSeconds(this DateTime dateTime) {
        return Convert.ToInt64(dateTime.Subtract(EPOCH).TotalSeconds);
    }
}
