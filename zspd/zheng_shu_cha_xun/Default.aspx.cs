/*
 * Serves the certificate lookup page. zhu_kong is the entry point: it either returns a lookup
 * answer that shou_ye builds fresh, or serves the plain page from an HTML file cache in the page's
 * huan_cun folder. shou_ye joins header, body and footer templates and fills site-wide
 * placeholders from the single configuration row. For a lookup, it also checks the captcha held in
 * session, queries the certificate table and writes the matching record into the page. Both
 * methods build their output in the shared pageStr field, and zhu_kong appends fang_dao_ban output
 * to each response it returns, including the captcha failure script.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using CBF.Common;




/// <summary>
/// Implementing IRequiresSessionState asks ASP.NET for read/write session state, which shou_ye
/// needs to read the captcha answer stored under "yan_zheng_ma".
/// </summary>
public class _Default : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Reads and writes the templates and cache files; every path given to it here is a
    /// backslash-led directory string plus a file name.
    /// </summary>
    FileOper fo = new FileOper();
    /// <summary>
    /// Working buffer shared by zhu_kong and shou_ye: shou_ye overwrites it in each template
    /// branch, and zhu_kong overwrites it with the cached or rebuilt page.
    /// </summary>
    string pageStr = string.Empty;

    /// <summary>
    /// A plain cast, so it throws InvalidCastException if the context's profile is of another type.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    private string _ye;
    private string _fen_lei_id;
    private string _pai_xu;
    private string _xiang_xi_ci;
    private string _wen_jian_jia;

    /// <summary>
    /// 传入参数：页
    /// </summary>
    public string ye
    {
        get { return _ye; }
        set { _ye = value; }
    }
    /// <summary>
    /// 传入参数：fen_lei_id
    /// </summary>
    public string fen_lei_id
    {
        get { return _fen_lei_id; }
        set { _fen_lei_id = value; }
    }

    /// <summary>
    /// 传入参数：排序
    /// </summary>
    public string pai_xu
    {
        get { return _pai_xu; }
        set { _pai_xu = value; }
    }

    /// <summary>
    /// 传入参数：详细
    /// </summary>
    public string xiang_xi_ci
    {
        get { return _xiang_xi_ci; }
        set { _xiang_xi_ci = value; }
    }



    /// <summary>
    /// Relative folder of this channel, set by zhu_kong; the cache folder is this path with
    /// huan_cun appended.
    /// </summary>
    public string wen_jian_jia
    {
        get { return _wen_jian_jia; }
        set { _wen_jian_jia = value; }
    }

    /// <summary>
    /// Sets the channel folder and name first, since the cache paths and shou_ye's replacements use
    /// them, then chooses between the uncached lookup path and the file cache.
    /// </summary>
    public string zhu_kong()
    {
       
        wen_jian_jia = "zspd\\zheng_shu_cha_xun";
        ping_dao_ming = "证书查询";
        // A posted lookup is answered fresh each time and is neither read from nor kept in the cache.
        if (get_url_or_form_zhi("xing_wei", "") != "")
        {
            return shou_ye() + fang_dao_ban("no", "yes");
        }

        
        #region 静态缓存相关

        // The cache key comes only from the URL; posted lookups never reach it (see above).
        string url_wen_jian_ming = Request.Url.AbsoluteUri;

        if (url_wen_jian_ming.Replace(".aspx?", "*") != url_wen_jian_ming)
        {
            // Everything after the first ".aspx?" becomes the key; for a URL ending in
            // Default.aspx?id=3, the text id=3 is passed through liu_zi_mu_he_shu_zi to form the
            // file name.
            url_wen_jian_ming = url_wen_jian_ming.Replace(".aspx?", "*").Split('*')[1];
            url_wen_jian_ming = liu_zi_mu_he_shu_zi(url_wen_jian_ming);
           
        }
        else
        {
            // Without a query string, every request shares Default.html.
            url_wen_jian_ming = "Default";
        }

        // gen_xin_txt supplies a count at index 0 and a unit at index 1; Convert.ToInt32 throws
        // FormatException if either is not an integer, so a bad setting fails the whole request.
        string[] geng_xin_she_zhi = gen_xin_txt;
        int shi_jian = Convert.ToInt32(geng_xin_she_zhi[0]);
        int dan_wei = Convert.ToInt32(geng_xin_she_zhi[1]);


        // Old files in the cache folder are pruned on every cacheable request, before the age of
        // this request's file is checked.
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(shi_jian, dan_wei, "\\" + wen_jian_jia + "\\huan_cun\\");//判断并删除

        string wen_jian_mu_lu = "\\" + wen_jian_jia + "\\huan_cun\\";
        string wen_jian_ming = url_wen_jian_ming + ".html";
        // The result for this URL's file, computed with the same unit dan_wei, is the value the
        // window below tests.
        int gai_bian_guo_duo_jiu = xiu_gai_duo_jiu(dan_wei, wen_jian_mu_lu + wen_jian_ming);

        int shang_xian;//下面的if语句会用到

        shang_xian = shi_jian - 1;

        int xia_xian = -(shi_jian - 1);
        if (shi_jian == 1)
        {
            xia_xian = 0;
        }

        // The cached file is reused only while the value stays within xia_xian..shi_jian-1. For example,
        // shi_jian = 5 reuses it for -4..4. For shi_jian = 1, xia_xian is forced to 0, so only 0 reuses
        // it.
        if (gai_bian_guo_duo_jiu > shang_xian || gai_bian_guo_duo_jiu < xia_xian)
        {
            // Outside the window the page is rebuilt from templates and the database and saved
            // under the same name.
            pageStr = shou_ye();

            try
            {
                // A failed write is swallowed; the visitor still receives the freshly built page.
                fo.writeOneFile(wen_jian_mu_lu, wen_jian_ming, pageStr);
            }
            catch (Exception)
            { }
        }
        else
        {
            // Inside the window the saved HTML is returned without touching templates or the
            // database.
            pageStr = fo.readOneFile(wen_jian_mu_lu, wen_jian_ming);
        }


        #endregion


        // fang_dao_ban output is added after caching, so it is never stored in the file and is
        // produced per request.
        return pageStr + fang_dao_ban("no", "yes");
    }


    /// <summary>
    /// Builds the page for the current xing_wei value: "" for the query form, "lu_qu_cha_xun" for a
    /// lookup result.
    /// </summary>
    public string shou_ye()
    {
        string xing_wei= get_url_or_form_zhi("xing_wei","");

        // The templates are read first, so the configuration block below fills their placeholders.
        if (xing_wei == "")
        {
            // Header and footer templates are the same in both branches; only the body template
            // differs.
            pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
            pageStr += fo.readOneFile("\\mo_ban\\zheng_shu_cha_xun\\", "Default.html");
            pageStr += fo.readOneFile("\\mo_ban\\", "wei.html");
        }
        else if (xing_wei == "lu_qu_cha_xun")
        {
            pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
            pageStr += fo.readOneFile("\\mo_ban\\zheng_shu_cha_xun\\", "cha_xun_jie_guo.html");
            pageStr += fo.readOneFile("\\mo_ban\\", "wei.html");
        }
        #region 读取配置信息块

        // Only the row with id 1 is read; it holds the site-wide settings used by all three
        // templates.
        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming"
            + ",gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei"
            + ",qq1,qq2,qq3 from [guang_li_yuan] where id = 1";

        OleDbDataReader Reader = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        Reader.Read();
        // String.Replace swaps every occurrence, so a placeholder repeated across header, body and
        // footer is filled in one call.
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(Reader["gong_si_qu_yu"].ToString()));//公司名称;
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(Reader["lian_xi_ren"].ToString()));//联系人	;
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(Reader["di_zhi"].ToString()));//地址	;
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(Reader["dian_hua1"].ToString()));//电话一	;
        // The " - " separator is added even when the stored number is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(Reader["dian_hua2"].ToString()));//电话二	;
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(Reader["dian_hua3"].ToString()));//电话三	;
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(Reader["you_xiang"].ToString()));//邮箱	;
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(Reader["bie_an"].ToString()));//别安	;
        string wang_zhan_ming = huan_yuan_te_shu_fu_hao(Reader["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);//网站名称	;
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(Reader["gong_zuo_shi_jian"].ToString()));//工作时间	;

        // Freight values are inserted as stored, without passing through huan_yuan_te_shu_fu_hao
        // like the fields above.
        string yun_fei = Reader["yun_fei"].ToString();
        string mian_yun_fei = Reader["mian_yun_fei"].ToString();
        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);//运费	;
        pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);//免运费	;
        
        
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(Reader["tong_ji_dai_ma"].ToString()));//统计代码	;
        

       
        //qq1~3	
        if (Reader["qq1"].ToString() != "")
        {
            // "&#038;" is the numeric entity for "&", so the ampersands in the href stay valid
            // HTML. The same QQ number goes into both the link and the image.
            pageStr = pageStr.Replace("{$qq1}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" +
                Reader["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" +
                Reader["qq1"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq1}", "");
        }

        if (Reader["qq2"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq2}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" +
                Reader["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" +
                Reader["qq2"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq2}", "");
        }
        
        if (Reader["qq3"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq3}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" +
                Reader["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" +
                Reader["qq3"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq3}", "");
        }

        // The wrapper div is emitted only for a non-empty value, so an empty field leaves nothing
        // in the page.
        string fu_wu_fan_wei = "";
        if (Reader["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + Reader["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);//服务范围


        // Reader and helper connection are closed here, before the certificate query opens
        // zheng_shu.OleDbHelper28.
        Reader.Close();
        Reader.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
   
        #endregion
        
        #region 分类执行部分


        #region 首页执行

        // The query form only clears the two link-row placeholders.
        if (xing_wei == "")
        {
            //替换可能涉及搜索引擎的项目
            pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
            pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        }


            
            #endregion

        else if (xing_wei == "lu_qu_cha_xun")
        {
           

            #region 发布信息部分


                // The captcha answer is read from the posted form only, not from the query string.
                string yanzhengma = Request.Form["yan_zheng_ma"];
                if (yanzhengma == null)
                {
                    yanzhengma = "无";
                }
                // A session with no captcha answer (e.g. expired) fails the check. A missing form
                // field becomes "无", so the form must send the field for the comparison to succeed.
                if (Session["yan_zheng_ma"] == null || Session["yan_zheng_ma"].ToString() != yanzhengma)
                {
                    // The alert plus zero-second refresh sends the visitor back to the referring
                    // page, or reloads this one when there is no Referer header.
                    return "<script> alert('验证码输入错误请 重新填写'); </script><meta http-equiv=refresh content='0;URL=" + HttpUtility.HtmlEncode(Request.UrlReferrer + "") + "'>";
                }



                
                // Both inputs go through get_url_or_form_zhi with "0" as second argument, the same
                // way xing_wei is read with "".
                string u_name = get_url_or_form_zhi("u_name", "0");
                string zheng_shu_bian_hao = get_url_or_form_zhi("zheng_shu_bian_hao", "0");
           
                string cha_xun_bian_qian = "";



                string u_name2 = "";
                string idnum = "";
                string sex = "";
                string ru_xue_shi_jian = "";
                string bi_ye_shi_jian = "";
                string xue_li = "";
        

                // Set only when a row equals both inputs exactly; it decides between the detail
                // rows and the not-found message.
                bool sheng_cheng_biao_qian_sheng_cheng_kong_bai = false;



                // Doubling single quotes keeps each input inside its SQL string literal; ?? turns
                // a null into an empty string first.
                string u_name_sql = (u_name ?? "").Replace("'", "''");
                string zheng_shu_bian_hao_sql = (zheng_shu_bian_hao ?? "").Replace("'", "''");

                // LIKE with % on both sides only narrows the candidates; the loop then demands
                // exact equality, so an input AB is matched by a stored ABC in SQL but rejected by
                // the comparison.
                sql = "select u_name,idnum,sex,ru_xue_shi_jian,bi_ye_shi_jian,xue_li,zheng_shu from [zheng_shu] where u_name like '%" + u_name_sql + "%' and zheng_shu like '%" + zheng_shu_bian_hao_sql + "%'";
                OleDbDataReader Reader3 = zheng_shu.OleDbHelper28.GetDataReader(sql);
                // When several rows match exactly, each overwrites the values of the one before,
                // so the last one read is shown.
                while (Reader3.Read())
                {
                    if (Reader3["u_name"].ToString() == u_name && Reader3["zheng_shu"].ToString() == zheng_shu_bian_hao)
                    {
                        sheng_cheng_biao_qian_sheng_cheng_kong_bai = true;


                        u_name2 = Reader3["u_name"].ToString();
                        idnum = Reader3["idnum"].ToString();
                        sex = Reader3["sex"].ToString();
                        ru_xue_shi_jian = Reader3["ru_xue_shi_jian"].ToString();
                        bi_ye_shi_jian = Reader3["bi_ye_shi_jian"].ToString();
                        xue_li = Reader3["xue_li"].ToString();
                        zheng_shu_bian_hao = Reader3["zheng_shu"].ToString();


                    }
 

                }
                // Closed right after the loop, so the helper connection is released before the
                // result HTML is assembled.
                Reader3.Close();
                Reader3.Dispose();
                zheng_shu.OleDbHelper28.Close();




         
                // A match yields seven two-column table rows, with the label in the right-aligned
                // left cell, for the template's {$zheng_shu_biao_qian} slot.
                if (sheng_cheng_biao_qian_sheng_cheng_kong_bai == true)
                {
                    


                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">姓名：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + u_name2 + "</td>";
                    cha_xun_bian_qian += "</tr>";

                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">身份证号码：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + idnum + "</td>";
                    cha_xun_bian_qian += "</tr>";


                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">性别：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + sex + "</td>";
                    cha_xun_bian_qian += "</tr>";

                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">入学时间：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + ru_xue_shi_jian + "</td>";
                    cha_xun_bian_qian += "</tr>";


                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">毕业时间：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + bi_ye_shi_jian + "</td>";
                    cha_xun_bian_qian += "</tr>";

                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">学历：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + xue_li + "</td>";
                    cha_xun_bian_qian += "</tr>";


                    cha_xun_bian_qian += "<tr bgcolor=\"#FFFFFF\">";
                    cha_xun_bian_qian += "<td width=\"30%\" height=\"35\" align=\"right\">毕业证书编号：</td>";
                    cha_xun_bian_qian += "<td width=\"70%\">&nbsp; " + zheng_shu_bian_hao + "</td>";
                    cha_xun_bian_qian += "</tr>";




                }
                else
                {
                    // Without an exact match, a plain sentence goes into the same slot instead of
                    // table rows.
                    cha_xun_bian_qian += "抱歉查不到你的证书！";
                }




         

          




                pageStr = pageStr.Replace("{$zheng_shu_biao_qian}", cha_xun_bian_qian);


           

            #endregion

        }


        #region 其他替换

        // This second pass catches any {$wang_zhan_ming} brought in by values substituted after
        // the first pass.
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
        // Keywords and page title both take the channel name set in zhu_kong.
        pageStr = pageStr.Replace("{$keywords}", ping_dao_ming);
        pageStr = pageStr.Replace("{$shuo_ming}", shuo_ming ?? "");
        pageStr = pageStr.Replace("{$biao_ti}", ping_dao_ming);






        #endregion












        #endregion

       



        // The result also stays in pageStr; on the cacheable path zhu_kong overwrites that field
        // with this same string.
        return pageStr;

    }



}
