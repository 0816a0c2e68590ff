using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using BaiduTranslation;
using Microsoft.Phone.Controls;
using Xunit;

// One class: the tests share the phone's console and its UI queue.
public class AppTests
{
    private readonly App app = Phone.Start();
    private readonly StringWriter screen = new StringWriter();

    public AppTests()
    {
        // Redirected after Phone.Start has run, so output printed during launch is not captured.
        System.Console.SetOut(screen);
    }

    private T Find<T>(string name)
    {
        return (T)app.RootFrame.Content.FindName(name);
    }

    // Starts the stand-in service on a free loopback port and points the app at it.
    private static HttpListener Serve(string clientId)
    {
        // Port 0 lets the OS choose a free loopback port. The TcpListener is stopped at once so
        // that HttpListener can bind the same number.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        BaiduAPI.TRANSLATIONURL = "http://127.0.0.1:" + port + "/?";
        return TranslationService.Start(port, clientId);
    }

    // Taps 翻译 and runs the UI queue until the page is idle again.
    private void Translate(string text)
    {
        Phone.Touch(app, "txtContent=" + text);
        Phone.Touch(app, "翻译");
        Assert.Equal("翻译中", Find<TextBlock>("tbkMessage").Text);
        Assert.True(Find<ProgressBar>("pgbMessage").IsIndeterminate);
        // Each RunNext runs one queued action. If no action is queued within 10 seconds, RunNext
        // returns false and the assertion fails instead of hanging.
        while (Find<ProgressBar>("pgbMessage").Visibility == Visibility.Visible)
            Assert.True(Deployment.Current.Dispatcher.RunNext(10000));
        Assert.Equal("", Find<TextBlock>("tbkMessage").Text);
        Assert.False(Find<ProgressBar>("pgbMessage").IsIndeterminate);
    }

    [Fact]
    public void StartShowsTheIdleMainPage()
    {
        Assert.Same(app.RootFrame, app.RootVisual);
        Assert.IsType<MainPage>(app.RootFrame.Content);
        Assert.Equal("", Find<TextBox>("txtResult").Text);
        Assert.Equal("", Find<TextBlock>("tbkMessage").Text);
        Assert.Equal(Visibility.Collapsed, Find<ProgressBar>("pgbMessage").Visibility);
        Assert.False(Find<ProgressBar>("pgbMessage").IsIndeterminate);
        var picker = Find<ListPicker>("lanListPicker");
        Assert.Equal("自动检测", picker.Items[picker.SelectedIndex]);
    }

    /// <summary>
    /// Row 0 leaves the picker on its first item, 自动检测, as the idle-page test checks. Its expected
    /// Chinese matches the service's auto rule: kana in the text give jp as the source, and a
    /// source other than zh gets zh as the target. Each expected result ends every line with a
    /// break, the last one included.
    /// </summary>
    [Theory]
    [InlineData(0, "ありがとう\\n友達", "谢谢\n朋友\n")]
    [InlineData(1, "你好\\n谢谢", "hello\nthank you\n")]
    [InlineData(2, "hello\\nthank you", "你好\n谢谢\n")]
    [InlineData(3, "你好\\n谢谢", "こんにちは\nありがとう\n")]
    [InlineData(4, "こんにちは\\nありがとう", "你好\n谢谢\n")]
    public void TranslateShowsEachLineInThePickedDirection(int choice, string text, string expected)
    {
        // Serving the app's own APPKEY lets the service's client_id check pass. Disposing the
        // listener at the end of the block stops it.
        using (Serve(BaiduAPI.APPKEY))
        {
            Phone.Touch(app, "lanListPicker=" + choice);
            Translate(text);
        }
        Assert.Equal(expected, Find<TextBox>("txtResult").Text);
    }

    [Fact]
    public void EmptyTextPromptsAndSendsNothing()
    {
        Phone.Touch(app, "翻译");

        Assert.Contains("[提示] 请输入要翻译的内容", screen.ToString());
        Assert.Equal("", Find<TextBlock>("tbkMessage").Text);
        Assert.Equal(Visibility.Collapsed, Find<ProgressBar>("pgbMessage").Visibility);
        // RunNext returns false after 300 ms with nothing queued, so no reply is pending and the
        // page stays idle.
        Assert.False(Deployment.Current.Dispatcher.RunNext(300));
    }

    [Fact]
    public void RefusedClientIdShowsTheErrorAndClearsTheStatus()
    {
        // The service accepts only "another key", so the app's request gets the error_code answer.
        // The app shows that answer in a 系统消息 box and leaves the result empty.
        using (Serve("another key"))
            Translate("hello");

        Assert.Contains("[系统消息] ", screen.ToString());
        Assert.Equal("", Find<TextBox>("txtResult").Text);
    }

    [Fact]
    public void SmsComposerGetsTheResult()
    {
        Find<TextBox>("txtResult").Text = "你好\n";
        Phone.Touch(app, "短信");

        Assert.Contains("[SMS] 你好\n", screen.ToString());
    }

    [Fact]
    public void EmailComposerGetsTheSubjectAndTheResult()
    {
        Find<TextBox>("txtResult").Text = "你好\n";
        Phone.Touch(app, "邮件");

        Assert.Contains("[Email] 百度翻译\n你好\n", screen.ToString());
    }

    [Fact]
    public void AboutOpensAndBackReturnsToTheMainPage()
    {
        var main = app.RootFrame.Content;
        Phone.Touch(app, "txtContent=hello");
        Phone.Touch(app, "关于");
        Assert.IsType<AboutPage>(app.RootFrame.Content);
        Assert.Equal("关于", Find<TextBlock>("PageTitle").Text);

        // Touch returns true because the frame could go back. On the main page alone, back would
        // close the app and return false.
        Assert.True(Phone.Touch(app, "back"));
        Assert.Same(main, app.RootFrame.Content);
        Assert.Equal("hello", Find<TextBox>("txtContent").Text);
    }
}
