using System.Net;
using System.Text.RegularExpressions;

namespace Pelderia.DBUtility
{
    public class Common
    {
        /// <summary>
        /// A post's HTML as plain text: tags removed, entities decoded.
        /// </summary>
        public static string GetParserHtml(string strHtml)
        {
            return WebUtility.HtmlDecode(Regex.Replace(strHtml, "<[^>]*>", " ")).Trim();
        }
    }
}
