/*
 * Holds the settings shared by the whole program: a configuration folder under the user's roaming
 * application data, the pause between throttled console messages, and the media extensions that
 * count as images.
 */
using PhotoCopy.Sources;

namespace PhotoCopy;

internal class Configuration
{
    private static readonly string[] imageExtensions = ["jpg", "jpeg", "mov", "avi", "mp4", "heic", "png"];
    public static readonly DirectoryInfo Directory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PhotoCopy"));
    public static readonly TimeSpan ConsoleMaxTimeBetweenMessages = TimeSpan.FromSeconds(5);

    public static void OpenDirectory()
    {
        Configuration.Directory.CreateIfNotExists();

        Process2.Start(Directory.FullName);
    }

    public static bool IsImageFile(string fileName)
    {
        // Lower-cases the extension and drops its dot, so "IMG_01.JPG" gives "jpg" and matches.
        var extension = Path.GetExtension(fileName).TrimStart('.').ToLower();
        return imageExtensions.Any(photoExtension =>
            photoExtension == extension
        );
    }
}
