/*
 * Counts an article view once per client address: the first request from an address creates a
 * marker file, increments zong_dian_ji in wen_zhang and stores the new count in that file. Later
 * requests, while the file remains, just echo the stored count. Every result is wrapped by
 * html_zhuan_js as a red number.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using yuan_xi_she_zhi;

public class Class_liu_lan_ci_shu : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    private CBF.Common.FileOper fo = new CBF.Common.FileOper();
    private string pageStr = string.Empty;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    public string zhu_hang_shu()//增加流量所调用的函数
    {
        string Xxid = Request.QueryString["xin_xi_id"];
        long id;
        // A missing or non-numeric xin_xi_id yields a red 0 and touches neither the file nor the
        // database.
        if (!long.TryParse(Xxid, out id))
        {
            return base.html_zhuan_js("<font color=\"red\">0</font>");
        }
        string jiaoben = "";
        string path = @"\admin\shou_ye\yuan_xi_she_zhi\kong_zhi\";
        // ":" of an IPv6 address is not allowed in a file name.
        string fname = Request.UserHostAddress.Replace(":", "-") + "and" + id + ".txt";
        bool nonedata = false;
        int liulancishu = 0;

        // Creates the marker file with the placeholder text if it is absent, so the read below
        // sees either that text or a stored count.
        base.que_bao_wen_jian_cun_zai(path, fname, "没有读取到数据");
        // Clears old marker files, which lets an address count again later.
        base.shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, path);
        pageStr = fo.readOneFile(path, fname);
        if (pageStr == "没有读取到数据")
        {
            nonedata = true;
        }
        else
        {
            // Throws if the file holds neither the placeholder nor an integer.
            liulancishu = Convert.ToInt32(pageStr);
        }

        // Example: if the table holds 41, 42 is written to the table and to the file, and the next
        // request from the same address reads 42 without incrementing.
        if (nonedata)
        {
            liulancishu = OleDbHelper20.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + id);
            OleDbHelper20.Close();
            liulancishu++;
            string str = "update [wen_zhang] set zong_dian_ji = '" + liulancishu + "' where id = " + id;
            OleDbHelper20.ExecuteCmd(str);
            OleDbHelper20.Close();
            // Replacing the placeholder with the count is what stops repeat counting.
            fo.writeOneFile(path, fname, liulancishu.ToString());
        }
        jiaoben = base.html_zhuan_js("<font color=\"red\">" + liulancishu + "</font>");

        return jiaoben;
    }
}
