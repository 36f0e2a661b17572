/*
 * Counts article views once per visitor address. zhu_hang_shu takes the article id from the query
 * string and keeps one small text file per address and article. If that file holds only its
 * creation placeholder, the method reads the stored total from the database, adds one, saves it
 * back and caches it in the file; otherwise it shows the cached number. The result is returned as
 * red HTML converted by html_zhuan_js.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DRADERO.Common;

public class Class_liu_lan_ci_shu : PublicClass, System.Web.SessionState.IRequiresSessionState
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
    //创建读取标记变量
    private FileOper fo = new FileOper();
    /// <summary>
    /// Holds the raw text of the visitor's cache file for the current call.
    /// </summary>
    private string pageStr = string.Empty;
    public string zhu_hang_shu()
    {
        string xin_xi_id = Request.QueryString["xin_xi_id"];
        int id;
        // A missing or non-numeric id returns a red 0 without touching files or the database.
        if (!int.TryParse(xin_xi_id, out id))
        {
            return html_zhuan_js(@"<font color=""red"">0</font>");
        }
        string str = "";
        string path = "\\admin\\shou_ye\\guan_li_jie_gou\\kong_zhi\\";
        // One file per visitor address and article, so while it exists a repeat view shows the
        // cached count and leaves the database total unchanged.
        // ":" of an IPv6 address is not allowed in a file name.
        string filename = Request.UserHostAddress.Replace(":", "-") + "and" + id + ".txt";
        bool flag = false;
        int dian_ji_shu = 0;
        //检查指定的目录下，是否有指定的文件，如果没有则创建一个，filename中含有默认的值
        que_bao_wen_jian_cun_zai(path, filename, "没有读取到数据");
        //删除超过指定时间的文件
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, path);

        pageStr = fo.readOneFile(path, filename);
        // The placeholder means this address has no cached count for the article yet.
        if (pageStr == "没有读取到数据")
        {
            flag = true;
        }
        else
        {
            // Convert.ToInt32 throws if the file holds text that is not a number.
            dian_ji_shu = Convert.ToInt32(pageStr);
        }

        if (flag == true)
        {
            dian_ji_shu = guan_li_jie_gou.OleDbHelper24.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + id);
            guan_li_jie_gou.OleDbHelper24.Close();
            // A stored total of 41 becomes 42, which is written to the database and the cache
            // file.
            dian_ji_shu += 1;
            string sql = "update [wen_zhang] set zong_dian_ji = '" + dian_ji_shu + "' where id = " + id;
            guan_li_jie_gou.OleDbHelper24.ExecuteCmd(sql);
            guan_li_jie_gou.OleDbHelper24.Close();
            fo.writeOneFile(path, filename, dian_ji_shu.ToString());
        }
        str = html_zhuan_js(@"<font color=""red"">" + dian_ji_shu.ToString() + @"</font>");
        return str;
    }
}
