/*
 * Shows the view count of the article whose id is in the query string, adding one to it only when
 * the visitor's cache file holds no saved count. zhu_hang_shu makes sure a text file named from
 * the client address and id exists, then reads it. Placeholder text sends it to the wen_zhang
 * table to read, increment and save zong_dian_ji, and the new count is written to the file. The
 * count is wrapped in red font markup and passed through html_zhuan_js.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using xin_wen_zong_heng;
using CBF.Common;
public partial class Class_liu_lan_ci_shu : PublicClass
{
       /// <summary>
       /// fo does the file reads and writes; pageStr keeps the text last read from the count file.
       /// </summary>
       private CBF.Common.FileOper fo = new FileOper();
    private string pageStr = string.Empty;

    /// <summary>
    /// 整页的浏览次数
    /// </summary>
    /// <returns>浏览次数</returns>
    public string zhu_hang_shu()
    {
        
        string  xin_xi_id = Request.QueryString["xin_xi_id"];
        int xin_xi_bian_hao;
        // A missing or non-numeric xin_xi_id shows 0; otherwise the id below is rebuilt from
        // the number, so it is always a plain integer.
        if (!int.TryParse(xin_xi_id, out xin_xi_bian_hao))
        {
            return html_zhuan_js("<font color=\"red\">0</font>");
        }
        xin_xi_id = xin_xi_bian_hao.ToString();
        string liu_lan_ci_shu_js = "";
        string dir_1 = @"\admin\shou_ye\xin_wen_zong_heng\kong_zhi\";//保存页面次数的文件夹
        // ":" of an IPv6 address is not allowed in a file name.
        string liu_lan_ci_shu_wen_jian_ming =Request.UserHostAddress.Replace(":", "-")+ "and"+xin_xi_id + ".txt";//该页面次数文件名

        //是否从数据库中读取
          bool  cong_shu_ju_ku_du_qu=false;
         int liu_lan_ci_shu = 0;


   // The placeholder text given here is the same text checked after the read, where it marks a
   // file with no saved count.
   que_bao_wen_jian_cun_zai( dir_1,  liu_lan_ci_shu_wen_jian_ming,  "没有读取到数据");
           shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, dir_1);

           pageStr = fo.readOneFile(dir_1, liu_lan_ci_shu_wen_jian_ming);
            //根据文件是否存在,决定是不是到数据库中去找


            if (pageStr == "没有读取到数据")
            {
                cong_shu_ju_ku_du_qu = true;
            }
            else
            {
                 // A saved count is shown unchanged and the database is not touched.
                 liu_lan_ci_shu= Convert.ToInt32(pageStr);

            }



        if (cong_shu_ju_ku_du_qu == true)
        {


            // For example, a stored 41 becomes 42, which is written to the table and to the
            // visitor's file.
            liu_lan_ci_shu = OleDbHelper17.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + xin_xi_id);

            OleDbHelper17.Close();
            liu_lan_ci_shu = liu_lan_ci_shu + 1;
            string strSql;
            strSql = "update [wen_zhang] set zong_dian_ji = '" + liu_lan_ci_shu + "' where id = " + xin_xi_id;
            OleDbHelper17.ExecuteCmd(strSql);
            OleDbHelper17.Close();



            fo.writeOneFile(dir_1, liu_lan_ci_shu_wen_jian_ming, liu_lan_ci_shu.ToString());
        }
        //将信息转换成js格式输出

        liu_lan_ci_shu_js=html_zhuan_js("<font color=\"red\">" + liu_lan_ci_shu.ToString() + "</font>");
        return liu_lan_ci_shu_js;
    }

    }
