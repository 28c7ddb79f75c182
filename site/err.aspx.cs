    /*
     * A page that does nothing on load and only exposes typed views of the request's profile and
     * application instance; implementing IRequiresSessionState gives it read-write session access.
     */
    using System;
    using System.Web;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    public partial class test : System.Web.UI.Page, IRequiresSessionState {
        protected DefaultProfile Profile {
            get {
                // The cast throws InvalidCastException if the context's profile is not a
                // DefaultProfile.
                return ((DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected ASP.MyGlobals ApplicationInstance {
            get {
                // Same cast rule as Profile, here against ASP.MyGlobals.
                return ((ASP.MyGlobals)(this.Context.ApplicationInstance));
            }
        }

        protected void Page_Load(object sender, EventArgs e) {
        }
    }
