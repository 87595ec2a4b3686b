// Stand-in for the phone's Silverlight runtime: System.Windows and the small namespaces beside it
// (Navigation, Data, Input), only the members that MyDraw calls or its XAML sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        /// <summary>Reads "/Assembly;component/File.xaml", embedded in that assembly, and builds it onto component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            new WindowsPhone.Xaml(component).Fill(component, XElement.Load(assembly.GetManifestResourceStream(parts[1])));
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class UIElement
    {
        static UIElement captured;

        public Geometry Clip { get; set; }
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown;
        public event EventHandler<MouseEventArgs> MouseMove;
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonUp;
        public event EventHandler<MouseEventArgs> LostMouseCapture;
        public event EventHandler<GestureEventArgs> Tap;

        public bool CaptureMouse()
        {
            captured = this;
            return true;
        }

        public void ReleaseMouseCapture()
        {
            if (captured == this)
                captured = null;
        }

        internal void OnTap() => Tap?.Invoke(this, new GestureEventArgs());

        /// <summary>A finger at (x, y): "down", "move" or "up"; after "up" the element holding the capture loses it.</summary>
        internal void OnTouch(string kind, double x, double y)
        {
            var e = new MouseButtonEventArgs { StylusDevice = new StylusDevice(x, y) };
            if (kind == "down")
                MouseLeftButtonDown?.Invoke(this, e);
            else if (kind == "move")
                MouseMove?.Invoke(this, e);
            else
            {
                MouseLeftButtonUp?.Invoke(this, e);
                var lost = captured;
                captured = null;
                lost?.LostMouseCapture?.Invoke(lost, e);
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        object dataContext;
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        internal readonly List<(PropertyInfo Property, IValueConverter Converter)> Bindings = new List<(PropertyInfo, IValueConverter)>();

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        // No layout: an element without a set size fills the 480 by 800 screen.
        public double ActualWidth => double.IsNaN(Width) ? 480 : Width;
        public double ActualHeight => double.IsNaN(Height) ? 800 : Height;
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                foreach (var (property, converter) in Bindings)
                    property.SetValue(this, converter == null ? value : converter.Convert(value, property.PropertyType, null, CultureInfo.CurrentCulture));
            }
        }

        public object FindName(string name) => Names.TryGetValue(name, out var element) ? element : null;
    }

    public class DataTemplate
    {
        internal Func<object> Build;

        public object LoadContent() => Build();
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText) => Console.WriteLine(messageBoxText);
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : EventArgs
    {
        public StylusDevice StylusDevice { get; internal set; }
    }

    public class MouseButtonEventArgs : MouseEventArgs { }

    public class GestureEventArgs : EventArgs { }

    public class StylusDevice
    {
        readonly double x, y;

        internal StylusDevice(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>One touch point, at the coordinates the touch line gave on the element.</summary>
        public StylusPointCollection GetStylusPoints(UIElement relativeTo) => new StylusPointCollection { new StylusPoint(x, y) };
    }
}
