/*
 * Builds the site's home page HTML from template files and database rows, and serves it from a
 * file cache. zhu_kong names a cache file after the request's query string, or "Default" when
 * there is none, and purges old cache files. It then either rebuilds the page through zhu_han_shu
 * and writes it to the cache, or reads the stored copy; in both cases it fills in the request host
 * and appends fang_dao_ban output. zhu_han_shu joins the header, body and footer templates, then
 * replaces {$...} placeholders section by section: site settings, article lists, navigation, ads,
 * fixed keywords and title, and text and image links. The pageStr field is shared: zhu_han_shu
 * overwrites and returns it, and zhu_kong then works on that result.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using DRADERO.Common;
using guang_li_yuan;
using xin_wen_zong_heng;
using guo_ji_jiao_liu;
using jiao_xue_guan_li;
using guang_gao;

/// <summary>
/// Home page class; it takes shared helpers such as ping_dao_ming, get_url_or_form_zhi and
/// ti_qu_zi_fu from PublicClass and implements IRequiresSessionState so the request has read-write
/// session access.
/// </summary>
public class _Default : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// File helper used both to read the template files and to read and write the cached page,
    /// always addressed as a folder path plus a file name.
    /// </summary>
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Working HTML buffer; zhu_han_shu rebuilds it from the templates, and zhu_kong either assigns
    /// it that result or the cached file text.
    /// </summary>
    string pageStr = string.Empty;

    /// <summary>
    /// Backing fields for the properties below; zhu_han_shu fills the filter and paging ones from
    /// the request, each defaulting to "0" when absent, and zhu_kong sets _wen_jian_jia through its
    /// property.
    /// </summary>
    private string _ye;
    private string _keywords;
    private string _sql;
    private string _da_lei;
    private string _zi_lei;
    private string _pin_pai;
    private string _gong_xiao;
    private string _zhan_kai_zi_lei;
    private string _zi_lei_geng_duo;
    private string _pin_pai_geng_duo;
    private string _gong_xiao_geng_duo;
    private string _pai_xu;
    private string _xiang_xi_ci;
    private string _wen_jian_jia;

    /// <summary>
    /// Hides the base Profile with a typed view; the cast throws InvalidCastException if the
    /// context's profile is not a DefaultProfile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    #region  属性
    /// <summary>
    /// 首页编号
    /// </summary>
    public string ye
    {
        get { return _ye; }
        set { _ye = value; }
    }
    /// <summary>
    /// 关键字
    /// </summary>
    public string keywords
    {
        get { return _keywords; }
        set { _keywords = value; }
    }
    /// <summary>
    /// sql语句
    /// </summary>
    public string sql
    {
        get { return _sql; }
        set { _sql = value; }
    }
    /// <summary>
    /// 大类
    /// </summary>
    public string da_lei
    {
        get { return _da_lei; }
        set { _da_lei = value; }
    }
    /// <summary>
    /// 字类
    /// </summary>
    public string zi_lei
    {
        get { return _zi_lei; }
        set { _zi_lei = value; }
    }
    /// <summary>
    /// 品牌
    /// </summary>
    public string pin_pai
    {
        get { return _pin_pai; }
        set { _pin_pai = value; }
    }
    /// <summary>
    /// 功效
    /// </summary>
    public string gong_xiao
    {
        get { return _gong_xiao; }
        set { _gong_xiao = value; }
    }
    /// <summary>
    /// 展开分类
    /// </summary>
    public string zhan_kai_zi_lei
    {
        get { return _zhan_kai_zi_lei; }
        set { _zhan_kai_zi_lei = value; }
    }
    /// <summary>
    /// 字类更多
    /// </summary>
    public string zi_lei_geng_duo
    {
        get { return _zi_lei_geng_duo; }
        set { _zi_lei_geng_duo = value; }
    }
    /// <summary>
    /// 品牌更多
    /// </summary>
    public string pin_pai_geng_duo
    {
        get { return _pin_pai_geng_duo; }
        set { _pin_pai_geng_duo = value; }
    }
    /// <summary>
    /// 功效更多
    /// </summary>
    public string gong_xiao_geng_duo
    {
        get { return _gong_xiao_geng_duo; }
        set { _gong_xiao_geng_duo = value; }
    }
    /// <summary>
    /// 排序依据
    /// </summary>
    public string pai_xu
    {
        get { return _pai_xu; }
        set { _pai_xu = value; }
    }
    /// <summary>
    /// 详细词
    /// </summary>
    public string xiang_xi_ci
    {
        get { return _xiang_xi_ci; }
        set { _xiang_xi_ci = value; }
    }
    /// <summary>
    /// 文件价
    /// </summary>
    public string wen_jian_jia
    {
        get { return _wen_jian_jia; }
        set { _wen_jian_jia = value; }
    }
    #endregion 
    #region  主控
    /// <summary>
    /// 主控
    /// </summary>
    public string zhu_kong()
    {
        // With wen_jian_jia empty, the cache folder built below is "\\" + "" + "\\huan_cun\\", so
        // the folder segment is empty and the path starts with two backslashes before huan_cun.
        wen_jian_jia = "";
        ping_dao_ming = "今日推荐";//页面名字
        string dz = Request.Url.AbsoluteUri;//获取网址;
        // The cache key is the text after ".aspx?", passed through liu_zi_mu_he_shu_zi; for
        // ".../Default.aspx?ye=2" that text is "ye=2". Because of the split on '*', a '*' already
        // in the URL cuts the key at that point. A URL without a query string falls back to
        // "Default.html".
        if (dz.Replace(".aspx?", "*") != dz)
        {
            string[] s = dz.Replace(".aspx?", "*").Split('*');
            dz = liu_zi_mu_he_shu_zi(s[1]);
        }
        else
        {
            dz = "Default";
        }
        // gen_xin_txt must give at least two entries that parse as integers: the first is the
        // refresh interval and the second its unit. Otherwise Convert.ToInt32 or the index access
        // throws before any page is built.
        string[] ss = gen_xin_txt;
        int shi_jian_shu = Convert.ToInt32(ss[0]);//更新时间
        int shi_jian_dan_wei = Convert.ToInt32(ss[1]);//时间单位
        // Purging runs on every request, before the age check and whether or not this page is
        // rebuilt.
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(shi_jian_shu, shi_jian_dan_wei, "\\" + wen_jian_jia + "\\huan_cun\\");//删除指定更新时间前的文件

        string path = "\\" + wen_jian_jia + "\\huan_cun\\";
        string name = dz + ".html";
        int xgsj = xiu_gai_duo_jiu(shi_jian_dan_wei, path + name);//开始判断文件的更新时间

        // The cached file is reused only while xgsj lies between -(n-1) and n-1. For example, with
        // n = 3 the page is reused for xgsj in -2..2 and rebuilt for 3 or -3. With n = 1 both
        // bounds are 0, so only xgsj 0 reuses the file.
        int shi_jian_shu_f = shi_jian_shu - 1;
        int shi_jian_shu_f_f = -(shi_jian_shu - 1);
        if (shi_jian_shu == 1)
        {
            shi_jian_shu_f_f = 0;
        }
        if (xgsj > shi_jian_shu_f || xgsj < shi_jian_shu_f_f)
        {
            pageStr = zhu_han_shu();
            // A failed cache write is swallowed: the freshly built page is still returned, but the
            // next request rebuilds it again.
            try
            {
                fo.writeOneFile(path, name, pageStr);
            }
            catch (Exception)
            { }
        }
        else
        {
            // Reused pages skip zhu_han_shu entirely, so no database query runs and the request
            // values are never read into the properties.
            pageStr = fo.readOneFile(path, name);
        }
        // The request's host and fang_dao_ban output are added after the cache write, so they are
        // never stored in the file and reach fresh and cached pages alike.
        return pageStr.Replace("{$yu_ming}", HttpUtility.HtmlEncode(Request.Url.Host)) + fang_dao_ban("no", "yes");
    }
    /// <summary>
    /// 主函数
    /// </summary>
    /// <returns></returns>
    public string zhu_han_shu()
    {
        // The three templates are joined in header, body, footer order, so placeholders in any of
        // them are filled by the replacements below.
        pageStr = fo.readOneFile("\\mo_ban\\", "tou.html");//读取模板
        pageStr += fo.readOneFile("\\mo_ban\\shou_ye\\", "Default.html");
        pageStr += fo.readOneFile("\\mo_ban\\", "wei.html");
        #region  获取值并判断是否被提交
        // Each value comes from the URL or form, with "0" when missing, and is stored in the
        // matching property for the rest of the request.
        da_lei = get_url_or_form_zhi("da_lei", "0");
        zi_lei = get_url_or_form_zhi("zi_lei", "0");
        pin_pai = get_url_or_form_zhi("pin_pai", "0");
        gong_xiao = get_url_or_form_zhi("gong_xiao", "0");
        ye = get_url_or_form_zhi("ye", "0");
        zhan_kai_zi_lei = get_url_or_form_zhi("zhan_kai_zi_lei", "0");
        zi_lei_geng_duo = get_url_or_form_zhi("zi_lei_geng_duo", "0");
        pin_pai_geng_duo = get_url_or_form_zhi("pin_pai_geng_duo", "0");
        gong_xiao_geng_duo = get_url_or_form_zhi("gong_xiao_geng_duo", "0");
        pai_xu = get_url_or_form_zhi("pai_xu", "0");
        #endregion
        #region 全局变量处理（包括缓存问题）
        // Site-wide settings live in the single guang_li_yuan row with id 1.
        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
        OleDbDataReader dr_pei_zhi = OleDbHelper2.GetDataReader(sql);
        // The result of Read is not checked, so the row with id 1 must exist for the column reads
        // that follow.
        dr_pei_zhi.Read();
        // Most settings pass through huan_yuan_te_shu_fu_hao before insertion; yun_fei and
        // mian_yun_fei are inserted as stored.
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["gong_si_qu_yu"].ToString()));
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["dian_hua1"].ToString()));
        // The " - " separator is added even when the second or third phone number is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(dr_pei_zhi["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(dr_pei_zhi["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["bie_an"].ToString()));
        // The decoded site name is kept so the QQ link text below can reuse it.
        string wang_zhan_ming = huan_yuan_te_shu_fu_hao(dr_pei_zhi["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["gong_zuo_shi_jian"].ToString()));
        string yun_fei = dr_pei_zhi["yun_fei"].ToString();
        string mian_yun_fei = dr_pei_zhi["mian_yun_fei"].ToString();
        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
        pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(dr_pei_zhi["tong_ji_dai_ma"].ToString()));

        // A non-empty QQ number becomes a wpa.qq.com chat link and status image built from that
        // number, with &#038; as the HTML entity for '&'. An empty number simply removes the
        // placeholder. The same rule applies to qq2 and qq3.
        if (dr_pei_zhi["qq1"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq1}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dr_pei_zhi["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dr_pei_zhi["qq1"].ToString() + ":41\" alt=\"点击这里给"+wang_zhan_ming+"发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq1}", "");
        }
        if (dr_pei_zhi["qq2"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq2}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dr_pei_zhi["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dr_pei_zhi["qq2"].ToString() + ":41\" alt=\"点击这里给"+wang_zhan_ming+"发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq2}", "");
        }
        if (dr_pei_zhi["qq3"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq3}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dr_pei_zhi["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dr_pei_zhi["qq3"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq3}", "");
        }
        string fu_wu_fan_wei = "";
        // The service-range block, with its wrapper div and label, appears only when the column is
        // non-empty; otherwise the placeholder is cleared.
        if (dr_pei_zhi["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = ("<div class=\"di_nei_rong\">服务范围：" + dr_pei_zhi["fu_wu_fan_wei"].ToString() + "</div>");
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
        // Each section closes its reader, disposes it and closes the helper before the next query
        // opens a new reader.
        dr_pei_zhi.Close();
        dr_pei_zhi.Dispose();//关闭内存
        OleDbHelper2.Close();//关闭数据
        #endregion
        #region  新闻综合
        string xin_wen_zong_heng_biao_qian = "";
        // The newest 15 articles of category 8, with the highest id first.
        sql = "select top 15 id,biao_ti,fen_lei_id from [wen_zhang]  where fen_lei_id = 8 order by id desc";
        OleDbDataReader biao_qian_xwzh = OleDbHelper17.GetDataReader(sql);
        while (biao_qian_xwzh.Read())
        {
            // Each link points to xwzh/{category}/n{id}/ relative to the page. The visible text is
            // cut by ti_qu_zi_fu to 15, while the title attribute keeps the full title.
            xin_wen_zong_heng_biao_qian = xin_wen_zong_heng_biao_qian + "<li style=\"text-align:left; width:220px;margin-left:6px \"><font color=\"#FF00\">·</font> <a href=\"../../../../xwzh/" + biao_qian_xwzh["fen_lei_id"].ToString() + "/n"+biao_qian_xwzh["id"].ToString()+"/\" target=\"_blank\" class=\"\" title=\"" + biao_qian_xwzh["biao_ti"].ToString() + "\">" + ti_qu_zi_fu(biao_qian_xwzh["biao_ti"].ToString(), 15) + "</a></li>";
        }
        biao_qian_xwzh.Close();
        biao_qian_xwzh.Dispose();
        OleDbHelper17.Close();
        pageStr = pageStr.Replace("{$xin_wen_zong_heng_biao_qian}", xin_wen_zong_heng_biao_qian);
        #endregion
        #region  学院新闻（动）
        string xue_yuan_xin_wen_biao_qian = "";
        // Same pattern for category 11: the top 8 by id, with titles cut to 18.
        sql = "select top 8 id,biao_ti,fen_lei_id from [wen_zhang]  where fen_lei_id = 11 order by id desc";
        OleDbDataReader biao_qian_xue_yuan_xin_wen = OleDbHelper17.GetDataReader(sql);
        while (biao_qian_xue_yuan_xin_wen.Read())
        {
            xue_yuan_xin_wen_biao_qian = xue_yuan_xin_wen_biao_qian + "<LI ><font color=\"#016a9f\">·</font><a href=\"../../../../xwzh/" + biao_qian_xue_yuan_xin_wen["fen_lei_id"].ToString() + "/n"+biao_qian_xue_yuan_xin_wen["id"].ToString()+"/\" target=\"_blank\" class=\"\" title=\"" + biao_qian_xue_yuan_xin_wen["biao_ti"].ToString() + "\">" + ti_qu_zi_fu(biao_qian_xue_yuan_xin_wen["biao_ti"].ToString(), 18) + "</a></LI>";
        }
        biao_qian_xue_yuan_xin_wen.Close();
        biao_qian_xue_yuan_xin_wen.Dispose();
        OleDbHelper17.Close();
        pageStr = pageStr.Replace("{$xue_yuan_xin_wen_biao_qian}", xue_yuan_xin_wen_biao_qian);
        #endregion
        #region  教学动态
        string jiao_xue_dong_tai_biao_qian = "";
        // Table rows for category 9: the newest 8 with their publish time, titles cut to 28.
        sql = "select top 8 id,biao_ti,fen_lei_id,fa_bu_shi_jian from [wen_zhang]  where fen_lei_id = 9 order by id desc";//降序
        OleDbDataReader biao_qian_jiao_xue_dong_tai = OleDbHelper17.GetDataReader(sql);             //读取SQL语句
        while (biao_qian_jiao_xue_dong_tai.Read())
        {
            jiao_xue_dong_tai_biao_qian = jiao_xue_dong_tai_biao_qian + "<tr class=\"td-bottom\">";
            jiao_xue_dong_tai_biao_qian = jiao_xue_dong_tai_biao_qian + "<td height=\"30\" width=360 class=\"td-bottom\"><a href=\"../../../../xwzh/" + biao_qian_jiao_xue_dong_tai["fen_lei_id"].ToString() + "/n" + biao_qian_jiao_xue_dong_tai["id"].ToString()+"/\" target=\"_blank\" class=\"\" title=\"" + biao_qian_jiao_xue_dong_tai["biao_ti"].ToString() + "\">" + ti_qu_zi_fu(biao_qian_jiao_xue_dong_tai["biao_ti"].ToString(),28)+ "</a></td>";
            // Split(' ')[0] keeps only the text before the first space of the formatted publish
            // time, which drops the time-of-day part.
            jiao_xue_dong_tai_biao_qian = jiao_xue_dong_tai_biao_qian + "<td height=\"30\" class=\"td-bottom\">" + biao_qian_jiao_xue_dong_tai["fa_bu_shi_jian"].ToString().Split(' ')[0]+ "</td>";
            jiao_xue_dong_tai_biao_qian = jiao_xue_dong_tai_biao_qian + "</tr>";
        }
        biao_qian_jiao_xue_dong_tai.Close();
        biao_qian_jiao_xue_dong_tai.Dispose();
        OleDbHelper17.Close();
        pageStr = pageStr.Replace("{$jiao_xue_dong_tai_biao_qian}", jiao_xue_dong_tai_biao_qian);
        #endregion
        #region 就业动态
        string jiu_ye_dong_tai_biao_qian = "";
        // Category 15 through OleDbHelper18, linked under gjjl/ rather than xwzh/.
        sql = "select top 8 id,biao_ti,fen_lei_id,fa_bu_shi_jian from [wen_zhang]  where fen_lei_id = 15 order by id desc";//降序
        OleDbDataReader biaoqian_jiuyedongtai = OleDbHelper18.GetDataReader(sql);             //读取SQL语句
        while (biaoqian_jiuyedongtai.Read())
        {
            jiu_ye_dong_tai_biao_qian = jiu_ye_dong_tai_biao_qian + "<LI>·<a href=\"../../../../gjjl/" + biaoqian_jiuyedongtai["fen_lei_id"].ToString() + "/n" + biaoqian_jiuyedongtai["id"].ToString()+"/\" target=\"_blank\" class=\"\" title=\"" + biaoqian_jiuyedongtai["biao_ti"].ToString() + "\">" + ti_qu_zi_fu(biaoqian_jiuyedongtai["biao_ti"].ToString(), 16) + "</a></LI>";
        }
        biaoqian_jiuyedongtai.Close();
        biaoqian_jiuyedongtai.Dispose();
        OleDbHelper18.Close();
        pageStr = pageStr.Replace("{$jiu_ye_dong_tai_biao_qian}", jiu_ye_dong_tai_biao_qian);
        #endregion
        #region 就业指导
        string jiu_ye_zhi_dao_biao_qian = "";
        // Category 16, with the same list format and gjjl/ links as the section above.
        sql = "select top 8 id,biao_ti,fen_lei_id,fa_bu_shi_jian from [wen_zhang]  where fen_lei_id = 16 order by id desc";//降序
        OleDbDataReader biao_qian_jiu_ye_zhi_dao = OleDbHelper18.GetDataReader(sql);             //读取SQL语句
        while (biao_qian_jiu_ye_zhi_dao.Read())
        {
            jiu_ye_zhi_dao_biao_qian = jiu_ye_zhi_dao_biao_qian + "<LI>·<a href=\"../../../../gjjl/" + biao_qian_jiu_ye_zhi_dao["fen_lei_id"].ToString() + "/n" + biao_qian_jiu_ye_zhi_dao["id"].ToString()+"/\" target=\"_blank\" class=\"\" title=\"" + biao_qian_jiu_ye_zhi_dao["biao_ti"].ToString() + "\">" + ti_qu_zi_fu(biao_qian_jiu_ye_zhi_dao["biao_ti"].ToString(), 16) + "</a></LI>";
        }
        biao_qian_jiu_ye_zhi_dao.Close();
        biao_qian_jiu_ye_zhi_dao.Dispose();
        OleDbHelper18.Close();
        pageStr = pageStr.Replace("{$jiu_ye_zhi_dao_biao_qian}", jiu_ye_zhi_dao_biao_qian);
        #endregion
        #region 教学管理
        string jiao_xue_guan_li_biao_qian = "";
        // Table rows linked under jxgl/, with titles cut to 29 and the date trimmed as in the
        // table above.
        sql = "select top 8 id,biao_ti,fen_lei_id,fa_bu_shi_jian from [wen_zhang]  where fen_lei_id = 15 order by id desc";//降序
        OleDbDataReader jiao_xue_guan_li = OleDbHelper19.GetDataReader(sql);             //读取SQL语句
        while (jiao_xue_guan_li.Read())
        {
            jiao_xue_guan_li_biao_qian = jiao_xue_guan_li_biao_qian + "<tr class=\"td-bottom\">";
            jiao_xue_guan_li_biao_qian = jiao_xue_guan_li_biao_qian + "<td height=\"30\" width=360 class=\"td-bottom\" align=\"left\"><a href=\"../../../../jxgl/" + jiao_xue_guan_li["fen_lei_id"].ToString() + "/n" + jiao_xue_guan_li["id"].ToString()+"/\" target=\"_blank\" class=\"\" title=\"" + jiao_xue_guan_li["biao_ti"].ToString() + "\">" + ti_qu_zi_fu(jiao_xue_guan_li["biao_ti"].ToString(), 29) + "</a></td>";
            jiao_xue_guan_li_biao_qian = jiao_xue_guan_li_biao_qian + "<td height=\"30\" class=\"td-bottom\">" + jiao_xue_guan_li["fa_bu_shi_jian"].ToString().Split(' ')[0] + "</td>";
            jiao_xue_guan_li_biao_qian = jiao_xue_guan_li_biao_qian + "</tr>";
        }
        jiao_xue_guan_li.Close();
        jiao_xue_guan_li.Dispose();
        OleDbHelper19.Close();
        pageStr = pageStr.Replace("{$jiao_xue_guan_li_biao_qian}", jiao_xue_guan_li_biao_qian);
        #endregion
        #region 导航（动）
        // The top navigation comes from ding_bu_dao_hang with an empty argument.
        pageStr = pageStr.Replace("{$d_d_h_shang}", ding_bu_dao_hang(""));
        #endregion

        #region 广告宣传
        string guang_gao_gif = "";
        string guang_gao_link = "";
        string guang_gao_ming = "";
        string guang_gao_gengxin = "";
        int ss_gggl = 0;
        // Up to 12 ads placed at position 2.
        sql = "select top 12 guang_gao_ming,guang_gao_gif,guang_gao_link from [guang_gao] where guang_gao_wei_zhi = 2";
        OleDbDataReader dian_GG_GGGL = OleDbHelper13.GetDataReader(sql);
        while (dian_GG_GGGL.Read())
        {

            guang_gao_gengxin = guang_gao_gengxin + "<a href=\"" + dian_GG_GGGL["guang_gao_link"].ToString() + "\" target=\"_blank\"><a target=\"_blank\" href=\""+dian_GG_GGGL["guang_gao_link"].ToString()+"\"><img src=\"../../admin/guang_gao_guang_li/up/ImgUpload/" + dian_GG_GGGL["guang_gao_gif"].ToString() + "\" alt=\"" + dian_GG_GGGL["guang_gao_ming"].ToString() + "\" width=\"980\" height=\"100\" border=\"0\"></a>";
            // The three ad lists are joined with '|' and only the first item has no leading
            // separator. Rows A and B give "gifA|gifB", and the link and name lists follow the
            // same pattern.
            if (ss_gggl == 0)
            {
                guang_gao_gif = guang_gao_gif + "../../../../../admin/guang_gao_guang_li/up/ImgUpload/" + dian_GG_GGGL["guang_gao_gif"].ToString();
                guang_gao_link = guang_gao_link + dian_GG_GGGL["guang_gao_link"].ToString();
                guang_gao_ming = guang_gao_ming + ti_qu_zi_fu(dian_GG_GGGL["guang_gao_ming"].ToString(), 8);
            }
            else
            {
                guang_gao_gif = guang_gao_gif + "|../../../../../admin/guang_gao_guang_li/up/ImgUpload/" + dian_GG_GGGL["guang_gao_gif"].ToString();
                guang_gao_link = guang_gao_link + "|" + dian_GG_GGGL["guang_gao_link"].ToString();
                guang_gao_ming = guang_gao_ming + "|" + ti_qu_zi_fu(dian_GG_GGGL["guang_gao_ming"].ToString(), 8);
            }
            ss_gggl = ss_gggl + 1;

        }
        dian_GG_GGGL.Close();
        dian_GG_GGGL.Dispose();
        OleDbHelper13.Close();
        // The three lists stay aligned by position, so a '|' inside a stored link or name would
        // shift every later entry.
        pageStr = pageStr.Replace("{$guang_gao_gif}", guang_gao_gif);
        pageStr = pageStr.Replace("{$guang_gao_link}", guang_gao_link);
        pageStr = pageStr.Replace("{$guang_gao_ming}", guang_gao_ming);
        #endregion
        #region 换网站名
        // The earlier replacement has already removed every {$wang_zhan_ming} in the templates, so
        // this pass only fills occurrences carried in by text inserted after it.
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming_hq());
        #endregion
        #region 换关键字
        // Keywords and title are fixed text, not read from the settings row.
        pageStr = pageStr.Replace("{$keywords}", "示例学府,示例学府招聘,示例学府校长,示例学府论坛,示例学府就业网   示例学府工程分校   示例学府图书馆");
        #endregion
        #region 换说明
        // A null shuo_ming becomes an empty string, which removes the placeholder.
        pageStr = pageStr.Replace("{$shuo_ming}", shuo_ming??"");
        #endregion
        #region 换标题
        pageStr = pageStr.Replace("{$biao_ti}", "示例学府,示例学府招聘,示例学府校长,示例学府论坛,示例学府就业网   示例学府工程分校   示例学府图书馆");
        #endregion
        #region 换域名
        // {$yu_ming} stays in the kept copy; zhu_kong fills it with each request's own host.
        #endregion
        #region  首页文字友情链接（包括动态生成）
        sql = "select top 30 link_ming,link_url from [link] where lian_jie_lei_xing = 0";
        // Up to 30 text links of type 0, grouped into di_nei_rong row divs.
        OleDbDataReader youqing = OleDbHelper2.GetDataReader(sql);             //读取SQL语句
        string ling_s = "<div class=\"di_nei_rong\">";
        string dang_qian_hang = "";
        int buhang = 0;
        while (youqing.Read())
        {
            // A new row starts when the link names already in the current row exceed 60
            // characters. With 25-character names, the row totals 25, 50 and then 75, so the
            // fourth link opens a new row.
            if (dang_qian_hang.Length > 60)
            {
                ling_s = ling_s + "</div><div class=\"di_nei_rong\">";
                dang_qian_hang = "";
            }

            // Only the first link overall gets the you_qing_link1 class and the "友情链接：" label; all
            // later links use you_qing_link.
            if (buhang == 0)
            {
                ling_s = ling_s + "<div class=\"you_qing_link1\">友情链接：";
            }
            else
            {
                ling_s = ling_s + "<div class=\"you_qing_link\">";
            }
            dang_qian_hang = dang_qian_hang + youqing["link_ming"].ToString();
            ling_s = ling_s + "<a href=\"" + youqing["link_url"].ToString() + "\" target=\"_blank\">" + youqing["link_ming"].ToString() + "</a></div>";
            buhang = buhang + 1;
        }
        youqing.Close();
        youqing.Dispose();
        OleDbHelper2.Close();
        ling_s = ling_s + "</div>";
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", ling_s);
        #endregion
        #region  首页图片友情链接（包括动态生成）
        // Image links of type 1. The counter check breaks out before a tenth item is added, so at
        // most nine are shown.
        sql = "select link_ming,link_url,tu_pian_url from [link] where lian_jie_lei_xing = 1";
        OleDbDataReader tupian = OleDbHelper2.GetDataReader(sql);             //读取SQL语句
        string ling = "<div class=\"di_nei_rong\">";
        buhang = 0;
        while (tupian.Read())
        {
            if (buhang == 9)
            {
                break;
            }

            if (buhang == 0)
            {
                ling = ling + "<div class=\"you_qing_link1\">";
            }
            else
            {
                ling = ling + "<div class=\"you_qing_link\">";
            }

            // Each image is drawn at a fixed 88 by 31 size, with the link name as its alt text.
            ling = ling + "<a href=\"" + tupian["link_url"].ToString() + "\" target=\"_blank\"><img src=\"" + tupian["tu_pian_url"].ToString() + "\" width=\"88\" height=\"31\" border=\"0\" alt=\"" + tupian["link_ming"].ToString() + "\"></a></div>";

            buhang = buhang + 1;
        }
        tupian.Close();
        tupian.Dispose();
        OleDbHelper2.Close();
        ling = ling + "</div>";
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", ling);
        // An empty link section leaves only an empty di_nei_rong wrapper. This removes such
        // wrappers from either link section, and from anywhere else in the page.
        pageStr = pageStr.Replace("<div class=\"di_nei_rong\"></div>","");
        #endregion
        // The finished HTML is both returned and left in pageStr, which zhu_kong then caches and
        // serves.
        return pageStr;
    }
    #endregion  主控
}
