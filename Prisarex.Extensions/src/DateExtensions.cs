/*
 * Treats a nullable DateTime as empty when it is null or equals DateTime.MinValue.
 */
using System;

namespace Prisarex.Extensions
{
    public static class DateExtensions
    {
        public static bool IsNullOrEmpty(this DateTime? target)
        {
            return target == null || target == DateTime.MinValue;
        }
    }
}
