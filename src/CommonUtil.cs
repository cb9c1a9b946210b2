/*
 * Static helpers shared across the hotfix code: power-of-ten constants, a reflection-based deep
 * copy, and parsers that turn bracketed comma lists into int or float arrays and arrays into
 * dictionaries or a vector. It also has weighted and index-based random picks, a check against a
 * window in the game day, compact number formatting with Chinese units, and two truncators that
 * cap a string by GB2312 byte count or by an estimated display width. The methods do not depend on
 * each other. The Pow constants serve as scale factors in SelectMulti and GetFormatNumber, and
 * GetCharWidth supplies the per-character widths for CutStringByWidth.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Reflection;
using ETModel;
using MongoDB.Driver;

namespace ETHotfix
{
    public static class CommonUtil
    {
        /// <summary>
        /// Powers of ten named by their exponent; Pow1 to Pow9 fit in int.
        /// </summary>
        public const int Pow1 = 10;
        public const int Pow2 = 100;
        public const int Pow3 = 1000;
        public const int Pow4 = 10000;
        public const int Pow5 = 100000;
        public const int Pow6 = 1000000;
        public const int Pow7 = 10000000;
        public const int Pow8 = 100000000;
        public const int Pow9 = 1000000000;
        /// <summary>
        /// From Pow10 on the values exceed int range, so one operand is cast to long first. Without
        /// the cast the product Pow9 * Pow1 would be an int constant expression, and C# rejects one
        /// that overflows.
        /// </summary>
        public const long Pow10 = (long)Pow9 * Pow1;
        public const long Pow11 = (long)Pow9 * Pow2;
        public const long Pow12 = (long)Pow9 * Pow3;
        public const long Pow13 = (long)Pow9 * Pow4;
        public const long Pow14 = (long)Pow9 * Pow5;
        public const long Pow15 = (long)Pow9 * Pow6;
        public const long Pow16 = (long)Pow9 * Pow7;
        public const long Pow17 = (long)Pow9 * Pow8;
        /// <summary>
        /// Pow18 is 10^18, the largest power of ten below long.MaxValue (about 9.22 × 10^18).
        /// </summary>
        public const long Pow18 = (long)Pow9 * Pow9;

        /// <summary>
        /// Matches members of any visibility, both instance and static.
        /// </summary>
        public static BindingFlags MethodFlag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// FlattenHierarchy makes reflection lookups also return public and protected static
        /// members declared on base types.
        /// </summary>
        public static BindingFlags MethodStaticFlag = MethodFlag | BindingFlags.FlattenHierarchy;

        /// <summary>
        /// 深拷贝一个堆对象及其所有引用的内存
        /// </summary>
        public static T DeepCopyByReflect<T>(T obj, Dictionary<object, object> copies = null)
        {
            // Strings are immutable and value types are copied on assignment, so both come back as
            // they are. obj must not be null, because GetType is called on it.
            if (obj is string || obj.GetType().IsValueType)
                return obj;

            // Each object is copied once, so shared references and cycles stay shared in the copy.
            copies ??= new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Each copy is registered in copies before its contents are copied (see the array and
            // field branches). That is what lets a self-referencing object find its own copy here
            // instead of recursing without end.
            if (copies.TryGetValue(obj, out var copied))
                return (T) copied;

            // An array is cloned, then each element of a one-dimensional array is copied; null
            // elements stay null.
            if (obj is Array array)
            {
                // Clone gives an array of the same type, rank and length, still holding the old
                // elements, so value-type elements already have correct values before the loop
                // runs.
                var new_array = (Array) array.Clone();
                copies[obj] = new_array;
                // The Rank == 1 test sits in the loop condition, so arrays with two or more
                // dimensions are only shallow-cloned and share their reference elements with the
                // source.
                for (var i = 0; array.Rank == 1 && i < array.Length; i++)
                {
                    var item = array.GetValue(i);
                    if (item != null)
                        new_array.SetValue(DeepCopyByReflect(item, copies), i);
                }
                return (T) (object) new_array;
            }

            // The runtime type needs a parameterless constructor, or Activator throws. For the
            // top-level object that exception reaches the caller; for nested objects it is caught
            // by the field loop below.
            var new_inst = Activator.CreateInstance(obj.GetType());
            copies[obj] = new_inst;
            // Static fields belong to the type, not to the object, and are left as they are.
            var fields = obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (var field in fields)
            {
                try
                {
                    // Each field is copied recursively through the shared copies map. If copying
                    // or setting one field throws, that field keeps whatever the constructor gave
                    // it and the loop moves on.
                    field.SetValue(new_inst, DeepCopyByReflect(field.GetValue(obj), copies));
                }
                catch 
                {
                }
            }
            return (T) new_inst;
        }

        /// <summary>
        /// 将字符串转化为整数数组
        /// </summary>
        public static int[] Str2IntArray(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return Array.Empty<int>();
            }

            // The first and last characters are dropped unread, so the text must carry one
            // delimiter on each side: "[1,,3]" becomes "1,,3" and parses to {1, 0, 3}. A
            // one-character input makes Substring throw, and "[]" yields {0}, because splitting an
            // empty string gives one empty item.
            content = content.Substring(1, content.Length - 2);
            var items = content.Split(',');
            var values = new int[items.Length];
            for (var i = 0; i < items.Length; i++)
            {
                if (string.IsNullOrEmpty(items[i]))
                {
                    values[i] = 0;
                    continue;
                }
                // Convert.ToInt32 throws FormatException on a non-numeric item, and nothing here
                // catches it.
                values[i] = Convert.ToInt32(items[i]);
            }
            return values;
        }

        /// <summary>
        /// 将字符串转化为浮点数数组
        /// </summary>
        public static float[] Str2FloatArray(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return Array.Empty<float>();
            }

            // Bracket stripping and splitting work exactly as in Str2IntArray, with the same edge
            // cases.
            content = content.Substring(1, content.Length - 2);
            var items = content.Split(',');
            var values = new float[items.Length];
            for (var i = 0; i < items.Length; i++)
            {
                if (string.IsNullOrEmpty(items[i]))
                {
                    values[i] = 0f;
                    continue;
                }
                // Every uppercase F is removed before parsing, so a suffixed literal such as
                // "2.5F" reads as 2.5.
                values[i] = Convert.ToSingle(items[i].Replace("F", ""));
            }
            return values;
        }
        
        /// <summary>
        /// 将整型转换为字典
        /// </summary>
        public static Dictionary<int, bool> Array2RecordDict(int[] array)
        {
            Dictionary<int, bool> dict = new Dictionary<int, bool>();
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++) 
                {
                    // Writing through the indexer lets duplicates collapse into one key instead of
                    // throwing as Add would: {3, 3, 5} gives the keys 3 and 5.
                    dict[array[i]] = true;
                }
            }
            return dict;
        }

        public static Dictionary<int, int> SelectMulti(List<DData> list, int count)
        {
            // A null or empty list returns null, not an empty dictionary.
            if (list == null || list.Count == 0)
            {
                return null;
            }

            var values = Pools.GetList<int>();
            foreach (var data in list)
            {
                // Each entry's "rate" is scaled by 1000 and truncated to an integer weight, so
                // 0.125 becomes 125 and anything below 0.001 becomes 0. A missing rate counts as
                // 0.
                values.Add((int)(data.QueryDouble("rate", 0.0) * Pow3));
            }
            
            var results = RandomX.I.SelectMulti(values, count);
            // The pooled list goes back to the pool after the selection call returns.
            Pools.Release(values);
            return results;
        }

        public static UnityEngine.Vector3 Array2Vector(float[] array)
        {
            // Components missing from a short or null array stay 0, and elements past the third
            // are ignored: {4, 5} gives (4, 5, 0).
            UnityEngine.Vector3 vector = UnityEngine.Vector3.zero;
            if (array != null)
            {
                if (array.Length >= 1)
                {
                    vector.x = array[0];
                }
                if (array.Length >= 2)
                {
                    vector.y = array[1];
                }
                if (array.Length >= 3)
                {
                    vector.z = array[2];
                }
            }
            return vector;
        }

        //检查在两个时间区间内
        public static bool CheckInTimeInterval(int hour, int minute)
        {
            int startTime = DateMgr.Game.GetDayStartTime();
            // Both bounds are offsets in seconds from the start of the current game day. hour sets
            // where the window starts and minute sets its length, not an end minute. For hour 20
            // and minute 30 the window runs from 72000 to 73800 seconds after day start, both ends
            // inclusive.
            int windowStart = startTime + hour * 60 * 60;
            int windowEnd = startTime + hour * 60 * 60 + minute * 60;
            if (DateMgr.Game.Now >= windowStart && DateMgr.Game.Now <= windowEnd)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 数值格式化返回特殊格式
        /// </summary>
        public static string GetFormatNumber(long value, int len = 0)
        {
            // The tier is chosen by the character count of the decimal text, so for a negative
            // value the minus sign counts as a digit.
            string valueText = value.ToString();
            int valueTextLen = valueText.Length;
            // Fewer than six characters print unchanged, so 99999 stays "99999".
            if (valueTextLen < 6)
            {
                return valueText;
            }
            if (valueTextLen > 12)
            {
                // One decimal is shown only when the digit just below the unit (the 10^11 digit)
                // is nonzero, and it is truncated, not rounded.
                if (((value / Pow11) % 10) != 0)
                {
                    return string.Format("{0:f1}{1}", (long)((value*1.0f/Pow12)*10)/10f, "兆");
                }
                return string.Format("{0}{1}", value / Pow12, "兆");
            }
            // Values of nine to twelve digits use 10^8 as the unit.
            if (valueTextLen > 8)
            {
                if (((value / Pow7) % 10) != 0)
                {
                    return string.Format("{0:f1}{1}", (long)((value*1.0f/Pow8)*10)/10f, "亿");
                }
                return string.Format("{0}{1}", value / Pow8, "亿");
            }
            // Values of six to eight digits use 10^4. For 123456, (123456 / 1000) % 10 is 3, so
            // the value formats as 12.3456 cut to 12.3 and returns "12.3万". For 120000 that digit
            // is 0, so it returns "12万".
            if (((value / Pow3) % 10) != 0)
            {
                return string.Format("{0:f1}{1}", (long)((value*1.0f/Pow4)*10)/10f, "万");
            }
            return string.Format("{0}{1}", value / Pow4, "万");
        }
        
        public static T SelectItem<T>(this RandomX self, ISet<T> source)
        {
            if (source == null || source.Count == 0)
            {
                return default(T);
            }
            // Draws one index from self.Next and walks the set in enumeration order down to that
            // position. For index 2 the counter goes 1, 0, -1, and the third item is returned.
            var index = self.Next(source.Count);
            foreach (var item in source)
            {
                if (--index < 0)
                {
                    return item;
                }
            }
            // Reached only if the drawn index is not below the set's count.
            return default(T);
        }

        public static Dictionary<int, int> Array2Dict(int[] array)
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            if (array != null)
            {
                // The array is read as key, value pairs. An odd trailing element has no value and
                // is dropped, and a repeated key keeps its last value: {1, 5, 2, 7, 9} gives {1:
                // 5, 2: 7}.
                for (int i = 0; i < array.Length; i += 2)
                {
                    if (i == array.Length - 1)
                    {
                        break;
                    }
                    dict[array[i]] = array[i + 1];
                }
            }
            return dict;
        }

        public static string CutString(string input, int maxLength)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }
            
            // maxLength counts bytes in GB2312, where an ASCII character takes one byte and a
            // Chinese character takes two.
            Encoding encoding = Encoding.GetEncoding("GB2312");
            int totalByteCount = 0;
            StringBuilder cutString = new StringBuilder();

            foreach (char c in input)
            {
                int charByteCount = encoding.GetByteCount(c.ToString());

                // The loop stops at the first character that would overflow rather than skipping
                // it, so the result is a prefix of the input. "ab中文" with maxLength 4 gives "ab中"
                // (1 + 1 + 2 bytes).
                if (totalByteCount + charByteCount > maxLength)
                {
                    break;
                }
            
                cutString.Append(c);
                totalByteCount += charByteCount;
            }
            
            return cutString.ToString();
        }
        
        public static string CutStringByWidth(string input, float maxWidth)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            float currentWidth = 0;
            var cutString = new StringBuilder();

            foreach (char c in input)
            {
                float charWidth = GetCharWidth(c);

                // This is the same prefix cut as CutString, measured in GetCharWidth units. "AB12"
                // with maxWidth 5 adds up 1.42, 2.84 and 4.09, and the next step to 5.34 would
                // exceed 5, so "AB1" is returned.
                if (currentWidth + charWidth > maxWidth)
                {
                    break;
                }

                cutString.Append(c);
                currentWidth += charWidth;
            }

            return cutString.ToString();
        }
        
        private static float GetCharWidth(char c)
        {
            // Counted as double width: CJK Unified Ideographs and Extension A, CJK Symbols and
            // Punctuation, Halfwidth and Fullwidth Forms, CJK Compatibility Forms and General
            // Punctuation.
            if ((c >= 0x4E00 && c <= 0x9FFF) || 
                (c >= 0x3400 && c <= 0x4DBF) || 
                (c >= 0x3000 && c <= 0x303F) || 
                (c >= 0xFF00 && c <= 0xFFEF) || 
                (c >= 0xFE30 && c <= 0xFE4F) || 
                (c >= 0x2000 && c <= 0x206F))
            {
                return 2f;
            }
            
            // The Hangul syllable and Jamo blocks are also counted as double width.
            if ((c >= 0xAC00 && c <= 0xD7AF) ||
                (c >= 0x1100 && c <= 0x11FF) ||
                (c >= 0x3130 && c <= 0x318F) ||
                (c >= 0xA960 && c <= 0xA97F) ||
                (c >= 0xD7B0 && c <= 0xD7FF))
            {
                return 2f;  
            }
            
            // Digits and uppercase Latin letters get fractional widths above the default of 1,
            // which covers lowercase letters and everything else. Each char is one UTF-16 unit, so
            // a surrogate pair counts as two default-width characters.
            if (c >= '0' && c <= '9')
            {
                return 1.25f;
            }
            
            if (c >= 'A' && c <= 'Z')
            {
                return 1.42f;
            }
            
            return 1f;  
        }
    }
}
