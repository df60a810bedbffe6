/*
 * Parses a "from..to" range and tests whether a timestamp's calendar date lies inside it, both
 * ends inclusive. An empty side leaves that end open, so "..25.10.2025" runs from
 * DateTimeOffset.MinValue to 25 October 2025. Input without ".." and unparsable dates throw
 * FormatException.
 */
using System;
using System.Globalization;

namespace PhotoCopy.Init;

internal class InitializeDateRange : IInitialize
{
   private readonly DateTimeOffset from;
   private readonly DateTimeOffset to;

   public InitializeDateRange(string dateRangeString)
   {
      if(dateRangeString.Contains(".."))
      {
         string[] dateRange = dateRangeString.Trim().Split("..");
         from = ParseDate(dateRange[0]) ?? DateTimeOffset.MinValue;
         to = ParseDate(dateRange[1]) ?? DateTimeOffset.MaxValue;
      }
      else
      {
         throw new FormatException($"'{dateRangeString}' is not a valid date range. Valid example: 12.10.2025..25.10.2025");
      }
   }

   private static DateTimeOffset? ParseDate(string? dateString)
   {
      if(string.IsNullOrEmpty(dateString?.Trim()))
      {
         return null;
      }

      // Parsing follows the current culture, and AssumeUniversal treats a date without an offset
      // as UTC.
      if(DateTimeOffset.TryParse(dateString, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset date))
      {
         return date;
      }

      throw new FormatException($"'{dateString}' is not a valid date to specify a date range");
   }

   public bool InDateRange(DateTimeOffset date)
   {
      // Only the Date parts are compared, so the time of day is ignored.
      return date.Date >= from.Date
        && date.Date <= to.Date;
   }
}
