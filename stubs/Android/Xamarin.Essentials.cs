// Stand-in for the file picker of Xamarin.Essentials, the device's own screen: the user picks nothing
// (null) unless a test set NextPick, the file picked next.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public static class FilePicker
	{
		public static FileResult NextPick { get; set; }

		public static Task<FileResult> PickAsync(PickOptions options = null)
		{
			var picked = NextPick;
			NextPick = null;
			return Task.FromResult(picked);
		}
	}

	public class PickOptions
	{
		public string PickerTitle { get; set; }
		public FilePickerFileType FileTypes { get; set; }
	}

	public class FilePickerFileType
	{
		public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
		{
		}
	}

	public sealed class DevicePlatform
	{
		public static readonly DevicePlatform Android = new DevicePlatform();
	}

	// A file on the device, read from its full path.
	public class FileResult
	{
		public FileResult(string fullPath) => FullPath = fullPath;

		public string FullPath { get; }
		public string FileName => Path.GetFileName(FullPath);

		public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
	}
}
