// Stand-in for the phone itself: starts a Windows Phone app, then plays touch lines from a reader
// (see README.md): down/move/up NAME X Y, tap NAME, pick NAME LABEL, deactivate, activate, close.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class Phone
    {
        internal static TextReader Input;

        /// <summary>Runs the app until "close" or the end of input; 1 when an exception went unhandled.</summary>
        public static int Run(Assembly app, TextReader input)
        {
            Input = input;
            if (!Guard(() => Start(app)))
                return 1;
            for (string line; (line = input.ReadLine()) != null && line.Trim() != "close";)
                if (!Guard(() => Touch(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))))
                    return 1;
            return Guard(() => PhoneApplicationService.Current.OnClosing()) ? 0 : 1;
        }

        static void Start(Assembly app)
        {
            Activator.CreateInstance(app.GetTypes().Single(t => t.IsSubclassOf(typeof(Application))));
            PhoneApplicationService.Current.OnLaunching();
            var manifest = XElement.Load(app.GetManifestResourceStream("WMAppManifest.xml"));
            var page = XElement.Load(app.GetManifestResourceStream(manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value));
            PhoneApplicationFrame.Last.Navigate(app.GetType(page.Attribute(Xaml.X + "Class").Value));
        }

        static void Touch(string[] words)
        {
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            var page = (FrameworkElement)PhoneApplicationFrame.Last.Content;
            var target = words.Length > 1 ? page.FindName(words[1]) : null;
            if (words[0] == "deactivate")
                PhoneApplicationService.Current.OnDeactivated();
            else if (words[0] == "activate")
                PhoneApplicationService.Current.OnActivated();
            else if (words.Length == 4 && target is UIElement touched && new[] { "down", "move", "up" }.Contains(words[0]))
                touched.OnTouch(words[0], double.Parse(words[2]), double.Parse(words[3]));
            else if (words[0] == "tap" && target is UIElement tapped)
                tapped.OnTap();
            else if (words[0] == "tap" && target is ApplicationBarMenuItem clicked)
                clicked.OnClick();
            else if (words[0] == "pick" && words.Length == 3 && target is ListPicker picker && picker.ItemsSource.Cast<object>().FirstOrDefault(i => Label(picker, i) == words[2]) is object item)
                picker.SelectedItem = item;
            else
                Console.WriteLine("error: nothing answers to: " + string.Join(' ', words));
        }

        /// <summary>The text that the picker's item template shows for the item.</summary>
        static string Label(ListPicker picker, object item)
        {
            var content = (FrameworkElement)picker.ItemTemplate.LoadContent();
            content.DataContext = item;
            return (content as TextBlock)?.Text;
        }

        /// <summary>An exception that escapes goes to Application.UnhandledException; unless handled, it ends the app.</summary>
        static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                var ex = e is TargetInvocationException { InnerException: { } inner } ? inner : e;
                var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
                Application.Current?.OnUnhandledException(args);
                if (!args.Handled)
                    Console.WriteLine(ex);
                return args.Handled;
            }
        }
    }
}
