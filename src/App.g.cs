// Stands in for what the phone SDK's XAML build step generates from App.xaml, which this machine cannot run.
using System;
using System.Windows;

namespace MyDraw
{
    public partial class App : Application
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/MyDraw;component/App.xaml", UriKind.Relative));
        }
    }
}
