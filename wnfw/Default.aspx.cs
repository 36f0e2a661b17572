/*
 * Builds a channel page from HTML templates and database rows, and serves it from a disk cache
 * under the folder's huan_cun directory. zhu_kong derives a cache file name from the request URL
 * and purges old cache files. It then either calls shou_ye to render the page and write it to the
 * cache, or reads the cached copy. The choice depends on whether the value from xiu_gai_duo_jiu
 * falls inside a window set by gen_xin_txt. shou_ye joins the header, body and footer templates,
 * then fills {$...} placeholders from the site settings row, the newest article and the list of
 * all articles. Both methods share the pageStr field, and zhu_kong sets wen_jian_jia before
 * calling shou_ye.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Page class that requires session state through the IRequiresSessionState marker; sql,
/// ping_dao_ming, gen_xin_txt and the string helpers it calls are inherited from PublicClass.
/// </summary>
public class _Default : PublicClass,System.Web.SessionState.IRequiresSessionState
{
    private CBF.Common.FileOper fo = new CBF.Common.FileOper();
    /// <summary>
    /// Holds the page HTML as it is assembled; shou_ye rebuilds it from the templates and zhu_kong
    /// assigns the rendered or cached text to it.
    /// </summary>
    private System.String pageStr = System.String.Empty;
    /// <summary>
    /// Backing fields for the properties below; shou_ye fills ye, fen_lei_id and pai_xu from the
    /// request with "0" as default, and zhu_kong sets wen_jian_jia.
    /// </summary>
    private string _ye;
    private string _fen_lei_id;
    private string _pai_xu;
    private string _xiang_xi_ci;
    private string _wen_jian_jia;
    public string ye
    {
        get { return _ye; }
        set { _ye = value; }
    }
    public string fen_lei_id
    {
        get { return _fen_lei_id; }
        set { _fen_lei_id = value; }
    }
    public string pai_xu
    {
        get { return _pai_xu; }
        set { _pai_xu = value; }
    }
    public string xiang_xi_ci
    {
        get { return _xiang_xi_ci; }
        set { _xiang_xi_ci = value; }
    }
    public string wen_jian_jia
    {
        get { return _wen_jian_jia; }
        set { _wen_jian_jia = value; }
    }

    /// <summary>
    /// Returns the page HTML followed by the output of fang_dao_ban("no", "yes"), taking the body
    /// from the cache file when it is inside the window.
    /// </summary>
    public string zhu_kong()
    {
        wen_jian_jia = "wnfw";
        ping_dao_ming = "为你服务";
        string wen_jian_ming=Request.Url.AbsoluteUri;
        // A URL containing ".aspx?" gets its cache name from the text after it, passed through
        // liu_zi_mu_he_shu_zi; any other URL uses "Default", so the cache file becomes
        // Default.html.
        if (wen_jian_ming.Replace(".aspx?","*")!=wen_jian_ming)
        {
            wen_jian_ming = liu_zi_mu_he_shu_zi(wen_jian_ming.Replace(".aspx?", "*").Split('*')[1]);
        }
        else
        {
            wen_jian_ming = "Default";
        }
        // gen_xin_txt needs at least two numeric entries: [0] sets the window size and [1] is a
        // unit passed to both the purge and the check; Convert.ToInt32 throws on non-numeric text.
        string[] get_gen_xin_shi_jian_ji_ge_ci = gen_xin_txt;
        int sheng_cheng_shi_jian = Convert.ToInt32(get_gen_xin_shi_jian_ji_ge_ci[0]);
        int shi_jian_dan_wei = Convert.ToInt32(get_gen_xin_shi_jian_ji_ge_ci[1]);
        // The purge runs on every request, before this page's cache file is checked.
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(sheng_cheng_shi_jian,shi_jian_dan_wei, "\\" + wen_jian_jia + "\\huan_cun\\");
        String huan_cun_lu_jing = "\\" + wen_jian_jia + "\\huan_cun\\";
        String huan_cun_wen_jian_ming = wen_jian_ming + ".html";
        int weihu_duo_jiu = xiu_gai_duo_jiu(shi_jian_dan_wei, huan_cun_lu_jing + huan_cun_wen_jian_ming);
        // With sheng_cheng_shi_jian = 5 the cached file is reused while weihu_duo_jiu is between
        // -4 and 4 and rebuilt at 5 or -5; with 1 both bounds become 0, so only 0 is accepted.
        int diyici_tiao_jian_hou = sheng_cheng_shi_jian - 1;
        int diyici_tiao_jian_qian = -(sheng_cheng_shi_jian - 1);
        if (sheng_cheng_shi_jian == 1)
        {
            diyici_tiao_jian_qian = 0;
        }
        if (weihu_duo_jiu > diyici_tiao_jian_hou || weihu_duo_jiu < diyici_tiao_jian_qian)
        {
            pageStr = shou_ye();
            // A failed cache write is swallowed, so the freshly rendered page is still returned.
            try
            {
                fo.writeOneFile(huan_cun_lu_jing, huan_cun_wen_jian_ming, pageStr);
            }
            catch (Exception)
            {               
            }
        }
        else
        {
            // Reuse path: the body comes straight from the cached file and no database query runs.
            pageStr = fo.readOneFile(huan_cun_lu_jing, huan_cun_wen_jian_ming);
        }
        return pageStr + fang_dao_ban("no", "yes");
        
    }
   

    
    /// <summary>
    /// Renders the page without caching; the templates are joined as header, body, footer, so the
    /// replacements below fill placeholders in all three.
    /// </summary>
    public string shou_ye()
    {
        pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\wen_zhang\\", "Default.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");
        // fen_lei_id is later URL-encoded into the breadcrumb's channel link.
        fen_lei_id = get_url_or_form_zhi("fen_lei_id", "0");
        ye = get_url_or_form_zhi("ye", "0");//页数
        pai_xu = get_url_or_form_zhi("pai_xu", "0");//排序
        // Site settings come from the single guang_li_yuan row with id 1, which fills the contact
        // and footer placeholders.
        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
        OleDbDataReader dr = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        dr.Read();

        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(dr["gong_si_qu_yu"].ToString()));
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(dr["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(dr["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(dr["dian_hua1"].ToString()));
        // The " - " separator is added before the second and third phone numbers whether or not
        // they are empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(dr["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(dr["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(dr["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(dr["bie_an"].ToString()));
        string wang_zhan_ming = huan_yuan_te_shu_fu_hao(dr["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(dr["gong_zuo_shi_jian"].ToString()));
        // Freight values are inserted as stored, without passing through huan_yuan_te_shu_fu_hao.
        string yun_fei = dr["yun_fei"].ToString();
        string mian_yun_fei = dr["mian_yun_fei"].ToString();
        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
        pageStr = pageStr.Replace("{$mian_yun_fei}",mian_yun_fei);
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(dr["tong_ji_dai_ma"].ToString()));
        // A chat link is built only when a number is stored. Otherwise the placeholder is removed.
        // &#038; stands for '&' inside the href.
        if (dr["qq1"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq1}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dr["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dr["qq1"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq1}", "");
        }
        if (dr["qq2"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq2}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dr["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dr["qq2"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq2}", "");
        }
        if (dr["qq3"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq3}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + dr["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + dr["qq3"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq3}", "");
        }
        string fu_wu_fan_wei = "";
        // The service-area block appears only when text is stored; otherwise its placeholder is
        // removed.
        if (dr["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + dr["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
        // All reads from dr happen above; the reader is closed before the helper's connection.
        dr.Close();
        dr.Dispose();
        guang_li_yuan.OleDbHelper2.Close();

        #region 最新文章
        // top 1 with order by id desc selects the article with the highest id as the one shown.
        sql = "select top 1 id,biao_ti,nei_rong,fa_bu_shi_jian,tu_pian1,tu_pian_miao_shu1,tu_pian2,tu_pian_miao_shu2,tu_pian3,tu_pian_miao_shu3,tu_pian4,tu_pian_miao_shu4 from [wen_zhang] order by id desc";
        OleDbDataReader wn_txt = wei_nin_fu_wu.OleDbHelper23.GetDataReader(sql);
        wn_txt.Read();
        string biao_ti = wn_txt["biao_ti"].ToString();
        string fa_bu_shi_jian = wn_txt["fa_bu_shi_jian"].ToString();
        // The image block from xian_shi_tu_pian is appended to the body before
        // huan_yuan_te_shu_fu_hao runs, so both pass through it; title and date go in unchanged.
        string nei_rong = wn_txt["nei_rong"].ToString()+ xian_shi_tu_pian(wen_jian_jia, wn_txt["tu_pian1"].ToString(), wn_txt["tu_pian_miao_shu1"].ToString(), wn_txt["tu_pian2"].ToString(), wn_txt["tu_pian_miao_shu2"].ToString(), wn_txt["tu_pian3"].ToString(), wn_txt["tu_pian_miao_shu3"].ToString(), wn_txt["tu_pian4"].ToString(), wn_txt["tu_pian_miao_shu4"].ToString());
        // The view counter is a script tag that requests liu_lan_ci_shu.aspx with this article's
        // id.
        pageStr = pageStr.Replace("{$liu_lan_ci_shu}", "<script type=\"text/javascript\" src=\"../../../../admin/shou_ye/wei_nin_fu_wu/liu_lan_ci_shu.aspx?xin_xi_id=" + wn_txt["id"].ToString() + "\"></script>");
        pageStr = pageStr.Replace("{$fa_bu_shi_jian}", fa_bu_shi_jian);
        // String.Replace fills every {$biao_ti} with the article title here, so the later
        // replacement with the channel name only reaches placeholders brought in by text inserted
        // afterwards; swapping them would change every title slot.
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti);
        pageStr = pageStr.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
        wn_txt.Close();
        wn_txt.Dispose();
        wei_nin_fu_wu.OleDbHelper23.Close();//关闭连接
        #endregion

        #region 导航文件名
        // The breadcrumb links home and to the channel filtered by the URL-encoded fen_lei_id, and
        // ends with the article title as plain text.
        string dang_qian_wei_zhi= "您所处位置：<a href=\"../../../../../../\" >首页</a> → <a href=\"../../../../" + wen_jian_jia + "/?fen_lei_id=" + HttpUtility.UrlEncode(fen_lei_id) + "\" >"+ping_dao_ming+"</a> → "+biao_ti+"";
        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);
        #endregion

        #region 显示左边文章大分类
        string innerHTML_zuo_bian_fen_lei = "";
        sql = "select id,biao_ti,fen_lei_id from [wen_zhang] order by id asc";
        OleDbDataReader wn_lie_biao = wei_nin_fu_wu.OleDbHelper23.GetDataReader(sql);
        // Each article, lowest id first, becomes a table row; for id 7 in category 2 the link is
        // ../../../wnfw/2/n7/. With no rows the placeholder is replaced by an empty string.
        while (wn_lie_biao.Read())
        {
            innerHTML_zuo_bian_fen_lei += "<tr>";
            innerHTML_zuo_bian_fen_lei += "<td height=\"25\">" + "·<a href=\"../../../" + wen_jian_jia + "/" + wn_lie_biao["fen_lei_id"] + "/n" + wn_lie_biao["id"] + "/\">" + wn_lie_biao["biao_ti"] + "</a></td>";
            innerHTML_zuo_bian_fen_lei += "</tr>";
        }
        wn_lie_biao.Close();
        wn_lie_biao.Dispose();
        wei_nin_fu_wu.OleDbHelper23.Close();//关闭连接
        pageStr = pageStr.Replace("{$zuo_bian_fen_lei}", innerHTML_zuo_bian_fen_lei);
        #endregion
        // These replacements run after all content is inserted, so they also fill placeholders
        // carried in by article text; {$keywords} reuses the channel name and both link rows are
        // blanked.
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
        pageStr = pageStr.Replace("{$keywords}", ping_dao_ming);
        pageStr = pageStr.Replace("{$shuo_ming}", (shuo_ming ?? ""));
        pageStr = pageStr.Replace("{$biao_ti}", ping_dao_ming);
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");//不需要显示
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        return pageStr;
        
    }
}
