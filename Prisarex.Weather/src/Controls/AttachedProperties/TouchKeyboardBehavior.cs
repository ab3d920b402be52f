using Avalonia;
using Avalonia.Controls;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Prisarex.Weather.Logging;
using Prisarex.Weather.Stores;

using System.Diagnostics;

namespace Prisarex.Weather.Controls.AttachedProperties;

/// <summary>
/// Attached property that enables automatic showing/closing the on-screen keyboard
/// when a TextBox gets/loses focus.
/// </summary>
public static class TouchKeyboardBehavior
{
  /// <summary>
  /// Field initializers run before this body, so EnableTouchKeyboardProperty is already registered
  /// when it is subscribed to here.
  /// </summary>
  static TouchKeyboardBehavior()
  {
    EnableTouchKeyboardProperty.Changed.Subscribe(args =>
    {
      if (args.Sender is not TextBox textBox)
        return;

      // NewValue is an Optional, so a cleared value counts as false and detaches the handlers.
      if (args.NewValue.GetValueOrDefault())
      {
        textBox.GotFocus += OnTextBoxGotFocus;
        textBox.LostFocus += OnTextBoxLostFocus;

        _logger.BehaviorAttached(4701, nameof(TouchKeyboardBehavior), textBox.Name ?? "unnamed");
      }
      else
      {
        // Removing a handler that was never added does nothing, so detaching an unattached TextBox
        // is harmless.
        textBox.GotFocus -= OnTextBoxGotFocus;
        textBox.LostFocus -= OnTextBoxLostFocus;

        _logger.BehaviorDetached(4702, nameof(TouchKeyboardBehavior), textBox.Name ?? "unnamed");
      }
    });

    try
    {
      // Resolving fails when the host is not built yet. The null logger keeps every later logging
      // call working.
      _logger = App.Host.Services.GetRequiredService<ILogger<TouchKeyboardLoggerStub>>();
    }
    catch
    {
      _logger = Microsoft.Extensions.Logging.Abstractions.NullLogger<TouchKeyboardLoggerStub>.Instance;
    }

    try
    {
      Preferences = App.Host.Services.GetRequiredService<PreferencesStore>();
    }
    catch
    {
      // Fallback if the host is not available
      Preferences = new PreferencesStore();
    }
  }
  
  #region Fields
  
  private static ILogger<TouchKeyboardLoggerStub> _logger;
  private static PreferencesStore Preferences;
  
  /// <summary>
  /// Identifies the attached property that enables the touch keyboard behavior.
  /// </summary>
  public static readonly AttachedProperty<bool> EnableTouchKeyboardProperty =
    AvaloniaProperty.RegisterAttached<TextBox, bool>("EnableTouchKeyboard", typeof(TouchKeyboardBehavior), false);
  
  /// <summary>
  /// Gets the value of the EnableTouchKeyboardProperty attached property.
  /// </summary>
  /// <param name="element">The TextBox to get the attached property from.</param>
  public static bool GetEnableTouchKeyboard(TextBox element) =>
    element.GetValue(EnableTouchKeyboardProperty);
  
  /// <summary>
  /// Sets the value of the EnableTouchKeyboardProperty attached property.
  /// </summary>
  /// <param name="element">The TextBox to set the attached property on.</param>
  /// <param name="value">Whether the touch keyboard should be enabled for this TextBox.</param>
  public static void SetEnableTouchKeyboard(TextBox element, bool value) =>
    element.SetValue(EnableTouchKeyboardProperty, value);
  
  #endregion
  
  #region Event Handlers
  
