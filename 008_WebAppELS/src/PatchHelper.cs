/*
 * Static helpers for data kept as text: 8-digit yyyyMMdd dates, comma-separated date periods of a
 * start and end date, and option strings of key=value entries joined by '¤'. Date parsing goes
 * through ParseDate and GetInt, which return false instead of throwing. Option readers all go
 * through TryGetOptionStringValue, and writers go through SetOptionStringValue. PatchObject copies
 * values from an option string or a JSON object onto an object's properties by reflection. A
 * static SystemTime, shared by every caller, stands in for "now" in expiry checks, copy-name
 * timestamps and formatted system dates, so it must be assigned before those are used.
 */
using Newtonsoft.Json.Linq;
using RaEntityFrameworkContext.Fenvatia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WebAppELS
{
    public static class PatchHelper
    {
        /// <summary>
        /// Backing field for SystemTime. It holds DateTime.MinValue until first assigned, so expiry
        /// checks against an unset time never report expired.
        /// </summary>
        private static DateTime _systemTime;
        /// <summary>
        /// Becomes true through the SystemTime setter. Nothing in this class sets it back to false.
        /// </summary>
        public static bool IsTimeSet { get; set; }
        public static DateTime SystemTime { get { return _systemTime; } set { _systemTime = value; IsTimeSet = true; } }

        /// <summary>
        /// Reads only the first comma-separated period, which must be exactly 16 characters; its
        /// first eight are parsed as yyyyMMdd. A period of any other length, such as a lone
        /// 8-character date, returns false and leaves dt as default(DateTime).
        /// </summary>
        public static bool ParseStartDate(string datePeriods, out DateTime dt)
        {
            dt = new DateTime();
            if (!String.IsNullOrEmpty(datePeriods))
            {
                var datePeriodList = datePeriods.Split(',').ToList();
                if (datePeriodList.Count > 0)
                {
                    var dp1 = datePeriodList[0];
                    if (dp1.Length == 16)
                    {
                        dp1 = dp1.Substring(0, 8);
                        if (ParseDate(dp1, out dt))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Parses the last eight characters of the first period, which must be at least 8 long. A
        /// lone "yyyyMMdd" period therefore yields an end date here, but ParseStartDate rejects it.
        /// </summary>
        public static bool ParseEndDate(string datePeriods, out DateTime dt)
        {
            dt = new DateTime();
            if (!String.IsNullOrEmpty(datePeriods))
            {
                var datePeriodList = datePeriods.Split(',').ToList();
                if (datePeriodList.Count > 0)
                {
                    var dp1 = datePeriodList[0];
                    if (dp1.Length >= 8)
                    {
                        dp1 = dp1.Substring(dp1.Length - 8, 8);
                        if (ParseDate(dp1, out dt))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the start date re-formatted as yyyyMMdd, or an empty string when it cannot be
        /// parsed.
        /// </summary>
        public static string GetStartDate(string datePeriods)
        {
            DateTime dt;
            if(ParseStartDate(datePeriods, out dt))
            {
                return String.Format("{0:yyyyMMdd}", dt);
            }
            return String.Empty;
        }

        /// <summary>
        /// Same as GetStartDate, but for the end date, which is taken from the last eight
        /// characters of the first period.
        /// </summary>
        public static string GetEndDate(string datePeriods)
        {
            DateTime dt;
            if (ParseEndDate(datePeriods, out dt))
            {
                return String.Format("{0:yyyyMMdd}", dt);
            }
            return String.Empty;
        }

        /// <summary>
        /// Expired means SystemTime lies more than 24 hours after midnight at the start of the end
        /// date. For an end date D, SystemTime of D+1 00:00 gives exactly 24 hours and is not
        /// expired; any later moment is. An unparsable period returns false.
        /// </summary>
        public static bool EvaluateExpired(string datePeriods)
        {
            DateTime dt;
            if (ParseEndDate(datePeriods, out dt))
            {
                var tm = SystemTime.Subtract(dt);
                if (tm.TotalHours > 24)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds one period entry from "yyyy-MM-dd" inputs by removing the hyphens. A missing side
        /// becomes "00000000", and a trailing comma is added. For example, a start date alone gives
        /// "yyyyMMdd00000000,". Reading that end back through ParseEndDate fails, because year 0
        /// makes the DateTime constructor throw inside ParseDate.
        /// </summary>
        public static string GetDatePeriod(string startDate, string endDate)
        {
            if (String.IsNullOrEmpty(startDate) && String.IsNullOrEmpty(endDate))
            {
                return "";
            }

            string resultStartDate = "00000000", resultEndDate = "00000000";
            if (!String.IsNullOrEmpty(startDate))
            {
                resultStartDate = startDate.Replace("-", "");   //"yyyy-MM-dd"
            }

            if (!String.IsNullOrEmpty(endDate))
            {
                resultEndDate = endDate.Replace("-", "");   //"yyyy-MM-dd"
            }

            return resultStartDate + resultEndDate + ",";
        }

        /// <summary>
        /// Requires exactly 8 characters, read as a 4-digit year, 2-digit month and 2-digit day.
        /// Calendar values out of range (month 13, day 00, year 0000) make the constructor throw,
        /// and the catch turns that into false. A null argument also ends in the catch.
        /// </summary>
        public static bool ParseDate(string datepart, out DateTime dt)
        {
            dt = new DateTime();
            try
            {
                if (datepart.Length != 8)
                {
                    return false;
                }
                int year, month, day;
                if (GetInt(datepart.Substring(0, 4), out year)
                    && GetInt(datepart.Substring(4, 2), out month)
                    && GetInt(datepart.Substring(6, 2), out day))
                {
                    dt = new DateTime(year, month, day);
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Formats SystemTime as yyyyMMdd.
        /// </summary>
        public static string GetSystemDate()
        {
            return GetDate(SystemTime);
        }

        /// <summary>
        /// Formats SystemTime as yyyyMMddHHmmss.
        /// </summary>
        public static string GetSystemDateTime()
        {
            return GetDateTime(SystemTime);
        }

        /// <summary>
        /// A null value gives an empty string, not a formatted default date.
        /// </summary>
        public static string GetDate(DateTime? dt)
        {
            if (!dt.HasValue)
            {
                return string.Empty;
            }
            return string.Format("{0:yyyyMMdd}", dt);
        }

        public static string GetDateTime(DateTime? dt)
        {
            if (!dt.HasValue)
            {
                return string.Empty;
            }
            return string.Format("{0:yyyyMMddHHmmss}", dt);
        }

        /// <summary>
        /// Converts a yyyyMMdd string to a midnight DateTime, or to null when ParseDate rejects it.
        /// </summary>
        public static DateTime? GetDateTime(string date)
        {
            DateTime dt;
            if (ParseDate(date, out dt))
            {
                return dt;
            }
            return null;
        }

        /// <summary>
        /// True exactly when ParseDate accepts the text as an 8-character calendar date.
        /// </summary>
        public static bool IsDateValid(string date)
        {
            if (String.IsNullOrEmpty(date))
            {
                return false;
            }
            DateTime dt;
            if (!ParseDate(date, out dt))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Failure also returns 0, so "0" and unparsable text cannot be told apart. Use the out
        /// overload when that matters.
        /// </summary>
        public static int GetInt(string val)
        {
            int ret;
            if (GetInt(val, out ret))
            {
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// int.Parse uses the current culture and allows surrounding whitespace and a sign. Format
        /// errors and overflow are caught, return false and leave ret at 0.
        /// </summary>
        public static bool GetInt(string val, out int ret)
        {
            ret = 0;
            if (String.IsNullOrEmpty(val))
            {
                return false;
            }
            try
            {
                ret = int.Parse(val);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// double.Parse follows the current thread culture, so whether "1.5" or "1,5" parses
        /// depends on that culture.
        /// </summary>
        public static bool GetDouble(string val, out double ret)
        {
            ret = 0.0;
            if (String.IsNullOrEmpty(val))
            {
                return false;
            }
            try
            {
                ret = double.Parse(val);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static string SetOptionIntValue(string options, string key, int value)
        {
            return SetOptionStringValue(options, key, value.ToString());
        }

        /// <summary>
        /// Writes "1" or "0", which GetOptionBoolValue reads back as true and false.
        /// </summary>
        public static string SetOptionBoolValue(string options, string key, bool value)
        {
            return SetOptionStringValue(options, key, value ? "1" : "0");
        }

        /// <summary>
        /// Replaces the first entry for key, or appends one. For example, options "a=1" with key
        /// "b" and value "2" gives "a=1¤b=2", while key "a" gives "a=2".
        /// </summary>
        public static string SetOptionStringValue(string options, string key, string value)
        {
            if (value == null)
            {
                value = String.Empty;
            }
            if (options == null)
            {
                options = String.Empty;
            }
            var optionArray = options.Split('¤').ToList();
            string foundOption = "";
            if (optionArray != null)
            {
                foreach (string s in optionArray)
                {
                    // The match is a case-sensitive prefix test on "key=", so an entry whose value
                    // itself contains '=' is still found here.
                    if (s.StartsWith(key + "="))
                    {
                        foundOption = s;
                        break;
                    }
                }
            }
            if (String.IsNullOrEmpty(foundOption))
            {
                // When options is empty, the result starts with '¤', as in "¤b=2". Readers skip
                // that empty entry because it has no '=' part.
                return options + "¤" + key + "=" + value.ToString();
            }

            // Only the matched entry is rewritten; all other entries are kept as they were.
            optionArray[optionArray.IndexOf(foundOption)] = key + "=" + value.ToString();
            return String.Join("¤", optionArray);
        }

        /// <summary>
        /// Returns the value only when it is a valid 8-character yyyyMMdd date; a missing key or a
        /// bad date gives an empty string.
        /// </summary>
        public static string GetOptionDateValue(string options, string key)
        {
            string ret;
            if (TryGetOptionStringValue(options, key, out ret))
            {
                if (IsDateValid(ret))
                {
                    return ret;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns null when the key is absent and "" when it is present with an empty value, as in
        /// "a=".
        /// </summary>
        public static string GetOptionStringValue(string options, string key)
        {
            string ret;
            if (TryGetOptionStringValue(options, key, out ret))
            {
                return ret;
            }
            return null;
        }
		
        /// <summary>
        /// A null optString is not handled. Entries that are empty are also dropped, so removing
        /// "a" from "¤a=1¤¤b=2" gives "¤b=2".
        /// </summary>
        public static string RemoveOptionFromString(string optString, string removeKey)
        {
            string[] options = optString.Split('¤');
            string patchString = "";
            foreach (object option in options)
            {
                // The entry is dropped when its key, the text before the first '=', equals
                // removeKey. The result always starts with '¤' unless it is empty.
                if (!String.IsNullOrEmpty(option.ToString()) && !option.ToString().Split('=')[0].Equals(removeKey))
                {
                    patchString += "¤" + option.ToString();
                }
            }
            return patchString;
        }

        /// <summary>
        /// Returns 0 both when the key is missing and when its value is not an integer.
        /// </summary>
        public static int GetOptionIntValue(string options, string key)
        {
            int ret;
            if (TryGetOptionIntValue(options, key, out ret))
            {
                return ret;
            }
            return 0;
        }

        /// <summary>
        /// A missing key or a value that is not an integer also gives false.
        /// </summary>
        public static bool GetOptionBoolValue(string options, string key)
        {
            int ret;
            if (TryGetOptionIntValue(options, key, out ret))
            {
                if (ret != 0) //0 är false, andra värden ska väl tolkas som true
                {
                    return true;
                }
            }
            return false;
        }

        public static bool TryGetOptionIntValue(string options, string key, out int ret)
        {
            ret = 0;
            string val;
            if (TryGetOptionStringValue(options, key, out val))
            {
                if (GetInt(val, out ret))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose text before '=' equals key exactly, using ordinal,
        /// case-sensitive comparison.
        /// </summary>
        public static bool TryGetOptionStringValue(string options, string key, out string value)
        {
            value = "";
            if (String.IsNullOrEmpty(options))
            {
                return false;
            }
            var optionArray = options.Split('¤').ToList();
            if (optionArray == null)
            {
                return false;
            }

            foreach (object o in optionArray)
            {
                // Split cuts at every '=', so an entry such as "k=a=b" has three parts and is
                // never matched.
                var param = o.ToString().Split('=').ToArray();
                if (param.Length == 2 && !String.IsNullOrEmpty(param[0]) && key.Equals(param[0]) && param[1] != null)
                {
                    value = param[1];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only type 11 is handled, and the event string must split on '¤' into exactly seven
        /// parts; the sixth part, index 5, is returned. Any other type or part count gives null.
        /// </summary>
        public static string TryGetOperatorFromEventString(int? type, string eventString)
        {
            if (type.HasValue)
            {
                if (type == 11)
                {
                    var eventParts = eventString.Split('¤').ToList();
                    if (eventParts.Count == 7)
                    {
                        return eventParts.ElementAt(5);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies each key=value entry to the public property with exactly that name. Entries with
        /// no such property, or with a property type not listed below, are ignored. An empty or
        /// null option string returns true with nothing changed.
        /// </summary>
        public static bool PatchObject<T>(string optString, ref T modObj)
        {
            string fieldName = "";
            string fieldValue = "";
            try
            {
                if (String.IsNullOrEmpty(optString))
                {
                    return true;
                }

                var optionArray = optString.Split('¤').ToList();
                if (optionArray == null)
                {
                    return true;
                }
                foreach (string s in optionArray)
                {
                    var param = s.Split('=').ToArray();
                    if (param.Length == 2 && !String.IsNullOrEmpty(param[0]) && param[1] != null)
                    {
                        fieldName = param[0];
                        fieldValue = param[1];
                        // The lookup is case-sensitive. If it throws, for example on an ambiguous
                        // name, the outer catch returns false.
                        PropertyInfo pi = (typeof(T)).GetProperty(fieldName);
                        if (pi != null)
                        {
                            if (pi.PropertyType == typeof(string))
                            {
                                pi.SetValue(modObj, fieldValue);
                            }
                            else if (pi.PropertyType == typeof(int))
                            {
                                int iVal;
                                if (GetInt(fieldValue, out iVal))
                                {
                                    pi.SetValue(modObj, iVal);
                                }
                            }
                            else if (pi.PropertyType == typeof(int?))
                            {
                                int num;
                                if (GetInt(fieldValue, out num))
                                {
                                    pi.SetValue(modObj, num);
                                }
                                else
                                {
                                    pi.SetValue(modObj, null);
                                }
                            }
                            else if (pi.PropertyType == typeof(double))
                            {
                                double dVal;
                                if (GetDouble(fieldValue, out dVal))
                                {
                                    pi.SetValue(modObj, dVal);
                                }
                            }
                            else if (pi.PropertyType == typeof(double?))
                            {
                                double dVal;
                                if (GetDouble(fieldValue, out dVal))
                                {
                                    pi.SetValue(modObj, dVal);
                                }
                                else
                                {
                                    pi.SetValue(modObj, null);
                                }
                            }
                            else if (pi.PropertyType == typeof(WebbAccess?))
                            {
                                int num;
                                if (GetInt(fieldValue, out num))
                                {
                                    pi.SetValue(modObj, (WebbAccess)num);
                                }
                                else
                                {
                                    pi.SetValue(modObj, null);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same idea as the option-string overload, but keys are matched without regard to case,
        /// and only JValue tokens are applied, so nested objects and arrays are skipped. Here bool
        /// is supported and WebbAccess is not.
        /// </summary>
        public static bool PatchObject<T>(JObject patchObj, ref T modObj)
        {
            string fieldName = "";
            string fieldValue = "";
            try
            {
                foreach (KeyValuePair<string, JToken> kv in patchObj)
                {
                    fieldName = kv.Key.ToLower();
                    if (kv.Value is JValue)
                    {
                        // The explicit string conversion turns JSON true into "True" and numbers
                        // into their text, which the branches below then parse.
                        fieldValue = (string)kv.Value;
                        PropertyInfo pi = null;
                        try
                        {
                            pi = (typeof(T)).GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        }
                        catch(AmbiguousMatchException)
                        {
                            // With IgnoreCase, properties such as "Name" and "name" both match, so
                            // such a key is skipped instead of failing the whole patch.
                            continue;
                        }
                        if (pi != null)
                        {
                            if (pi.PropertyType == typeof(string))
                            {
                                pi.SetValue(modObj, fieldValue);
                            }
                            else if (pi.PropertyType == typeof(bool))
                            {
                                // Any text other than "true", in any letter case, sets the
                                // property to false.
                                bool bVal = false;
                                if (fieldValue.ToLower().Equals("true"))
                                {
                                    bVal = true;
                                }
                                pi.SetValue(modObj, bVal);
                            }
                            else if (pi.PropertyType == typeof(int))
                            {
                                int iVal;
                                if (GetInt(fieldValue, out iVal))
                                {
                                    pi.SetValue(modObj, iVal);
                                }
                            }
                            else if (pi.PropertyType == typeof(int?))
                            {
                                int num;
                                if (GetInt(fieldValue, out num))
                                {
                                    pi.SetValue(modObj, num);
                                }
                                else
                                {
                                    pi.SetValue(modObj, null);
                                }
                            }
                            else if (pi.PropertyType == typeof(double))
                            {
                                double dVal;
                                if (GetDouble(fieldValue, out dVal))
                                {
                                    pi.SetValue(modObj, dVal);
                                }
                            }
                            else if (pi.PropertyType == typeof(double?))
                            {
                                double dVal;
                                if (GetDouble(fieldValue, out dVal))
                                {
                                    pi.SetValue(modObj, dVal);
                                }
                                else
                                {
                                    pi.SetValue(modObj, null);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        
        /// <summary>
        /// An empty name gives a yyMMddHHmmss timestamp of SystemTime. "Report" becomes "Report
        /// (Copy)", and "Report (Copy)" becomes "Report (Copy2)" because nothing is left after the
        /// marker once ')' is removed. "Report (Copy2)" becomes "Report (Copy3)". Text after the
        /// marker that is not just a number, as in "Report (Copy) x", gives "(Copy2)" and is
        /// discarded.
        /// </summary>
        public static string IncrementNameCopy(string name)
        {
            string result = "";
            if (String.IsNullOrEmpty(name))
            {
                return String.Format("{0:yyMMddHHmmss}", SystemTime);
            }
            int index = name.IndexOf("(Copy");
            if (index == -1)
            {
                result = name + " (Copy)";
            }
            else
            {
                string tempstr = name.Substring(index + 5);
                // Spaces before "(Copy" are trimmed, so a single space always separates the base
                // name from the new marker.
                string basestr = name.Substring(0, index).TrimEnd();
                tempstr = tempstr.Replace(')', ' ').TrimEnd();
                if (tempstr.Length > 0)
                {
                    int incInt;
                    if (Int32.TryParse(tempstr, out incInt))
                    {
                        incInt++;
                        result = basestr + " (Copy" + incInt.ToString() + ")";
                    }
                    else
                    {
                        result = basestr + " (Copy2)";
                    }
                }
                else
                {
                    result = basestr + " (Copy2)";
                }
            }
            return result;
        }

        /// <summary>
        /// Adds step to the number formed by the trailing digits, keeping their width as a minimum.
        /// "Item007" becomes "Item008", and "Item999" becomes "Item1000", because PadLeft never
        /// truncates. A name with no trailing digit gets "001" appended whatever the step is.
        /// </summary>
        public static string IncrementName(string name, int step = 1)
        {
            if (String.IsNullOrEmpty(name))
            {
                return String.Empty;
            }

            string result = name;
            //Detect number ending
            int counter = 0;
            // counter resets on every non-digit, so after the loop it is the length of the final
            // run of digits only.
            foreach(char c in name)
            {
                if(Char.IsDigit(c))
                {
                    counter++;
                }
                else
                {
                    counter = 0;
                }
            }
            
            if(counter > 0)
            {
                // At most nine digits are read, so the value fits in an int. "A1234567890" reads
                // "234567890" and becomes "A1234567891".
                if(counter > 9)
                {
                    counter = 9;
                }
                int cnt;
                // If the trailing characters pass Char.IsDigit but int.Parse rejects them, as
                // other Unicode digits can be, the name is returned unchanged.
                if (GetInt(name.Substring(name.Length - counter), out cnt))
                {
                    cnt += step;
                    result = name.Substring(0, (name.Length - counter)) + cnt.ToString().PadLeft(counter, '0');
                }
            }
            else
            {
                result = name + 1.ToString().PadLeft(3, '0');
            }

            return result;
        }

        /// <summary>
        /// Null or empty input counts as digits only. Char.IsDigit also accepts Unicode decimal
        /// digits other than 0-9.
        /// </summary>
        public static bool IsStringDigitsOnly(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return true;
            }
            foreach(char c in str)
            {
                if(!Char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a first character of 'A' through 'G' to 1 through 7. Any other first character,
        /// including lowercase letters, gives null.
        /// </summary>
        public static int? GetPassTimeDay(string passTime)
        {
            if(String.IsNullOrEmpty(passTime))
            {
                return null;
            }
            int? ret = null;
            switch(passTime.ToCharArray()[0])
            {
                case 'A':
                    ret = 1;
                    break;
                case 'B':
                    ret = 2;
                    break;
                case 'C':
                    ret = 3;
                    break;
                case 'D':
                    ret = 4;
                    break;
                case 'E':
                    ret = 5;
                    break;
                case 'F':
                    ret = 6;
                    break;
                case 'G':
                    ret = 7;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns characters 1 to 4, the four after the leading letter. Input shorter than five
        /// characters makes Substring throw.
        /// </summary>
        public static string GetPassTimeStart(string passTime)
        {
            if (String.IsNullOrEmpty(passTime))
            {
                return null;
            }
            return passTime.Substring(1, 4);
        }
        /// <summary>
        /// Returns characters 5 to 8. Input shorter than nine characters makes Substring throw.
        /// </summary>
        public static string GetPassTimeEnd(string passTime)
        {
            if (String.IsNullOrEmpty(passTime))
            {
                return null;
            }
            return passTime.Substring(5, 4);
        }

    }
}
