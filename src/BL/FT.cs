/*
 * Detects phone and tablet browsers from the current request's User-Agent header and builds
 * stylesheet link tags for files under ~/css. A missing header counts as empty, so both checks
 * then return false.
 */
#region NameSpaces

using System.Web;

#endregion NameSpaces

namespace FT
{
    public class BasePage : System.Web.UI.Page
    {
    }

    public static class Utility
    {
        private static string UserAgent
        {
            get { return HttpContext.Current.Request.UserAgent ?? string.Empty; }
        }

        public static bool IsMobileDevice()
        {
            // An Android phone's header contains both "Android" and "Mobile", so it counts as
            // mobile. An iPad counts as a tablet and is excluded even if its header contains
            // "Mobile".
            return UserAgent.Contains("Mobile") && !IsTabletDevice();
        }

        public static bool IsTabletDevice()
        {
            return UserAgent.Contains("iPad") || (UserAgent.Contains("Android") && !UserAgent.Contains("Mobile"));
        }

        public static string IncludeCSS(string strName)
        {
            return "<link rel=\"stylesheet\" href=\"" + VirtualPathUtility.ToAbsolute("~/css/" + strName + ".css") + "\" />";
        }
    }
}
