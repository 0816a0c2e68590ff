/*
 * Classes whose property names match the response's JSON keys, letting JsonConvert fill them
 * directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace BaiduTranslation
{
    public class result
    {
        public string from { get; set; }
        public string to { get; set; }
        public List<trans_result> trans_result { get; set; }
    }

    public class trans_result
    {
        public string src { get; set; }
        public string dst { get; set; }
    }
}
