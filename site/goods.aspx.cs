/*
 * Loads one item record for the "aid" query value, then adds its shop's rank. Control runs in a
 * fixed order: an HTTP fetch of an XML record, positional parsing into the page's public fields, a
 * second fetch of the shop page whose URL comes from that parse, and regex extraction of a rank
 * number and rank image. Each fetch is tried up to three times, and any parse or extraction
 * failure redirects to default.aspx.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Threading;

public partial class goods : System.Web.UI.Page
{
    /// <summary>
    /// Item element taken from the XML reply; the scalar fields below are copied out of its
    /// children by position.
    /// </summary>
    public XmlNode resultNode;


    public long aid;
    public long serviceid;
    public long oriobjid;
    public long price;
    public string taobaoinfo;
    public string detailurl;
    public string catname;
    public string desc;
    public string resourcepath;
    public string updatetime;
    public string title;
    public string contact;
    public string nick;
    public string shopDetailUrl;
    public string shopHtml;//html代码
    public long memberid;
    public long catid;
    public long totalaction;
    public long orimemberid;

    /// <summary>
    /// Set in the last step from the shop page; rank and rankImage hold the first hit of each.
    /// </summary>
    public MatchCollection rankMatches;
    public MatchCollection rankImageMatches;
    public Match rank;
    public Match rankImage;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        
        if(Request["aid"]==null){
            // Redirect ends the response here, so aid is only parsed when the value is present.
            Response.Redirect("default.aspx");

        }else{

            aid=Convert.ToInt64(Request["aid"]);
        }
        int i=0;
        string str = "";
        // Up to three attempts: a failed request waits 120 ms and counts, and a success breaks
        // out. If all three fail, str stays empty, LoadXml below throws, and the visitor is
        // redirected.
        while(i<3){
            try {
                Uri uri = new Uri("http://taoke.alimama.com/rpc/getAuctionByRpc.do?pw=YOUR_RPC_PASSWORD&serviceid=" + aid);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
                webRequest.Method = "GET";
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                // The reply body is decoded as GBK and trimmed before parsing.
                StreamReader sr = new StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.GetEncoding("GBK"));
                str = sr.ReadToEnd();
                str = str.Trim();
                webResponse.Close();                
            } catch (Exception) {
                Thread.Sleep(120);
                i++;
                continue;
            }
            break;
        }
        try
        {

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while parsing.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(str);
        // The root is taken as the second top-level node, and its second child holds the item
        // nodes; only the first item is used.
        XmlNode xn = xmlDoc.FirstChild.NextSibling; //root Structure
        XmlNode xn1 = xn.FirstChild;
        XmlNode xn2= xn1.NextSibling;
        XmlNodeList nodeList = xn2.ChildNodes;//item nodes
        resultNode = nodeList[0];            
        // Children are read by index, so the reply must keep this element order; a missing child
        // or non-numeric text throws and redirects.
        price=Convert.ToInt64(resultNode.ChildNodes[0].InnerText);
        memberid=Convert.ToInt64(resultNode.ChildNodes[2].InnerText);

        serviceid=Convert.ToInt64(resultNode.ChildNodes[11].InnerText);
        taobaoinfo=resultNode.ChildNodes[14].InnerText;          
        detailurl=resultNode.ChildNodes[12].InnerText;
        catid=Convert.ToInt64(resultNode.ChildNodes[16].InnerText);
        catname=resultNode.ChildNodes[7].InnerText;            
        oriobjid=Convert.ToInt64(resultNode.ChildNodes[21].InnerText);
        desc=resultNode.ChildNodes[20].InnerText;
        resourcepath=resultNode.ChildNodes[6].InnerText;  
        updatetime=resultNode.ChildNodes[23].InnerText;  
        title=resultNode.ChildNodes[24].InnerText;          
        totalaction=Convert.ToInt64(resultNode.ChildNodes[19].InnerText);  
        contact=resultNode.ChildNodes[17].InnerText;  
        // Turns contact's characters into GBK bytes and reads those bytes as UTF-8.
        nick=Encoding.GetEncoding("UTF-8").GetString(Encoding.GetEncoding("GBK").GetBytes(contact));
        orimemberid=Convert.ToInt64(resultNode.ChildNodes[18].InnerText);
        // This URL is the only input to the second fetch, so it must be built before that loop.
        shopDetailUrl="http://store.taobao.com/shop/cps_shop_detail.htm?userid="+orimemberid;    
        } catch (Exception) {
            Response.Redirect("default.aspx");
        }

        i=0;
        // If every attempt fails, shopHtml keeps its null default, so Matches throws and the visitor
        // is sent home.
        while(i<3){
            try {
                Uri uriShop = new Uri(shopDetailUrl);
                HttpWebRequest webRequestShop = (HttpWebRequest)HttpWebRequest.Create(uriShop);
                webRequestShop.Method = "GET";
                HttpWebResponse webResponseShop = (HttpWebResponse)webRequestShop.GetResponse();
                StreamReader sr = new StreamReader(webResponseShop.GetResponseStream(), System.Text.Encoding.GetEncoding("GBK"));
                shopHtml= sr.ReadToEnd();
                shopHtml=shopHtml.Trim();
                webResponseShop.Close();                
            } catch (Exception) {
                Thread.Sleep(120);
                i++;
                continue;
            }
            break;
        }            
        try
        {   
        Regex reg = new Regex("=getRank\\((\\d*)");
        // The greedy group captures from after "newrank/" up to the last "gif" on the line.
        Regex regimg = new Regex("http:\\/\\/pics\\.taobaocdn\\.com\\/newrank\\/(.*)gif");        
        rankMatches = reg.Matches(shopHtml);
        rankImageMatches = regimg.Matches(shopHtml);

        // "=getRank(12" gives "12". The pattern also matches "=getRank(" with no digits; then rank
        // does not succeed and no exception is raised.
        rank = new Regex(@"\d+").Match(rankMatches[0].Value);
        // With no image match, indexing throws and the visitor is redirected.
        rankImage=rankImageMatches[0];
        } catch (Exception) {
            Response.Redirect("default.aspx");
        }

           

    }

            
}
