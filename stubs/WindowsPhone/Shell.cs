// Stand-in for the phone's shell and tasks: the app's lifetime events, the app bar, the photo
// chooser and the mail composer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs
    {
        public bool IsApplicationInstancePreserved { get; internal set; }
    }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void OnLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        // The stand-in keeps the app and its page while deactivated.
        internal void OnActivated() => Activated?.Invoke(this, new ActivatedEventArgs { IsApplicationInstancePreserved = true });
        internal void OnDeactivated() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        internal void OnClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }

    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { None, OK, Cancel }

    public class PhotoResult : EventArgs
    {
        public TaskResult TaskResult { get; internal set; }
        public Stream ChosenPhoto { get; internal set; }
    }

    public class PhotoChooserTask
    {
        public event EventHandler<PhotoResult> Completed;

        /// <summary>Reads the next input line: a file's path chooses that photo, anything else cancels.</summary>
        public void Show()
        {
            var path = WindowsPhone.Phone.Input.ReadLine();
            bool chosen = File.Exists(path);
            Completed?.Invoke(this, new PhotoResult
            {
                TaskResult = chosen ? TaskResult.OK : TaskResult.Cancel,
                ChosenPhoto = chosen ? File.OpenRead(path) : null,
            });
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }

        public void Show() => Console.WriteLine($"To: {To}\nSubject: {Subject}");
    }
}
