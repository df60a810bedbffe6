/*
 * Returns thenValue unless obj is null or an empty string, in which case it returns null.
 */
namespace Sofa.Util.Helpers;

public static class ObjectExtensions
{
    public static object? IfNotEmpty(this object? obj, object? thenValue) 
        => obj == null ? null : obj is string str ? string.IsNullOrEmpty(str) ? null : thenValue : thenValue;
}
