/*
 * User control with an empty load handler that exposes the request's profile and application
 * instance, cast to specific types.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public class subpages : System.Web.UI.UserControl
{


    // strong typed reference to the current user’s profile
    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)Context.Profile; } }
    /// <summary>
    /// The cast throws InvalidCastException if the running application object is not ASP.MyGlobals.
    /// </summary>
    protected ASP.MyGlobals ApplicationInstance { get { return (ASP.MyGlobals)Context.ApplicationInstance; } }

    /// <summary>
    /// Runs on each load but does nothing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {   

    }


}
