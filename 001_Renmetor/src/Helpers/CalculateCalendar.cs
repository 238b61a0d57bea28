/*
 * Works out week-of-month numbers with weeks starting on Sunday, and maps English weekday names to
 * numbers. WeeksInMonth applies GetWeekOfMonth to the current date. GetWeekOfMonth takes
 * Sunday-based week-of-year numbers from GetWeekOfYear and subtracts the week in which the month
 * begins.
 */
using System;
using Renmetor.Helpers;
using System.Globalization;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Renmetor.Modelo.SQL;

using Xamarin.Forms;
using Renmetor.ModelView;
using FreshMvvm;

namespace Renmetor.Helpers
{
    public class CalculateCalendar
    {
        public int WeeksInMonth()
        {
            int numberOfDays = DateTimeExtensions.GetWeekOfMonth(DateTime.Now);

            return numberOfDays;
        }

        /// <summary>
        /// Maps English day names, matched case-sensitively, to 1 for Monday through 7 for Sunday;
        /// anything else, null included, gives 0.
        /// </summary>
        public int ConvertDay(string day)
        {
            switch (day)
            {
                case "Monday":
                    return 1;
                case "Tuesday":
                    return 2;
                case "Wednesday":
                    return 3;
                case "Thursday":
                    return 4;
                case "Friday":
                    return 5;
                case "Saturday":
                    return 6;
                case "Sunday":
                    return 7;
                default:
                    return 0;
            }
        }
    }
        
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// When the month begins Sunday through Wednesday, its partial first week counts as week 1.
        /// When it begins Thursday, Friday or Saturday, week 1 starts on the first Sunday, and the
        /// days before it get a count taken from the previous month's 1st and 28th days. Example: a
        /// month starting on Thursday sends days 1 to 3 to that previous-month count and puts
        /// Sunday the 4th in week 1.
        /// </summary>
        public static int GetWeekOfMonth(this DateTime time)
        {
            DateTime first = new DateTime(time.Year, time.Month, 1);
            int result = 0;

            // The name is produced in en-US so the comparisons below hold on any device language,
            // while week numbers come from the current culture's calendar.
            string isFirstOfWeed = first.ToString("dddd", new CultureInfo("en-US"));
            if (isFirstOfWeed.Equals("Thursday") || isFirstOfWeed.Equals("Friday") || isFirstOfWeed.Equals("Saturday"))
            {
                if ((isFirstOfWeed.Equals("Thursday") && time.Day <= 3) || ( isFirstOfWeed.Equals("Friday") && time.Day <= 2) || 
                        ( isFirstOfWeed.Equals("Saturday") && time.Day <= 1))
                {
                    DateTime lastMont = first.AddMonths(-1);
                    result = GetWeekOfYear(lastMont.AddDays(27)) - GetWeekOfYear(lastMont) + 1;
                }
                else
                {
                    result = GetWeekOfYear(time) - FirstWeekOfMonth(first, time);
                }
            }
            else
            {
                result = GetWeekOfYear(time) - FirstWeekOfMonth(first, time) + 1;
            }
            
            return result;
        }


        private static int FirstWeekOfMonth(DateTime first, DateTime time)
        {
            int firstWeek = GetWeekOfYear(first);
            // Gives 0 when the month's first day has a higher week-of-year number than time, as
            // happens when that day falls in a week counted in the previous year.
            return firstWeek > GetWeekOfYear(time) ? 0 : firstWeek;
        }

        private static int GetWeekOfYear(this DateTime time)
        {
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                time: time,
                rule: CalendarWeekRule.FirstFullWeek,
                firstDayOfWeek: DayOfWeek.Sunday);
        }
    }
}
