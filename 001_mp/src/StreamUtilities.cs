using System;
using System.IO;

internal static class StreamUtilities
{
    /// <summary>
    /// Copies a resource stream into a seekable MemoryStream, positioned at its start.
    /// </summary>
    public static MemoryStream CopyToMemoryStream(Stream source)
    {
        MemoryStream stream = new MemoryStream();
        source.CopyTo(stream);
        stream.Position = 0;
        return stream;
    }
}
