/*
 * Builds the admission-query page and serves it either from a cached HTML file or by rebuilding
 * it. zhu_kong sends any request carrying xing_wei straight to shou_ye; otherwise it reuses the
 * cached copy under wen_jian_jia\huan_cun while that copy is young enough, or rebuilds and
 * rewrites it. shou_ye joins header, body and footer templates and fills them with the company row
 * from guang_li_yuan. For a query it also checks the captcha against Session and looks the person
 * up in bao_ming. Both methods work through the shared pageStr field, which shou_ye overwrites on
 * every call.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.OleDb;

/// <summary>
/// Session access is needed because shou_ye compares the posted captcha with
/// Session["yan_zheng_ma"].
/// </summary>
public class _Default : PublicClass, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Reads the templates and reads and writes the cache files; every path given to it starts with
    /// a backslash.
    /// </summary>
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();   
    /// <summary>
    /// shou_ye assigns this field and zhu_kong either takes that result or replaces it with the
    /// cached file's text.
    /// </summary>
    string pageStr = string.Empty; //当前页html对象

        //Profile对象模型
        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        //获取关联HTTP应用程序实例
        protected System.Web.HttpApplication ApplicationInstance
        {
            get
            {
                return this.Context.ApplicationInstance;
            }
        }


        private string _ye;//当前第几页编号

        public string ye
        {
            get { return _ye; }
            set { _ye = value; }
        }

        private string _fen_lei_id;

        public string fen_lei_id
        {
            get { return _fen_lei_id; }
            set { _fen_lei_id = value; }
        }

        private string _pai_xu;//排序编号

        public string pai_xu
        {
            get { return _pai_xu; }
            set { _pai_xu = value; }
        }

        private string _xiang_xi_ci;

        public string xiang_xi_ci
        {
            get { return _xiang_xi_ci; }
            set { _xiang_xi_ci = value; }
        }

        /// <summary>
        /// Set in zhu_kong before the cache path is built from it.
        /// </summary>
        private string _wen_jian_jia;

        public string wen_jian_jia
        {
            get { return _wen_jian_jia; }
            set { _wen_jian_jia = value; }
        }

    //主控制程序
    public string zhu_kong()
    {
     
        //给出要静态化生成的文件夹名
        wen_jian_jia = "zspd\\lu_qu_cha_xun";
       
       

        // Set before shou_ye runs, since the title, keywords and channel placeholders are filled
        // from it.
        ping_dao_ming = "录取查询";
        // A posted query is answered fresh each time and is neither read from nor kept in the cache.
        if (get_url_or_form_zhi("xing_wei", "") != "")
        {
            return shou_ye() + fang_dao_ban("no", "yes");
        }
        //取出url中的本页英文名
        string pageName = Request.Url.AbsoluteUri;
        // Replace is used only to test for ".aspx?". For ".../Default.aspx?id=5" the split gives
        // ["...Default", "id=5"], and only temps[1] passes through liu_zi_mu_he_shu_zi to become
        // the cache file name. A URL with no query string always uses "Default".
        if (pageName.Replace(".aspx?", "*") != pageName)
        {
            string[] temps = pageName.Replace(".aspx?", "*").Split(new char[] { '*' });
            pageName = liu_zi_mu_he_shu_zi(temps[1]);
        }
        else
        {
            pageName = "Default";
        }

        //得到生成设置数据
        string[] temps2 = gen_xin_txt;
        // gen_xin_txt holds the interval first and the unit second; Convert.ToInt32 throws if
        // either is not a whole number.
        int jian_ge = Convert.ToInt32(temps2[0]);
        int dan_wei = Convert.ToInt32(temps2[1]);

        //在修改之前把规定时间外的删除
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(jian_ge, dan_wei, "\\" + wen_jian_jia + "\\huan_cun\\");

        //查看该页面是否已经生成过
        string test_lu_jing = "\\" + wen_jian_jia + "\\huan_cun\\";
        string test_wen_jian_ming = pageName + ".html";
        // The cached file's age, measured in the unit dan_wei, decides below whether the file is
        // reused.
        int xiu_gai_duo_jiu2 = xiu_gai_duo_jiu(dan_wei, test_lu_jing + test_wen_jian_ming);
        // The cache is reused while its age lies in [-(jian_ge-1), jian_ge-1]. With jian_ge = 3,
        // ages -2 to 2 are reused and age 3 forces a rebuild. With jian_ge = 0 the bounds become
        // -1 and 1, so every age triggers a rebuild.
        int fan_wei1 = jian_ge - 1;
        int fan_wei2 = -(jian_ge - 1);
        if (jian_ge == 1)
        {
            fan_wei2 = 0;
        }
        if (xiu_gai_duo_jiu2 > fan_wei1 || xiu_gai_duo_jiu2 < fan_wei2)//如果大于设置的时间就要覆盖重建
        {
            
            //读取当前模板形成pageStr
            pageStr = shou_ye();
            //这里生成静态文件
            try
            {
                // A failed write is ignored; the freshly built pageStr is still returned, and the
                // next request simply tries again.
                fo.writeOneFile(test_lu_jing, test_wen_jian_ming, pageStr);
            }
            catch (System.Exception)
            {

            }
        }
        else 
        {
            //从静态文件中读取出来
            pageStr = fo.readOneFile(test_lu_jing, test_wen_jian_ming);
        }
        // fang_dao_ban is appended after caching, so its output never goes into the cached file.
        return pageStr + fang_dao_ban("no", "yes");
    }

    //录取查询页
    public string shou_ye()
    {
        #region 行为参数
        // The xing_wei value picks the template set. Any other non-empty value loads no template,
        // so the later replacements run on whatever pageStr already held.
        string url_str = get_url_or_form_zhi("xing_wei", "");
        #endregion

        #region 模板
        // The templates are read first, so the company block below fills their placeholders.
        if (url_str == "")
        {
            pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
            pageStr = pageStr + fo.readOneFile("\\mo_ban\\lu_qu_cha_xun\\", "Default.html");
            pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");
        }
        else if (url_str == "lu_qu_cha_xun")
        {
            pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
            pageStr = pageStr + fo.readOneFile("\\mo_ban\\lu_qu_cha_xun\\", "cha_xun_jie_guo.html");
            pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");
        }
        #endregion

        #region 公司基本资料
        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
        // The result of Read is not checked; if there is no row with id 1, the column reads that
        // follow throw.
        OleDbDataReader myrd2 = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        myrd2.Read();
        //基本资料
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(myrd2["gong_si_qu_yu"].ToString()));
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(myrd2["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(myrd2["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(myrd2["dian_hua1"].ToString()));
        // The " - " separator is added even when dian_hua2 or dian_hua3 is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(myrd2["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(myrd2["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(myrd2["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(myrd2["bie_an"].ToString()));

        string wang_zhan_ming = huan_yuan_te_shu_fu_hao(myrd2["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);

        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(myrd2["gong_zuo_shi_jian"].ToString()));
        string yun_fei = myrd2["yun_fei"].ToString();
        string mian_yun_fei = myrd2["mian_yun_fei"].ToString();

        // Unlike the surrounding fields, the freight values go in without huan_yuan_te_shu_fu_hao.
        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
        pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(myrd2["tong_ji_dai_ma"].ToString()));
        #region qq
        // An empty QQ field removes its placeholder; otherwise it is replaced by a wpa.qq.com link
        // and image built from the number and the site name.
        if (myrd2["qq1"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq1}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + myrd2["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + myrd2["qq1"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq1}", "");
        }
        if (myrd2["qq2"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq2}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + myrd2["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + myrd2["qq2"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming +"发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq2}", "");
        }
        if (myrd2["qq3"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq3}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + myrd2["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + myrd2["qq3"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq3}", "");
        }
        #endregion
        //服务范围
        string fu_wu_fan_wei = "";
        // The service-area block is added only when the field has text, so an empty value leaves
        // no empty div behind.
        if (myrd2["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + myrd2["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);

        myrd2.Close();
        myrd2.Dispose();
        // The helper connection is closed only after the reader, and every company value has
        // already been copied into pageStr.
        guang_li_yuan.OleDbHelper2.Close();
        #endregion


        // The blank form page has no link rows, so both link placeholders are cleared.
        if (url_str == "")
        {
            //查询表单
            pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
            pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        }
        else if (url_str == "lu_qu_cha_xun")
        {
            #region 录取查询查询
            //验证码
            string yan_zheng_ma = Request.Form["yan_zheng_ma"];
            // A missing form field becomes "无", so the comparison below still runs; a missing
            // session value always fails the check.
            if (yan_zheng_ma == null)
            {
                yan_zheng_ma = "无";
            }
            if (Session["yan_zheng_ma"] == null || Session["yan_zheng_ma"].ToString() != yan_zheng_ma)//如果 2次验证码不匹配     
            {
                // On a captcha mismatch the built page is discarded and an alert plus an immediate
                // refresh back to the referrer is returned instead.
                return "<script> alert('验证码输入错误请 重新填写'); </script><meta http-equiv=refresh content='0;URL=" + HttpUtility.HtmlEncode(Request.UrlReferrer + "") + "'>";
            }
            //接收查询条件：姓名、身份证号、准考证号
            // A blank field stays "", not "0": registration and its back-office form store a blank
            // field as "0", so "0" would match another registrant's row.
            string u_name = get_url_or_form_zhi("u_name", "");
            string idnum = get_url_or_form_zhi("idnum", "");
            string t_bianhao = get_url_or_form_zhi("t_bianhao", "");

            string zhuang_tai = "";

            // Quotes are doubled before the values go into the SQL. The three conditions are
            // joined with OR, so a match on any one field is enough, and only the first row
            // returned is read.
            sql = "select u_name,zhuang_tai from [bao_ming] where u_name = '" + (u_name ?? "").Replace("'", "''") + "' or idnum = '" + (idnum ?? "").Replace("'", "''") + "' or t_bianhao = '" + (t_bianhao ?? "").Replace("'", "''") + "'";
            OleDbDataReader myrd = bao_ming.OleDbHelper27.GetDataReader(sql);

            // When a row matches, the name shown comes from the stored record, not from the form
            // input.
            if (myrd.Read())
            {
                u_name = myrd["u_name"].ToString();
                zhuang_tai = myrd["zhuang_tai"].ToString();
            }
            myrd.Close();
            myrd.Dispose();
            bao_ming.OleDbHelper27.Close();

            // An empty status means no row was found. A status other than "0" or "1" leaves
            // {$lu_qu_jie_gou} unreplaced.
            if (zhuang_tai == "")
            {
                pageStr = pageStr.Replace("{$lu_qu_jie_gou}", "抱歉没有符合的信息！！！");
            }
            else if (zhuang_tai == "0")
            {
                // The stored name is HTML-encoded before it is placed in the page.
                pageStr = pageStr.Replace("{$lu_qu_jie_gou}", "<font color=\"red\">" + HttpUtility.HtmlEncode(u_name) + "</font>你还没有被录取");
            }
            else if (zhuang_tai == "1")
            {
                pageStr = pageStr.Replace("{$lu_qu_jie_gou}", "<font color=\"red\">" + HttpUtility.HtmlEncode(u_name) + "</font>恭喜您被录取了");
            }


            #endregion
        }
        #region 公共替换

        //网站名称
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);

        //频道名称
        pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
        // The keywords and the title both reuse the channel name.
        pageStr = pageStr.Replace("{$keywords}", ping_dao_ming);

        // Appending "" turns a null shuo_ming into an empty string.
        pageStr = pageStr.Replace("{$shuo_ming}", shuo_ming + "");

        pageStr = pageStr.Replace("{$biao_ti}", ping_dao_ming);

        #endregion


        // zhu_kong receives this text and decides whether it is written to the cache.
        return pageStr;
    }


}
