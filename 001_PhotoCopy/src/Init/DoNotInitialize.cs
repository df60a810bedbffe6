/*
 * Member-less subclass of IInitialize, recognised only by its type.
 */
namespace PhotoCopy.Init;

internal class DoNotInitialize : IInitialize
{
}
