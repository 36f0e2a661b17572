/*
 * Counts an article's views at most once per client address and returns the number as script text.
 * zhu_hang_shu checks the requested id and keeps one file per client address and article in a
 * fixed folder. While that file still holds its placeholder text, the method reads the article's
 * total from the database, adds one, saves it back and writes it into the file. Later requests
 * read the number straight from the file.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CBF.Common ;

public class Class_liu_lan_ci_shu : PublicClass
{
    private FileOper fo = new FileOper();
    private string pageStr = string.Empty;
    /// <summary>
    /// 主函数
    /// </summary>
    public string zhu_hang_shu()
    {
        //获得文章ID
        string xinxiID = Request.QueryString["xin_xi_id"];
        string re = "";

        int id;
        // A missing or non-numeric id returns a red 0 and touches neither files nor the database.
        if (!int.TryParse(xinxiID, out id))
        {
            return html_zhuan_js("<font color=\"red\">0</font>");
        }
        // Rewriting from the parsed value turns "007" into "7", so the file name and SQL get plain
        // digits.
        xinxiID = id.ToString();

        //设置目录
        string dir = @"\admin\shou_ye\wei_nin_fu_wu\kong_zhi\";
        //设置文件
        // ":" of an IPv6 address is not allowed in a file name.
        string fileName = Request.UserHostAddress.Replace(":", "-") + "and" + xinxiID + ".txt";

        bool meiyoujilu = false;
        Int32 cishu = 0;


        //如果文件不存在，创建存储文件
        que_bao_wen_jian_cun_zai(dir, fileName, "没有读取到数据");

        //删除超过1天的指定文件
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, dir);


        //从指定的文件中一取讯息
        pageStr = fo.readOneFile(dir, fileName);

        //看一下是不是空文件
        if (pageStr == "没有读取到数据")
        {
            meiyoujilu = true;
        }
        else
        {
            //不空，读取出来
            cishu = Convert.ToInt32(pageStr);
        }


        //如果没有这样的保存信息，修改当前的浏览信息
        if (meiyoujilu)
        {
            //1·，在读数据库
            cishu = wei_nin_fu_wu.OleDbHelper23.ExecuteScalar("select zong_dian_ji from [wen_zhang]  where id = " + xinxiID);
            wei_nin_fu_wu.OleDbHelper23.Close();

            // A stored total of 41 becomes 42, which goes to the database and the file.
            cishu++;
            string cmdtext = "update [wen_zhang] set zong_dian_ji = '" + cishu + "' where id = " + xinxiID;
            //在修改数据库
            wei_nin_fu_wu.OleDbHelper23.ExecuteCmd(cmdtext);
            wei_nin_fu_wu.OleDbHelper23.Close();

            // Once the file holds 42, repeat requests show 42 without adding again.
            fo.writeOneFile(dir, fileName, cishu.ToString());
        }


        re = html_zhuan_js("<font color=\"red\">" + cishu.ToString() + "</font>");

        return re;
    }
}
