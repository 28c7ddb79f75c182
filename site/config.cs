using System.Web.Configuration;

// Settings that the pages read, from web.config's appSettings.
public class config
{
    public static string pid = WebConfigurationManager.AppSettings["pid"];
}
