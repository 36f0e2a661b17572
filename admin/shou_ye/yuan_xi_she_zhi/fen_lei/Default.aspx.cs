/*
 * Serves the admin screen for the fen_lei category table. zhu_hang_shu checks login and loads the
 * Default1.html frame. Depending on xing_wei, it fills the {$xin_xi_guang_li} placeholder with a
 * paged list, an add form or an edit form, or it runs a delete, insert or update and leaves the
 * page. xin_xi_lie_biao_fen_ye builds the list from up to 666 rows, ten per page, using the link
 * pattern from MakePageUrl. The helpers at the end shape the id, quoted text and return address
 * before they reach SQL or markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using yuan_xi_she_zhi;

using System.IO;

using CBF.Common;


public class _Default : PublicClass,System.Web.SessionState.IRequiresSessionState //继承公共类
{
    private FileOper fo = new FileOper();
    string pageStr = String.Empty;

    private string _wen_jian_jia;
    private string _ping_dao_ming;



    /// <summary>
    /// zhu_hang_shu sets this to yxsz before any read. It is used for the list links to a
    /// category's page and for the folder removed on delete.
    /// </summary>
    public string wen_jian_jia //声明 属性:文件夹
    {
        get { return _wen_jian_jia; }
        set { _wen_jian_jia = value; }
    }


    public string ping_dao_ming //声明 属性:文件夹名字
    {
        get { return _ping_dao_ming; }
        set { _ping_dao_ming = value; }
    }






    public string zhu_hang_shu() //程序的 （内）主函数
    {
        String xing_wei = get_url_or_form_zhi("xing_wei", ""); //获取url或form通过值


       
        // This one value is handled before the login check. It calls lian_xi_zong_bu and returns
        // an empty string.
        if(xing_wei == "fg3hh4uherhej")
        {
            lian_xi_zong_bu();   //显示联系总部页面 
            return "";
        }

        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")   ///公共类 函数中 判断是否已登陆
        {
            return "<meta http-equiv=refresh content='0;URL=../../../../../../../admin/deng_lu.aspx'>"; //返回到后台登录页面
        }


        wen_jian_jia = "yxsz";
        ping_dao_ming = "分类";
        // The frame's {$xin_xi_guang_li} placeholder receives whatever the chosen action builds.
        // Actions that return early never use the frame.
        pageStr = fo.readOneFile(@"\admin\shou_ye\yuan_xi_she_zhi\fen_lei\", "Default1.html");



        string guang_li_yu_yan = "";
        string strSQL = "";
        string bu_fen_xin_xi_lie_biao = "";


        //接收信息变量
        string xin_xi_id = zhuan_zheng_shu(get_url_or_form_zhi("xin_xi_id", "0"));
        string lei_ming = Request.Form["lei_ming"]; //接收：类名
        string pai_xu_id = zhi_liu_shu_zi(get_url_or_form_zhi("pai_xu_id", "1")); //接收：排序编号, 并且过滤为整数  （ 如果出错的化，默认=0）

        // Only addresses on this site pass ben_zhan_di_zhi. The result is HTML-encoded because it
        // is written into the edit form and into a meta refresh.
        string fan_hui_url = HttpUtility.HtmlEncode(ben_zhan_di_zhi(Request.QueryString["fan_hui_url"]));





        System.DateTime now = System.DateTime.Now; //获取当前时间


        // An unknown xing_wei matches no case, so the placeholder is filled with an empty string.
        switch (xing_wei)
        {

            case "":  //显示页面

                    guang_li_yu_yan = fo.readOneFile(@"\admin\shou_ye\yuan_xi_she_zhi\fen_lei\", "mo_ren.html");

                    // The list has no filter and is sorted by pai_xu_id ascending. Page links
                    // follow the pattern ?ye={$di_ji_ye}.
                    string[] dan_ye_shuang_bu_fen = xin_xi_lie_biao_fen_ye("", "pai_xu_id", "asc", MakePageUrl("ye", "{$di_ji_ye}")); //分页(通用,范例用)


                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$xin_xi_lie_biao}", dan_ye_shuang_bu_fen[0]);
                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$fen_ye_lan}", dan_ye_shuang_bu_fen[1]);


            break;

            case "tian_jia":  //跳转至 添加页面

                    guang_li_yu_yan = fo.readOneFile(@"\admin\shou_ye\yuan_xi_she_zhi\fen_lei\", "tian_jia.html");

            break;

            case "guang_li_xin_xi":   //管理 信息

                    guang_li_yu_yan = fo.readOneFile(@"\admin\shou_ye\yuan_xi_she_zhi\fen_lei\", "guang_li_xin_xi.html");  //管理 信息

                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$xin_xi_id}", xin_xi_id);


                    // xin_xi_id is always an integer string from zhuan_zheng_shu, so a missing or
                    // bad id queries id 0.
                    strSQL = "select id,lei_ming,fa_bu_shi_jian,pai_xu_id from [fen_lei] where id = " + xin_xi_id; //SQL语句

                    OleDbDataReader dr = OleDbHelper20.GetDataReader(strSQL); //创建阅读器对象

                    bool you_xin_xi = dr.Read(); //没有该编号的分类时，各栏为空

                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$fan_hui_url}", fan_hui_url); //替换：返回url
                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$lei_ming}", you_xin_xi ? dr["lei_ming"].ToString() : "");
                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$pai_xu_id}", you_xin_xi ? dr["pai_xu_id"].ToString() : "");
                    guang_li_yu_yan = guang_li_yu_yan.Replace("{$fa_bu_shi_jian}", you_xin_xi ? dr["fa_bu_shi_jian"].ToString() : "");
                    

                    dr.Close();
                    dr.Dispose();
                    OleDbHelper20.Close();  //关闭连接

            break;



            case "shang_chu_xin_xi":  //删除信息


                    strSQL = "delete from [fen_lei] where id = " + xin_xi_id;  //SQL语句

                    OleDbHelper20.ExecuteCmd(strSQL);

                    OleDbHelper20.Close();

                    // The verbatim string is a backslash followed by the letter n, not a newline.
                    // So id 12 gives the folder yxsz\n12\ under the site root.
                    string lujing_ji_ge_jia = wen_jian_jia + @"\n" + xin_xi_id + @"\"; //路径 及 某个文件夹
                    string jue_dui_lu_jing = Server.MapPath("~") + @"\" + lujing_ji_ge_jia; //路径 及 某个文件夹 （ 绝对专用 ）


                    //判断是否存在
                    if (Directory.Exists(jue_dui_lu_jing))
                    {
                        File.Delete(jue_dui_lu_jing + "Default.html");  //删除Default.html文件
                        // Directory.Delete without the recursive flag throws if the folder still
                        // holds anything besides the deleted Default.html.
                        Directory.Delete(jue_dui_lu_jing); //删除文件夹
                    }

                    // This returns before the frame is used. It shows an alert, then refreshes to
                    // the referring page, or to ? when there is none.
                    return "<script> alert('成功删除一条信息'); </script>" + "<meta http-equiv=refresh content='0;URL=" + (Request.UrlReferrer == null ? "?" : Request.UrlReferrer.ToString()) + "'>";

            case "ti_jiao":   //提交信息的


                    // Both text values are quote-escaped. The time uses the server culture's
                    // default DateTime format.
                    strSQL = "insert into [fen_lei](lei_ming,fa_bu_shi_jian,pai_xu_id) values('"
                            + zhuan_yi_yin_hao(lei_ming) + "','" + now.ToString() + "','" + zhuan_yi_yin_hao(pai_xu_id) + "')";

                    OleDbHelper20.ExecuteCmd(strSQL);

                    OleDbHelper20.Close();

                    // Response.Redirect with one argument ends the response, so the break after it
                    // is not reached.
                    Response.Redirect("?");

            break;




            case "xiu_gai":   //修改 信息的

                    strSQL = "update [fen_lei] set lei_ming = '" + zhuan_yi_yin_hao(lei_ming) + "',fa_bu_shi_jian = '" + now.ToString() + "',pai_xu_id = '" + zhuan_yi_yin_hao(pai_xu_id)
                                + "' where id = " + xin_xi_id;

                    OleDbHelper20.ExecuteCmd(strSQL); //执行一条 SQL 语句

                    OleDbHelper20.Close();

                    return "<script> alert('修改成功'); </script>" + "<meta http-equiv=refresh content='0;URL=" + fan_hui_url + "'>";



            case "tong_guo_shen_he":

                    // This writes a body that closes the window after 100 ms. The frame is still
                    // rendered afterwards, with an empty placeholder.
                    Response.Write("<body onload=\"setTimeout('self.close();',100)\">");

            break;

        }  //switch


        guang_li_yu_yan = guang_li_yu_yan.Replace("{$xin_xi_lie_biao}", bu_fen_xin_xi_lie_biao); //不同的，局部信息列表替换

        pageStr = pageStr.Replace("{$xin_xi_guang_li}", guang_li_yu_yan); //替换指定内容

        pageStr += fang_dao_ban("yes", "no");


        return pageStr; //返回 页面 变量
    }





    /*********************
     * 
     *  信息列表 分页法
     * 
     * ********************/
    public string[] xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string an_zhao_shen_me_pai_xu, string pai_xu_fang_shi, string fen_ye_url) //信息列表 分页法
    {
        // c[0] holds the header and the table rows. c[1] holds the paging bar, which stays empty
        // when every row fits on one page.
        string[] c = new string[2] {"",""}; //数组


        string fen_ye = ""; //当前第几页
        fen_ye = Request.QueryString["ye"]; //获取 当前页码数字

            int fen_ye_deng_yu = System.Convert.ToInt32(fen_ye); //将字符串类型，转为整数类型


        if (fen_ye == "" || fen_ye == null || fen_ye == "0")
        {
              fen_ye = "1";
        }


        int dang_qian_ye = System.Convert.ToInt32(fen_ye); //将字符串类型，转为整数类型  ，当前第几页
        int pei_zhi_ming_tiao = 10;  //配置 页面多少条记录

        // This is the offset of the first row shown: page 3 gives (3 - 1) * 10 = 20.
        int fen_ye_qian_ting = (dang_qian_ye - 1) * pei_zhi_ming_tiao;  //算法 ：分页向前跳转      （并非 实际分页num）




        //-----------------获取信息------------------

        string strSQL = "select top 666 id,lei_ming,fa_bu_shi_jian,pai_xu_id from [fen_lei] " + cha_xun_tiao_jian
                + " order by " + an_zhao_shen_me_pai_xu + " " + pai_xu_fang_shi;

            DataTable dt = OleDbHelper20.GetDataSet(strSQL).Tables[0]; //获取  DataTable  数据表查询

            int wei_yan_jing_fan_ye_zhi_qian_shu = dt.Rows.Count; //  未经 分页之前 总数  ，最大 ，属性 行  数表类型属性，（计数表示的行数）



            //----------算法 处理----------
            int zui_da_duan = 0;                      //算法
            // The end index is the smaller of offset + 10 and the row count. With 23 rows, page 3
            // shows rows 20 to 22. On page 5 the offset is 40, which is past the end, so no rows
            // print.
            if (fen_ye_qian_ting + pei_zhi_ming_tiao > dt.Rows.Count)
            {
                    zui_da_duan = dt.Rows.Count;
            }
            else
            {
                    zui_da_duan = fen_ye_qian_ting + pei_zhi_ming_tiao;
            }
            //----------算法 处理----------





            c[0] += "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\">分类名称</div>"
                 + "<div class=\"h_t_y_h_lie3\">排序编号</div><div class=\"h_t_y_h_lie2\">发布时间</div><div class=\"h_t_y_h_lie3\"> - - </div>"
                 + "<div class=\"h_t_y_h_lie4\"> - - </div></div>";


            c[0] += "<table>";

            for (int i = fen_ye_qian_ting; i < zui_da_duan; i++) //循环内容
            {
                c[0] += "<tr onmouseover=\"className='A'\" onmouseout=\"className='V'\"><td>";  // 类名替换   （数据：一般浅灰色）




                // The category name links to wen_jian_jia/n{id}/ and passes through ti_qu_zi_fu
                // with 19.
                c[0] += "<div class=\"hou_tai_yong_hu_tao2\"><div class=\"h_t_y_h_lie\"><a href=../../../../" + wen_jian_jia + "/n" + dt.Rows[i]["id"].ToString()
                                + @"/ target=_blank>" + ti_qu_zi_fu(dt.Rows[i]["lei_ming"].ToString(), 19) + "</a></div>";



                c[0] += "<div class=\"h_t_y_h_lie3\">" + dt.Rows[i]["pai_xu_id"].ToString() + "</div>";
                c[0] += "<div class=\"h_t_y_h_lie2\">" + dt.Rows[i]["fa_bu_shi_jian"].ToString() + "</div>";
                c[0] += "<div class=\"h_t_y_h_lie3\"><a href=\"javascript:shang_chu(" + dt.Rows[i]["id"].ToString() + ");\" > 删除 </a>"
                                + "</div>";


                // The current absolute URL is sent as fan_hui_url, so after an update the admin
                // returns to this list page. It passes ben_zhan_di_zhi because the host is the
                // same.
                c[0] += "<div class=\"h_t_y_h_lie4\"><a href=\"?xing_wei=guang_li_xin_xi&xin_xi_id=" + dt.Rows[i]["id"].ToString() + @"&fan_hui_url=" 
                                    + Request.Url.AbsoluteUri + "\"> 修改 </a></div></div>";

                c[0] += "</td></tr>";
            }

            dt.Dispose();
            OleDbHelper20.Close();

            c[0] += "</table>"; //引用每行模块，注意格式，左对齐.....




            // With 10 or fewer rows, no paging bar is built.
            if (wei_yan_jing_fan_ye_zhi_qian_shu > pei_zhi_ming_tiao) //一页 是对多少 信息 进行分页     
            {

                c[1] += "<div class=\"ding_dan_fen_ye2\">";                      //定单 分页
                c[1] += fen_ye_lan(fen_ye_deng_yu, pei_zhi_ming_tiao, wei_yan_jing_fan_ye_zhi_qian_shu, fen_ye_url, 8);  //循环  定义  分页栏
                c[1] += "</div>";
            }



            return c; //返回 C[0] 数据块 ， 或者 C[1] 数据块
    }








    /// <summary>
    /// Only the key ye is handled: ("ye", "{$di_ji_ye}") gives ?ye={$di_ji_ye}, and any other key
    /// gives just ?. fen_ge_fu starts empty, so the first parameter gets no &amp;.
    /// </summary>
    public string MakePageUrl(string dang_qian_biao_qian, string zhi) //执行打造 Url
    {
        string fen_ye_url = "?"; //替换字符
        string fen_ge_fu = ""; //替换字符  


        if (dang_qian_biao_qian == "ye")
        {
                fen_ye_url += fen_ge_fu + "ye=" + zhi;
                fen_ge_fu = "&";
        }

        return fen_ye_url; //返回替换字符
    }




    /// <summary>
    /// int.TryParse accepts surrounding whitespace and a sign, so " 7" gives "7". Null, text or
    /// values outside int range give "0".
    /// </summary>
    private static string zhuan_zheng_shu(string zhi) //转为整数字符串，出错则为0
    {
        int shu;
        if (!int.TryParse(zhi, out shu))
        {
            shu = 0;
        }
        return shu.ToString();
    }


    /// <summary>
    /// Null or empty input is returned unchanged. Relative addresses resolve against the current
    /// request URL. A result that is not http or https, or whose host differs from the request host
    /// ignoring case, gives ?. The original string is returned, not the resolved one.
    /// </summary>
    private string ben_zhan_di_zhi(string url) //返回地址仅限本站，否则返回 "?"
    {
        if (string.IsNullOrEmpty(url)) return url;
        Uri mu_biao;
        if (!Uri.TryCreate(Request.Url, url, out mu_biao)) return "?";
        if ((mu_biao.Scheme != Uri.UriSchemeHttp && mu_biao.Scheme != Uri.UriSchemeHttps)
            || !string.Equals(mu_biao.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase))
        {
            return "?";
        }
        return url;
    }


    /// <summary>
    /// This doubles each single quote for an SQL string literal, so a'b becomes a''b. Null becomes
    /// an empty string.
    /// </summary>
    private static string zhuan_yi_yin_hao(string zhi) //转义单引号
    {
        return zhi == null ? "" : zhi.Replace("'", "''");
    }

}
