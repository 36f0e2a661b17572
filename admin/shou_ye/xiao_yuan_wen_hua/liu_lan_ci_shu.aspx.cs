/*
 * Shows an article's view count as a document.write statement and adds at most one view per
 * visitor address and article each calendar day. A text file per address and article under
 * kong_zhi caches the count last written. While it holds a number, the page shows that number.
 * When the file is missing or holds the not-found text, the count is read from [wen_zhang], raised
 * by one, stored back and cached.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DRADERO.Common;
using xiao_yuan_wen_hua;
using System.Data.OleDb;
using DRADERO.Data;

public partial class Class_liu_lan_ci_shu : PublicClass
{
    FileOper fo = new FileOper();
    private string pageStr = string.Empty;
	public string zhu_hang_shu()
    {
        string text_id = Request.QueryString["xin_xi_id"];
        int xin_xi_id;
        // A missing or non-numeric id shows 0; otherwise text_id is rebuilt from the number, so
        // only digits reach the file name and the SQL.
        if (!int.TryParse(text_id, out xin_xi_id))
        {
            return html_zhuan_js("<font color=\"red\">0</font>");
        }
        text_id = xin_xi_id.ToString();

        string jiaoben = "";
        string wenjianjia = @"\admin\shou_ye\xiao_yuan_wen_hua\kong_zhi\";
        // ":" of an IPv6 address is not allowed in a file name.
        string wenjianming = Request.UserHostAddress.Replace(":", "-") + "and" + text_id + ".txt";

        bool meiyoudushudao = false;
        int dianjicishu = 0;

        que_bao_wen_jian_cun_zai(wenjianjia, wenjianming, "没有读取到数据");
        // Unit 3 compares calendar dates, so a file written yesterday at 23:59 is deleted today
        // and the next visit counts again, while the file just created is 0 days old and stays.
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, wenjianjia);

        pageStr = fo.readOneFile(wenjianjia, wenjianming);
        if (pageStr == "没有读取到数据")
        {
            meiyoudushudao = true;
        }
        else
        {
            dianjicishu = System.Convert.ToInt32(pageStr);
        }

        if (meiyoudushudao)
        {
            dianjicishu = OleDbHelper25.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + text_id);
            OleDbHelper25.Close();
            dianjicishu += 1;
            string sql = "update [wen_zhang] set " +
                            "zong_dian_ji = '" + dianjicishu + "' " +
                         "where id = " + text_id;
            OleDbHelper25.ExecuteCmd(sql);
            OleDbHelper25.Close();
            fo.writeOneFile(wenjianjia, wenjianming, dianjicishu.ToString());
        }

        jiaoben = html_zhuan_js("<font color=\"red\">" + dianjicishu.ToString() + "</font>");
        return jiaoben;
    }
}
