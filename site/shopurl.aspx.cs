/*
 * Redirects the visitor to a click URL fetched from a remote RPC service for the numeric "aid"
 * request value, sending visitors without one to default.aspx.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Xml;
using System.Threading;

public partial class shopurl : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        long aid = 0;
        if (Request["aid"] == null)
        {
            Response.Redirect("default.aspx");
            return;
        }
        else {
            aid = Convert.ToInt64(Request["aid"]);
        }
        Uri url;
        // The parity of aid chooses the pid sent: 10 uses config.pid, while 11 uses the literal
        // pid.
        if (aid % 2 == 0)
        {
            url = new Uri("http://taoke.alimama.com/rpc/genCodeByRpc.do?pw=YOUR_RPC_PASSWORD&aid=" + aid + "&pid=" + config.pid + "&mode=43");
        }
        else
        {
            url = new Uri("http://taoke.alimama.com/rpc/genCodeByRpc.do?pw=YOUR_RPC_PASSWORD&aid=" + aid + "&pid=YOUR_PID" + "&mode=43");
        }

        // Up to three attempts are made; a successful redirect leaves the loop.
        for (int i = 0; i < 3; i++)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);        //创建请求
                request.Method = "GET"; //使用get方式
                HttpWebResponse res = (HttpWebResponse)request.GetResponse();       //获取修改请求返回的对象
                // The service response is decoded as GBK before it is parsed as XML.
                StreamReader reader = new StreamReader(res.GetResponseStream(), Encoding.GetEncoding("GBK"));
                String content = reader.ReadToEnd();        //读取返回内容
                res.Close();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(content);
                // The target is the text of the first child of the document's second top-level
                // node.
                string clickUrl = doc.FirstChild.NextSibling.FirstChild.InnerText;
                Response.Redirect(clickUrl);                
                break; 
            }
            catch (Exception)
            {
                // Any failure waits 120 ms before retrying; after three failures the page ends
                // without redirecting.
                Thread.Sleep(120);
                continue;
            }

        }
    }
}
