using System.Windows;
using System.Windows.Controls;
using BaiduTranslation;
using Microsoft.Phone.Controls;
using Xunit;

// One class: the tests share the phone's console and its UI queue.
public class AppTests
{
    [Fact]
    public void StartShowsTheIdleMainPage()
    {
        var app = Phone.Start();

        Assert.Same(app.RootFrame, app.RootVisual);
        var page = Assert.IsType<MainPage>(app.RootFrame.Content);
        Assert.Equal("", ((TextBox)page.FindName("txtResult")).Text);
        Assert.Equal("", ((TextBlock)page.FindName("tbkMessage")).Text);
        var progress = (ProgressBar)page.FindName("pgbMessage");
        Assert.Equal(Visibility.Collapsed, progress.Visibility);
        Assert.False(progress.IsIndeterminate);
        var picker = (ListPicker)page.FindName("lanListPicker");
        Assert.Equal("自动检测", picker.Items[picker.SelectedIndex]);
    }
}
