// Stand-in for the Windows Phone 8 runtime and SDK (Silverlight's System.Windows, Microsoft.Phone and the
// toolkit's ListPicker): the types and members the app calls, doing the phone's work plainly. The phone's
// screen is the console.
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Shell;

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
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// The phone's XAML reader: builds the embedded "/assembly;component/file.xaml" onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            Xaml.Build(component, Xaml.Read(assembly, parts[1]), component);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum Visibility { Visible, Collapsed }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();
        public string Name { get; set; }

        public object FindName(string name)
        {
            return names.TryGetValue(name, out var element) ? element : null;
        }
    }

    public enum MessageBoxButton { OK }

    public enum MessageBoxResult { OK }

    public static class MessageBox
    {
        // The box shows its caption and text, and is answered OK.
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            // In this stub the box only prints a line and returns at once, where the phone shows a
            // modal box and waits for the user to answer it.
            Console.WriteLine("[{0}] {1} [{2}]", caption, messageBoxText, button);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public void BeginInvoke(Action action)
        {
            queue.Add(action);
        }

        /// <summary>
        /// For the host's UI thread: runs the next queued action; false when none came within the timeout.
        /// </summary>
        public bool RunNext(int millisecondsTimeout)
        {
            if (!queue.TryTake(out var action, millisecondsTimeout))
                return false;
            action();
            return true;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Markup
{
    public class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        /// <summary>
        /// Moves no focus and always answers true, where Silverlight's Control.Focus returns false
        /// when focus could not be set.
        /// </summary>
        public bool Focus()
        {
            return true;
        }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }
    }
}

namespace System.Windows.Navigation
{
    /// <summary>
    /// Carries nothing here, unlike Silverlight's NavigationEventArgs, which carries the new
    /// Content and Uri.
    /// </summary>
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }
}

// Only named by usings in the app.
namespace System.Windows.Ink
{
    public class Stroke { }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard { }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public ApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : Control
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationPage Content { get; private set; }
        public bool CanGoBack => backStack.Count > 0;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Creates the page whose x:Class the embedded "/file.xaml" names and shows it.
        /// </summary>
        public bool Navigate(Uri source)
        {
            // Here the page is built and shown before Navigate returns, whereas the phone's frame
            // navigates asynchronously; a page that cannot be created raises NavigationFailed and
            // then the exception is rethrown out of Navigate.
            PhoneApplicationPage page;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                string pageClass = Xaml.Read(assembly, source.OriginalString.TrimStart('/')).Attribute(Xaml.X + "Class").Value;
                page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(pageClass));
            }
            catch (Exception)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                throw;
            }
            if (Content != null)
                backStack.Push(Content);
            Show(page);
            return true;
        }

        public void GoBack()
        {
            Show(backStack.Pop());
        }

        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.NavigationService = new NavigationService(this);
            Navigated?.Invoke(this, new NavigationEventArgs());
        }
    }

    // The toolkit's picker, which starts on its first item.
    [ContentProperty("Items")]
    public class ListPicker : Control
    {
        public List<object> Items { get; } = new List<object>();
        public int SelectedIndex { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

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

        // The host launches and closes the app; it is never sent to the background.
        public void OnLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        public void OnClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        // The host's tap.
        public void Tap()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Derives from ApplicationBarMenuItem in this stub, unlike the phone, where the two are
    /// separate classes that share only interfaces; Phone.Touch's Concat of Buttons with MenuItems
    /// and its single type test rely on this.
    /// </summary>
    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class SmsComposeTask
    {
        public string Body { get; set; }

        /// <summary>
        /// Prints the body instead of opening the messaging app.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("[SMS] " + Body);
        }
    }

    public class EmailComposeTask
    {
        public string Subject { get; set; }
        public string Body { get; set; }

        /// <summary>
        /// Prints the subject, then the body on the next line, instead of opening an email
        /// composer.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("[Email] " + Subject + Environment.NewLine + Body);
        }
    }
}
