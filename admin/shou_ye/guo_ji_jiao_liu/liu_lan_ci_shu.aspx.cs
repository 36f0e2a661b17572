/*
 * Returns an article's view count, taken from the query-string id and wrapped in red font markup
 * for html_zhuan_js. A text file named from the client address and id marks each visitor. If the
 * file holds the placeholder text, the database counter is read, incremented, saved and written to
 * the file. Otherwise the file's number is shown without using the database.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using guo_ji_jiao_liu;

public partial class admin_shou_ye_guo_ji_jiao_liu_liu_lan_ci_shu : PublicClass
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    private string pageStr = string.Empty;

    public string zhu_hang_shu()
    {
        string xin_xi_id = Request.QueryString["xin_xi_id"];
        string zhi = "";

        int id;
        // A missing or non-numeric id returns the empty string before any file or database work.
        if (!int.TryParse(xin_xi_id, out id))
        {
            return zhi;
        }
        // Rebuilding the id from the parsed integer means only digits and a sign reach the file
        // name and SQL, so "007" becomes "7".
        xin_xi_id = id.ToString();

        string wen_jian_jia = "\\admin\\shou_ye\\guo_ji_jiao_liu\\kong_zhi\\";
        // ":" of an IPv6 address is not allowed in a file name.
        string wen_jian_ming = Request.UserHostAddress.Replace(":", "-") + "and" + xin_xi_id + ".txt";

        bool mei_you_ji_lu = false;
        int liu_lan_ci_shu = 0;

        que_bao_wen_jian_cun_zai(wen_jian_jia, wen_jian_ming, "没有读取到数据");

        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, wen_jian_jia);

        pageStr = fo.readOneFile(wen_jian_jia, wen_jian_ming);
        if (pageStr == "没有读取到数据")
        {
            mei_you_ji_lu = true;
        }
        else
        {
            // Any file content other than the placeholder must be an integer here, or
            // Convert.ToInt32 throws.
            liu_lan_ci_shu = Convert.ToInt32(pageStr);
        }

        if (mei_you_ji_lu)
        {
            liu_lan_ci_shu = OleDbHelper18.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + xin_xi_id);
            OleDbHelper18.Close();
            liu_lan_ci_shu += 1;
            string strSql = "update [wen_zhang] set zong_dian_ji = '" + liu_lan_ci_shu + "' where id = " + xin_xi_id;
            OleDbHelper18.ExecuteCmd(strSql);
            OleDbHelper18.Close();
            fo.writeOneFile(wen_jian_jia, wen_jian_ming, liu_lan_ci_shu.ToString());
        }

        zhi = html_zhuan_js("<font color=\"red\">" + liu_lan_ci_shu.ToString() + "</font>");
        return zhi;
    }
}
