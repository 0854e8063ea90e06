/*
 * Collects field validation failures as reject entries and turns them into a ValidationFailed
 * error response through ErrorHelper. The protected static Validate methods each test one value
 * against one rule and append to the caller's list, so a derived class can run several checks,
 * gather all failures and pass the list to GetValidateError, which lowercases the reject names
 * before building the response.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace WebAppELS
{
	public class ValidationHelper
	{
        /// <summary>
        /// Lowercases the name in place on the caller's object and wraps it in a one-item list; a
        /// null name throws.
        /// </summary>
        public static HttpResponseMessage GetValidateError(reject rejectObj)
        {
            var listReject = new List<reject>();
            rejectObj.name = rejectObj.name.ToLower();
            listReject.Add(rejectObj);
            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ValidationFailed, listReject);
        }

        /// <summary>
        /// A null list is passed on to ErrorHelper as is.
        /// </summary>
        public static HttpResponseMessage GetValidateError(List<reject> rejectList)
        {
            if (rejectList != null)
            {
                foreach (var item in rejectList)
                {
                    item.name = item.name.ToLower();
                }
            }
            return ErrorHelper.GetErrorResponse(ErrorHelper.errorcode.ValidationFailed, rejectList);
        }

        /// <summary>
        /// Lowercases names in place and returns the same list.
        /// </summary>
        public static List<reject> PropertiesToLower(List<reject> rejectList)
        {
            if (rejectList != null)
            {
                foreach (var item in rejectList)
                {
                    item.name = item.name.ToLower();
                }
            }
            return rejectList;
        }

        /// <summary>
        /// Checks run independently, so one value can add several rejects: with required set and
        /// minLength 3, an empty value adds Required and TooSmall. maxLength and contains are
        /// skipped for empty values, and 0 disables either length check; rejectList has to be
        /// non-null.
        /// </summary>
        protected static void ValidateString(ref List<reject> rejectList, string value, string name, bool required=true, int minLength = 0, int maxLength = 0, string contains = "")
        {
            if (required && String.IsNullOrEmpty(value))
            {
                rejectList.Add(new reject(name, ErrorHelper.rejectcode.Required));
            }

            if (minLength > 0)
            {
                if (String.IsNullOrEmpty(value) || value.Length < minLength)
                {
                    rejectList.Add(new reject(name, ErrorHelper.rejectcode.TooSmall));
                }
            }

            if (maxLength > 0 && !String.IsNullOrEmpty(value) && value.Length > maxLength)
            {
                rejectList.Add(new reject(name, ErrorHelper.rejectcode.TooBig));
            }

            if (!String.IsNullOrEmpty(contains) && !String.IsNullOrEmpty(value) && !value.Contains(contains))
            {
                rejectList.Add(new reject(name, ErrorHelper.rejectcode.Invalid));
            }
        }
        
        /// <summary>
        /// An empty value passes unless required; otherwise the length has to be between 20 and 99
        /// and the value has to start with "/", so a 19-character value is Invalid.
        /// </summary>
        protected static void ValidateRaStamp(ref List<reject> rejectList, string value, string name, bool required = false)
        {
            if (String.IsNullOrEmpty(value))
            {
                if (required)
                {
                    reject rejectObj = new reject(name, ErrorHelper.rejectcode.Required);
                    rejectList.Add(rejectObj);
                }
            }
            else
            {
                if (value.Length > 99 || value.Length < 20 || !value.StartsWith("/"))
                {
                    rejectList.Add(new reject(name, ErrorHelper.rejectcode.Invalid));
                }
            }
        }
        
        /// <summary>
        /// Null or empty values pass and can never be reported as Required; the format test is left
        /// to PatchHelper.IsDateValid.
        /// </summary>
        protected static void ValidateShortDate(ref List<reject> rejectList, string value, string name)
        {
            if (value != null && value.Length > 0)
            {
                if (!PatchHelper.IsDateValid(value))
                {
                    rejectList.Add(new reject(name, ErrorHelper.rejectcode.Invalid));
                }
            }
        }

        /// <summary>
        /// A missing value adds Required only when required is set; a present one goes to the range
        /// check.
        /// </summary>
        protected static void ValidateIntRange(ref List<reject> rejectList, Nullable<int> value, string name, int minValue, int maxValue, bool required)
        {
            if (!value.HasValue)
            {
                if (required)
                {
                    reject rejectObj = new reject(name, ErrorHelper.rejectcode.Required);
                    rejectList.Add(rejectObj);
                }
            }
            else
            {
                ValidateIntRange(ref rejectList, value.Value, name, minValue, maxValue);
            }
        }

        /// <summary>
        /// Bounds are inclusive and at most one reject is added: with min 1 and max 10, 0 is
        /// TooSmall, 11 is TooBig and 10 passes.
        /// </summary>
        protected static void ValidateIntRange(ref List<reject> rejectList, int value, string name, int minValue, int maxValue)
        {
            if (value < minValue)
            {
                reject rejectObj = new reject(name, ErrorHelper.rejectcode.TooSmall);
                rejectList.Add(rejectObj);
            }
            else if (value > maxValue)
            {
                reject rejectObj = new reject(name, ErrorHelper.rejectcode.TooBig);
                rejectList.Add(rejectObj);
            }
        }

        protected static void ValidateIntNumber(ref List<reject> rejectList, Nullable<int> value, string name, List<int> validIntList, bool required = false)
        {
            if (!value.HasValue)
            {
                if (required)
                {
                    reject rejectObj = new reject(name, ErrorHelper.rejectcode.Required);
                    rejectList.Add(rejectObj);
                }
            }
            else
            {
                ValidateIntNumber(ref rejectList, value.Value, name, validIntList);
            }
        }
        
        /// <summary>
        /// A null or empty list of allowed values makes any value Invalid.
        /// </summary>
        protected static void ValidateIntNumber(ref List<reject> rejectList, int value, string name, List<int> validIntList)
        {
            bool IsValid = false;
            if (validIntList != null)
            {
                foreach (int item in validIntList)
                {
                    if (value == item)
                    {
                        IsValid = true;
                        break;
                    }
                }
            }

            if (!IsValid)
            {
                reject rejectObj = new reject(name, ErrorHelper.rejectcode.Invalid);
                rejectList.Add(rejectObj);
            }
        }
    }
}
