using NorreRo.Controls.Cropping;

namespace NorreRo.CommonUi.ScreenElements.ImageHandler
{
	/// <summary>
	///		Creates data contexts for image handler.
	/// </summary>
	public interface IImageHandlerModelFactory
	{
		/// <summary>
		///		Creates an image handler model.
		/// </summary>
		/// <param name="orientationType">Pass the orientation type of the image.</param>
		IImageHandlerModel CreateModel(CropOrientationType orientationType);
	}
}
