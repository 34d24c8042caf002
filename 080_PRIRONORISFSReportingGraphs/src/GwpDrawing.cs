/*
 * Builds a weighing-performance graph image from a graph-type-specific embedded PNG. DrawGraphs
 * loads the base picture, scales it to the configured size, hands it and the data to
 * ApplyTranslations, then crops it with tolerance 95. The DrawText variants render strings into
 * bitmaps: fixed canvas, measured single string, or multi-line styled parts. Each then goes
 * through ScanForPic, ResizeBitmap and RotateFlip. DrawMandatoryParts and DrawOptionalParts paste
 * those text bitmaps at fixed fractions of the configured width and height, with different
 * fractions per graph type. CropGraphs crops several images to one shared rectangle so they line
 * up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;
using PRIRONOR.ISFS.Reporting.Core.Utilities;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Reporting.Graphs {
    public partial class GwpDrawing : BaseDrawing {

        /// <summary>
        /// The base receives the dimensions first. The configuration is then replaced with a
        /// GwpDrawingConfiguration, and its Width, Height, FontName and colours are what every
        /// drawing method below reads.
        /// </summary>
        public GwpDrawing(int height, int width) :
            base(height, width) {
            OverwriteConfiguration(new GwpDrawingConfiguration(height, width));
        }

        /// <summary>
        /// Returns a GwpGraph whose Graph stays unset when there is no GWP data or the type is
        /// NONE. A null data argument throws at the GwpData access, because only data.GwpData is
        /// checked.
        /// </summary>
        public GwpGraph DrawGraphs(GraphData data, ITranslate translation = null, CropOptions crop = default(CropOptions)) {
            GwpGraph graph = new GwpGraph();
            GwpData gwpData = data.GwpData;

            if(gwpData == null || gwpData.GwpGraphType == GwpGraphTypes.NONE) {
                return graph;
            }

            var image = GetImageBase(gwpData.GwpGraphType);
            // The scaled size comes from the configuration set in the constructor, not from the
            // crop options.
            image = DrawImage(image, gwpData, DrawingConfiguration.Height, DrawingConfiguration.Width, translation);
            // CropImage returns a bitmap and an optional rectangle; only the bitmap is kept here.
            image = CropImage(image, crop, 95).Item1;

            graph.Graph = image;

            return graph;
        }

        /// <summary>
        /// Crops every non-null image to one common rectangle, the union of each image's own crop
        /// rectangle. Each result pairs the input bitmap with its cropped copy. Images whose crop
        /// yields no rectangle are dropped. Example: rectangles (10,20,100,50) and (5,30,80,60)
        /// give left 5, top 20, right max(110,85)=110 and bottom max(70,90)=90, so the shared crop
        /// is (5,20,105,70).
        /// </summary>
        public IEnumerable<ValueTuple<Bitmap, Bitmap>> CropGraphs(CropOptions crop, params Bitmap[] images) {
            if(images == null) {
                return Enumerable.Empty<ValueTuple<Bitmap, Bitmap>>();
            }

            // Nulls are removed before cropping so the Select calls below never pass a null bitmap
            // to CropImage.
            images = images.Where(x => x != null).ToArray();

            var tolerance = 95;

            // ToList forces the first crop pass now, so the shared rectangle is computed from
            // finished results.
            var all = images.Select(x => CropImage(x, crop, tolerance)).Where(x => x.Item2.HasValue).ToList();

            // Folds the smallest Left and smallest Top across all crop rectangles. The seed (null,
            // null) means the first rectangle always supplies the starting values.
            var firstPoint = all.Aggregate<ValueTuple<Bitmap, Rectangle?>, ValueTuple<int?, int?>>(new ValueTuple<int?, int?>(), (current, next) => new ValueTuple<int?, int?>
                (
                current.Item1 != null && current.Item1 < next.Item2.Value.Left ? current.Item1 : new int?(next.Item2.Value.Left),
                current.Item2 != null && current.Item2 < next.Item2.Value.Top ? current.Item2 : new int?(next.Item2.Value.Top)
                )
                );

            // Both values stay null only when no image produced a rectangle, and then there is
            // nothing to align.
            if(firstPoint.Item1 == null && firstPoint.Item2 == null) {
                return Enumerable.Empty<ValueTuple<Bitmap, Bitmap>>();
            }

            // The right and bottom extents are the largest Right and Bottom among the rectangles,
            // so the shared rectangle covers every image's content.
            int lastActuallyUsefullPoint = all.Max(x => x.Item2.Value.Right);
            var width = lastActuallyUsefullPoint - firstPoint.Item1 ?? null;

            lastActuallyUsefullPoint = all.Max(x => x.Item2.Value.Bottom);
            var height = lastActuallyUsefullPoint - firstPoint.Item2 ?? null;

            // The shared rectangle replaces the caller's crop options for the second pass.
            crop = new CropOptions(new Rectangle(firstPoint.Item1.Value, firstPoint.Item2.Value, width.Value, height.Value));

            // The result is a lazy query, so the second crop of each image happens only when the
            // caller enumerates it, and again on each enumeration.
            return images.
                Select(x => new ValueTuple<Bitmap, ValueTuple<Bitmap, Rectangle?>>(x, CropImage(x, crop, tolerance))).
                Where(x => x.Item2.Item2.HasValue).
                Select(x => new ValueTuple<Bitmap, Bitmap>(x.Item1, x.Item2.Item1));
        }

        /// <summary>
        /// Computes separate vertical and horizontal factors from the base image to the target
        /// size. For example, a 400x300 resource with a target of 800x600 gives 2.0 for both. The
        /// resized image then goes to ApplyTranslations with the same data and translation.
        /// </summary>
        private Bitmap DrawImage(Bitmap image, GwpData data, int height, int width, ITranslate translation = null) {

            var scaleHeight = height / (float) image.Height;
            var scaleWidth = width / (float) image.Width;

            image = ResizeBitmap(image, scaleHeight, scaleWidth);

            return ApplyTranslations(image, data, translation);
        }

        /// <summary>
        /// Convenience overload that wraps a plain FontStyle in a GwpFontStyle.
        /// </summary>
        private Bitmap DrawText(RotateFlipType rotationType, string textToPrint, Color textColor, FontStyle fontStyle, float sizeFactor) {
            return DrawText(rotationType, textToPrint, textColor, new GwpFontStyle(fontStyle), sizeFactor);
        }

        /// <summary>
        /// Draws the trimmed text wrapped inside a canvas the full configured size. It scans out
        /// the area that differs from the transparent colour, scales it by sizeFactor, then applies
        /// the rotation. A null text throws at Trim, before the try block, so that error is not
        /// wrapped.
        /// </summary>
        private Bitmap DrawText(RotateFlipType rotationType, string textToPrint, Color textColor, GwpFontStyle fontStyle, float sizeFactor) {
            textToPrint = textToPrint.Trim();

            var width = DrawingConfiguration.Width;
            var height = DrawingConfiguration.Height;

            try {
                using(var font = GetTextFont(fontStyle)) {
                    using(var bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed)) {
                        bmp.MakeTransparent();

                        using(var g = System.Drawing.Graphics.FromImage(bmp)) {
                            // The layout rectangle is the whole canvas, so long text wraps at the
                            // configured width instead of growing the bitmap.
                            g.DrawString(textToPrint, font, fontStyle, new SolidBrush(textColor), new RectangleF(0, 0, width, height));

                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            g.SmoothingMode = SmoothingMode.HighQuality;
                        }

                        var bgdColor = Color.FromArgb(0, 0, 0, 0);
                        // The returned bitmap is a new copy because result is disposed when the
                        // using block ends.
                        using(var result = ResizeBitmap(ScanForPic(bmp, bgdColor), sizeFactor)) {
                            result.RotateFlip(rotationType);
                            return new Bitmap(result);
                        }
                    }
                }
            } catch(Exception e) {
                // Any failure while drawing is rethrown as ApplicationException carrying the
                // canvas size, with the original exception as the inner exception.
                throw new ApplicationException(string.Format("Application failed to generate text as a drawing with following parameters: Width:{0}, Heignt:{1}", width, height), e);
            }
        }

        /// <summary>
        /// Convenience overload that wraps a plain FontStyle in a GwpFontStyle.
        /// </summary>
        private Bitmap DrawTextFullLength(RotateFlipType rotationType, string textToPrint, Color textColor, FontStyle fontStyle, float sizeFactor) {
            return DrawTextFullLength(rotationType, textToPrint, textColor, new GwpFontStyle(fontStyle), sizeFactor);
        }

        /// <summary>
        /// Unlike DrawText, the canvas is sized to the measured text, so a string is never wrapped
        /// by the configured width. Text that is empty after trimming yields a fresh 1x1 bitmap
        /// instead of an error.
        /// </summary>
        private Bitmap DrawTextFullLength(RotateFlipType rotationType, string textToPrint, Color textColor, GwpFontStyle fontStyle, float sizeFactor) {
            textToPrint = textToPrint.Trim();

            if(string.IsNullOrEmpty(textToPrint)) {
                return EmptyBitmap;
            }

            try {
                using(var font = GetTextFont(fontStyle)) {
                    using(var dummyImage = new Bitmap(1, 1)) {
                        using(var dummyGraphics = System.Drawing.Graphics.FromImage(dummyImage)) {

                            // A 1x1 image provides a Graphics object only so MeasureString can run
                            // before the real canvas exists.
                            var stringSize = dummyGraphics.MeasureString(textToPrint, font);

                            // Sizes are rounded up so glyphs are not clipped, so a width of 123.4
                            // gives 124 pixels.
                            var width = (int) Math.Ceiling(stringSize.Width);
                            var height = (int) Math.Ceiling(stringSize.Height);

                            using(var bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed)) {
                                bmp.MakeTransparent();

                                using(var g = GraphicsFromImage(bmp)) {
                                    g.DrawString(textToPrint, font, fontStyle, new SolidBrush(textColor), new RectangleF(0, 0, width, height));

                                    var bgdColor = Color.FromArgb(0, 0, 0, 0);
                                    using(var result = ResizeBitmap(ScanForPic(bmp, bgdColor), sizeFactor)) {
                                        result.RotateFlip(rotationType);
                                        return new Bitmap(result);
                                    }
                                }
                            }
                        }
                    }
                }
            } catch(Exception e) {
                throw new ApplicationException("Application failed to generate full length text as a drawing with following parameters: Text: " + textToPrint, e);
            }

        }

        /// <summary>
        /// Renders several lines, each made of styled parts, into one bitmap. The height is the sum
        /// of each line's tallest part, and the width is the widest line's summed part widths.
        /// Example: line one with parts 30x12 and 20x14, and line two with one part 40x12, gives
        /// height 14+12=26 and width max(50,40)=50.
        /// </summary>
        private Bitmap DrawTextFullLength(RotateFlipType rotationType, float sizeFactor, params IEnumerable<GwpDrawableText>[] lines) {
            using(var dummyImage = new Bitmap(1, 1)) {
                using(var tempG = Graphics.FromImage(dummyImage)) {
                    try {

                        // Despite its name, this returns the height of the tallest part in a line,
                        // and an empty line counts as 0.
                        float FindLongestLine(IEnumerable<GwpDrawableText> line) {
                            if(!line.Any()) return 0f;

                            return line.Max(part => {
                                using(var font = GetTextFont(part.FontStyle)) {
                                    var size = tempG.MeasureString(part.Text, font);
                                    return size.Height;
                                }
                            });
                        }
                        // A line's width is the sum of its parts' widths, since the parts are
                        // drawn side by side.
                        float FindLineWidth(IEnumerable<GwpDrawableText> line) {
                            if(!line.Any()) return 0f;

                            return line.Sum(part => {
                                using(var font = GetTextFont(part.FontStyle)) {
                                    var size = tempG.MeasureString(part.Text, font);
                                    return size.Width;
                                }
                            });
                        }

                        float actualHeigth = lines.Sum(FindLongestLine);
                        // An empty lines array makes Max throw inside the try block, so it
                        // surfaces as the wrapped ApplicationException.
                        float actualWidth = lines.Max(FindLineWidth);

                        // Zero height or width means there is nothing to draw, so an empty 1x1
                        // bitmap is returned instead of a zero-sized one.
                        if(actualHeigth == 0 || actualWidth == 0) {
                            return EmptyBitmap;
                        }

                        using(var bmp = new Bitmap((int) Math.Ceiling(actualWidth), (int) Math.Ceiling(actualHeigth))) {
                            bmp.MakeTransparent();

                            using(var g = GraphicsFromImage(bmp)) {
                                float offsetHeight = 0;
                                foreach(var line in lines) {
                                    float offsetWidth = 0;
                                    // Parts are placed left to right, each starting where the
                                    // previous part's measured width ended.
                                    foreach(var part in line) {
                                        using(var font = GetTextFont(part.FontStyle)) {
                                            var sizePart = g.MeasureString(part.Text, font);

                                            g.DrawString(part.Text, font, part.FontStyle, new SolidBrush(part.Color), new PointF(offsetWidth, offsetHeight));

                                            offsetWidth += sizePart.Width;
                                        }
                                    }
                                    // The next line starts below the tallest part of this line,
                                    // which matches how actualHeigth was summed.
                                    offsetHeight += FindLongestLine(line);
                                }

                                var bgdColor = Color.FromArgb(0, 0, 0, 0);
                                using(var result = ResizeBitmap(ScanForPic(bmp, bgdColor), sizeFactor)) {
                                    result.RotateFlip(rotationType);
                                    return new Bitmap(result);
                                }
                            }
                        }
                    } catch(Exception e) {
                        throw new ApplicationException("Application failed to generate full length text as a drawing from drawable text params", e);
                    }
                }
            }
        }

        /// <summary>
        /// Every font has the same size, derived from the configured height: Height / 16, passed
        /// through PointsToPixels and given in pixel units. For example, a height of 800 gives 50
        /// before conversion. Only the style varies. The caller must dispose the returned font.
        /// </summary>
        private Font GetTextFont(GwpFontStyle fontStyle) {
            return new Font(DrawingConfiguration.FontName, GraphicUnitsConverter.PointsToPixels(DrawingConfiguration.Height / 16f), fontStyle.FontStyle, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Returns a Graphics set to high-quality interpolation and smoothing; the caller owns and
        /// disposes it.
        /// </summary>
        private static Graphics GraphicsFromImage(Bitmap bmp) {
            var tempG = System.Drawing.Graphics.FromImage(bmp);
            tempG.InterpolationMode = InterpolationMode.HighQualityBicubic;
            tempG.SmoothingMode = SmoothingMode.HighQuality;
            return tempG;
        }

        /// <summary>
        /// Each access creates a new 1x1 bitmap, so callers get their own instance to own.
        /// </summary>
        static Bitmap EmptyBitmap { get { return new Bitmap(1, 1); } }

        /// <summary>
        /// The resource name is the runtime type's namespace, then GWPDrawings, the graph type's
        /// description and a .png extension. The loaded image is copied into a new Bitmap so the
        /// stream and the first bitmap can be disposed without affecting the result.
        /// </summary>
        private Bitmap GetImageBase(GwpGraphTypes graphType) {
            using(var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream($"{GetType().Namespace}.GWPDrawings.{graphType.GetDescription()}.png"))
            using(var loaded = new Bitmap(resource))
                return new Bitmap(loaded);
        }

        /// <summary>
        /// Pastes labels at fractions of the configured size, each centred on its anchor by
        /// GetAlignedPosition. The choice and placement of labels depend on the graph type. With
        /// Width 1000 and Height 800, for example, the vertical-axis title is anchored at (100, 40)
        /// and its top edge moves up by half its height.
        /// </summary>
        private void DrawOptionalParts(Graphics g, ref DrawGraphParams d) {
            DrawOptionalPartsParams scaling;
            // One scale of 0.3 is shared by every label here, and it also flows into
            // FormatTriangleText through the ref parameter.
            scaling.scale = 0.3f;

            var textLong = d.data.VerticalAxisTranslation.ResolveTranslation(d.translation);
            var part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, new GwpFontStyle(FontStyle.Bold, true), scaling.scale);
            var widthScalePart = 0.1f;
            var heightScalePart = 0.05f;
            var widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
            var heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
            var position = GetAlignedPosition(part, widthPart, heightPart, false, true);
            g.DrawImage(part, position);

            textLong = d.data.HorizontalAxisTranslation.ResolveTranslation(d.translation);
            // This one uses DrawText with its fixed, wrapping canvas, while the other labels here
            // use the measured full-length variant.
            part = DrawText(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, new GwpFontStyle(FontStyle.Bold, true), scaling.scale);
            var orthodoxWidthScalePart = 0.87f;
            var orthodoxHeightScalePart = 0.645f;
            widthScalePart = orthodoxWidthScalePart;
            heightScalePart = orthodoxHeightScalePart;
            widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
            heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
            position = GetAlignedPosition(part, widthPart, heightPart, false, true);
            g.DrawImage(part, position);

            // GPP_EXPRESS gets a measurement-uncertainty label instead of the weighing-tolerance
            // value and caption. That label is drawn only when the data is GwpSafetyFactorData.
            if(d.data.GwpGraphType != GwpGraphTypes.GPP_EXPRESS)
            {
                textLong = d.data.FormattedWeighingTolerance;
                part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, FontStyle.Regular, scaling.scale);
                widthScalePart = 0.11f;
                heightScalePart = 0.45f;
                widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                // The tolerance value is centred on both axes, while the vertical-axis and
                // horizontal-axis labels are centred only vertically.
                position = GetAlignedPosition(part, widthPart, heightPart, true, true);
                g.DrawImage(part, position);

                textLong = d.data.WeighingToleraneTranslation.ResolveTranslation(d.translation);

                part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, FontStyle.Regular, scaling.scale);
                // The Others type places the tolerance caption at (0.27, 0.42) of the size, and
                // every other non-express type places it at (0.34, 0.295).
                if(d.data.GwpGraphType != GwpGraphTypes.Others)
                {
                    widthScalePart = 0.34f;
                    orthodoxHeightScalePart = 0.295f;
                    heightScalePart = orthodoxHeightScalePart;
                }
                else
                {
                    widthScalePart = 0.27f;
                    orthodoxHeightScalePart = 0.42f;
                    heightScalePart = orthodoxHeightScalePart;
                }
                widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                position = GetAlignedPosition(part, widthPart, heightPart, false, true);
                g.DrawImage(part, position);
            }else
            {
                if(d.data is GwpSafetyFactorData gwpSf)
                {
                    textLong = gwpSf.FormattedMeasurementUncertaintyAtSmallestNetWeight;
                    part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, FontStyle.Regular, scaling.scale);
                    var weirdWidthScalePart = 0.1f;
                    heightScalePart = 0.5075f;
                    widthScalePart = weirdWidthScalePart;
                    widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                    heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                    position = GetAlignedPosition(part, widthPart, heightPart, true, true);
                    g.DrawImage(part, position);
                }
            }

            // These flags and the table below pick width and height fractions for the three
            // triangle values per graph type. For GP12 the table is (0.22,0.835), (0.27,0.73),
            // (0.365,0.75). For a type such as GP01 it is (0.27,0.915), (0.365,0.855),
            // (0.485,0.75).
            bool is12_13 = d.data.GwpGraphType == GwpGraphTypes.GP12 || d.data.GwpGraphType == GwpGraphTypes.GP13;
            bool is15 = d.data.GwpGraphType == GwpGraphTypes.GP15;
            float orthodoxHeightCoveption = d.data.GwpGraphType == GwpGraphTypes.GP12 || d.data.GwpGraphType == GwpGraphTypes.GP13 ? 0.22f : 0.27f,
                  orthodoxHeight2Convertion = d.data.GwpGraphType == GwpGraphTypes.GP07 || d.data.GwpGraphType == GwpGraphTypes.GP12 || d.data.GwpGraphType == GwpGraphTypes.CREATING_SEDRAS ? 0.835f : 0.915f;
            ValueTuple<float, float>[] lut =
                {
                    new ValueTuple<float, float>(orthodoxHeightCoveption,
                        orthodoxHeight2Convertion),
                    new ValueTuple<float, float>(d.data.GwpGraphType == GwpGraphTypes.GP15
                        ? 0.315f
                        : is12_13 ? 0.27f : 0.365f, 
                        d.data.GwpGraphType != GwpGraphTypes.GP12 
                        ? d.data.GwpGraphType != GwpGraphTypes.GP15 
                            && d.data.GwpGraphType != GwpGraphTypes.GP13 ? 0.855f : 0.835f 
                        : 0.73f),
                    new ValueTuple<float, float>(
                        d.data.GwpGraphType != GwpGraphTypes.GP12 && d.data.GwpGraphType != GwpGraphTypes.GP15 && d.data.GwpGraphType != GwpGraphTypes.GP13 ? 0.485f : 0.365f,
                        d.data.GwpGraphType != GwpGraphTypes.GP15 ? d.data.GwpGraphType != GwpGraphTypes.GP13 ? 0.75f : 0.77f : 0.745f)
                };

            var optionalPart = 0;

            // CREATING_SEDRAS and CONTABILIDAD get no smallest-net-weight value.
            if(d.data.GwpGraphType != GwpGraphTypes.CREATING_SEDRAS &&
                d.data.GwpGraphType != GwpGraphTypes.CONTABILIDAD)
            {
                textLong = d.data.SmallestNetWeightToPrint;
                var vectorData = FormatTriangleText(textLong, ref d, ref scaling);
                // GP12 and GP13 use entry 0, GP15 uses entry 1, and all other types use entry 2.
                // Others and GPP_EXPRESS ignore the table and use fixed anchors.
                var nextPart = is12_13 ? 0 : is15 ? 1 : 2;
                ValueTuple<float, float> coven = d.data.GwpGraphType != GwpGraphTypes.Others
                    ? d.data.GwpGraphType != GwpGraphTypes.GPP_EXPRESS
                        ? lut[nextPart]
                        : new ValueTuple<float, float>(.35f,.7125f)
                    : new ValueTuple<float, float>(.525f,.835f);
                var (hiddenParam1, hiddenParam2) = coven;
                widthPart = (int) (DrawingConfiguration.Width * hiddenParam1);
                heightPart = (int) (DrawingConfiguration.Height * hiddenParam2);
                position = GetAlignedPosition(vectorData, widthPart, heightPart, false, true);
                g.DrawImage(vectorData, position);
            }

            // GPP_EXPRESS stops here, so it never gets the safety-factor, minimum-weight or curve
            // labels drawn below.
            if(d.data.GwpGraphType == GwpGraphTypes.GPP_EXPRESS)
            {
                return;
            }

            // The safety-factor block needs both conditions: the type is listed in gwpSfNot1Types
            // and the data carries safety-factor fields.
            if(d.gwpSfNot1Types.Contains(d.data.GwpGraphType) && d.data is GwpSafetyFactorData gwpSfMore)
            {
                textLong = gwpSfMore.MinimumWeightAtSafetyFactorToPrint;
                part = FormatTriangleText(textLong, ref d, ref scaling);
                // GP12, GP13 and GP15 take entry 2, and other types take entry 1. This keeps the
                // safety-factor value from sharing an anchor with the minimum-weight value.
                optionalPart = is12_13 || is15 ? 2 : 1;
                var valueTuple = lut[optionalPart];
                widthScalePart = valueTuple.Item1;
                heightScalePart = valueTuple.Item2;
                widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                position = GetAlignedPosition(part, widthPart, heightPart, false, true);
                g.DrawImage(part, position);

                textLong = gwpSfMore.SafetyFactorAreaTranslation.ResolveTranslation(d.translation);
                part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, FontStyle.Regular, scaling.scale);
                var hack = 0.42f;
                heightScalePart = 0.435f;
                widthScalePart = hack;
                widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                position = GetAlignedPosition(part, widthPart, heightPart, true, true);
                g.DrawImage(part, position);
            }

            if(d.data.GwpGraphType != GwpGraphTypes.Others)
            {
                textLong = d.data.MinimumWeightToPrint;
                part = FormatTriangleText(textLong, ref d, ref scaling);
                // GP12 and GP13 take entry 1 for the minimum weight, and every other type takes
                // entry 0. For GP01 with Width 1000 and Height 800 this anchors at (270, 732).
                optionalPart = is12_13 ? 1 : 0;
                var valueTuple = lut[optionalPart];
                widthScalePart = valueTuple.Item1;
                heightScalePart = valueTuple.Item2;
                widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                position = GetAlignedPosition(part, widthPart, heightPart, false, true);
                g.DrawImage(part, position);

                textLong = d.data.SafeToWeightAreaTranslation.ResolveTranslation(d.translation);
                part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, new GwpFontStyle(FontStyle.Bold, true), scaling.scale);
                orthodoxWidthScalePart = 0.74f;
                heightScalePart = 0.515f;
                widthScalePart = orthodoxWidthScalePart;
                widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
                heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
                position = GetAlignedPosition(part, widthPart, heightPart, true, true);
                g.DrawImage(part, position);
            }

            // The curve label is drawn for every type except GPP_EXPRESS, which returned earlier.
            textLong = d.data.CurveTranslation.ResolveTranslation(d.translation);
            part = DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, textLong, DrawingConfiguration.Black, FontStyle.Regular, scaling.scale);
            var lastPart = 0.27f;
            heightScalePart = 0.1825f;
            widthScalePart = lastPart;
            widthPart = (int) (DrawingConfiguration.Width * widthScalePart);
            heightPart = (int) (DrawingConfiguration.Height * heightScalePart);
            position = GetAlignedPosition(part, widthPart, heightPart, false, true);
            g.DrawImage(part, position);
        }

        /// <summary>
        /// Splits the text into lines with GwpDrawableText.ToTextLines at the shared scale. The
        /// first line is restyled with two range parts: a count of 2 with Bold style, then
        /// int.MaxValue with Regular. The remaining lines pass through unchanged, and all of them
        /// are drawn by the multi-line DrawTextFullLength.
        /// </summary>
        private Bitmap FormatTriangleText(string text, ref DrawGraphParams d, ref DrawOptionalPartsParams g) {
            var lines = GwpDrawableText.ToTextLines(text, DrawingConfiguration.Black, new GwpFontStyle(FontStyle.Regular), g.scale);
            var line = lines.FirstOrDefault();
            var lineWithStyles = GwpDrawableText.ToStyledParts(line, new StyledSpaceRangePart(2, new GwpFontStyle(FontStyle.Bold, true)), new StyledSpaceRangePart(int.MaxValue, new GwpFontStyle(FontStyle.Regular)));

            return DrawTextFullLength(RotateFlipType.RotateNoneFlipNone, g.scale, lineWithStyles, lines.Skip(1));
        }

        /// <summary>
        /// Unlike DrawOptionalParts, these labels are placed by their top-left corner, not centred.
        /// The vertical-axis title is rotated 270 degrees.
        /// </summary>
        private void DrawMandatoryParts(Graphics g, ref DrawGraphParams d) {
            var text = d.data.VerticalAxisTranslation.ResolveTranslation(d.translation);
            var part = DrawText(RotateFlipType.Rotate270FlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
            // The y offset is a tenth of middleOfVerticalAxis, not a fraction of the configured
            // height.
            g.DrawImage(part, new Point((int) (DrawingConfiguration.Width * 0.1f), (int) (d.middleOfVerticalAxis * 0.1f)));

            text = d.data.CurveTranslation.ResolveTranslation(d.translation);
            part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
            g.DrawImage(part, new Point((int) (DrawingConfiguration.Width * (d.data.GwpGraphType == GwpGraphTypes.Others ? 0.38f : 0.3f)), (int) (DrawingConfiguration.Height * (d.data.GwpGraphType == GwpGraphTypes.Others ? 0.11f : 0.21f))));

            text = d.data.WeighingTolenraceToPrint;
            part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
            // Right-aligns the tolerance with a 5% margin of its own width. Example: Width 1000
            // and a part 200 wide gives x = 790. The y value is the free vertical space times 0.44
            // for Others and GP02, and 0.35 otherwise.
            g.DrawImage(part, new Point(DrawingConfiguration.Width - (int) (1.05 * part.Width), (int) ((DrawingConfiguration.Height - part.Height) * (d.data.GwpGraphType == GwpGraphTypes.Others || d.data.GwpGraphType == GwpGraphTypes.GP02 ? 0.44 : 0.35))));

            text = d.data.HorizontalAxisDescriptionToPrint;
            part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
            g.DrawImage(part, new Point((int) (DrawingConfiguration.Width * 0.50), (int) (DrawingConfiguration.Height * 0.73)));

            text = d.data.CapacityTranslation.ResolveTranslation(d.translation);
            part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
            // The capacity label is right-aligned with a 4-pixel margin at 73% of the height.
            g.DrawImage(part, new Point(DrawingConfiguration.Width - part.Width - 4, (int) (DrawingConfiguration.Height * 0.73)));

            if(d.data.GwpGraphType != GwpGraphTypes.Others)
            {
                text = d.data.SafeToWeightAreaTranslation.ResolveTranslation(d.translation);
                // The safe-area caption is the only dark green label, drawn bold at twice the
                // usual scale (0.6).
                part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.DarkGreen, FontStyle.Bold, 0.6f);
                g.DrawImage(part, new Point((int) (DrawingConfiguration.Width * 0.45), (int) (DrawingConfiguration.Height * 0.56)));

                // GP02 swaps the two weight values relative to the other types, and the block at
                // the end of this method swaps them back.
                text = d.data.GwpGraphType == GwpGraphTypes.GP02 ? d.data.SmallestNetWeightToPrint : d.data.MinimumWeightToPrint;
                part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
                g.DrawImage(part, new Point((int) (DrawingConfiguration.Width * 0.12), (int) (DrawingConfiguration.Height * 0.83)));
            }

            text = d.data.ReadabilityToPrint;
            part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
            g.DrawImage(part, new Point(0, (int) (DrawingConfiguration.Height * 0.83)));

            // GP01 to GP03 get a second weight value on the same baseline as readability. GP02
            // places it at 30% of the width, and GP01 and GP03 at 25%.
            if(d.data.GwpGraphType == GwpGraphTypes.GP01 || d.data.GwpGraphType == GwpGraphTypes.GP02 || d.data.GwpGraphType == GwpGraphTypes.GP03) {
                text = d.data.GwpGraphType == GwpGraphTypes.GP02 ? d.data.MinimumWeightToPrint : d.data.SmallestNetWeightToPrint;
                part = DrawText(RotateFlipType.RotateNoneFlipNone, text, DrawingConfiguration.Black, FontStyle.Regular, 0.3f);
                g.DrawImage(part, new Point((int) (DrawingConfiguration.Width * (d.data.GwpGraphType == GwpGraphTypes.GP02 ? 0.3 : 0.25)), (int) (DrawingConfiguration.Height * 0.83)));
            }
        }

        /// <summary>
        /// Moves the point back by half the bitmap's size on each chosen axis, using integer
        /// division. A 51-pixel-wide bitmap at x = 100 therefore starts at 75.
        /// </summary>
        internal static Point GetAlignedPosition(Bitmap source, int x, int y, bool horizontally, bool vertically) {
            return new Point(horizontally ? x - source.Width / 2 : x, vertically ? y - source.Height / 2 : y);
        }
        /// <summary>
        /// Per-call bundle passed by ref to the drawing methods: the graph data, the translation
        /// source, the types that get the safety-factor block, and the value DrawMandatoryParts
        /// scales for the vertical-axis title.
        /// </summary>
        private struct DrawGraphParams {
            public GwpData data;
            public ITranslate translation;
            public GwpDrawing drawing;
            public GwpGraphTypes[] gwpSfNot1Types;
            public float middleOfVerticalAxis;
        }
        /// <summary>
        /// Holds the label scale that DrawOptionalParts shares with FormatTriangleText.
        /// </summary>
        private struct DrawOptionalPartsParams
        {
            public float scale;
        }
    }
}
