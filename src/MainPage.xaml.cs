/*
 * Sends the text typed into txtContent to the translation service as an asynchronous GET request,
 * and shows an indeterminate progress bar while it waits. The response is parsed into result
 * objects, and each entry's dst text goes into txtResult. The response callback touches controls
 * only through Dispatcher.BeginInvoke. Its finally block clears the progress state on every
 * outcome, putting the page back as the constructor left it. Menu items hand txtResult's text to
 * the SMS or email compose tasks, or open the about page.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Newtonsoft.Json;
using Microsoft.Phone.Tasks;
using System.Text;

namespace BaiduTranslation
{
    public partial class MainPage : PhoneApplicationPage
    {

        public MainPage()
        {
            InitializeComponent();
            //初始化
            txtResult.Text = string.Empty;
            tbkMessage.Text = "";
            pgbMessage.Visibility = System.Windows.Visibility.Collapsed;
            pgbMessage.IsIndeterminate = false;
        }

        #region 翻译
        private void AppBar_Fanyi_Click(object sender, EventArgs e)
        {
            // Moves focus off the input box onto the page before its text is read.
            Focus();
            // Only null or empty input is rejected, so text made of spaces alone is still sent.
            if (string.IsNullOrEmpty(txtContent.Text))
            {
                MessageBox.Show("请输入要翻译的内容", "提示", MessageBoxButton.OK);
                return;
            }
            txtResult.Text = string.Empty;
            tbkMessage.Text = "翻译中";
            pgbMessage.Visibility = System.Windows.Visibility.Visible;
            pgbMessage.IsIndeterminate = true;

            string fromparam = "";
            string toparam = "";
            // The picker index chooses the from/to pair; for example, index 2 gives from=en and
            // to=zh. Any index outside 0–4, such as -1 with nothing selected, leaves both as empty
            // strings in the query.
            int selecttype = lanListPicker.SelectedIndex;

            switch (selecttype)
            {
                case 0:
                    // The first entry sends auto for both directions.
                    fromparam = toparam = LanguageType.auto.ToString();
                    break;
                case 1:
                    fromparam = LanguageType.zh.ToString();
                    toparam = LanguageType.en.ToString();
                    break;
                case 2:
                    fromparam = LanguageType.en.ToString();
                    toparam = LanguageType.zh.ToString();
                    break;
                case 3:
                    fromparam = LanguageType.zh.ToString();
                    toparam = LanguageType.jp.ToString();
                    break;
                case 4:
                    fromparam = LanguageType.jp.ToString();
                    toparam = LanguageType.zh.ToString();
                    break;

            }
            // The input is percent-encoded so that spaces or characters such as & stay inside the
            // q value; for example, "a&b" becomes "a%26b". The other values are inserted as they
            // are.
            string param = string.Format("client_id={0}&q={1}&from={2}&to={3}", BaiduAPI.APPKEY, Uri.EscapeDataString(txtContent.Text), fromparam, toparam);//构造参数
            string url = BaiduAPI.TRANSLATIONURL + param;//构造服务器地址
            HttpWebRequest httpRequest = HttpWebRequest.Create(url) as HttpWebRequest;
            httpRequest.Method = "GET";
            // The request is passed as the async state so the callback can call EndGetResponse on
            // it.
            httpRequest.BeginGetResponse(new AsyncCallback(HttpWebResponseCallback), httpRequest);//异步

        }

        /// <summary>
        /// 百度翻译
        /// </summary>
        /// <param name="result"></param>
        private void HttpWebResponseCallback(IAsyncResult result)
        {
           
            HttpWebRequest request = result.AsyncState as HttpWebRequest;
            Stream s = null;
            try
            {
                s = request.EndGetResponse(result).GetResponseStream();
                StreamReader reader = new StreamReader(s);
                string jsonString = reader.ReadToEnd();
                // Parsing fills the result classes by matching JSON keys to their property names.
                var jsonResult = JsonConvert.DeserializeObject<result>(jsonString);

                if (jsonResult != null)
                {

                    StringBuilder sb = new StringBuilder();
                    // Each entry's dst is written on its own line. If trans_result is missing, the
                    // loop throws and the catch block shows that message.
                    foreach (var item in jsonResult.trans_result)
                    {
                        sb.AppendLine(item.dst);
                    }

                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        txtResult.Text = sb.ToString();
                    });

                }
            }
            catch (Exception ex)
            {

                // Network failures from EndGetResponse and JSON parse errors both end up here and
                // are shown in a message box on the UI thread.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(ex.Message, "系统消息", MessageBoxButton.OK);
                });
            }
            finally
            {
                // s stays null when EndGetResponse threw, so there is no stream to close.
                if (s != null)
                {
                    s.Close();
                }
                // Runs after success, failure or a null parse alike, so the progress indicator
                // never stays on.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {

                    tbkMessage.Text = "";
                    pgbMessage.Visibility = System.Windows.Visibility.Collapsed;
                    pgbMessage.IsIndeterminate = false;

                });
                
            }
           
        }
        #endregion

        #region Toolstrip

        /// <summary>
        /// 短信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_SMS_Click(object sender, EventArgs e)
        {
            SmsComposeTask task = new SmsComposeTask();
            // Sends the current translation, which is empty if no request has finished yet.
            task.Body = txtResult.Text;
            task.Show();
        }

        /// <summary>
        /// 邮件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_Email_Click(object sender, EventArgs e)
        {
            EmailComposeTask  task=new EmailComposeTask();
            task.Subject="百度翻译";
            task.Body=txtResult.Text;
            task.Show();
        }

        /// <summary>
        /// 关于
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_About_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }
        #endregion

    }
}
