/*
 * Severity of a ValidationResult entry; errors and warnings are listed separately.
 */
namespace RMSLib.AppData
{
    public enum ValidationResultType
    {
        Error,
        Warning
    }
}
