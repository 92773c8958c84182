/*
 * Helpers for formatting numbers and currency for display.
 */
using System;
using System.Globalization;
using EvdeLor.BAL.Helper;

namespace EvdeLor.Front.ViewModel.Screen
{
    public static class StringExtensions
    {
        /// <summary>
        /// Strips a trailing ".00" or ".000" and turns a bare "1" into an empty string, e.g.
        /// "1.000" becomes "1" and then "", while "2.50" is unchanged.
        /// </summary>
        public static string ToString(this string number, bool use)
        {
            if (number.EndsWith(".00"))
            {
                number = number.Replace(".00", "");
            }
            if (number.EndsWith(".000"))
            {
                number = number.Replace(".000", "");
            }

            if(number == "1")
            {
                number = "";
            }
            return number;
        }
    }

    public static class CultureInfoExtensions
    {
        /// <summary>
        /// True for CurrencyPositivePattern 0 ("$n") and 2 ("$ n"), the patterns where the symbol
        /// comes first.
        /// </summary>
        public static bool StartsWithCurrencySymbol(this NumberFormatInfo pNumberFormat)
        {
            return pNumberFormat.CurrencyPositivePattern == 0 || pNumberFormat.CurrencyPositivePattern == 2;
        }
    }
}
