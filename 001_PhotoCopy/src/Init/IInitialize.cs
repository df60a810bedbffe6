/*
 * Empty class used as the common base of the initialization types.
 */
namespace PhotoCopy.Init;

internal class IInitialize
{
}
