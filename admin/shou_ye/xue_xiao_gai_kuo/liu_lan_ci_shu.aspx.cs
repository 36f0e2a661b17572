/*
 * Counts article views once per client address. A text file per address and article under kong_zhi
 * stores the total that was shown. When the file holds only its placeholder, the total is read
 * from wen_zhang, incremented, written back and saved to the file; otherwise the file's number is
 * reused. The count returns as red HTML passed through html_zhuan_js.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// 名　　称：实现访问次数加1
/// 功　　能：liu_lan_ci_shu
/// </summary>
public class Class_liu_lan_ci_shu : PublicClass, System.Web.SessionState.IRequiresSessionState
{
	protected System.Web.Profile.DefaultProfile Profile {
	    get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
	}
	protected System.Web.HttpApplication ApplicationInstance {
	    get { return this.Context.ApplicationInstance; }
	}
		
	private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
	private string pageStr = string.Empty;
    #region 主行数
    public string zhu_hang_shu()
    {
            string id = Request.QueryString["xin_xi_id"];
            int xin_xi_id;
            if (!int.TryParse(id, out xin_xi_id))
            {
                return html_zhuan_js("<font color=\"red\">0</font>");
            }
            // Rebuilding id from the parsed integer leaves only digits in the file name and the
            // SQL text.
            id = xin_xi_id.ToString();
            string xiao_guo = "";

            string cookies_file_path = "\\admin\\shou_ye\\xue_xiao_gai_kuo\\kong_zhi\\";
            // ":" of an IPv6 address is not allowed in a file name.
            string cookies_file_name = Request.UserHostAddress.Replace(":", "-") + "and" + id + ".txt";
            bool f_flag = false;
            int liu_lan_ci_shu = 0;
            que_bao_wen_jian_cun_zai(cookies_file_path, cookies_file_name, "没有读取到数据");
            shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, cookies_file_path);

            pageStr = fo.readOneFile(cookies_file_path, cookies_file_name);
            // The placeholder that que_bao_wen_jian_cun_zai writes means no count is stored yet
            // for this address and article.
            if (pageStr == "没有读取到数据")
            {
                f_flag = true;
            }
            else
            {
                liu_lan_ci_shu = Convert.ToInt32(pageStr);
            }
            if (f_flag)
            {
                string zhi_ling_a = "";
                liu_lan_ci_shu = xue_xiao_gai_kuo.OleDbHelper26.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + id + "");
                xue_xiao_gai_kuo.OleDbHelper26.Close();
                // Example: a stored total of 41 becomes 42 and is written to wen_zhang and the
                // file, so a repeat request from the same address shows 42 without another
                // increment.
                liu_lan_ci_shu++;
                zhi_ling_a = "update [wen_zhang] set zong_dian_ji = '" + liu_lan_ci_shu.ToString() + "' where id = " + id + "";
                xue_xiao_gai_kuo.OleDbHelper26.ExecuteCmd(zhi_ling_a);
                xue_xiao_gai_kuo.OleDbHelper26.Close();
                fo.writeOneFile(cookies_file_path, cookies_file_name, liu_lan_ci_shu.ToString());
            }

            xiao_guo = html_zhuan_js("<font color=\"red\">" + liu_lan_ci_shu.ToString() + "</font>");
            return xiao_guo;
    }
    #endregion
}
