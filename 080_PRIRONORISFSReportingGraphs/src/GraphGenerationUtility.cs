/*
 * Static entry points that turn GraphData into report graph objects. Each one wraps the caller's
 * width and height in a Size and passes it, with the translation object, to Drawing, so callers
 * never build sizes themselves. The methods keep no shared state and can be called in any order.
 * Translation forwards a report document to XmlFileTranslationUtility, and CropGraphs returns
 * annex table and graph bitmap pairs through GwpDrawing.
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using PRIRONOR.ISFS.Drawings.Contracts.Output;
using PRIRONOR.ISFS.Reporting.Core;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    public static class GraphGenerationUtility
    {
        public static void Translation(ref XDocument reportDocument, string translationPath, System.Collections.Generic.Dictionary<string, string> additionalTranslations, XContainer technicianApplicationConfiguration, string preferedLanguage, string defaultLanguage)
        {
            XmlFileTranslationUtility.Translate(translationPath, reportDocument, additionalTranslations, technicianApplicationConfiguration, preferedLanguage, defaultLanguage);
        }

        /// <summary>
        /// Defaults to a 588 by 588 square, smaller than the other graphs' default canvases.
        /// </summary>
        public static EccentricityGraph GenerateEccentricityGraph(GraphData graphData, ITranslate translation, int width = 588, int height = 588)
        {
            return Drawing.GenerateEccentricityGraph(graphData, new Size(width, height), translation);
        }

        /// <summary>
        /// Returns a list, so one call can produce several repeatability graphs from the same
        /// GraphData.
        /// </summary>
        public static System.Collections.Generic.List<RepeatabilityGraph> GenerateRepeatabilityGraph(GraphData graphData, ITranslate translation, int width = 1280,
            int height = 1280)
        {
            return Drawing.GenerateRepeatabilityGraph(graphData, new Size(width, height), translation);
        }

        public static MeasurementUncertaintyGraph GenerateUncertaintyGraph(GraphData graphData, ITranslate translation, int width = 1280, int height = 800)
        {
            return Drawing.GenerateUncertaintyGraph(graphData, new Size(width, height), translation);
        }

        public static GwpGraph GenerateGwpGraph(GraphData graphData, ITranslate translation, int width = 1640, int height = 982,
            CropOptions? crop = null)
        {
            // A null crop is replaced by a default CropOptions, so Drawing always receives a crop
            // value.
            return Drawing.GenerateGwpGraph(graphData, new Size(width, height), translation, crop ?? new CropOptions());
        }

        public static System.Collections.Generic.IEnumerable<(Bitmap annexTable, Bitmap annexGraph)> CropGraphs(params Bitmap[] graphs)
        {
            // The GwpDrawing is built with 0, 0 and used only to call CropGraphs with default crop
            // options; ToArray hands it a copy of the params array.
            return new GwpDrawing(0, 0).CropGraphs(new CropOptions(), graphs.ToArray());
        }

        public static ErrorOfIndicationGraph GenerateErrorOfIndicationGraph(GraphData graphData, bool showUncertainty, ITranslate translation,
            int width = 1920, int height = 1200)
        {
            return Drawing.GenerateErrorOfIndicationGraph(graphData, new Size(width, height), showUncertainty, translation);
        }

        /// <summary>
        /// This overload takes only a showUncertainty flag, while the next one takes a full
        /// ErrorOfIndicationGraphParams.
        /// </summary>
        public static ErrorOfIndicationGraph GenerateAnnexErrorOfIndicationGraphWithTolerance(GraphData graphData, bool showUncertainty, ITranslate translation,
            int width = 1920, int height = 1200)
        {
            return Drawing.GenerateAnnexErrorOfIndicationGraphWithTolerance(graphData, new Size(width, height), showUncertainty, translation);
        }

        public static ErrorOfIndicationGraph GenerateAnnexErrorOfIndicationGraphWithTolerance(GraphData graphData, ErrorOfIndicationGraphParams graphParams,
            ITranslate translation, int width = 1920, int height = 1200)
        {
            // A null graphParams falls back to a default instance before it reaches Drawing.
            if (graphParams == null)
            {
                graphParams = new ErrorOfIndicationGraphParams();
            }
            return Drawing.GenerateAnnexErrorOfIndicationGraphWithTolerance(graphData, new Size(width, height), graphParams, translation);
        }
    }
}
