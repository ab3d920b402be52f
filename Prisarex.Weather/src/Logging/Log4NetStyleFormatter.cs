using System.IO;
using Serilog.Events;
using Serilog.Formatting;

namespace Prisarex.Weather.Logging;

/// <summary>
/// A custom text formatter for Serilog that writes log messages
/// in a log4net-like format.
/// </summary>
public class Log4NetStyleFormatter : ITextFormatter
{
    /// <summary>
    /// Formats the specified log event and writes it to the output.
    /// </summary>
    /// <param name="logEvent">The log event to format.</param>
    /// <param name="output">The output stream to write the formatted log message to.</param>
    public void Format(LogEvent logEvent, TextWriter output)
    {
        // Maps Serilog log levels to log4net-friendly representations.
        string levelString = logEvent.Level switch
        {
            LogEventLevel.Verbose     => "TRACE",
            LogEventLevel.Debug       => "DEBUG",
            LogEventLevel.Information => "INFO ",
            LogEventLevel.Warning     => "WARN ",
            LogEventLevel.Error       => "ERROR",
            LogEventLevel.Fatal       => "FATAL",
            _                         => logEvent.Level.ToString().ToUpper()
        };

        // Writes the formatted timestamp and log level.
        output.Write($"{logEvent.Timestamp:yyyy-MM-dd HH:mm:ss,fff} [{levelString}] ");

        // Writes the source context if available.
        if (logEvent.Properties.TryGetValue("SourceContext", out LogEventPropertyValue? source))
        {
            // SourceContext renders as a quoted string through its property value, so the logger
            // name appears in quotes.
            output.Write($"{source} - ");
        }

        // Writes the log message, applying any properties.
        output.Write(logEvent.RenderMessage());
        // Exactly one line per message; the exception, when present, follows on its own lines so
        // the next entry still starts with a timestamp.
        output.WriteLine();

        // If the log event contains an exception, writes the exception details.
        if (logEvent.Exception != null)
        {
            // Writes the exception's ToString, including type, message and stack trace, which may
            // span many lines.
            output.WriteLine(logEvent.Exception);
        }
    }
}
