/*
 * Treats a nullable Guid as empty when it is null or equals Guid.Empty.
 */
using System;

namespace Prisarex.Extensions
{
    public static class GuidExtensions
    {
        public static bool IsNullOrEmpty(this Guid? target)
        {
            return target == null || target == Guid.Empty;
        }
    }
}
