/*
 * Maps integer IDs to strings kept in an embedded resource. StringTableLoader reads
 * length-prefixed strings until the stream ends and keys each by a transform of its starting
 * offset. Get throws KeyNotFoundException for an unknown ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class StringLookup
{
    public static String GetString(Int32 id) { return StringTableLoader.Instance.Get(id); }
    public static String XorWithKey(Int32 key)
    {
        Char[] chars = "".ToCharArray();
        for (Int32 i = chars.Length; --i >= 0;) chars[i] = (Char)(chars[i] ^ 94 ^ key);
        return new String(chars);
    }

    private sealed class StringTableLoader
    {
        private static readonly StringSelector nameSelector = XorWithKey;
        public static readonly StringTableLoader Instance = new StringTableLoader();

        private Dictionary<Int32, String> strings;

        private StringTableLoader()
        {
            MemoryStream stream = StreamUtilities.CopyToMemoryStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(nameSelector(0)));
            this.strings = new Dictionary<Int32, String>();
            Int64 length = stream.Length;
            BinaryReader reader = new BinaryReader(stream);
            // The key uses the position before ReadString advances the stream, so the first
            // string's key is (0 + 86) ^ 12583. Offsets are distinct and XOR is one-to-one, so Add
            // never sees a duplicate key.
            while (stream.Position < length)
                this.strings.Add(((Int32)stream.Position + 86) ^ 12583, reader.ReadString());
        }

        public String Get(Int32 id) { return this.strings[id]; }
    }

    private delegate String StringSelector(Int32 key);
}
