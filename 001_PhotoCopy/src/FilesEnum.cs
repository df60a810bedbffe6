/*
 * Wraps a sequence of transfer files. A COMException thrown while advancing the sequence is
 * written to the message writer, and enumeration carries on with the next item instead of
 * aborting.
 */
using PhotoCopy.Sources;
using System.Runtime.InteropServices;

namespace PhotoCopy;

internal class FilesEnum : IEnumerable<TransferFile>
{
    private IEnumerable<TransferFile> files;
    private TextWriter messageWriter;

    public FilesEnum(IEnumerable<TransferFile> files, TextWriter messageWriter)
    {
        this.files = files;
        this.messageWriter = messageWriter;
    }

    private IEnumerable<TransferFile> EnumerateFiles()
    {
        using var enumerator = files.GetEnumerator();
        while (true)
        {
            // Reset on every pass, so a failed step yields nothing rather than repeating the
            // previous file.
            TransferFile file = null;
            try
            {
                if (!enumerator.MoveNext())
                {
                    break;
                }
                file = enumerator.Current;
            }
            catch (COMException ex)
            {
                // Only COM errors are caught here; any other exception reaches the caller and ends
                // the enumeration.
                messageWriter.WriteLine(ex.Message);
            }
            if (file != null)
            {
                yield return file;
            }
        }
    }

    public IEnumerator<TransferFile> GetEnumerator()
    {
        return EnumerateFiles().GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
