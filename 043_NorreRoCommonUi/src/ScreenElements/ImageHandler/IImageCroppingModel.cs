using System.Windows.Media;
using System.Windows.Media.Imaging;
using NorreRo.Controls.Cropping;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.ScreenElements.ImageHandler
{
	/// <inheritdoc />
	public interface IImageCroppingModel: IWorkspaceModel
	{
		/// <summary>
		///		Gets orientation type.
		/// </summary>
		CropOrientationType OrientationType { get; }

		/// <summary>
		///		Gets available image.
		/// </summary>
		ImageSource ImageSource { get; }

		/// <summary>
		///		Sets cropped image.
		/// </summary>
		/// <param name="croppedFrame"> Cropped image. </param>
		void SetCroppedFrame(BitmapFrame croppedFrame);

		/// <summary>
		///		Gets cropped image.
		/// </summary>
		BitmapFrame CroppedFrame { get; }
	}
}
