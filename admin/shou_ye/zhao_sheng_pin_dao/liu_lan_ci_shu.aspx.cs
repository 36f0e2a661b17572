/*
 * Serves a click count for one wen_zhang row, identified by the xin_xi_id query value, as text
 * wrapped by html_zhuan_js. A text file named from the client address and id caches the count. If
 * the file holds only its placeholder, zong_dian_ji is read, incremented, saved back and written
 * to the file. Later requests that find the number return it without counting again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Class_liu_lan_ci_shu : PublicClass
{
    private CBF.Common.FileOper fo = new CBF.Common.FileOper();
    /// <summary>
    /// Holds the raw text read from the cache file on each call; it is compared with the
    /// placeholder before any parsing.
    /// </summary>
    private string pageStr = string.Empty;


    public string zhu_hang_shu()
    {
        string xin_xi_id = Request.QueryString["xin_xi_id"];
        int xin_xi_bian_hao;
        // A missing or non-numeric xin_xi_id shows 0 and touches neither files nor database.
        if (!int.TryParse(xin_xi_id, out xin_xi_bian_hao))
        {
            return html_zhuan_js("<font color=\"red\">0</font>");
        }

        string suan_fa_jie_guo = "";
        //1.1获取当前对行数进行操作的目录
        string wen_jian_lu_jing = "\\admin\\shou_ye\\zhao_sheng_pin_dao\\kong_zhi\\";
        //1.2生成hang_shu.txt文件所在目录。
        // ":" of an IPv6 address is not allowed in a file name.
        string hang_shu_wen_jian_ming = Request.UserHostAddress.Replace(":", "-") + "and" + xin_xi_bian_hao.ToString() + ".txt";//生成文件的名称
        //如果打开文件时存在问题则设为真
        bool you_wen_ti_bool = false;
        //行数
        int hang_shu = 0;

        //文件不存在创建文件
        base.que_bao_wen_jian_cun_zai(wen_jian_lu_jing, hang_shu_wen_jian_ming, "没有读取到数据");
        //删除当天之前的文件。
        base.shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, wen_jian_lu_jing);
        //读取文件。
        pageStr = fo.readOneFile(wen_jian_lu_jing, hang_shu_wen_jian_ming);

        //如果发现没有文件或者没有保留编号，则重新计算
        if (pageStr == "没有读取到数据")
        {
            you_wen_ti_bool = true;
        }
        else
        {
            // Only the number written by writeOneFile or the placeholder are expected here; other
            // non-numeric text makes Convert.ToInt32 throw a FormatException.
            hang_shu = System.Convert.ToInt32(pageStr);//将字符串强制换成整数
        }

        if (you_wen_ti_bool)
        {
            // Example: a stored zong_dian_ji of 41 becomes 42, which goes to the row, to the cache
            // file and to the output.
            hang_shu = zhao_sheng_pin_dao.OleDbHelper22.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + xin_xi_bian_hao);
            zhao_sheng_pin_dao.OleDbHelper22.Close();
            hang_shu++;//因为编号不存在所以进行计算
            string die_jia_hang_shu_sql = "update [wen_zhang] set zong_dian_ji = '" + hang_shu + "' where id = " + xin_xi_bian_hao;
            zhao_sheng_pin_dao.OleDbHelper22.ExecuteCmd(die_jia_hang_shu_sql);
            zhao_sheng_pin_dao.OleDbHelper22.Close();
            //处存计算结果。
            fo.writeOneFile(wen_jian_lu_jing, hang_shu_wen_jian_ming, hang_shu.ToString());
        }
        // Wrapped the same way as the invalid-id result, so callers always receive one red-font
        // format.
        suan_fa_jie_guo = html_zhuan_js("<font color=\"red\">" + hang_shu.ToString() + "</font>");

        return suan_fa_jie_guo;
    }
}
