using System;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Screens.ExternalStaticScale;
using NorreRo.AWICC.Screens.ExternalStaticScale.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeightsThumbnail.ViewModel;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary> The external static scale screen with its scale details and weights thumbnail, over the host's container. </summary>
    public sealed class ExternalStaticScaleScreenTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        /// <summary> The wizard lets go of the screen when it leaves it: the screen and its two parts are disposed without failing. </summary>
        [Fact]
        public void The_screen_is_disposed_with_its_scale_details_and_weights_thumbnail()
        {
            _host.Container.Register(
                Component.For<ExternalStaticScaleViewModel>().LifestyleTransient(),
                Component.For<ExternalScaleInfoViewModel>().LifestyleTransient(),
                Component.For<WeightsThumbnailViewModel>().LifestyleTransient(),
                Component.For<ExternalStaticScaleTranslations>());
            var screen = _host.Container.Resolve<ExternalStaticScaleViewModel>();

            Assert.Null(Record.Exception(() => screen.Dispose()));
        }
    }
}
