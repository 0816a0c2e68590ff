/*
 * Holds the client id and base address that the main page joins into request URLs.
 */
namespace BaiduTranslation
{
    public class BaiduAPI
    {

        public static string APPKEY = "YOUR_API_KEY";

        public static string TRANSLATIONURL = "http://openapi.baidu.com/public/2.0/bmt/translate?";
    }
}
