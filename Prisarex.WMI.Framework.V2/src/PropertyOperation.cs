using System;
using System.Linq;
using System.Reflection;
using System.Management;

namespace Prisarex.WMI.Framework.V2;

/// <summary>
/// Extension helpers that copy a raw WMI value onto a model property by name, choosing the
/// conversion from the property's type at runtime.
/// </summary>
public static class PropertyOperation
{
    /// <summary>
    /// The function can handle most property value type conversions
    /// and does not require knowledge of the property type.
    /// DateTime is handled by confirming the converted value is default,
    /// and if so, the wmiPropertyValue is converted with ToDateTime().
    /// </summary>
    /// <typeparam name="T">Model</typeparam>
    /// <param name="model">instatiated model object</param>
    /// <param name="wmiPropertyValue">value returned from WMI</param>
    /// <param name="propertyName">property name of the model.</param>
    public static void ProcessWmiProperty<T>(this T model, object wmiPropertyValue, string propertyName)
    {
        // The runtime type is used, so properties declared only on a derived model are still
        // found.
        var prop = model.GetType()
            .GetProperty(propertyName);

        // A name with no matching public property is ignored, so unmapped WMI columns leave the
        // model untouched.
        if (prop == null) { return; }

        var propType = prop.PropertyType;
            
        // Finds a public static TryParse(string, out T) on the target type, as on int, bool, Guid
        // and DateTime.
        var tryParse = propType.GetMethod(
            "TryParse",
            BindingFlags.Public | BindingFlags.Static,
            Type.DefaultBinder,
            [typeof(string), propType.MakeByRefType()],
            null);

        // Any conversion failure, including a null value reaching ToString(), leaves the property
        // as it was and lets mapping of other properties continue.
        try
        {
            // if it has a TryParse method, use the result.
            if (tryParse != null)
            {
                // The second slot receives the out value; after Invoke it holds the parsed result,
                // or the type's default when parsing fails.
                object[] parameter = [wmiPropertyValue.ToString(), null];
                tryParse.Invoke(null, parameter);

                // A failed parse is not distinguished from a parsed default, so an unparseable
                // "abc" for an int property stores 0.
                var result = parameter[1];
                prop.SetValue(model, result);

                // for DateTime need a default check because ChangeType silently returns
                // a default date for unrecognized formatting.
                if (propType == typeof(DateTime))
                {
                    // check if the parsed date is default
                    if (Convert.ToDateTime(result) == default)
                        // default is unrecognized format, attempt to convert with WMI function
                        prop.SetValue(model, ManagementDateTimeConverter.ToDateTime(wmiPropertyValue.ToString()));
                }
            }
            // with the type retrieved from the WMI object result,
            // change the value to the expected output.
            else
            {
                // Without TryParse, as for string, ChangeType converts the value; a null WMI value
                // throws for value types and is swallowed below.
                // An enum takes the numeric WMI value (ChangeType cannot convert to an enum).
                prop.SetValue(model, propType.IsEnum
                    ? Enum.ToObject(propType, wmiPropertyValue)
                    : Convert.ChangeType(wmiPropertyValue, propType));
            }
        }
        catch
        {
            // continue with the process
        }
    }
}
