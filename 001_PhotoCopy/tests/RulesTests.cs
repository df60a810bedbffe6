/*
 * Tests PhotoCopy's parts inside the test process: media device identifiers, matching of existing
 * date directories, file list paths and saving, image file names, size texts, drive formatting and
 * the Exif date with its fallback. Tests that use the disk work in their own temporary directory
 * and delete it.
 */
using System.Globalization;
using PhotoCopy.Copy;
using PhotoCopy.Sources;
using PhotoCopy.Util;

namespace PhotoCopy.Tests;

public class RulesTests
{
    [Fact]
    public void MediaDeviceIdentifierIsParsedAndFormatted()
    {
        var identifier = new MediaDeviceIdentifier(@"mdev:Apple iPhone\Internal Storage\DCIM");
        // Text after mdev: up to the first backslash is the device name, and the rest, with its
        // leading backslash, is the path.
        Assert.Equal(("Apple iPhone", @"\Internal Storage\DCIM"), (identifier.DeviceName, identifier.Path));
        Assert.Equal(@"mdev:Apple iPhone\Internal Storage\DCIM", identifier.ToString());

        // A leading backslash means no device name; no backslash means no path.
        identifier = new MediaDeviceIdentifier(@"mdev:\DCIM");
        Assert.Equal((null, @"\DCIM"), (identifier.DeviceName, identifier.Path));
        identifier = new MediaDeviceIdentifier("mdev:Camera");
        Assert.Equal(("Camera", null), (identifier.DeviceName, identifier.Path));
        Assert.False(MediaDevice2.IsMediaDevicePath("/media/card/DCIM"));

        // The second argument follows mdev:, the first goes in brackets at the end, and the path's
        // doubled leading backslash becomes one.
        Assert.Equal(@"mdev:FAMYC0Q73C2D\Internal Storage\DCIM (Phone)",
            new MediaDeviceIdentifier("Phone", "FAMYC0Q73C2D", @"\\Internal Storage\DCIM").ToString());

        var directory = DirectoryInfoFactory.CreateDirectoryInfo(@"mdev:Phone\Internal Storage\DCIM");
        Assert.Equal((@"\Internal Storage\DCIM", @"mdev:Phone\Internal Storage\DCIM"), (directory.FullName, directory.ToString()));
        // A device without a path has a single backslash as FullName.
        Assert.Equal("\\", new DirectoryInfoMediaDevice("mdev:Phone").FullName);
    }

    [Fact]
    public void SubDirectoriesGiveTheFirstExistingDirectoryStartingWithTheName()
    {
        var target = Directory.CreateTempSubdirectory();
        target.CreateSubdirectory("2022_05_02_Zermatt");
        target.CreateSubdirectory("2022_05_02_Arosa");
        var subDirectories = new SubDirectories(target);

        // Both directories start with 2022_05_02; ordinal order puts Arosa first.
        Assert.Equal("2022_05_02_Arosa", subDirectories.GetMatchingDirectoryName("2022_05_02"));
        target.CreateSubdirectory("2022_05_03_Davos");
        // Davos is created after the names were read, so the plain name comes back.
        Assert.Equal("2022_05_03", subDirectories.GetMatchingDirectoryName("2022_05_03"));
        Assert.Equal("2022_05_02", new SubDirectories(null).GetMatchingDirectoryName("2022_05_02"));
        target.Delete(true);
        // A new instance on the deleted directory finds nothing.
        Assert.Equal("2022_05_02", new SubDirectories(target).GetMatchingDirectoryName("2022_05_02"));
    }

    [Fact]
    public void FileListKeepsPathsWithoutRootAndSavesOnlyWhenChanged()
    {
        var directory = Directory.CreateTempSubdirectory();
        var listFile = new FileInfo(Path.Combine(directory.FullName, "lists", "VolSerNo_1.txt"));
        var fileList = new FileList(listFile);
        // Saving an unchanged list creates nothing, not even its directory.
        fileList.Save();
        Assert.False(listFile.Directory!.Exists);

        fileList.Add(new FileInfoExternal("/media/card/DCIM/b.jpg"));
        fileList.Add(new FileInfoExternal("/media/other/DCIM/a.jpg"));
        fileList.Save();

        // Paths are stored without their root, b before a as added.
        Assert.Equal(["media/card/DCIM/b.jpg", "media/other/DCIM/a.jpg"], File.ReadAllLines(listFile.FullName));
        Assert.True(new FileList(new FileInfo(listFile.FullName)).Contains(new FileInfoExternal("/media/card/DCIM/b.jpg")));
        Assert.Equal("VolSerNo_1A2B.txt", FileList.FileNameFor("1A2B"));
        directory.Delete(true);
    }

    [Fact]
    public void ImageFilesAndSizeTexts()
    {
        Assert.True(Configuration.IsImageFile("IMG.JPG"));
        Assert.True(Configuration.IsImageFile("clip.Mp4"));
        Assert.False(Configuration.IsImageFile("notes.txt"));
        // A bare jpg without a dot isn't an image name.
        Assert.False(Configuration.IsImageFile("jpg"));

        // The invariant culture makes the thousands separators commas.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("5 Bytes", 5L.ToSizeText());
        Assert.Equal("10,240 Bytes", 10240L.ToSizeText());
        // 5000000 / 1024 = 4882.8, shown rounded as 4,883 kBytes, while 10240 above stays in
        // Bytes.
        Assert.Equal("4,883 kBytes", 5000000L.ToSizeText());
        Assert.Equal("50 GBytes", (50L << 30).ToSizeText());
        Assert.Equal($"{20L << 40:N0} Bytes", (20L << 40).ToSizeText());
        // 40960 and 30720 bytes are 40 and 30 kBytes.
        Assert.Equal("Drive /: 30 kBytes of 40 kBytes used, serial number 1A2B", new DriveInfo2("/", 40960, 30720, "1A2B").Formatted());
    }

    [Fact]
    public void ExifCreationTimeFallsBackToTheFileCreationTime()
    {
        var directory = Directory.CreateTempSubdirectory();
        var path = Path.Combine(directory.FullName, "a.jpg");

        JobsTests.WriteJpeg(path, "2022:05:02 10:00:00");
        Assert.Equal(new DateTime(2022, 5, 2, 10, 0, 0), new FileInfoExternal(path).GetExifCreationTime());

        // With another tag in place of the default one, the file's creation time is used.
        JobsTests.WriteJpeg(path, "2022:05:02 10:00:00", 0x9004);
        Assert.Equal(File.GetCreationTime(path), new FileInfoExternal(path).GetExifCreationTime());

        // Text that isn't a JPEG falls back the same way.
        File.WriteAllText(path, "no image");
        Assert.Equal(File.GetCreationTime(path), new FileInfoExternal(path).GetExifCreationTime());
        directory.Delete(true);
    }
}
