// Stand-in for Android.Media: a MediaPlayer that keeps its source and attributes and plays nothing, the
// AudioAttributes it is given, and ExifInterface, which opens the file and reads no tags from it.
using Android.Content;

namespace Android.Media
{
	public enum Stream
	{
		VoiceCall = 0,
		System = 1,
		Ring = 2,
		Music = 3,
		Alarm = 4,
		Notification = 5,
	}

	// The EXIF orientation tag's values.
	public enum Orientation
	{
		Rotate180 = 3,
		Rotate90 = 6,
		Rotate270 = 8,
	}

	// A file that cannot be opened throws, as Android's does; every tag then reads as its default.
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";

		public ExifInterface(string filename)
		{
			if (!System.IO.File.Exists(filename))
				throw new Java.IO.FileNotFoundException(filename + ": open failed: ENOENT (No such file or directory)");
		}

		public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
	}

	public enum AudioContentType
	{
		Unknown = 0,
		Speech = 1,
		Music = 2,
		Movie = 3,
		Sonification = 4,
	}

	public class AudioAttributes : Java.Lang.Object
	{
		AudioAttributes()
		{
		}

		internal AudioContentType ContentType { get; private set; }
		internal Stream LegacyStreamType { get; private set; }

		public class Builder : Java.Lang.Object
		{
			readonly AudioAttributes attributes = new AudioAttributes();

			public Builder SetContentType(AudioContentType contentType)
			{
				attributes.ContentType = contentType;
				return this;
			}

			public Builder SetLegacyStreamType(Stream streamType)
			{
				attributes.LegacyStreamType = streamType;
				return this;
			}

			public AudioAttributes Build() => new AudioAttributes { ContentType = attributes.ContentType, LegacyStreamType = attributes.LegacyStreamType };
		}
	}

	// Prepare needs a source and Start a prepared player, as on Android; no sound is made, so playback
	// completes as soon as it starts, and Release leaves the player unprepared.
	public class MediaPlayer : Java.Lang.Object
	{
		bool prepared;

		public event System.EventHandler Completion;

		internal Net.Uri DataSource { get; private set; }
		internal AudioAttributes AudioAttributes { get; private set; }

		public void SetDataSource(Context context, Net.Uri uri) => DataSource = uri;

		public void SetAudioAttributes(AudioAttributes attributes) => AudioAttributes = attributes;

		public void Prepare()
		{
			if (DataSource == null)
				throw new Java.Lang.IllegalStateException("MediaPlayer.prepare() called without a data source");
			prepared = true;
		}

		public void Start()
		{
			if (!prepared)
				throw new Java.Lang.IllegalStateException("MediaPlayer.start() called in the wrong state");
			Completion?.Invoke(this, System.EventArgs.Empty);
		}

		public void Release() => prepared = false;
	}
}
