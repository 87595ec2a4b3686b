// Stands in for what the phone SDK's XAML build step generates from MainPage.xaml, which this machine
// cannot run: the named elements that the page's code uses, and InitializeComponent.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;

namespace MyDraw
{
    public partial class MainPage : PhoneApplicationPage
    {
        internal ListPicker listPickerColors;
        internal Ellipse pointErase;
        internal Ellipse strokeErase;
        internal Ellipse draw;
        internal InkPresenter myInkPresenter;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/MyDraw;component/MainPage.xaml", UriKind.Relative));
            listPickerColors = (ListPicker)FindName("listPickerColors");
            pointErase = (Ellipse)FindName("pointErase");
            strokeErase = (Ellipse)FindName("strokeErase");
            draw = (Ellipse)FindName("draw");
            myInkPresenter = (InkPresenter)FindName("myInkPresenter");
        }
    }
}
