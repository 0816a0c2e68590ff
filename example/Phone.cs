// The start: plays the phone's part for the app on the stand-in runtime (stubs/WindowsPhone). Each typed line
// is a touch: "name=text" types into a text box ("\n" for a line break), "name=N" picks item N of a picker,
// an app-bar button's or menu item's text taps it, "back" presses Back. After each touch and each queued
// update the screen is printed.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using BaiduTranslation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

public static class Phone
{
    /// <summary>
    /// Launches the app and navigates its frame to the manifest's default page.
    /// </summary>
    public static App Start()
    {
        var app = new App();
        PhoneApplicationService.Current.OnLaunching();
        var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
        string page = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
        app.RootFrame.Navigate(new Uri("/" + page, UriKind.Relative));
        return app;
    }

    /// <summary>
    /// Applies one touch; false once Back on the first page has closed the app.
    /// </summary>
    public static bool Touch(App app, string line)
    {
        var page = app.RootFrame.Content;
        int eq = line.IndexOf('=');
        object target = eq > 0 ? page.FindName(line.Substring(0, eq)) : null;
        if (line == "back")
        {
            if (!app.RootFrame.CanGoBack)
            {
                PhoneApplicationService.Current.OnClosing();
                return false;
            }
            app.RootFrame.GoBack();
        }
        else if (target is TextBox box)
            box.Text = line.Substring(eq + 1).Replace("\\n", "\n");
        else if (target is ListPicker picker)
            picker.SelectedIndex = int.Parse(line.Substring(eq + 1));
        else if (page.ApplicationBar?.Buttons.Concat(page.ApplicationBar.MenuItems).FirstOrDefault(i => i.Text == line) is ApplicationBarMenuItem item)
            item.Tap();
        else
            Console.WriteLine("? " + line);
        return true;
    }

    public static string Screen(App app)
    {
        var page = ((PhoneApplicationFrame)app.RootVisual).Content;
        var screen = new StringBuilder("------------------------------\n");
        Print(page.Content, screen);
        if (page.ApplicationBar != null)
            screen.AppendLine(string.Join(" ", page.ApplicationBar.Buttons.Select(b => "(" + b.Text + ")"))
                + "  ... " + string.Join(" | ", page.ApplicationBar.MenuItems.Select(m => m.Text)));
        return screen.ToString();
    }

    private static void Print(UIElement element, StringBuilder screen)
    {
        if (element.Visibility == Visibility.Collapsed)
            return;
        if (element is Panel panel)
            panel.Children.ForEach(child => Print(child, screen));
        else if (element is TextBlock block && block.Text != "")
            screen.AppendLine(block.Text);
        else if (element is TextBox box)
            screen.AppendLine("[" + box.Name + "] " + box.Text.TrimEnd('\n').Replace("\n", "\n    "));
        else if (element is ListPicker picker)
            screen.AppendLine("[" + picker.Name + "] " + string.Join("  ", picker.Items.Select((item, i) => (i == picker.SelectedIndex ? "*" : "") + i + " " + item)));
        else if (element is ProgressBar)
            screen.AppendLine("[ . . . . . ]");
    }

    private static void Main()
    {
        string url = Environment.GetEnvironmentVariable("TRANSLATION_URL");
        if (url != null)
            BaiduAPI.TRANSLATIONURL = url;
        var app = Start();
        var dispatcher = Deployment.Current.Dispatcher;
        bool open = true;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string touch = line;
                dispatcher.BeginInvoke(() => open = Touch(app, touch));
            }
            dispatcher.BeginInvoke(() => open = false);
        }) { IsBackground = true }.Start();
        Console.Write(Screen(app));
        while (open)
        {
            dispatcher.RunNext(Timeout.Infinite);
            if (open)
                Console.Write(Screen(app));
        }
    }
}
