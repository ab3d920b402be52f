/*
 * Converts between enum values, their names and their Description attribute text by scanning
 * Enum.GetValues and comparing strings exactly. Both lookups throw ArgumentException when T is not
 * an enum, and they return default(T), the zero value, when nothing matches.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Prisarex.Extensions
{
    public static class EnumExtensions
    {
        public static T GetEnumFromDescription<T>(string value) where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum) throw new ArgumentException("T must be an enumerated type");

            // The match is case-sensitive, and the first value in Enum.GetValues order whose
            // description equals the input wins.
            foreach (var entry in Enum.GetValues(typeof(T)))
            {
                if (((Enum)entry).ToDescription() != value) continue;

                return (T)entry;
            }

            return default(T);
        }

        public static string ToDescription(this Enum en)
        {
            var type = en.GetType();
            // A combined flags value or an unnamed number turns into text such as A, B or 5 that
            // names no member, so that text is returned as it is.
            var memInfo = type.GetMember(en.ToString());

            if (memInfo.Length == 0) return en.ToString();

            var attributes = memInfo.First().GetCustomAttributes(typeof(DescriptionAttribute), false);

            return attributes.Length > 0 ? ((DescriptionAttribute)attributes.First()).Description : en.ToString();
        }

        public static T ToEnum<T>(this string str) where T : struct, IConvertible
        {
            if (!typeof(T).IsEnum) throw new ArgumentException("T must be an enumerated type");

            foreach (var entry in Enum.GetValues(typeof(T)))
            {
                // Matches member names only, case-sensitively; a numeric string matches nothing.
                if (entry.ToString() == str)
                    return (T)entry;
            }

            return default(T);
        }
    }
}
