/*
 * Gives the first and the last tick of a date's day.
 */
using System;

namespace IS.DaldeNia.Platform.Common
{
    public static class DateHelper
    {
        public static DateTime StartOfDay(DateTime date)
        {
            return date.Date;
        }

        public static DateTime EndOfDay(DateTime date)
        {
            // For 5 March at 14:00 this returns 5 March 23:59:59.9999999, one tick before
            // midnight.
            return date.Date.AddDays(1).AddTicks(-1);
        }
    }
}
