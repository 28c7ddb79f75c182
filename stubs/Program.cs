// Stand-in for the outside servers that the site calls and that can't be reached from here: the
// affiliate product service (/rpc/searchAuctionByRpc.do, /rpc/getAuctionByRpc.do,
// /rpc/genCodeByRpc.do) and the shop page (/shop/cps_shop_detail.htm). The site's requests reach
// it through web.config's proxy setting. It answers from catalogue.txt and sellers.txt beside it,
// GBK-encoded as the pages read it; the service password (pw) is ignored.
// Usage: mono stubs/bin/stubs.exe PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Web;

class Program
{
    // An item's elements in the order the service writes them; "" is an element left empty.
    static readonly string[] Layout = { "price", "", "memberid", "", "", "", "resourcepath", "catname", "", "", "",
        "serviceid", "detailurl", "", "taobaoinfo", "", "catid", "contact", "orimemberid", "totalaction", "desc",
        "oriobjid", "", "updatetime", "title" };
    static readonly Encoding Gbk = Encoding.GetEncoding("GBK");
    static List<Dictionary<string, string>> items, sellers;

    static void Main(string[] args)
    {
        string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..");
        sellers = Read(Path.Combine(dir, "sellers.txt"));
        items = Read(Path.Combine(dir, "catalogue.txt"));
        foreach (var item in items)
            foreach (var field in Seller(item["orimemberid"]))
                item[field.Key] = field.Value;
        var listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + args[0] + "/");
        listener.Start();
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                string body = Answer(context.Request.Url);
                if (body == null)
                    context.Response.StatusCode = 404;
                else
                {
                    byte[] bytes = Gbk.GetBytes(body);
                    context.Response.ContentType = (body.StartsWith("<?xml") ? "text/xml" : "text/html") + "; charset=GBK";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    // A tab-separated file whose first line names the columns.
    static List<Dictionary<string, string>> Read(string path)
    {
        string[] lines = File.ReadAllLines(path, Encoding.UTF8);
        string[] names = lines[0].Split('\t');
        return lines.Skip(1).Where(l => l.Length > 0)
            .Select(l => names.Zip(l.Split('\t'), (n, v) => new { n, v }).ToDictionary(p => p.n, p => p.v))
            .ToList();
    }

    static Dictionary<string, string> Seller(string orimemberid)
    {
        return sellers.FirstOrDefault(s => s["orimemberid"] == orimemberid);
    }

    static long Number(string text)
    {
        long n;
        long.TryParse(text, out n);
        return n;
    }

    // The answer's text, or null for an unknown path, item or seller.
    static string Answer(Uri url)
    {
        var query = HttpUtility.ParseQueryString(url.Query, Encoding.UTF8);
        switch (url.AbsolutePath)
        {
            case "/rpc/searchAuctionByRpc.do":
                long catid = Number(query["catid"]), mid = Number(query["mid"]);
                string keyword = query["keyword"] ?? "";
                var found = items.Where(i => (catid == 0 || Number(i["catid"]) == catid)
                    && (mid == 0 || Number(i["memberid"]) == mid) && i["title"].Contains(keyword));
                switch (query["sr"])
                {
                    case "1": found = found.OrderBy(i => Number(i["price"])); break;
                    case "2": found = found.OrderByDescending(i => Number(i["price"])); break;
                    case "3": found = found.OrderByDescending(i => Number(i["totalaction"])); break;
                }
                var page = found.Skip((int)Number(query["rowoffset"])).Take((int)Number(query["rowcount"]));
                return Result(found.Count(), page);
            case "/rpc/getAuctionByRpc.do":
                var item = items.FirstOrDefault(i => i["serviceid"] == query["serviceid"]);
                return item == null ? null : Result(1, new[] { item });
            case "/rpc/genCodeByRpc.do":
                item = items.FirstOrDefault(i => i["serviceid"] == query["aid"]);
                if (item == null)
                    return null;
                string target = query["mode"] == "43" ? item["shopurl"] : item["detailurl"];
                return "<?xml version=\"1.0\" encoding=\"GBK\"?><result><url>" + SecurityElement.Escape(
                    "http://s.click.taobao.com/t?pid=" + query["pid"] + "&url=" + HttpUtility.UrlEncode(target)) + "</url></result>";
            case "/shop/cps_shop_detail.htm":
                var seller = Seller(query["userid"]);
                return seller == null ? null : "<html><body><h1>" + seller["contact"] + "</h1>\n<script>var rank=getRank("
                    + seller["rank"] + ");</script>\n<img src=\"http://pics.taobaocdn.com/newrank/" + seller["level"]
                    + ".gif\" />\n</body></html>";
        }
        return null;
    }

    // The service's layout: the match count, then the page's items.
    static string Result(int count, IEnumerable<Dictionary<string, string>> page)
    {
        var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"GBK\"?><result><count>" + count + "</count><items>");
        foreach (var item in page)
        {
            xml.Append("<item>");
            for (int i = 0; i < Layout.Length; i++)
            {
                string name = Layout[i] == "" ? "empty" : Layout[i];
                string value;
                item.TryGetValue(name, out value);
                xml.Append("<" + name + ">" + SecurityElement.Escape(value ?? "") + "</" + name + ">");
            }
            xml.Append("</item>");
        }
        return xml.Append("</items></result>").ToString();
    }
}
