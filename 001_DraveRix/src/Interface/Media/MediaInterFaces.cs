/*
 * Types for media capture results: event args carrying a MediaFile or an error, a disposable
 * MediaFile that guards its path and stream, an exception for a missing file, and option classes
 * with capture defaults.
 */
using System;
using System.IO;
using Plugin.Media.Abstractions;

namespace DraveRix.Interface.Media
{
	public class MediaPickerArgs : EventArgs
	{
		public MediaPickerArgs(MediaFile mf)
		{ 
			MediaFile = mf; 
		}

		public MediaFile MediaFile { get; private set; }
	}

	public class MediaPickerErrorArgs : EventArgs
	{
		public MediaPickerErrorArgs(Exception ex)
		{ Error = ex; }
		public Exception Error { get; private set; }
	}

	public sealed class MediaFile : IDisposable
	{
		/// <summary>
		/// Caller-supplied cleanup, invoked once, with true for an explicit Dispose or false from
		/// the finalizer.
		/// </summary>
		readonly Action<bool> _dispose;
		readonly string _path;
		readonly Func<Stream> _streamGetter;
		bool _isDisposed;

		public MediaFile(string path, Func<Stream> streamGetter, Action<bool> dispose = null)
		{
			_dispose = dispose;
			_streamGetter = streamGetter;
			_path = path;
		}

		~MediaFile()
		{ Dispose(false); }

		public string Path
		{
			get
			{
				// Path, Source and Exif all throw ObjectDisposedException once the file is
				// disposed.
				if (_isDisposed)
					throw new ObjectDisposedException(null);

				return _path;
			}
		}

		public Stream Source
		{
			get
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);

				// Invokes the getter on every read; whether each read yields a new stream depends
				// on the getter.
				return _streamGetter();
			}
		}

		public ExifLib.JpegInfo Exif
		{
			get
			{
				if (_isDisposed)
					throw new ObjectDisposedException(null);
				var exif = ExifLib.ExifReader.ReadJpeg(Source);
				Source.Seek(0, SeekOrigin.Begin);
				return exif;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Repeat calls return here, so the cleanup callback runs at most once.
			if (_isDisposed)
				return;

			_isDisposed = true;

			if (_dispose != null)
				_dispose(disposing);
		}
	}

	public class MediaFileNotFoundException : Exception
	{
		public MediaFileNotFoundException(string path)
			: base("Unable to locate media file at " + path)
		{
			Path = path;
		}

		public MediaFileNotFoundException(string path, Exception innerException)
			: base("Unable to locate media file at " + path, innerException)
		{
			Path = path;
		}

		public string Path { get; private set; }
	}

	public class MediaStorageOptions
	{
		/// <summary>
		/// With a protected constructor, only subclasses can create instances.
		/// </summary>
		protected MediaStorageOptions() { }

		public string Directory { get; set; }

		public string Name { get; set; }

		public int? MaxPixelDimension { get; set; }

		public int? PercentQuality { get; set; }
	}

	public class CameraMediaStorageOptions : MediaStorageOptions
	{
		public CameraMediaStorageOptions()
		{
			this.SaveMediaOnCapture = true;
		}

		public CameraDevice DefaultCamera { get; set; }

		public bool SaveMediaOnCapture { get; set; }

	}

	public class VideoMediaStorageOptions : MediaStorageOptions
	{
		public VideoMediaStorageOptions()
		{
			// Defaults are high quality, ten minutes and saving on capture.
			this.Quality = VideoQuality.High;
			this.DesiredLength = TimeSpan.FromMinutes(10);
			this.SaveMediaOnCapture = true;
		}

		public CameraDevice DefaultCamera { get; set; }

		public bool SaveMediaOnCapture { get; set; }

		public TimeSpan DesiredLength { get; set; }

		public VideoQuality Quality  { get; set; }
	}
}