  private static void OnTextBoxGotFocus(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
  {
    GotFocus(sender);
  }
  
  private static void OnTextBoxLostFocus(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
  {
    LostFocus(sender);
  }
  
  #endregion
  
  #region Methods
  
  private static void GotFocus(object? sender)
  {
    if (sender is not TextBox textBox)
      return;

    if (!GetEnableTouchKeyboard(textBox))
      return;

    _logger.KeyboardShowRequested(4703, textBox.Name ?? "unnamed");
    ShowTouchKeyboard();
  }
  
  private static void LostFocus(object? sender)
  {
    if (sender is not TextBox textBox)
      return;

    if (!GetEnableTouchKeyboard(textBox))
      return;

    _logger.KeyboardCloseRequested(4704, textBox.Name ?? "unnamed");
    CloseTouchKeyboard();
  }
  
  private static void ShowTouchKeyboard()
  {
    if (OperatingSystem.IsWindows())
    {
      try
      {
        // With ProgramFiles as "C:\Program Files", this gives "C:\Program Files\Common
        // Files\Microsoft Shared\ink\TabTip.exe".
        string tabTipPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                            "\\Common Files\\Microsoft Shared\\ink\\TabTip.exe";

        _logger.KeyboardLaunchAttempted(4705, "TabTip.exe", tabTipPath);
        
        Process.Start(new ProcessStartInfo
        {
          FileName = tabTipPath,
          UseShellExecute = true
        });
        
        _logger.KeyboardLaunched(4706, "TabTip.exe");
      } 
      catch (Exception ex)
      {
        _logger.KeyboardLaunchFailed(4707, ex, "TabTip.exe");
      }
    } 
    else if (OperatingSystem.IsLinux())
    {
      // Try common Linux on-screen keyboards
      try
      {
        // Check if we're on a Raspberry Pi and use the appropriate keyboard
        if (Preferences.IsRaspberryPi)
        {
          _logger.KeyboardLaunchAttempted(4708, "OSK0", "Raspberry Pi");
          // Process.Start does not wait for busctl, so a failed D-Bus call throws nothing here.
          // Only a failure to start a program reaches the fallback.
          Process.Start("busctl", "call --user sm.puri.OSK0 /sm/puri/OSK0 sm.puri.OSK0 SetVisible b true");
          _logger.KeyboardLaunched(4709, "OSK0");
        }
        else
        {
          _logger.KeyboardLaunchAttempted(4710, "onboard", "Linux");
          Process.Start("onboard");
          _logger.KeyboardLaunched(4711, "onboard");
        }
      }
      catch (Exception ex)
      {
        // This runs only when busctl or onboard could not be started at all.
        _logger.KeyboardFallback(4712, ex, "primary Linux keyboard", "matchbox-keyboard");
        
        try
        {
          Process.Start("matchbox-keyboard");
          _logger.KeyboardLaunched(4713, "matchbox-keyboard");
        }
        catch (Exception ex2)
        {
          _logger.KeyboardLaunchFailed(4714, ex2, "matchbox-keyboard");
        }
      }
    } 
    else
    {
      _logger.KeyboardNotSupported(4715, "show");
    }
  }
  
  private static void CloseTouchKeyboard()
  {
    if (OperatingSystem.IsWindows())
    {
      try
      {
        // The name is given without ".exe". If none are running, nothing is killed and nothing is
        // logged.
        var processes = Process.GetProcessesByName("TabTip");
        foreach (var process in processes)
        {
          // If one Kill throws, the remaining processes are skipped and the error is logged below.
          process.Kill();
          _logger.KeyboardClosed(4716, "TabTip.exe");
        }
      }
      catch (Exception ex)
      {
        _logger.KeyboardCloseFailed(4717, ex, "TabTip.exe");
      }
    } 
    else if (OperatingSystem.IsLinux())
    {
      try
      {
        // Check if we're on a Raspberry Pi, the OSK0 can actually be closed cleanly via D-Bus
        if (Preferences.IsRaspberryPi)
        {
          _logger.KeyboardCloseAttempted(4718, "hide", "OSK0", "Raspberry Pi");
          Process.Start("busctl", "call --user sm.puri.OSK0 /sm/puri/OSK0 sm.puri.OSK0 SetVisible b false");
          _logger.KeyboardClosed(4719, "OSK0");
        }
        else
        {
          // Try to close common Linux on-screen keyboards
          Process.Start("pkill", "onboard");
          // Both pkill calls run and their exit codes are ignored, so "closed" is logged even when
          // no keyboard was running.
          Process.Start("pkill", "matchbox-keyboard");
          _logger.KeyboardClosed(4720, "onboard/matchbox-keyboard");
        }
      }
      catch (Exception ex)
      {
        _logger.KeyboardCloseFailed(4721, ex, "Linux on-screen keyboard");
      }
    } 
    else
    {
      _logger.KeyboardNotSupported(4722, "close");
    }
  }
  
  #endregion
}
