namespace Prisarex.Helpers.V2
{
    public static class StringHelper
    {
        /// <summary>
		/// Converts the provided number and formats it to a string that adheres to the provided precision. eg. (34.21234).FormatPrision(2) = 34.21
		/// </summary>
		/// <param name="number">Original double instance.</param>
		/// <param name="precision">Precision of the formatted string.</param>
		/// <returns>The formatted string based on provided double instance.</returns>
		public static string FormatPrecision(this double number, int precision) =>
            string.Format("{0:F" + precision.ToString() + "}",
                        Math.Round(number, precision, MidpointRounding.ToEven));
    }
}
