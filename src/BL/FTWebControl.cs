/*
 * Empty subclasses of the ASP.NET Button and Label that add no behavior.
 */
namespace FTWebControl
{
    public class FTWebButton : System.Web.UI.WebControls.Button
    {
    }

    public class FTWebLabel : System.Web.UI.WebControls.Label
    {
    }
}
