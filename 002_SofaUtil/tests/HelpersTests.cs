/*
 * Tests Sofa.Util helpers: FuncTry retrying on the listed exception types, SortedLazyList filling
 * missing keys, string and sequence helpers, file and directory helpers, and the file extension
 * and association types.
 */
using Sofa.Assoc;
using Sofa.Util.Assoc;
using Sofa.Util.Collections;
using Sofa.Util.Helpers;
using Sofa.Util.IO;

namespace SofaUtil.Tests;

public class HelpersTests
{
    [Fact]
    public async Task AcceptedExceptionIsRetriedUpToTheCountThenThrown()
    {
        var calls = 0;
        // A count of 2 gives 3 calls, the first and two retries; FileNotFoundException is retried
        // as a kind of IOException.
        Assert.Throws<FileNotFoundException>(() => FuncTry.Run<int>(() => { calls++; throw new FileNotFoundException(); }, 2, 1, typeof(IOException)));
        Assert.Equal(3, calls);

        calls = 0;
        await Assert.ThrowsAsync<IOException>(() => FuncTry.RunAsync(() => { calls++; return Task.FromException(new IOException()); }, 2, 1, typeof(IOException)));
        Assert.Equal(3, calls);

        calls = 0;
        // The second call returns 2, so no further retries are made.
        Assert.Equal(2, FuncTry.Run(() => ++calls < 2 ? throw new IOException() : calls, 5, 1, typeof(IOException)));
    }

    [Fact]
    public async Task OtherExceptionIsThrownAtOnce()
    {
        var calls = 0;
        Assert.Throws<InvalidOperationException>(() => FuncTry.Run(() => { calls++; throw new InvalidOperationException(); }, 2, 1, typeof(IOException)));
        await Assert.ThrowsAsync<InvalidOperationException>(() => FuncTry.RunAsync<int>(() => { calls++; throw new InvalidOperationException(); }, 2, 1, typeof(IOException)));
        // InvalidOperationException isn't listed, so each run calls once: 2 calls in all.
        Assert.Equal(2, calls);
    }

    [Fact]
    public void SortedLazyListFillsAMissingKeyWithDefaultValue()
    {
        // Each missing key gets a new empty list, and keys are kept sorted.
        var list = new SortedLazyList<string, List<string>> { DefaultValue = _ => [] };
        list["b"].Add("1");
        list["a"].Add("2");
        list["b"].Add("3");

        Assert.Equal(["a", "b"], list.Keys);
        Assert.Equal(["1", "3"], list["b"]);
    }

    [Fact]
    public void TextAndCollectionHelpers()
    {
        // null joins as an empty part; a null array gives an empty string.
        Assert.Equal("a, , b", new[] { "a", "", null, "b" }.DelimitedString(", "));
        Assert.Equal("", ((string[]?)null).DelimitedString(", "));
        Assert.Equal("a; b", new[] { "a", "b" }.SemicolonDelimitedString());
        // NotNull keeps empty strings, while NotEmpty drops them.
        Assert.Equal(["a", ""], new[] { "a", null, "" }.NotNull());
        Assert.Equal(["a"], new[] { "a", null, "" }.NotEmpty());
        Assert.Null("".IfNotEmpty("x"));
        Assert.Null(((object?)null).IfNotEmpty("x"));
        // 0 doesn't count as empty, so x comes back.
        Assert.Equal("x", 0.IfNotEmpty("x"));
    }

    [Fact]
    public void FileAndDirectoryHelpers()
    {
        var directory = Directory.CreateTempSubdirectory();
        File.WriteAllText(directory.File("a.txt").FullName, "");
        directory.SubDirectory("sub").Create();

        // Clear empties the directory but keeps it.
        Assert.Empty(directory.Clear().GetFileSystemInfos());
        Assert.True(directory.Exists);
        // The names differ in case and a trailing backslash and still count as equal.
        Assert.True(new DirectoryInfo(@"C:\Photos\").EqualByName(new DirectoryInfo(@"c:\PHOTOS")));
        Assert.False(directory.EqualByName(null));
        directory.Delete();

        var file = new FileInfo("/photos/report.txt");
        Assert.Equal("/photos/report_1.txt", file.NewName(name => name + "_1").FullName);
        // NewNameExt gets the extension without its dot, txt for report.txt, and an empty one for
        // README.
        Assert.Equal("/photos/txt.report", file.NewNameExt((name, extension) => $"{extension}.{name}").FullName);
        file = new FileInfo("/photos/README");
        Assert.Equal("/photos/README_1", file.NewName(name => name + "_1").FullName);
        Assert.Equal("/photos/README_1", file.NewNameExt((name, extension) => $"{name}_1{extension}").FullName);
    }

    [Fact]
    public void FileExtensionAndUwpAssociation()
    {
        // The dot is added when it is missing.
        Assert.Equal(".txt", new FileExtension("txt").Extension);
        Assert.Equal(".txt", new FileExtension(".txt").ToString());
        Assert.Equal("", FileExtension.Empty.Extension);
        // appX4z counts as UWP, while txtfile or no ProgId doesn't.
        Assert.True(new FileAssociationInfo { ProgId = "appX4z" }.IsUwp);
        Assert.False(new FileAssociationInfo { ProgId = "txtfile" }.IsUwp);
        Assert.False(new FileAssociationInfo().IsUwp);
    }
}
