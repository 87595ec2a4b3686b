// Stand-in for the phone's controls: Silverlight's panels, text, image and ink canvas, the
// Ellipse shape, the phone's page and frame, and the Phone Toolkit's ListPicker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class InkPresenter : Panel
    {
        public Brush Background { get; set; }
        public StrokeCollection Strokes { get; set; } = new StrokeCollection();
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
        public Stretch Stretch { get; set; } = Stretch.Uniform;
        public ImageSource Source { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs { }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }
        public ApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        /// <summary>The frame the app made last, which the phone navigates to the first page.</summary>
        internal static PhoneApplicationFrame Last;

        public PhoneApplicationFrame()
        {
            Last = this;
        }

        public object Content { get; set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        internal void Navigate(Type page)
        {
            Content = Activator.CreateInstance(page);
            Navigated?.Invoke(this, new NavigationEventArgs());
        }
    }

    public class ListPicker : FrameworkElement
    {
        IEnumerable itemsSource;
        object selectedItem;

        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate FullModeItemTemplate { get; set; }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>Setting the items selects the first, as the toolkit's control does.</summary>
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                SelectedItem = value?.Cast<object>().FirstOrDefault();
            }
        }

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }
}
