/*
 * Turns an "aid" query value into a redirect: it asks a remote RPC endpoint for a link, parses the
 * XML reply and sends the browser to the link it contains, trying the call up to three times. The
 * Profile and ApplicationInstance properties only cast the current context's objects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;

public partial class goodsurl: System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected ASP.MyGlobals ApplicationInstance
    {
        get
        {
            return (ASP.MyGlobals)this.Context.ApplicationInstance;
        }
    }
    protected void Page_LoadComplete(object sender, EventArgs e)
    {
        long aid = 0;
        // Without "aid" the visitor goes to default.aspx; Redirect ends the response, so the code
        // below only runs when a value is present.
        if (Request["aid"] == null)
        {
            Response.Redirect("default.aspx");
        }
        else
        {
            // A non-numeric value throws here, outside the retry loop.
            aid = Convert.ToInt64(Request["aid"]);
        }

        Uri url;
        // Parity picks the pid: an aid of 8 uses config.pid, while 7 uses the fixed one.
        if (aid % 2 == 0)
        {
            url = new Uri("http://taoke.alimama.com/rpc/genCodeByRpc.do?pw=YOUR_PW&aid=" + aid + "&pid=" + config.pid+ "&mode=13");
        }
        else
        {
            url = new Uri("http://taoke.alimama.com/rpc/genCodeByRpc.do?pw=YOUR_PW&aid=" + aid + "&pid=YOUR_PID&mode=13");
        }
        // Any exception waits 120 ms and tries again; after three failures the page renders
        // without redirecting.
        for (int i = 0; i < 3; i++)
        {
            try
            {
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(url);
                wReq.Method = "GET";
                HttpWebResponse rep = (HttpWebResponse)wReq.GetResponse();
                // The reply body is decoded as GBK.
                StreamReader reader = new StreamReader(rep.GetResponseStream(), Encoding.GetEncoding("GBK"));
                string result = reader.ReadToEnd();
                rep.Close();

                XmlDocument aXmlDocument = new XmlDocument();
                aXmlDocument.XmlResolver = null;
                aXmlDocument.LoadXml(result);
                // Takes the text of the first child of the document's second top-level node.
                string sRecommendPromotionUrl = aXmlDocument.FirstChild.NextSibling.FirstChild.InnerText;

                Response.Redirect(sRecommendPromotionUrl);

            }
            catch (Exception)
            {
                 System.Threading.Thread.Sleep(120);
                continue;
            }
            break;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
}
