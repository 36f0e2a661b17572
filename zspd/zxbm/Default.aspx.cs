/*
 * Serves one section page, either as cached HTML or by handling a form submission. zhu_kong is the
 * entry point. When the request carries a xing_wei value, it calls shou_ye directly. Otherwise it
 * derives a cache file name from the query string, prunes old cache files, and then either
 * rebuilds the page through shou_ye and writes it, or reads the cached file. shou_ye fills
 * template files with database values, or inserts a submitted registration row. zhu_kong and
 * shou_ye share pageStr, and xin_xi_lie_biao_fen_ye and zhi_zuo_url read the ye, fen_lei_id,
 * pai_xu and wen_jian_jia properties.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Data;
using System.Data.OleDb;

using DRADERO.Common;
/// <summary>
/// IRequiresSessionState is a marker interface that gives the page read/write access to session
/// state.
/// </summary>
public class _Default : PublicClass, IRequiresSessionState //继承自PublicClass，类PublicClass在App_Code里
{

    /// <summary>
    /// Backing field for ye; shou_ye fills it from the request, defaulting to "0".
    /// </summary>
    private string _ye;

    public string ye
    {
        set { _ye = value; }
        get { return _ye; }
    }
    /// <summary>
    /// Backing field for fen_lei_id; zhi_zuo_url treats "0" as not set and leaves it out of built
    /// URLs.
    /// </summary>
    private string _fen_lei_id;

    public string fen_lei_id
    {
        set { _fen_lei_id = value; }
        get { return _fen_lei_id; }
    }
    /// <summary>
    /// Backing field for pai_xu; like fen_lei_id, "0" means not set in zhi_zuo_url.
    /// </summary>
    private string _pai_xu;

    public string pai_xu
    {
        set { _pai_xu = value; }
        get { return _pai_xu; }
    }
    private string _xiang_xi_ci;

    public string xiang_xi_ci
    {
        set { _xiang_xi_ci = value; }
        get { return _xiang_xi_ci; }
    }
    /// <summary>
    /// Folder path relative to the site; it is used both for the cache directory and for links
    /// built in shou_ye and xin_xi_lie_biao_fen_ye.
    /// </summary>
    private string _wen_jian_jia;

    public string wen_jian_jia
    {
        set { _wen_jian_jia = value; }
        get { return _wen_jian_jia; }
    }
    public string zhu_kong()
    {

        // Must be set before any cache path or link is built below.
        wen_jian_jia = "zspd\\zxbm";
        ping_dao_ming = "在线报名";
        //提交的报名每次都要执行，不读也不写缓存
        if (get_url_or_form_zhi("xing_wei", "") != "")
        {
            // shou_ye returns a script response for "ti_jiao", and the current pageStr for any
            // other non-empty value.
            return shou_ye() + fang_dao_ban("no", "yes");
        }
        // The full URL becomes the cache key; the Replace-and-compare only tests whether ".aspx?"
        // occurs in it.
        string dang_qian_wei_zhi = Request.Url.AbsoluteUri;
        if (dang_qian_wei_zhi.Replace(".aspx?", "*") != dang_qian_wei_zhi)
        {
            // Example: ".../Default.aspx?fen_lei_id=3&ye=2" gives segment "fen_lei_id=3&ye=2". A
            // '*' already in the query also splits, so only text up to it is kept.
            string[] url_fen_duan = dang_qian_wei_zhi.Replace(".aspx?", "*").Split('*');
            dang_qian_wei_zhi = liu_zi_mu_he_shu_zi(url_fen_duan[1]);
        }
        else
        {
            // A bare URL with no query maps to Default.html in the cache folder.
            dang_qian_wei_zhi = "Default";//默认页面的值
        }
         // gen_xin_txt must hold at least two numeric entries; Convert.ToInt32 throws
         // FormatException on non-numeric text.
         string[] geng_xin_she_zhi = gen_xin_txt;
        int jian_ge = System.Convert.ToInt32(geng_xin_she_zhi[0]);
        int dan_wei = System.Convert.ToInt32(geng_xin_she_zhi[1]);
        // Expired files are removed before the freshness check, using the same interval and unit.
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(jian_ge, dan_wei, "\\" + wen_jian_jia + "\\huan_cun\\");
        //缓存保存在 wen_jian_jia 下的 huan_cun 目录里
        string mulu_ming = "\\" + wen_jian_jia + "\\huan_cun\\";
        string wen_jian_ming = dang_qian_wei_zhi + ".html";
        //检查缓存文件的修改时间
        int xiu_gai_duo_jiu = base.xiu_gai_duo_jiu(dan_wei, mulu_ming + wen_jian_ming);
        // The cached file is reused only while its age lies in the range -(jian_ge-1) to
        // jian_ge-1. For example, jian_ge 3 accepts -2 through 2.
        int shang_xian = jian_ge - 1;
        int xia_xian = -(jian_ge - 1);

        // With jian_ge 1, both bounds are 0, so only an age of 0 keeps the cache.
        if (jian_ge == 1)
        {
            xia_xian = 0;
        }

        if (xiu_gai_duo_jiu > shang_xian || xiu_gai_duo_jiu < xia_xian)
        {//重新生成缓存

            // shou_ye also assigns pageStr itself in its "" branch, so the value written is the
            // freshly built page.
            pageStr = shou_ye();//这边放什么，缓存什么[最好不要首尾带空格符(\t等)]--------------
            // A failed write is ignored; the freshly built page is still returned, and the next
            // request rebuilds it again.
            try
            {
                fo.writeOneFile(mulu_ming, wen_jian_ming, pageStr);
            }
            catch (Exception)
            {
            }
        }
        else
        {//显示缓存
            // Serves the stored file without touching the database.
            pageStr = fo.readOneFile(mulu_ming, wen_jian_ming);
        }

        // fang_dao_ban output is appended after caching, so it is never stored in the cache file.
        return pageStr + fang_dao_ban("no", "yes");
    }


    /// <summary>
    /// Dispatches on xing_wei. "" builds the full page into pageStr, "ti_jiao" stores a
    /// registration, and any other value returns pageStr unchanged, which is empty unless set
    /// earlier.
    /// </summary>
    public string shou_ye()
    {
        string xing_wei = get_url_or_form_zhi("xing_wei", "");
        OleDbDataReader dataReader;
        string fu_wu_fan_wei;
 string yun_fei; string mian_yun_fei;
        OleDbDataReader reader;
        switch (xing_wei)
        {
            case "":
                //---头部---
                pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
                // The page is header template, then body template, then footer; every {$...}
                // placeholder in the three is replaced below.
                pageStr = pageStr + fo.readOneFile("\\mo_ban\\bao_ming\\", "Default.html");

                //---尾部---
                pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");

                // Stored on the properties with default "0" for zhi_zuo_url; the placeholder
                // filling below does not read them.
                fen_lei_id = get_url_or_form_zhi("fen_lei_id", "0");
                ye = get_url_or_form_zhi("ye", "0");
                pai_xu = get_url_or_form_zhi("pai_xu", "0");
                //----------------------替换-------------
                


                sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
                // Reads only the settings row with id 1. If that row is missing, the column reads
                // below throw InvalidOperationException.
                dataReader = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
                dataReader.Read();
                // Text columns pass through huan_yuan_te_shu_fu_hao before insertion, while
                // yun_fei and mian_yun_fei go in as stored.
                pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(dataReader["gong_si_qu_yu"].ToString()));
                pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(dataReader["lian_xi_ren"].ToString()));
                pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(dataReader["di_zhi"].ToString()));
                pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(dataReader["dian_hua1"].ToString()));
                
                // The " - " separator is added even when dian_hua2 or dian_hua3 is empty.
                pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(dataReader["dian_hua2"].ToString()));
                pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(dataReader["dian_hua3"].ToString()));
                pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(dataReader["you_xiang"].ToString()));
                pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(dataReader["bie_an"].ToString()));
                // Kept in a variable because the QQ link texts and the later second replacement
                // reuse it.
                string wang_zhan_ming_huan_yuan = huan_yuan_te_shu_fu_hao(dataReader["wan_zhan_ming"].ToString());
                pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming_huan_yuan);
                pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(dataReader["gong_zuo_shi_jian"].ToString()));
                yun_fei = dataReader["yun_fei"].ToString();
                mian_yun_fei = dataReader["mian_yun_fei"].ToString();
                pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
                pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);
                pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(dataReader["tong_ji_dai_ma"].ToString()));
                
// A non-empty QQ number becomes a QQ chat link with a status image for that number; an empty one
// removes the placeholder. The same applies to qq2 and qq3.
if(dataReader["qq1"].ToString()!=""){
            pageStr = pageStr.Replace("{$qq1}","<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dataReader["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dataReader["qq1"].ToString() + ":41\" alt=\"点击这里给"+ wang_zhan_ming_huan_yuan+"发消息\" title=\"点击这里给"+ wang_zhan_ming_huan_yuan+"发消息\"></a>");
}else{
             pageStr = pageStr.Replace("{$qq1}","");
}
if(dataReader["qq2"].ToString()!=""){
            pageStr = pageStr.Replace("{$qq2}","<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dataReader["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dataReader["qq2"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming_huan_yuan + "发消息\" title=\"点击这里给"+ wang_zhan_ming_huan_yuan + "发消息\"></a>");
}else{
             pageStr = pageStr.Replace("{$qq2}","");
}
if(dataReader["qq3"].ToString()!=""){
              pageStr = pageStr.Replace("{$qq3}","<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dataReader["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dataReader["qq3"].ToString() + ":41\" alt=\"点击这里给"+ wang_zhan_ming_huan_yuan+"发消息\" title=\"点击这里给" +wang_zhan_ming_huan_yuan+ "发消息\"></a>");
}else{
             pageStr = pageStr.Replace("{$qq3}","");
}
                


                fu_wu_fan_wei = "";
                // The service-scope block is wrapped in a div only when the column has text;
                // otherwise the placeholder is cleared.
                if (dataReader["fu_wu_fan_wei"].ToString() != "")
                {
                    fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + dataReader["fu_wu_fan_wei"].ToString() + "</div>";
                }
                pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);

                // The reader is closed before the helper's connection is closed.
                dataReader.Close();
                dataReader.Dispose();
                guang_li_yuan.OleDbHelper2.Close();

                //---左边分类---
                string zuo_bian_fen_lei = "";
                // Categories are listed by pai_xu_id, and each one becomes a table row linking to
                // the folder with its fen_lei_id in the query.
                sql = "select id,lei_ming from [fen_lei] order by pai_xu_id asc";
                reader = zhao_sheng_pin_dao.OleDbHelper22.GetDataReader(sql);
                while (reader.Read())
                {
                    zuo_bian_fen_lei = zuo_bian_fen_lei + "<tr>";
                    zuo_bian_fen_lei = zuo_bian_fen_lei + "<td height=\"25\">·<a href=\"../../../" + wen_jian_jia + "/?fen_lei_id=" + reader["id"] + "\">" + reader["lei_ming"] + "</a></td>";
                    zuo_bian_fen_lei = zuo_bian_fen_lei + "</tr>";
                }
                reader.Close();
                reader.Dispose();
                zhao_sheng_pin_dao.OleDbHelper22.Close();
                pageStr = pageStr.Replace("{$zuo_bian_fen_lei}", zuo_bian_fen_lei);


                // Repeated replacement; it only has an effect if text inserted since the first
                // pass contains the placeholder.
                pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming_huan_yuan);
                pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
                // Keywords and title both take the section name set in zhu_kong.
                pageStr = pageStr.Replace("{$keywords}", ping_dao_ming);

                // shuo_ming stays null unless xin_xi_lie_biao_fen_ye has appended titles to it, so
                // null becomes an empty string.
                pageStr = pageStr.Replace("{$shuo_ming}", shuo_ming==null?"":shuo_ming);

                pageStr = pageStr.Replace("{$biao_ti}", ping_dao_ming);
                // Both link-row placeholders are always cleared on this page.
                pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
                pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");

                break;
            // Each posted field defaults to "0" when absent.
            case "ti_jiao":

                //----------------------POST 数据----------------
                string u_name = get_url_or_form_zhi("u_name", "0");
                string idnum = get_url_or_form_zhi("idnum", "0");
                string sex = get_url_or_form_zhi("sex", "0");
                string mingzhu = get_url_or_form_zhi("mingzhu", "0");
                string addone_id = get_url_or_form_zhi("addone_id", "0");
                string addtwo_id = get_url_or_form_zhi("addtwo_id", "0");
                string address = get_url_or_form_zhi("address", "0");
                string sjren = get_url_or_form_zhi("sjren", "0");
                string youbian = get_url_or_form_zhi("youbian", "0");
                string gtel = get_url_or_form_zhi("gtel", "0");
                string ytel = get_url_or_form_zhi("ytel", "0");
                string qq = get_url_or_form_zhi("qq", "0");

                string kebie = get_url_or_form_zhi("kebie", "0");
                string biyexiao = get_url_or_form_zhi("biyexiao", "0");
                string huikao = get_url_or_form_zhi("huikao", "0");
                string yizhiyuan = get_url_or_form_zhi("yizhiyuan", "0");
                string erzhi = get_url_or_form_zhi("erzhi", "0");
                string zhusu = get_url_or_form_zhi("zhusu", "0");
                

                //----------------------存入数据----------------
                DateTime dt = DateTime.Now;
                // The timestamp is stored as DateTime.ToString text, so its format follows the
                // server's current culture.
                string shi_jian=dt.ToString();
                // Every value, including the timestamp, passes through zhuan_yi so that each one
                // stays inside its quoted literal.
                sql = "insert into [bao_ming](u_name,idnum,sex,mingzhu,addone_id,addtwo_id,address,sjren,youbian,gtel,ytel,qq,kebie,biyexiao,huikao,yizhiyuan,erzhi,zhusu,shi_jian) values('" + zhuan_yi(u_name) + "','" + zhuan_yi(idnum) + "','" + zhuan_yi(sex) + "','" + zhuan_yi(mingzhu) + "','" + zhuan_yi(addone_id) + "','" + zhuan_yi(addtwo_id) + "','" + zhuan_yi(address) + "','" + zhuan_yi(sjren) + "','" + zhuan_yi(youbian) + "','" + zhuan_yi(gtel) + "','" + zhuan_yi(ytel) + "','" + zhuan_yi(qq) + "','" + zhuan_yi(kebie) + "','" + zhuan_yi(biyexiao) + "','" + zhuan_yi(huikao) + "','" + zhuan_yi(yizhiyuan) + "','" + zhuan_yi(erzhi) + "','" + zhuan_yi(zhusu) + "','" + zhuan_yi(shi_jian) + "')";
                bao_ming.OleDbHelper27.ExecuteCmd(sql);
                bao_ming.OleDbHelper27.Close();
                //关闭链接
                return "<script> alert('报名成功'); </script><meta http-equiv=refresh content='0;URL="+HttpUtility.HtmlEncode(Request.UrlReferrer + "")+"'>";

            // Leaves pageStr as it was; it is returned below.
            default:
                break;
        }



        return pageStr;
    }

    //单引号转义，防止拼接到SQL里出错
    private static string zhuan_yi(string zhi)
    {
        // Null becomes an empty string, and each quote is doubled, so "it's" becomes "it''s".
        return zhi == null ? "" : zhi.Replace("'", "''");
    }


    //---新闻列表---分页
    public string[] xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string an_zhao_shen_me_pai_xu, string pai_xu_fang_shi, string fen_ye_url)
    {
        //fen_ye_url js 分页时使用
        //返回新闻数据

        string[] fan_hui_shu_zu = new string[2];
        // Slot 0 receives the list table HTML; slot 1 receives the pager HTML, or stays "" when
        // everything fits on one page.
        fan_hui_shu_zu[0] = "";
        fan_hui_shu_zu[1] = ""; ;

        //第几页
        string di_ji_ye = Request.QueryString["ye"];
        // A missing ye parses as 0, but an empty ye makes Convert.ToInt32 throw FormatException
        // before the fallback below runs.
        int ye_shu = System.Convert.ToInt32(di_ji_ye);
        if (di_ji_ye == "" || di_ji_ye == null || di_ji_ye == "0")
        {
            di_ji_ye = "1";
        }
        // Missing or "0" pages fall back to page 1. Page 3 with 12 per page starts at row index
        // 24.
        int dang_qian_ye = System.Convert.ToInt32(di_ji_ye);//字符串转化数字
        int mei_ye_shu_liang = 12;//--每页"显示数据"的数量
        int kai_shi_de_di;
        kai_shi_de_di = (dang_qian_ye - 1) * mei_ye_shu_liang;

        //---操作部分---

        string cha_xun_sql = "select top 666 id,biao_ti,nei_rong,fa_bu_shi_jian,fen_lei_id from [wen_zhang] " + cha_xun_tiao_jian + " order by " + an_zhao_shen_me_pai_xu + " " + pai_xu_fang_shi;
        DataTable dataTable = zhao_sheng_pin_dao.OleDbHelper22.GetDataSet(cha_xun_sql).Tables[0];

        int zong_shu = dataTable.Rows.Count;//数据库数据行数



        int jie_shu_de_di;
        // The end index is clamped to the row count. For example, 30 rows on page 3 gives 24 to
        // 30; a start past the count produces an empty table.
        if (kai_shi_de_di + mei_ye_shu_liang > dataTable.Rows.Count)
        {
            jie_shu_de_di = dataTable.Rows.Count;
        }
        else
        {
            jie_shu_de_di = kai_shi_de_di + mei_ye_shu_liang;
        }


        fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + "<table  border=\"0\" cellpadding=\"0\" cellspacing=\"0\" wIDth=\"100%\">";
        for (int i = kai_shi_de_di; i < jie_shu_de_di; i++)
        {
            // Titles of the first three rows on this page are appended to shuo_ming,
            // comma-prefixed and cut to 80 characters, for the description placeholder.
            if (i < kai_shi_de_di + 3)
            {
                shuo_ming = shuo_ming+"," + dataTable.Rows[i]["biao_ti"].ToString();
                if(shuo_ming.Length > 80)
                {
                    shuo_ming = ti_qu_zi_fu(shuo_ming, 80);
                }
            }
            fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + "<tr onmouseover=\"className='A'\" onmouseout=\"className='V'\"><td height=\"25\">";
            // Links take the form folder/fen_lei_id/n{id}/ and open in a new window.
            fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + "·<a href='../../../../" + wen_jian_jia + "/" + dataTable.Rows[i]["fen_lei_id"].ToString() + "/n" + dataTable.Rows[i]["id"].ToString() + "/' target='_blank'  title=\"" + dataTable.Rows[i]["biao_ti"].ToString() + "\"><font color=\"#000000\">" + dataTable.Rows[i]["biao_ti"].ToString() + "</font></a>";
            // Only the date part before the first space of the publish time is shown.
            fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + " </td><td wIDth=\"*\" nowrap align=right><span  >" + dataTable.Rows[i]["fa_bu_shi_jian"].ToString().Split(' ')[0] + " </span>&nbsp;";
            fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + "</td></tr>";
            fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + "<tr><td Height=1 colspan=2 background=../../../../../../tu_pian/11.gif ></td></tr>";
        }


        dataTable.Dispose();
        zhao_sheng_pin_dao.OleDbHelper22.Close();
        //关闭链接
        fan_hui_shu_zu[0] = fan_hui_shu_zu[0] + "</table>";


        //输出分页
        if (zong_shu > mei_ye_shu_liang)
        {

            //分页前线
            fan_hui_shu_zu[1] = fan_hui_shu_zu[1] + "<div class=\"dian_pin_fen_ye\">";
            //调用分页
            fan_hui_shu_zu[1] = fan_hui_shu_zu[1] + fen_ye_lan(ye_shu, mei_ye_shu_liang, zong_shu, fen_ye_url, 8);//fen_ye_url js 分页时使用

            fan_hui_shu_zu[1] = fan_hui_shu_zu[1] + "</div>";
            //分页后线
        }
        return fan_hui_shu_zu;

    }

    //传入url值:除第一个外都需要传入&
    public string zhi_zuo_url(string dang_qian_biao_qian, string zhi)
    {
        string url = "?";
        string fu = "";
      
        if (dang_qian_biao_qian != "fen_lei_id" && fen_lei_id != "0")
        {
            url = url + fu + "fen_lei_id=" + fen_lei_id;
            fu = "&";
        }


        if (dang_qian_biao_qian != "pai_xu" && pai_xu != "0")
        {
            url = url + fu + "pai_xu=" + pai_xu;
            fu = "&";
        }



        if (dang_qian_biao_qian == "ye")
        {
            url = url + fu + "ye=" + zhi;
            fu = "&";
        }

        if (dang_qian_biao_qian == "fen_lei_id")
        {
            url = url + fu + "fen_lei_id=" + zhi;
            fu = "&";
        }
        if (dang_qian_biao_qian == "pai_xu")
        {

            url = url + fu + "pai_xu=" + zhi;
            fu = "&";


        }

        return url;

    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            // The cast throws InvalidCastException if the configured profile is not a
            // DefaultProfile.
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
    /// File helper used for both templates and cache files; every path it receives starts with a
    /// backslash and is relative.
    /// </summary>
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Shared between zhu_kong and shou_ye; it starts empty for each page instance.
    /// </summary>
    private string pageStr = string.Empty;//缓存使用
}
