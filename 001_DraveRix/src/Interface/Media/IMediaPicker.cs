using System.Threading.Tasks;

namespace DraveRix.Interface.Media
{
	/// <summary>
	/// Takes a photo with the camera or picks one from the gallery.
	/// </summary>
	public interface IMediaPicker
	{
		Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);

		Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
	}

}
