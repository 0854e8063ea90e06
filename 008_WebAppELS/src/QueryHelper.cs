/*
 * Parses list-request parameters (filter, include, order, offset, limit) for an entity type T into
 * a QueryHelper holding a filter expression, an include list, ORDER BY text and paging numbers.
 * Field names are looked up among T's public instance properties ignoring case, and an unknown
 * field or unusable value clears the shared valid flag instead of throwing. Filters use ';' for
 * and, '¤' for or, parentheses for grouping and the operators ':', '>', '<', '>:', '<:', '!:' and
 * ':(list)'; FilterSplit tokenizes them, then GetFilterSql emits SQL text or GetFilterValue an
 * expression with == and string methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.Serialization;
using System.Globalization;

namespace WebAppELS
{
    [DataContract]
    public class QueryHelper
    {
        /// <summary>
        /// Caps a ':(...)' list; the loop decrements before testing, so at most 29 values become
        /// comparisons and the rest are dropped without clearing valid.
        /// </summary>
        public const int MaxInParameters = 30;
        public const int DefaultOffset = 0;
        /// <summary>
        /// Used when limit is missing or not an integer.
        /// </summary>
        public const int DefaultLimit = 300;

        private int offsetField;
        private int limitField;
        private string filterField;
        private string orderField;
        private List<string> includeField;        
        /// <summary>
        /// Starts true and is only cleared by the parsers below, never set back.
        /// </summary>
        public bool valid { get; private set; }
    
        public QueryHelper()
        {
            valid = true;
        }

        /// <summary>
        /// Creates query suported for filter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filter"></param>
        /// <param name="include"></param>
        /// <param name="order"></param>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <param name="useSql"></param>
        /// <returns></returns>
        public static QueryHelper NewQuery<T>(string filter, string include = null, string order = null, string offset = null, string limit = null, bool useSql = false)
        {
            QueryHelper q = new QueryHelper();
            // useSql chooses the dialect of the filter only; AddFilter later appends raw text, so
            // pieces added afterwards have to be in that same dialect.
            if (useSql) q.filterField = q.GetFilterSql(typeof(T), filter);
            else q.filterField = q.GetFilterValue(typeof(T), filter);
            // The parsers run independently and any of them may clear valid; the query is returned
            // either way, with valid reporting the outcome.
            q.includeField = q.GetIncludeValue(typeof(T), include);
            q.orderField = q.GetOrderValue(typeof(T), order);
            q.offsetField = q.GetOffsetValue(offset);
            q.limitField = q.GetLimitValue(limit);
            return q;
        }

        /// <summary>
        /// Null, empty or non-integer text yields false with ret 0; int.Parse uses the current
        /// culture and accepts a sign, so "-5" gives -5.
        /// </summary>
        private static bool GetInt(string val, out int ret)
        {
            ret = 0;
            if (string.IsNullOrEmpty(val)) return false;
            try{ret = int.Parse(val);}
            catch{return false;}
            return true;
        }

        public int offset
        {
            get { return offsetField; }
        }
        public int limit
        {
            get { return limitField; }
        }
        public string filter
        {
            get { return filterField; }
        }
        public string order
        {
            get{ return orderField; }
        }
        public List<string> include
        {
            get { return includeField; }
        }

        /// <summary>
        /// Ignores null or empty names and exact, case-sensitive duplicates; unlike the include
        /// parameter of NewQuery, the name is not checked against T.
        /// </summary>
        public void AddInclude(string include)
        {
            if(string.IsNullOrEmpty(include))return;

            if (includeField == null) includeField = new List<string>();

            if (includeField.Count > 0)
            {
                foreach (string s in includeField)
                {
                    if(s.Equals(include))
                        return;
                }
            }
                includeField.Add(include);
        }
        /// <summary>
        /// Appends the text unchecked and unconverted; the two sides are joined by " and " without
        /// parentheses, so an existing or-chain and the new piece combine under the target
        /// dialect's precedence.
        /// </summary>
        public void AddFilter(string filter)
        {
            if (string.IsNullOrEmpty(filterField))
                filterField = filter;
            else
                filterField = filterField + " and " + filter;
        }

        /// <summary>
        /// Appends the text as given; unlike the order parameter of NewQuery it is not validated
        /// and gets no ASC or DESC added.
        /// </summary>
        public void AddOrder(string order)
        {
            if (string.IsNullOrEmpty(order))return;

            if (string.IsNullOrEmpty(orderField))
            {
                orderField = order;
                return;
            }

            orderField = orderField + "," + order;
        }

        private int GetOffsetValue(string offset)
        {
            int ret;
            if (GetInt(offset, out ret))
                return ret;
            return DefaultOffset;
        }

        /// <summary>
        /// For example null or "abc" gives 300 and "50" gives 50; no range is applied to the parsed
        /// number.
        /// </summary>
        private int GetLimitValue(string limit)
        {
            int ret;
            if (GetInt(limit, out ret))
                return ret;
            return DefaultLimit;
        }

        /// <summary>
        /// IgnoreCase lets "orderid" find OrderId; when several properties match under these flags
        /// the AmbiguousMatchException becomes null, the same result as an unknown name, so the
        /// field counts as invalid.
        /// </summary>
        private PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            PropertyInfo pInfo = null;
            try
            {
                pInfo = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance |BindingFlags.IgnoreCase);
            }
            catch (AmbiguousMatchException)
            {
                return null;
            }
            return pInfo;
        }

        /// <summary>
        /// Produces SQL text such as age&gt;='18' or name LIKE '%ab%', prefixing each emitted piece
        /// with the conjunction seen before it. Double quotes are stripped first so only single
        /// quotes delimit values. A criterion whose value fails conversion contributes nothing and
        /// clears valid; a token matching no operator is dropped without touching valid. Operators
        /// are tested as ':(' first, then the two-character ones, then '&gt;' and '&lt;', then ':',
        /// so '&gt;:' is not taken for '&gt;' or ':'.
        /// </summary>
        private string GetFilterSql(Type objType, string filter)
        {
            if(string.IsNullOrEmpty(filter))return null;
            filter=filter.Replace("\"","");

            List<string> filters = FilterSplit(filter);
            string cur = ""; string f="";string val=""; string conjunction=""; string op="";
            int opIndex=0;

            filter="";
            foreach (string s in filters)
            {
                cur=s.Trim();

                // Trace: "id:('1','2')" loses its ')', keeps "id" as field, splits "'1','2'" on
                // commas and builds id='1' or id='2'.
                if(MatchOperator(cur,":(",out opIndex))
                {
                    cur=cur.Replace(")","");
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");

                    PropertyInfo pInfo = GetPropertyInfo(objType,f);
                    cur=cur.Substring(opIndex+2);
                    List<string> list = cur.Split(',').ToList();
                    op=""; cur ="";
                    int size = MaxInParameters;
                    foreach (string s2 in list)
                    {
                        size--;
                        if (size < 1) break;
                        // A failed list element is left out of the or-chain while the remaining
                        // elements are still processed.
                        if (!GetQuoteSql(pInfo, s2,false, out val))
                        {
                            val = "";
                            valid = false;
                        }
                        else
                        {
                            cur = string.Format("{0}{1}{2}={3}", cur, op, f, val);
                            op = " or ";
                        }
                    }
                    // Parenthesized only when the filter has more than one token, keeping the
                    // or-chain grouped beside other criteria.
                    if (filters.Count>1) cur = "(" + cur + ")";
                }
                else if(MatchOperator(cur,">:",out opIndex) || MatchOperator(cur,"<:",out opIndex) || MatchOperator(cur,"!:",out opIndex))
                {
                    // Colons become '=', turning '>:' into '>=', '<:' into '<=' and '!:' into
                    // '!='; opIndex still points at the first operator character. A null value
                    // yields "is not null" whichever of the three operators was used.
                    cur=cur.Replace(":","=");
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");
                    op=cur.Substring(opIndex,2).ToLower();
                    PropertyInfo pInfo = GetPropertyInfo(objType,f);
                    if (!GetQuoteSql(pInfo, cur.Substring(opIndex + 2), false,out val))
                    {
                        cur = "";
                        valid = false;
                        continue;
                    }

                    if(val.Equals("null"))
                        cur=string.Format("{0} is not null",f);
                    else
                        cur = string.Format("{0}{1}{2}", f, op, val);
                }
                else if(MatchOperator(cur,">",out opIndex) || MatchOperator(cur,"<",out opIndex))
                {
                    // Strict comparison; opIndex is the position of the first '>' or '<' in the
                    // token.
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");
                    op=cur.Substring(opIndex,1).ToLower();
                    PropertyInfo pInfo = GetPropertyInfo(objType,f);
                    if (!GetQuoteSql(pInfo, cur.Substring(opIndex + 1),false, out val))
                    {
                        cur = "";
                        valid = false;
                        continue;
                    }

                    cur = string.Format("{0}{1}{2}", f, op, val);
                }
                else if( MatchOperator(cur,":", out opIndex))
                {
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");
                    PropertyInfo pInfo = GetPropertyInfo(objType,f);

                    // A '*' anywhere in the token selects the wildcard path, e.g. "name:'ab*'"
                    // becomes name LIKE 'ab%', with the pattern appended straight after the field.
                    if (cur.Contains("*"))
                    {
                       if (!GetQuoteSql(pInfo, cur.Substring(opIndex + 1), true, out val))
                        {
                            cur = "";
                            valid = false;
                            continue;
                        }

                        cur = string.Format("{0}{1}", f, val);
                    }
                    else
                    {
                        if (!GetQuoteSql(pInfo, cur.Substring(opIndex + 1),false, out val))
                        {
                            cur = "";
                            valid = false;
                            continue;
                        }

                        // Unquoted null in any case gives "is null"; a quoted 'null' is compared
                        // as text.
                        if(val.Equals("null"))
                            cur=string.Format("{0} is null",f);
                        else
                            cur = string.Format("{0}={1}", f, val);
                    }
                }
                else if(cur.Equals("and")||cur.Equals("or"))
                {
                    // The conjunction waits for the next emitted piece and a later one overwrites
                    // it; a failed criterion leaves it pending, so "a:'1';bad:'2';b:'3'" still
                    // yields a single " and " between a and b.
                    conjunction=string.Format(" {0} ",cur);
                    continue;
                }
                else if(cur.Equals("(") || cur.Equals(")"))
                {
                }
                else
                {
                    continue;
                }
                // Parenthesis tokens reach here unchanged and are appended like criteria.
                filter = string.Format("{0}{1}{2}", filter, conjunction, cur);
                conjunction="";
            }

            return filter;
        }

        /// <summary>
        /// Same walk as GetFilterSql but emitting an expression: equality as ==, text in double
        /// quotes, numbers bare and wildcards as StartsWith, EndsWith or Contains calls. Trace with
        /// string fields a, b and c: "(a:'1'¤b:'2');c:('3','4')" gives (a=="1" or b=="2") and
        /// (c=="3" or c=="4").
        /// </summary>
        private string GetFilterValue(Type objType,string filter)
        {
            if(string.IsNullOrEmpty(filter))return null;
            filter=filter.Replace("\"","");

            List<string> filters = FilterSplit(filter);
            string cur = ""; string f="";string val=""; string conjunction=""; string op="";
            int opIndex=0;

            filter="";
            foreach (string s in filters)
            {
                cur=s.Trim();

                if(MatchOperator(cur,":(",out opIndex))
                {
                    cur=cur.Replace(")","");
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");

                    PropertyInfo pInfo = GetPropertyInfo(objType,f);
                    cur=cur.Substring(opIndex+2);
                    List<string> list = cur.Split(',').ToList();
                    op=""; cur ="";
                    int size = MaxInParameters;
                    foreach (string s2 in list)
                    {
                        size--;
                        if (size < 1) break;
                        if (!GetQuoteValue(pInfo, s2, false, out val))
                        {
                            val = "";
                            valid = false;
                        }
                        else
                        {
                            // On an int field, "id:('1','2')" gives id==1 or id==2 because numeric
                            // text stays bare.
                            cur = string.Format("{0}{1}{2}=={3}", cur, op, f, val);
                            op = " or ";
                        }
                    }
                    if (filters.Count>1) cur = "(" + cur + ")";
                }
                else if(MatchOperator(cur,">:",out opIndex) || MatchOperator(cur,"<:",out opIndex) || MatchOperator(cur,"!:",out opIndex))
                {
                    cur=cur.Replace(":","=");
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");
                    op=cur.Substring(opIndex,2).ToLower();
                    PropertyInfo pInfo = GetPropertyInfo(objType,f);
                    if (!GetQuoteValue(pInfo, cur.Substring(opIndex + 2), false, out val))
                    {
                        cur = "";
                        valid = false;
                        continue;
                    }

                    if(val.Equals("null"))
                        cur=string.Format("{0} is not null",f);
                    else
                        cur = string.Format("{0}{1}{2}", f, op, val);
                }
                else if(MatchOperator(cur,">",out opIndex) || MatchOperator(cur,"<",out opIndex))
                {
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");
                    op=cur.Substring(opIndex,1).ToLower();
                    PropertyInfo pInfo = GetPropertyInfo(objType,f);
                    if (!GetQuoteValue(pInfo, cur.Substring(opIndex + 1), false, out val))
                    {
                        cur = "";
                        valid = false;
                        continue;
                    }

                    cur = string.Format("{0}{1}{2}", f, op, val);
                }
                else if( MatchOperator(cur,":", out opIndex))
                {
                    f=cur.Substring(0,opIndex).ToLower().Replace(" ","");
                    PropertyInfo pInfo = GetPropertyInfo(objType,f);

                    if (cur.Contains("*"))
                    {
                        if (!GetQuoteValue(pInfo, cur.Substring(opIndex + 1), true, out val))
                        {
                            cur = "";
                            valid = false;
                            continue;
                        }

                        // For example "name:'*ab'" becomes name.EndsWith("ab").
                        cur = string.Format("{0}{1}", f, val);
                    }
                    else
                    {
                        if (!GetQuoteValue(pInfo, cur.Substring(opIndex + 1), false, out val))
                        {
                            cur = "";
                            valid = false;
                            continue;
                        }

                        if (val.Equals("null"))
                            cur = string.Format("{0} is null", f);
                        else
                            cur = string.Format("{0}=={1}", f, val);
                    }
                }
                else if(cur.Equals("and")||cur.Equals("or"))
                {
                    conjunction=string.Format(" {0} ",cur);
                    continue;
                }
                else if(cur.Equals("(") || cur.Equals(")"))
                {
                }
                else
                {
                    continue;
                }
                filter = string.Format("{0}{1}{2}", filter, conjunction, cur);
                conjunction="";
            }

            return filter;
        }
	
        /// <summary>
        /// Splits the filter into criteria and the separator tokens "and", "or", "(" and ")".
        /// Example: "(a:'1'¤b:'2');c:('3','4')" gives "(", "a:'1'", "or", "b:'2'", ")", "and",
        /// "c:('3','4')". Returns null for null or empty input, which both callers rule out
        /// beforehand.
        /// </summary>
        private List<string> FilterSplit(string filter)
        {
            if (string.IsNullOrEmpty(filter)) return null;
            StringBuilder sb = new StringBuilder();
            List<string> list = new List<string>();
            // Toggled by each single quote so parentheses inside a quoted value stay part of the
            // criterion.
            bool inQuotes = false;
            // True from a '(' directly after ':' until the next ')', so a value list stays one
            // token.
            bool isCriteria = false;
            char last=' ';
            foreach (char c in filter)
            {
                if (c == '\'')
                {
                    inQuotes = !inQuotes;
                    sb.Append(c);
                }
                else if (c == ';')
                {
                    // ';' and '¤' split even inside quotes or a value list, and close any open
                    // quote.
                    inQuotes = false;
                    if (sb.Length > 0)
                    {
                        list.Add(sb.ToString());
                        sb.Clear();
                    }
                    list.Add("and");
                }
                else if (c == '¤')
                {
                    inQuotes = false;
                    if (sb.Length > 0)
                    {
                        list.Add(sb.ToString());
                        sb.Clear();
                    }
                    list.Add("or");
                }
                else if (last == ':' &&c == '(')
                {
                    // Only a '(' immediately after ':' opens a list; "id: (" with a space produces
                    // a grouping token instead.
                    sb.Append(c);
                    isCriteria = true;
                }
                else if (isCriteria && c == ')')
                {
                    sb.Append(c);
                    isCriteria = false;
                }
                else
                {
                    if (!isCriteria)
                    {
                        if (c == '(' || c == ')')
                        {
                            if (inQuotes)
                            {
                                sb.Append(c);
                            }
                            else
                            {
                                if (sb.Length > 0)
                                {
                                    list.Add(sb.ToString());
                                    sb.Clear();
                                }
                                list.Add(c.ToString());
                            }
                        }
                        else sb.Append(c);
                    }
                    else sb.Append(c);
                }
                last=c; 
            }
            // Text after the last separator becomes the final token.
            if (sb.Length > 0) list.Add(sb.ToString());
            return list;
        }

        /// <summary>
        /// Finds the first occurrence of key anywhere in arg; index is -1 when absent.
        /// </summary>
        private bool MatchOperator(string arg, string key,out int index)
        {
            index = arg.IndexOf(key);
            if (index > -1)
                return true;
            return false;
        }

        /// <summary>
        /// Converts one value to SQL text. Accepted forms are true or false with or without quotes
        /// (giving 1 or 0), unquoted null in any case, and single-quoted text; anything else, an
        /// unquoted number included, fails. Quoted text is re-quoted, so '18' stays '18'; with
        /// wildcard set the value has to start or end with '*'.
        /// </summary>
        private bool GetQuoteSql(PropertyInfo info, string arg,bool wildcard, out string val)
        {
            val = string.Empty;
            // A null PropertyInfo means the field was unknown or ambiguous, so the criterion
            // fails.
            if (info == null) return false;
            arg=arg.Trim();
            if (arg.ToLower().Equals("'true'"))
            {
                val = "1";
                return true;
            }
            
            if (arg.ToLower().Equals("'false'"))
            {
                val = "0";
                return true;
            }

            if (arg.ToLower().Equals("true"))
            {
                val = "1";
                return true;
            }
            
            if (arg.ToLower().Equals("false"))
            {
                val = "0";
                return true;
            }

            if (arg.ToLower().Equals("null"))
            {
                val = "null";
                return true;
            }

            if (arg.StartsWith("'") && arg.EndsWith("'"))
            {
                // Inner single quotes are removed, so 'O'Hara' ends up as OHara.
                val = arg.Substring(1, arg.Length - 2).Replace("'","");
				// An empty quoted value becomes the SQL empty string literal and skips the
				// wildcard rules.
				if(string.IsNullOrEmpty(val))
				{
					val="''";
				}
                else if (wildcard)
                {
                    // "*" or "**" is too short and fails, as does a value with '*' only in the
                    // middle; all stars are removed before the pattern is built, e.g. "*a*b*"
                    // gives LIKE '%ab%'.
                    if (val.StartsWith("*") && val.EndsWith("*"))
                    {
                        if (val.Length < 3) return false;
                        else val = string.Format(" LIKE '%{0}%'", val.Replace("*",""));
                    }
                    else if (val.StartsWith("*"))
                    {
                        if (val.Length < 2) return false;
                        else val = string.Format(" LIKE '%{0}'", val.Replace("*",""));
                    }
                    else if (val.EndsWith("*"))
                    {
                        if (val.Length < 2) return false;
                        else val = string.Format(" LIKE '{0}%'", val.Replace("*",""));
                    }
                    else return false;
                }
                else
                {
                    val = string.Format("'{0}'",val);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same accepted forms as GetQuoteSql, but quoted text is emitted bare when the property is
        /// not a string and the text parses as an invariant-culture decimal ('18' on an int field
        /// gives 18), and in double quotes otherwise ('abc' on an int field gives "abc").
        /// </summary>
        private bool GetQuoteValue(PropertyInfo info, string arg, bool wildcard, out string val)
        {
            val = string.Empty;
            decimal num;
            if (info == null) return false;
            arg = arg.Trim();
            if (arg.ToLower().Equals("'true'"))
            {
                val = "1";
                return true;
            }

            if (arg.ToLower().Equals("'false'"))
            {
                val = "0";
                return true;
            }

            if (arg.ToLower().Equals("true"))
            {
                val = "1";
                return true;
            }

            if (arg.ToLower().Equals("false"))
            {
                val = "0";
                return true;
            }

            if (arg.ToLower().Equals("null"))
            {
                val = "null";
                return true;
            }

            if (arg.StartsWith("'") && arg.EndsWith("'"))
            {
                val = arg.Substring(1, arg.Length - 2).Replace("'", "");
                if (string.IsNullOrEmpty(val))
                {
                    // An empty quoted value becomes the expression's empty string literal.
                    val = "\"\"";
                }
                else if (wildcard)
                {
                    if (val.StartsWith("*") && val.EndsWith("*"))
                    {
                        if (val.Length < 3) return false;
                        else val = string.Format(".Contains(\"{0}\")", val.Replace("*", ""));
                    }
                    else if (val.StartsWith("*"))
                    {
                        if (val.Length < 2) return false;
                        else val = string.Format(".EndsWith(\"{0}\")", val.Replace("*", ""));
                    }
                    else if (val.EndsWith("*"))
                    {
                        if (val.Length < 2) return false;
                        else val = string.Format(".StartsWith(\"{0}\")", val.Replace("*", ""));
                    }
                    else return false;
                }
                else if (info.PropertyType == typeof(string) || !decimal.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out num))
                {
                    // A string property keeps numeric-looking text quoted, e.g. '18' gives "18".
                    val = string.Format("\"{0}\"", val);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops columns T lacks, judged after removing '+', '-' and surrounding spaces, and clears
        /// valid for them; if none remain the result is null.
        /// </summary>
        private string GetOrderValue(Type objType, string orderParam)
        {
            if (string.IsNullOrEmpty(orderParam)) return null;

            List<string> columns = new List<string>();
            foreach (string s in orderParam.Split(','))
            {
                if (GetPropertyInfo(objType, s.Replace("+", "").Replace("-", "").Trim()) == null)
                    valid = false;
                else
                    columns.Add(s);
            }

            return GetOrderValue(string.Join(",", columns));
        }

        /// <summary>
        /// Trace: "-date, +name" gives "date DESC,name ASC"; a leading '-' means descending,
        /// anything else ascending, and every '+' and '-' is removed from the column name.
        /// </summary>
        private string GetOrderValue(string orderParam)
        {
            if(string.IsNullOrEmpty(orderParam))return null;
            
            string order="";
            string separator="";
            List<string> orders = orderParam.Split(',').ToList();
            foreach (string s in orders)
            {
                string col=s.Replace("+","").Replace("-","").Trim();
                if(s.Trim().StartsWith("-"))
                    order=order+separator+col+" DESC";
                else//ASC
                    order=order+separator+col+" ASC";

                separator=",";
            }

            return order;
        }

        /// <summary>
        /// Returns the split entries untrimmed; names T lacks stay in the list and only clear
        /// valid.
        /// </summary>
        private List<string> GetIncludeValue(Type objType, string include)
        {
            if(string.IsNullOrEmpty(include))return null;

            List<string> list = include.Split(',').ToList();

            foreach (string s in list)
            {
                if (GetPropertyInfo(objType,s.Trim()) == null)
                    valid=false;
            }

            return list;
        }
    }
}
