/*
 * Sets up a daily rolling Serilog file log, builds the Avalonia app, then runs it on the Linux DRM
 * framebuffer when "--drm" is passed or under the classic desktop lifetime otherwise. The
 * lifetime's return value becomes the process exit code. Any escaping exception is logged as fatal
 * and returns -1.
 */
using Avalonia;
using Avalonia.Fonts.Inter;
using Avalonia.X11;
using Serilog;
using Serilog.Events;
using Prisarex.Weather.Helpers;
using Prisarex.Weather.Logging;

namespace Prisarex.Weather;

public class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        // Serilog inserts the date before ".log" in each file name. With rollOnFileSizeLimit
        // false, writing stops for the rest of the day once a file reaches 1 GiB. Only the newest
        // seven files are kept.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .MinimumLevel.Override("Microsoft.AspNetCore", LogEventLevel.Warning)
            .MinimumLevel.Override("Microsoft.Hosting.Lifetime", LogEventLevel.Information)
            .Enrich.FromLogContext()
            .WriteTo.File(
                new Log4NetStyleFormatter(),
                Path.Combine(ApplicationHelper.LogDirectory, "prisarex-weather-.log"),
                rollingInterval: RollingInterval.Day,
                fileSizeLimitBytes: 1_073_741_824,
                rollOnFileSizeLimit: false,
                retainedFileCountLimit: 7,
                shared: false)
            .CreateLogger();

        try
        {
            Log.Information("Starting {AppName}...", "OneSky Forecast");
            Log.Information("Platform: {Platform}, OS: {OS}", 
                Environment.OSVersion.Platform,
                Environment.OSVersion.VersionString);

            var builder = BuildAvaloniaApp();

            int exitCode;
            // The flag must match a whole argument exactly. The full args array is still passed on
            // unchanged to the chosen lifetime.
            if (args.Contains("--drm"))
            {
                exitCode = StartDrmMode(builder, args);
            }
            else
            {
                exitCode = StartDesktopMode(builder, args);
            }

            Log.Information("Application exited with code {ExitCode}", exitCode);
            return exitCode;
        }
        catch (Exception ex)
        {
            Log.Fatal(ex, "{AppName} application terminated unexpectedly", "OneSky Forecast");
            return -1;
        }
        finally
        {
            // Runs on every exit path, so buffered events, including the fatal one, reach the
            // file.
            Log.CloseAndFlush();
        }
    }

    private static int StartDrmMode(AppBuilder builder, string[] args)
    {
        Log.Information("Starting in Linux DRM mode (touchscreen supported natively)");
        // Always renders to card1 at a UI scale of 1.
        return builder.StartLinuxDrm(args, "/dev/dri/card1", scaling:1);
    }

    private static int StartDesktopMode(AppBuilder builder, string[] args)
    {
        Log.Information("Starting in desktop mode");
        return builder.StartWithClassicDesktopLifetime(args);
    }

    private static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .LogToTrace()
            .UseSkia()
            .WithInterFont()
            .With(new X11PlatformOptions()
            {
                EnableMultiTouch = true,
                UseDBusMenu = false,
                EnableIme = false
            });
}
