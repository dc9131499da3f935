// Stand-in for Java.IO: what Intent's serializable extras are typed as, and File, readers and writers over
// the real file system (the app's folders are under AndroidHost.FilesDirectory), with Java's IO exceptions.
using System;
using System.Threading.Tasks;
using Android.Runtime;

namespace Java.IO
{
	public interface ISerializable : IJavaObject
	{
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException(string message) : base(message)
		{
		}
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException(string message) : base(message)
		{
		}
	}

	public class File : Java.Lang.Object, ISerializable
	{
		static readonly Random random = new Random();
		readonly string path;

		/// <summary>
		/// A null pathname throws ArgumentNullException in this stub; Java's File throws
		/// NullPointerException.
		/// </summary>
		internal File(string pathname) => path = pathname ?? throw new ArgumentNullException(nameof(pathname));

		/// <summary>
		/// With a null parent, a null child is not checked here, unlike Java, which throws
		/// NullPointerException.
		/// </summary>
		public File(File parent, string child) => path = parent == null ? child : global::System.IO.Path.Combine(parent.path, child);

		/// <summary>
		/// GetFullPath also resolves "." and ".." segments, which Java's getAbsolutePath leaves in
		/// place.
		/// </summary>
		public string AbsolutePath => global::System.IO.Path.GetFullPath(path);

		// prefix + a random number + suffix (".tmp" when null), made empty in the directory.
		public static File CreateTempFile(string prefix, string suffix, File directory)
		{
			if (prefix == null || prefix.Length < 3)
				throw new Java.Lang.IllegalArgumentException("Prefix string too short");
			string folder = directory?.AbsolutePath ?? global::System.IO.Path.GetTempPath();
			if (!global::System.IO.Directory.Exists(folder))
				throw new IOException($"No such file or directory: {folder}");
			long number;
			lock (random)
				number = random.NextInt64(0, long.MaxValue);
			var file = new File(global::System.IO.Path.Combine(folder, prefix + number + (suffix ?? ".tmp")));
			global::System.IO.File.WriteAllBytes(file.path, new byte[0]);
			return file;
		}

		public override string ToString() => path;
	}

	public abstract class Reader : Java.Lang.Object
	{
		private protected Reader(global::System.IO.TextReader text) => Text = text;

		internal global::System.IO.TextReader Text { get; }
	}

	public class FileReader : Reader
	{
		public FileReader(File file) : base(Open(file))
		{
		}

		static global::System.IO.TextReader Open(File file)
		{
			try
			{
				return new global::System.IO.StreamReader(file.AbsolutePath);
			}
			catch (global::System.IO.IOException e)
			{
				throw new FileNotFoundException($"{file}: open failed: {e.Message}");
			}
			catch (UnauthorizedAccessException e)
			{
				throw new FileNotFoundException($"{file}: open failed: {e.Message}");
			}
		}
	}

	public class BufferedReader : Reader
	{
		public BufferedReader(Reader reader) : base(reader.Text)
		{
		}

		// The next line without its ending, or null at the end.
		public Task<string> ReadLineAsync() => Text.ReadLineAsync();
	}

	public abstract class Writer : Java.Lang.Object
	{
		private protected Writer(global::System.IO.TextWriter text) => Text = text;

		private protected global::System.IO.TextWriter Text { get; }

		public Task WriteAsync(string str) => Text.WriteAsync(str);

		public void Close() => Text.Dispose();
	}

	// Replaces the file's content.
	public class FileWriter : Writer
	{
		public FileWriter(File file) : base(Open(file))
		{
		}

		static global::System.IO.TextWriter Open(File file)
		{
			try
			{
				return new global::System.IO.StreamWriter(file.AbsolutePath, false);
			}
			catch (global::System.IO.IOException e)
			{
				throw new FileNotFoundException($"{file}: open failed: {e.Message}");
			}
			catch (UnauthorizedAccessException e)
			{
				throw new FileNotFoundException($"{file}: open failed: {e.Message}");
			}
		}
	}
}
