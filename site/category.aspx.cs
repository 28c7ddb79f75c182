using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.IO;
using System.Xml;
using System.Text;
using System.Timers;
using System.Data.OleDb;
public partial class category : System.Web.UI.Page
{
    public int catid;
    public int mid;
    public string keyword = "";
    public int sr;
    public int page1;
    public int fpage;
    public string keywordParam = "";
    public string midParam = "";
    public string srParam = "";
    public string strParam = "";
    public string pageParam = "";
    public XmlNode currentResult;
    protected void Page_Load(object sender, EventArgs e)
    {

        catid = (Request["catid"] == "") ? 0 : Convert.ToInt32(Request["catid"]);
        mid = (Request["mid"] == "") ? 0 : Convert.ToInt32(Request["mid"]);
        if (Request["keyword"] != null) keyword = Request["keyword"];
        sr = (Request["sr"] == null) ? 9 : Convert.ToInt32(Request["sr"]);
        page1 = (Request["page"] == null) ? 0 : Convert.ToInt32(Request["page"]);
        // These fragments stay empty when the parameter is absent from the request.
        keywordParam = (Request["keyword"] == null) ? "" : "&keyword=" + HttpUtility.UrlEncode(keyword, Request.ContentEncoding) + "";
        midParam = (Request["mid"] == null) ? "" : "&mid=" + mid + "";
        srParam = (Request["sr"] == null) ? "" : "&sr=" + sr + "";
        pageParam = (Request["page"] == null) ? "" : "&page=" + page1 + "";
        // Row offset for the service, matching rowcount=20. For example, page 3 starts at row 60.
        fpage = page1 * 20;
        int attempt = 0;
        string str = "";
        // Up to three attempts with a 120 ms pause after each failure. If all three fail, str
        // stays empty, LoadXml throws, and the visitor is redirected.
        while (attempt < 3)
        {
            try
            {
                Uri httpURL = new Uri("http://taoke.alimama.com/rpc/searchAuctionByRpc.do?pw=YOUR_SERVICE_PW&rowoffset=" + fpage + "&rowcount=20&catid=" + catid + "&mid=" + mid + "&keyword=" + HttpUtility.UrlEncode(keyword, Encoding.Default) + "&sr=" + sr + "");
                HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(httpURL);
                myReq.Method = "GET";
                HttpWebResponse myRes = (HttpWebResponse)myReq.GetResponse();
                // The service response is decoded as GBK.
                StreamReader reader = new StreamReader(myRes.GetResponseStream(), Encoding.GetEncoding("GBK"));
                str = reader.ReadToEnd();
                str = str.Trim();
                myRes.Close();
                break;
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(120);
                attempt++;
            }
        }
        try{

        XmlDocument myDoc = new XmlDocument();
        myDoc.LoadXml(str);
        // The count is the first child of the document's second node, and the item list is the
        // count's next sibling.
        XmlNode mySingleNode = myDoc.FirstChild.NextSibling;
        XmlNode mySinglechild = mySingleNode.FirstChild;
        // Integer division truncates. For example, 45 results shows 2.
        Label1.Text = Convert.ToString(Convert.ToInt32(mySinglechild.InnerText) / 20);
        XmlNode mySingleLastChild = mySinglechild.NextSibling;
        XmlNodeList childlist = mySingleLastChild.ChildNodes;
        repeater1.DataSource = childlist;
        repeater1.DataBind();
        }catch(Exception){

           Response.Redirect("default.aspx");
        }
    }
}
