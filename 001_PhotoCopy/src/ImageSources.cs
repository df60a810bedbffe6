/*
 * Prints every directory that DigiCamImages reports as a camera image folder, one per line, then
 * ends the run with OptionsExitException.
 */
using PhotoCopy.Sources;
using Sofa.CliArguments;

namespace PhotoCopy;

internal class ImageSources
{
    public static void ShowExit()
    {
        foreach (var directory in DigiCamImages.GetImagesDirectories())
        {
            Console.WriteLine(directory);
        }

        throw new OptionsExitException();
    }
}
