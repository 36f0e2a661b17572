/*
 * Counts a view of an article whose id comes from the query string, and returns the count as
 * script text through html_zhuan_js. A text file per visitor address and article acts as a cache.
 * While the file still holds the placeholder text, the count is read from the wen_zhang table,
 * incremented, written back and stored in the file. Once the file holds a number, that number is
 * returned without touching the database, so repeat visits do not raise the count.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Class_liu_lan_ci_shu : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    private CBF.Common.FileOper fo = new CBF.Common.FileOper();
    private string pageStr = string.Empty;
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// 增加浏览次数
    /// </summary>
    /// <returns></returns>
    public string zhu_hang_shu()
    {
        string wen_zhang_id = base.Request.QueryString["xin_xi_id"];//信息文章
        string jiao_ben = "";   //要返回的数据    
        //增文章浏览次数     1,检查缓存,2,查询sql，
        //参数：id      生成文件：ip和id     

        int wen_zhang_bian_hao;
        // A missing or non-numeric id returns a red 0 with no file or database work; reformatting
        // the parsed value gives one file name per article, e.g. "007" becomes "7".
        if (!int.TryParse(wen_zhang_id, out wen_zhang_bian_hao))
        {
            return html_zhuan_js("<font color=\"red\">0</font>");
        }
        wen_zhang_id = wen_zhang_bian_hao.ToString();

        #region   1,检查缓存

        string wen_jian_lu_jing = "\\admin\\shou_ye\\calnorio\\kong_zhi\\";
        // ":" of an IPv6 address is not allowed in a file name.
        string wen_jian_ming = Request.UserHostAddress.Replace(":", "-") + "and" + wen_zhang_id + ".txt";
        bool cha_xun_sql = false;
        int zong_dian_ji_shu = 0;
        // This placeholder must match the text compared below.
        que_bao_wen_jian_cun_zai(wen_jian_lu_jing, wen_jian_ming, "没有读取到数据");

        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, wen_jian_lu_jing);

        #endregion

        #region sql

        pageStr = fo.readOneFile(wen_jian_lu_jing, wen_jian_ming);
        if (pageStr == "没有读取到数据")
        {
            cha_xun_sql = true;
        }
        else
        {
            // Any file text other than the placeholder or an integer makes this throw.
            zong_dian_ji_shu = Convert.ToInt32(pageStr);
        }

        if (cha_xun_sql == true)
        {
            zong_dian_ji_shu = calnorio.OleDbHelper21.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + wen_zhang_bian_hao);
            calnorio.OleDbHelper21.Close();
            // A stored 41 becomes 42 in both the table and the visitor's file.
            zong_dian_ji_shu = zong_dian_ji_shu + 1;

            string sql_gengxin = "update [wen_zhang] set zong_dian_ji = '" + zong_dian_ji_shu + "' where id = " + wen_zhang_bian_hao;
            calnorio.OleDbHelper21.ExecuteCmd(sql_gengxin);
            calnorio.OleDbHelper21.Close();
            fo.writeOneFile(wen_jian_lu_jing, wen_jian_ming, zong_dian_ji_shu.ToString());

        }

        jiao_ben = html_zhuan_js("<font color=\"red\">" + zong_dian_ji_shu.ToString() + "</font>");
        #endregion

        return jiao_ben;

    }

}
