/*
 * Declares a public class that has no members of its own.
 */
namespace Prisarex.Weather.Controls.AttachedProperties;

public class TouchKeyboardLoggerStub
{
}
