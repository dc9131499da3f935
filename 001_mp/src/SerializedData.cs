/*
 * Serves numeric constants from tables read from an embedded resource, and rebuilds typed arrays
 * from byte blobs. The nested DataTables singleton is built when its static fields are first
 * initialized. It reads the resource named by GetResourceKey and fills four arrays, whose counts
 * and integer entries are XOR-masked. The Get methods index those arrays directly. Deserialize
 * copies the bytes into a memory stream and hands it to ReadValues, which reads a header and then
 * the elements.
 */
using System;
using System.IO;
using System.Reflection;

internal class SerializedData : Object
{
    public static Int32 GetInt(Int32 index) { return DataTables.Instance.Ints[index]; }
    public static Int64 GetLong(Int32 index) { return DataTables.Instance.Longs[index]; }
    public static Single GetFloat(Int32 index) { return DataTables.Instance.Floats[index]; }
    public static Double GetDouble(Int32 index) { return DataTables.Instance.Doubles[index]; }
    public static Array Deserialize(Byte[] data) { using (MemoryStream stream = StreamUtilities.CopyToMemoryStream(new MemoryStream(data))) { return DataTables.ReadValues(stream); } }
    /// <summary>
    /// Builds the resource name by XORing each character of a stored literal with 122. Walking from
    /// the last character to the first gives the same result as walking forwards.
    /// </summary>
    public static String GetResourceKey() { Char[] chars = ",. \u001E".ToCharArray(); for (Int32 i = chars.Length; i-- > 0;) chars[i] = (Char)(chars[i] ^ 122); return new String(chars); }

    private sealed class DataTables : Object
    {
        /// <summary>
        /// This field must come before Instance, because static initializers run in textual order
        /// and the constructor calls this delegate.
        /// </summary>
        private static readonly ResourceNameProvider resourceName = GetResourceKey;
        public static readonly DataTables Instance = new DataTables();

        /// <summary>
        /// An array stays null when its unmasked count is zero or negative, so the matching Get
        /// method then throws NullReferenceException.
        /// </summary>
        internal Int32[] Ints; internal Int64[] Longs; internal Single[] Floats; internal Double[] Doubles;

        private DataTables()
        {
            MemoryStream stream = StreamUtilities.CopyToMemoryStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName()));
            Load(stream);
        }

        private void Load(Stream input)
        {
            var reader = new BinaryReader(input);

            // Each count is unmasked with its own constant. The loop fills from the last index
            // down, so with a count of 3 the first value read lands in Ints[2].
            Int32 count = reader.ReadInt32() ^ 314885691;
            if (count > 0)
            {
                this.Ints = new Int32[count];
                while (--count >= 0)
                    this.Ints[count] = reader.ReadInt32() ^ 883073963;
            }

            count = reader.ReadInt32() ^ 144530632;
            if (count > 0)
            {
                this.Longs = new Int64[count];
                // The Int32 mask widens to Int64, and since the constant is positive, only the low
                // 32 bits of each value are flipped.
                while (--count >= 0)
                    this.Longs[count] = reader.ReadInt64() ^ 1852507069;
            }

            count = reader.ReadInt32() ^ 502522545;
            if (count > 0)
            {
                this.Floats = new Single[count];
                while (--count >= 0)
                    this.Floats[count] = reader.ReadSingle();
            }

            count = reader.ReadInt32() ^ 1174813919;
            if (count > 0)
            {
                this.Doubles = new Double[count];
                while (--count >= 0)
                    this.Doubles[count] = reader.ReadDouble();
            }
        }

        /// <summary>
        /// The header holds a length-prefixed type name, a masked Int32 length and a kind byte.
        /// Type.GetType is called with throwOnError true, so an unresolvable name throws even for
        /// kinds 1 and 2, which never use elementType.
        /// </summary>
        internal static Array ReadValues(MemoryStream input)
        {
            var reader = new BinaryReader(input);
            String typeName = reader.ReadString();
            Int32 length = reader.ReadInt32() ^ 2123634841;
            Byte kind = reader.ReadByte();
            Type elementType = Type.GetType(typeName, true);

            if (kind == 1)
            {
                Byte[] bytes = new Byte[length];
                reader.Read(bytes, 0, length);
                return bytes;
            }
            if (kind == 2)
                return reader.ReadChars(length);

            Array values = Array.CreateInstance(elementType, length);
            FillArray(kind, values, length, reader);
            return values;
        }

        /// <summary>
        /// The kind chooses which BinaryReader primitive to read. SetValue throws if the boxed
        /// value cannot be stored in the header's element type, and any kind outside 3 to 13 throws
        /// InvalidOperationException.
        /// </summary>
        private static void FillArray(Byte kind, Array target, Int32 count, BinaryReader reader)
        {
            for (Int32 index = 0; index < count; index++)
            {
                Object value;
                switch (kind)
                {
                    case 3: value = reader.ReadBoolean(); break;
                    case 4: value = reader.ReadDouble(); break;
                    case 5: value = reader.ReadInt16(); break;
                    case 6: value = reader.ReadInt32(); break;
                    case 7: value = reader.ReadInt64(); break;
                    case 8: value = reader.ReadSByte(); break;
                    case 9: value = reader.ReadSingle(); break;
                    case 10: value = reader.ReadUInt16(); break;
                    case 11: value = reader.ReadUInt32(); break;
                    case 12: value = reader.ReadUInt64(); break;
                    case 13: value = reader.ReadDecimal(); break;
                    default: throw new InvalidOperationException();
                }
                target.SetValue(value, index);
            }
        }
    }

    private delegate String ResourceNameProvider();
}
