/*
 * Stand-in for HelixToolkit.Wpf's HelixViewport3D (the package is not served): a WPF Viewport3D
 * that takes its 3D children from XAML, with a CameraController that zooms its camera.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    [ContentProperty("Children")]
    public class HelixViewport3D : Border
    {
        private readonly Viewport3D _viewport = new Viewport3D();

        public HelixViewport3D()
        {
            Background = Brushes.Transparent;
            Child = _viewport;
            CameraController = new CameraController(_viewport);
        }

        public Visual3DCollection Children
        {
            get { return _viewport.Children; }
        }

        public Camera Camera
        {
            get { return _viewport.Camera; }
            set { _viewport.Camera = value; }
        }

        public CameraController CameraController { get; private set; }
    }

    public class CameraController
    {
        private readonly Viewport3D _viewport;

        internal CameraController(Viewport3D viewport)
        {
            _viewport = viewport;
        }

        /// <summary>
        /// Zooms by the relative amount delta: a positive delta moves away, a negative one comes closer.
        /// </summary>
        public void Zoom(double delta)
        {
            OrthographicCamera orthographic = _viewport.Camera as OrthographicCamera;
            ProjectionCamera camera = _viewport.Camera as ProjectionCamera;
            if (orthographic != null)
            {
                orthographic.Width *= 1 + delta;
            }
            else if (camera != null)
            {
                Point3D target = camera.Position + camera.LookDirection;
                camera.LookDirection *= 1 + delta;
                camera.Position = target - camera.LookDirection;
            }
        }
    }
}
