/*
 * Throttles console output. The Sometimes methods write only when more than the set interval has
 * passed since the last write, while the plain methods always write. Every write, and every access
 * to Out, restarts the interval, so text written directly through Out also holds back the next
 * throttled message.
 */
namespace PhotoCopy.Util;

internal class SometimesWriter
{
    private TextWriter writer;
    private TimeSpan timeBetweenMessages;
    private DateTime lastWriteTime;

    public SometimesWriter(TextWriter writer, TimeSpan timeBetweenMessages)
    {
        this.writer = writer;
        this.timeBetweenMessages = timeBetweenMessages;
        // MinValue lets the first throttled write always pass.
        lastWriteTime = DateTime.MinValue;
    }

    public TextWriter Out
    {
        get
        {
            LastWriteTimeNow();

            return writer;
        }
    }

    public void WriteLine()
    {
        writer.WriteLine();
        LastWriteTimeNow();
    }

    public void WriteLine(string s)
    {
        writer.WriteLine(s);
        LastWriteTimeNow();
    }

    public void Write(string s)
    {
        writer.Write(s);
        LastWriteTimeNow();
    }

    public void WriteLineSometimes()
    {
        if (MaxTimePassed)
        {
            WriteLine();
        }
    }

    public void WriteLineSometimes(string s)
    {
        if (MaxTimePassed)
        {
            WriteLine(s);
        }
    }

    public void WriteSometimes(string s)
    {
        if (MaxTimePassed)
        {
            Write(s);
        }
    }

    private bool MaxTimePassed
    {
        get
        {
            // The comparison is strictly greater, so with a 5 second interval a write exactly 5
            // seconds later is still held back.
            return DateTime.Now - lastWriteTime > timeBetweenMessages;
        }
    }

    private void LastWriteTimeNow()
    {
        lastWriteTime = DateTime.Now;
    }
}
