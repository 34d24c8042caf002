using System.IO;
using NorreRo.Controls.Cropping;

namespace NorreRo.CommonUi.ScreenElements.ImageHandler
{
	/// <summary>
	///		Creates WorkspaceModels for Cropping images.
	/// </summary>
	public interface IImageCroppingModelFactory
	{
		/// <summary>
		///		Factory method for creating model.
		/// </summary>
		/// <param name="imageStream">Src of model image.</param>
		/// <param name="cropOrientationType">Pass the crop orientation factor.</param>
		IImageCroppingModel CreateModel(Stream imageStream, CropOrientationType cropOrientationType);

		/// <summary>
		///		Destroy created model.
		/// </summary>
		/// <param name="imageCroppingModel">Model that needs to be destroyed.</param>
		void Release(IImageCroppingModel imageCroppingModel);
	}
}
