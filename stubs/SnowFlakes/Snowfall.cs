// Stand-in for the SnowFlakes library (not served by any registry): only the members this program calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Ak.Wpf.SnowFlakes
{
    /// <summary>
    /// Lets images fall down a canvas: SnowCoverage flakes, each a random image of the list at a
    /// random place and size, falling from above the canvas to below it and starting again.
    /// VerticalSpeedRatio scales the falling speed (1 = a flake crosses the canvas in 5 seconds).
    /// </summary>
    public class Snowfall
    {
        private readonly Canvas _canvas;
        private readonly string[] _images;
        private readonly Random _random = new Random();

        public Snowfall(Canvas canvas, string[] images)
        {
            _canvas = canvas;
            _images = images;
        }

        public double VerticalSpeedRatio { get; set; } = 1;

        public int SnowCoverage { get; set; } = 10;

        public void Start()
        {
            for (int i = 0; i < SnowCoverage && _images.Length > 0; i++)
            {
                var size = 10 + _random.NextDouble() * 30;
                var flake = new Image
                {
                    Source = new BitmapImage(new Uri(_images[_random.Next(_images.Length)], UriKind.RelativeOrAbsolute)),
                    Width = size,
                    Height = size
                };
                var width = double.IsNaN(_canvas.ActualWidth) ? 0 : _canvas.ActualWidth;
                var height = double.IsNaN(_canvas.ActualHeight) ? 0 : _canvas.ActualHeight;
                Canvas.SetLeft(flake, _random.NextDouble() * width);
                _canvas.Children.Add(flake);

                var seconds = 5 / Math.Max(VerticalSpeedRatio, 0.01) * (0.5 + _random.NextDouble());
                var fall = new DoubleAnimation(-size, height + size, TimeSpan.FromSeconds(seconds))
                {
                    BeginTime = TimeSpan.FromSeconds(_random.NextDouble() * seconds),
                    RepeatBehavior = RepeatBehavior.Forever
                };
                flake.BeginAnimation(Canvas.TopProperty, fall);
            }
        }
    }
}
