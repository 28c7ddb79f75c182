/*
 * Loads a comma-separated text file from the application root into static collections once, at
 * application start, so request code can look rows up by their first field. Application_Start
 * reads every line into converLines, then parses each row after the header, keying name and cat by
 * the row's trimmed first field. These collections are static and shared by all requests, and are
 * filled only in Application_Start; the other event handlers do nothing.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.SessionState;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Microsoft.VisualBasic;
    using System.IO;
    using System.Net.Mail;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class MyGlobals : System.Web.HttpApplication {
        
        private static bool __initialized;
        
        private System.IO.StreamReader converReader;

        /// <summary>
        /// 5850 is only the initial capacity, so a longer file still loads, with the list growing
        /// as needed.
        /// </summary>
        public static System.Collections.Generic.List<string> converLines = new System.Collections.Generic.List<string> (5850);

        /// <summary>
        /// Set to Count - 1, so an empty file gives -1 and the parsing loop does not run.
        /// </summary>
        public static int lastLineIndex;

        public static string pw = "PASSWORD_PLACEHOLDER";

        public static System.Collections.Generic.Dictionary<string, string> name = new System.Collections.Generic.Dictionary<string, string>(5850);

        public static System.Collections.Generic.Dictionary<string, string[]> cat = new System.Collections.Generic.Dictionary<string, string[]> (5850);
        
        private void Application_Start(object sender, System.EventArgs e) {
            this.converReader = new System.IO.StreamReader(System.Web.HttpContext.Current.Server.MapPath("converer.txt"));
            // Peek returns -1 only at the end of the stream, so a last line without a trailing
            // newline is still read.
            while ((this.converReader.Peek() > -1)) {
                MyGlobals.converLines.Add(this.converReader.ReadLine());
            }
            this.converReader.Close();
            
            MyGlobals.lastLineIndex = (MyGlobals.converLines.Count - 1);
            // Index 0 is the header row, and the loop runs to index lastLineIndex. With 10 lines read,
            // lastLineIndex is 9 and rows 1 to 9 are loaded.
            for (int lineIndex = 1; lineIndex <= MyGlobals.lastLineIndex; lineIndex++) {
                string line = MyGlobals.converLines[lineIndex];
                // Each row needs at least five fields, or indexing fields[4] throws; fields[1] is
                // not stored.
                string[] fields = line.Split(',');
                string key = fields[0].Trim();
                // Only the key is trimmed, and Add throws on a duplicate key. For example, the row
                // "k1 ,a,b,c,d" gives name["k1"] = "b" and cat["k1"] = {"c", "d"}.
                MyGlobals.name.Add(key, fields[2]);
                string[] categories = new string[2];
                categories[0] = fields[3];
                categories[1] = fields[4];
                MyGlobals.cat.Add(key, categories);
            }
            
        }
        
        private void Application_End(object sender, System.EventArgs e) {
        }
        
        private void Application_Error(object sender, System.EventArgs e) {
        }
        
        private void Session_Start(object sender, System.EventArgs e) {
        }
        
        private void Session_End(object sender, System.EventArgs e) {
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MyGlobals() {
            if ((MyGlobals.__initialized == false)) {
                MyGlobals.__initialized = true;
            }
        }
        
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                // The cast throws InvalidCastException if the context's profile is not a
                // DefaultProfile.
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
    }
}

namespace __ASP {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    
    
    internal class FastObjectFactory_app_global_asax {
        
        private FastObjectFactory_app_global_asax() {
        }
        
        private static object Create_ASP_MyGlobals() {
            return new ASP.MyGlobals();
        }
    }
}
