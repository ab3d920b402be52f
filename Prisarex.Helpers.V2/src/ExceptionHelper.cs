using System.Text;

namespace Prisarex.Helpers.V2
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Returns full exception details, including inner exceptions.
        /// </summary>
        /// <param name="ex">Exception type requiring the use of the 'ExceptionBuilder()' extension method.</param>
        /// <returns>String message containing all related 'Exception' information.</returns>
        public static string ExceptionBuilder(this Exception ex)
        {
            var message = new StringBuilder();
            // A null exception yields an empty string rather than throwing.
            if (ex is not null)
                GetExceptionDetails(ex, ref message);

            return message.ToString();
        }

        private static void GetExceptionDetails(this Exception ex, ref StringBuilder message)
        {
            // Walks the inner-exception chain iteratively, outermost first, adding one block of
            // message and stack trace per level.
            while (true)
            {
                if (ex == null || message == null)
                    return;

                message.Append("Message: " + ex.Message + Environment.NewLine);
                message.Append("StackTrace: " + ex.StackTrace + Environment.NewLine);
                message.Append(Environment.NewLine);

                if (ex.InnerException == null)
                    break;

                ex = ex.InnerException;
            }
        }
    }
}
