/*
 * A page whose hou_tai method checks a state string from the inherited deng_lu_zhuang_tai and
 * returns markup. That markup is either an immediate meta-refresh redirect to admin/deng_lu.aspx
 * or the text of Default1.htm read through FileOper.
 */
using System.Web;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


/// <summary>
/// IRequiresSessionState gives the page read-write session state.
/// </summary>
public class admin_Default : PublicClass, IRequiresSessionState
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    private string pageStr = string.Empty;

    public string hou_tai()
    {
        // Any value other than this exact string, null included, sends the redirect.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            return "<meta http-equiv=refresh content='0;URL=../../../../../../../admin/deng_lu.aspx'>";
        }
        else
        {
            // The file text is kept in pageStr before it is returned.
            pageStr = fo.readOneFile(@"\admin\", "Default1.htm");
            return pageStr;
        }
    }
}
