using System.Collections.Generic;

namespace DLL_Common
{
    /// <summary>
    /// JSON of MailBoxArticle.custommsg: the caption key of the mail text and the values put into it.
    /// </summary>
    public class MailCustomMsg
    {
        public string caption;
        public List<string> values = new List<string>();
    }
}
