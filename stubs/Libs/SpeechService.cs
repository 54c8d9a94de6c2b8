// Stand-in for the speech recognition service (a service that can't be had): what the host typed with `say TEXT` is what was heard.
using System.Threading;

/// <summary>The spoken sentence comes from the host (`say TEXT` sets Heard); Recognize hands it out once, for whatever audio.</summary>
public static class SpeechStub
{
    static string heard;

    /// <summary>The sentence the trainee "said" (set by the host's `say` command).</summary>
    public static string Heard
    {
        get => Volatile.Read(ref heard);
        set => Volatile.Write(ref heard, value);
    }

    /// <summary>Returns the heard sentence ("" if nothing was said) and clears it; thread-safe (a recognizer may run on a worker thread).</summary>
    public static string Recognize(byte[] wav) => Interlocked.Exchange(ref heard, null) ?? "";
}
