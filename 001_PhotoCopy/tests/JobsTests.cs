/*
 * Runs the built PhotoCopy assembly with dotnet in a child process for each case and checks its
 * standard output and the files it leaves behind. Each test gets a fresh temporary root holding a
 * card source with two JPEGs dated a day apart and one text file, a photos target and a config
 * directory. XDG_CONFIG_HOME points at that config directory, so file lists land in
 * config/PhotoCopy, and stub programs placed first on PATH make a call to xdg-open show up in the
 * output.
 */
using System.Diagnostics;
using System.Text;
using PhotoCopy.Copy;

namespace PhotoCopy.Tests;

/// <summary>
/// Runs the built program as a user does, with its own configuration directory and stubs/ on PATH.
/// </summary>
public class JobsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test has its own root, and Dispose
    /// deletes the whole tree.
    /// </summary>
    private readonly string root = Directory.CreateTempSubdirectory("PhotoCopyTests").FullName;
    private string Source => Path.Combine(root, "card", "DCIM");
    private string Target => Path.Combine(root, "photos");
    private string FileLists => Path.Combine(root, "config", "PhotoCopy");

    public JobsTests()
    {
        // The two files land in 2022_05_02 and 2022_05_03; the upper-case JPG is still an image,
        // and notes.txt is neither copied nor counted as skipped.
        WriteJpeg(Path.Combine(Source, "100", "a.jpg"), "2022:05:02 10:00:00");
        WriteJpeg(Path.Combine(Source, "100", "b.JPG"), "2022:05:03 11:00:00");
        File.WriteAllText(Path.Combine(Source, "100", "notes.txt"), "");
        // Only config is made, so a config/PhotoCopy directory shows that the program wrote a file
        // list.
        Directory.CreateDirectory(Path.Combine(root, "config"));
    }

    public void Dispose() => Directory.Delete(root, true);

    /// <summary>
    /// A JPEG of a few bytes: its Exif IFD0 points to a sub-IFD that holds one date tag,
    /// DateTimeOriginal unless another tag is given.
    /// </summary>
    internal static void WriteJpeg(string path, string date, ushort tag = 0x9003)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        // The APP1 payload is built in a memory stream; BinaryWriter writes numbers little-endian,
        // matching the II byte order mark written first.
        var exif = new MemoryStream();
        var writer = new BinaryWriter(exif);
        writer.Write("Exif\0\0II*\0"u8);
        writer.Write(8);
        writer.Write((ushort)1);
        writer.Write([0x69, 0x87, 4, 0, 1, 0, 0, 0, 26, 0, 0, 0, 0, 0, 0, 0]);
        writer.Write((ushort)1);
        writer.Write(tag);
        writer.Write([2, 0, 20, 0, 0, 0, 44, 0, 0, 0, 0, 0, 0, 0]);
        writer.Write(Encoding.ASCII.GetBytes(date + "\0"));
        // A JPEG segment length counts its own two bytes as well as the payload; it is written
        // high byte first below.
        var length = (int)exif.Length + 2;
        // Start of image, the APP1 marker, its length, the payload and end of image, with no image
        // data, which is enough for the Exif date to be read.
        File.WriteAllBytes(path, [0xFF, 0xD8, 0xFF, 0xE1, (byte)(length >> 8), (byte)length, .. exif.ToArray(), 0xFF, 0xD9]);
    }

    /// <summary>
    /// The program assembly is found through the Copier type and started with dotnet.
    /// </summary>
    private string Run(params string[] args) => Execute("dotnet", [typeof(Copier).Assembly.Location, .. args]);

    private string Execute(string fileName, string[] args)
    {
        var stubs = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test output directory; a stubs directory must exist in one of its
        // ancestors.
        while (!Directory.Exists(Path.Combine(stubs.FullName, "stubs")))
        {
            stubs = stubs.Parent!;
        }
        var start = new ProcessStartInfo(fileName, args) { RedirectStandardOutput = true, RedirectStandardInput = true };
        start.Environment["XDG_CONFIG_HOME"] = Path.Combine(root, "config");
        // Prepending the stubs directory makes its programs win over real ones of the same name.
        start.Environment["PATH"] = Path.Combine(stubs.FullName, "stubs") + ":" + start.Environment["PATH"];
        using var process = Process.Start(start)!;
        // Closing standard input at once means a run can't wait for typed input.
        process.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full pipe from blocking the child.
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    private string TargetFile(string name) => Path.Combine(Target, name);

    [Fact]
    public void HelpIsShownWithoutArgumentsAndWithHAndAnUnknownOptionIsNamed()
    {
        Assert.Contains("Usage: PhotoCopy <source directory> <target directory> <options>", Run());
        Assert.Matches("PhotoCopy \\(v1.0.0\\)(.|\n)*-p <date pattern> +sets the date", Run("-h"));
        // An unknown option's message is the whole output.
        Assert.Equal("Unknown option -x\n", Run(Source, Target, "-x"));
    }

    [Fact]
    public void CopiesImagesIntoDateDirectoriesOnceWithAddFileList()
    {
        var output = Run(Source, Target, "-al");

        Assert.Contains($"{Source}/100/a.jpg -> {TargetFile("2022_05_02/a.jpg")}", output);
        Assert.Contains("2 files copied, 0 files skipped.", output);
        Assert.Equal(2, Directory.GetFiles(Target, "*", SearchOption.AllDirectories).Length);
        Assert.True(File.Exists(TargetFile("2022_05_03/b.JPG")));
        // A second run finds both files in the list; an empty source copies and skips nothing.
        Assert.Contains("0 files copied, 2 files skipped.", Run(Source, Target));
        Assert.Contains("0 files copied, 0 files skipped.", Run(Directory.CreateDirectory(Path.Combine(root, "empty")).FullName, Target));
    }

    [Fact]
    public void WithoutFileListWarnsAndCopiesNothingAndAMissingSourceIsNamed()
    {
        // The expected list name has nothing between VolSerNo_ and .txt.
        Assert.Contains($"File list {FileLists}/VolSerNo_.txt does not exist, so no file is copied. Use -al", Run(Source, Target));
        // The missing source is reported before any file list is made, even with -al, so neither
        // directory appears.
        Assert.Equal($"Source directory {root}/none does not exist.\n", Run(Path.Combine(root, "none"), Target, "-al"));
        Assert.False(Directory.Exists(Target));
        Assert.False(Directory.Exists(FileLists));
    }

    [Fact]
    public void SimulateShowsTheCopiesAndChangesNothing()
    {
        // -sim reports each copy and the total, yet creates neither the target nor a file list.
        var output = Run(Source, Target, "-al", "-sim");

        Assert.Contains($"would copy {Source}/100/b.JPG -> {TargetFile("2022_05_03/b.JPG")}", output);
        Assert.Contains("2 files copied (simulated)", output);
        Assert.False(Directory.Exists(Target));
        Assert.False(Directory.Exists(FileLists));
    }

    [Fact]
    public void ExistingFilesAreOverwrittenOnlyWithO()
    {
        // a.jpg's target exists beforehand with other content.
        Directory.CreateDirectory(TargetFile("2022_05_02"));
        File.WriteAllText(TargetFile("2022_05_02/a.jpg"), "old");

        Assert.Contains($"exists, not overwritten: {TargetFile("2022_05_02/a.jpg")}", Run(Source, Target, "-al"));
        Assert.Equal("old", File.ReadAllText(TargetFile("2022_05_02/a.jpg")));
        // The first run marked only b.JPG, so with -o a.jpg is copied over the old file while
        // b.JPG is skipped as listed.
        Assert.Contains("1 file copied, 1 file skipped.", Run(Source, Target, "-o"));
        Assert.NotEqual("old", File.ReadAllText(TargetFile("2022_05_02/a.jpg")));
    }

    [Fact]
    public void ExistingDirectoriesAndDatePattern()
    {
        // With -e, the existing 2022_05_02_Arosa takes the place of 2022_05_02; b.JPG has no
        // matching directory and gets the plain name.
        Directory.CreateDirectory(TargetFile("2022_05_02_Arosa"));
        Run(Source, Target, "-al", "-e");
        Assert.True(File.Exists(TargetFile("2022_05_02_Arosa/a.jpg")));
        Assert.True(File.Exists(TargetFile("2022_05_03/b.JPG")));

        // Deleting the list makes both files new again for the pattern run.
        File.Delete(Path.Combine(FileLists, "VolSerNo_.txt"));
        Run(Source, Target, "-al", "-p", "yyyy-MM-dd");
        Assert.True(File.Exists(TargetFile("2022-05-02/a.jpg")));
    }

    [Fact]
    public void InitializeMarksAllFilesAndInitializeExistingDirectoriesThoseWithATarget()
    {
        // -i marks without copying, so the target isn't created and the next run skips both files.
        Assert.Contains("2 files marked as copied", Run(Source, Target, "-i"));
        Assert.False(Directory.Exists(Target));
        Assert.Contains("0 files copied, 2 files skipped.", Run(Source, Target));

        File.Delete(Path.Combine(FileLists, "VolSerNo_.txt"));
        // Only b.JPG's date directory exists, so -ied marks b.JPG alone, and the plain run then
        // copies a.jpg.
        Directory.CreateDirectory(TargetFile("2022_05_03"));
        Assert.Contains("1 file marked as copied, 1 file skipped.", Run(Source, Target, "-ied"));
        Assert.Empty(Directory.GetFiles(Target, "*", SearchOption.AllDirectories));
        Assert.Contains("1 file copied, 1 file skipped.", Run(Source, Target));
        Assert.True(File.Exists(TargetFile("2022_05_02/a.jpg")));
    }

    [Fact]
    public void ArchiveFlagReplacesTheFileList()
    {
        Assert.Contains("2 files copied", Run(Source, Target, "-archive"));
        Assert.Contains("0 files copied, 2 files skipped.", Run(Source, Target, "-archive"));
        Assert.False(Directory.Exists(FileLists));
    }

    [Fact]
    public void DirectoriesAreOpenedWithDAndC()
    {
        // -d opens one of the two date directories through the xdg-open stub; -c alone opens the
        // file list directory.
        Assert.Matches($"xdg-open: {Target}/2022_05_0[23]\n", Run(Source, Target, "-al", "-d"));
        Assert.Equal($"xdg-open: {FileLists}\n", Run("-c"));
    }

    [Fact]
    public void StatusCountsTheFilesNotInTheFileList()
    {
        // -i marks the two files, and c.jpg is then added unmarked.
        Run(Source, Target, "-i");
        WriteJpeg(Path.Combine(Source, "101", "c.jpg"), "2023:01:01 00:00:00");

        // script runs the command quietly in a pseudo-terminal and logs to /dev/null, so the
        // program writes to a terminal and the output is read from there.
        var output = Execute("script", ["-qec", $"dotnet {typeof(Copier).Assembly.Location} {Source} {Target} -st", "/dev/null"]);

        Assert.Contains($"Source directory: {Source}", output);
        Assert.Contains("File list: VolSerNo_.txt", output);
        // With a target, the unlisted file is shown by its target path; without one, by its source
        // path.
        Assert.Contains($"not in file list: {TargetFile("2023_01_01/c.jpg")}", output);
        Assert.Contains("Number of files in source directory: 3 files, 2 in file list", output);

        output = Execute("script", ["-qec", $"dotnet {typeof(Copier).Assembly.Location} {Source} -st", "/dev/null"]);

        Assert.Contains($"not in file list: {Path.Combine(Source, "101", "c.jpg")}", output);
        Assert.Contains("Number of files in source directory: 3 files, 2 in file list", output);

        var empty = Directory.CreateDirectory(Path.Combine(root, "empty")).FullName;
        output = Execute("script", ["-qec", $"dotnet {typeof(Copier).Assembly.Location} {empty} -st", "/dev/null"]);

        Assert.Contains("Number of files in source directory: 0 files, 0 in file list", output);
    }
}
