using System;
using PRIRONOR.WPF.MVVM;
using System.Drawing;
using System.Windows.Media.Imaging;
using NorreRo.Controls.Cropping;
using NorreRo.Controls.ImageProcessing;

namespace NorreRo.CommonUi.ScreenElements.ImageHandler
{
	/// <inheritdoc />
	public interface IImageHandlerModel : IValidable<BitmapSource>, IChangeable<BitmapSource>
	{
		/// <summary>
		/// Sets readonly state.
		/// </summary>
		Boolean IsReadonly { get; set; }

		/// <summary>
		/// Gets image processed with normal quality.
		/// </summary>
		/// <param name="width"> Result image width. </param>
		/// <param name="height"> Result image height. </param>
		/// <param name="quality"> Quality of the image. </param>
		/// <param name="encoderType"> Type of the image encoder. It disabled by default. </param>
		/// <returns> Avaliable image. </returns>
		Image GetProcessedImage(Int32 width, Int32 height, Int32 quality, EncoderType encoderType = EncoderType.None);

		/// <summary>
		/// Sets image value from bytes.
		/// </summary>
		/// <param name="bytes"> Bytes array with image. </param>
		void SetValueFromBytes(Byte[] bytes);

		/// <summary>
		/// Gets bytes array from current image value.
		/// </summary>
		/// <returns> Bytes array. </returns>
		Byte[] GetImageBytes();

		/// <summary>
		/// Gets <see cref="Image"/> from current image value.
		/// </summary>
		/// <returns> <see cref="Image"/> value created from <see cref="BitmapSource"/> model value. </returns>
		Image GetImage();
	}
}
