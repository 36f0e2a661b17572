/*
 * Serves a channel page from a per-URL HTML cache, rebuilding it from templates and two OLE DB
 * databases when the cached copy is outside the refresh window. zhu_kong is the entry point. It
 * derives a cache file name from the query string and purges old cache files. It then either reads
 * the cached HTML or calls shou_ye to build and save a fresh copy. shou_ye fills the header, body
 * and footer templates with site settings, the newest article and a list of links to every
 * article. Both methods write the shared pageStr field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using DRADERO.Common;

/// <summary>
/// The unqualified members used below, such as ping_dao_ming, sql, shuo_ming, gen_xin_txt and the
/// helper methods, are not declared here, so they are inherited from PublicClass.
/// </summary>
public class _Default : PublicClass
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Shared buffer: shou_ye overwrites it with the built page, and zhu_kong overwrites it again
    /// with either that page or the cached file.
    /// </summary>
    private string pageStr = string.Empty;

    private string _ye;
    private string _fen_lei_id;
    private string _pai_xu;
    private string _xiang_xi_ci;
    private string _wen_jian_jia;


    public string ye {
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



    public string zhu_kong()
    {
        // Both values are set before anything else because the cache path, the template links and
        // the breadcrumb in shou_ye all read them.
        wen_jian_jia = "gljg";
        ping_dao_ming = "管理结构";

        string url = Request.Url.AbsoluteUri;
        // Replacing ".aspx?" changes the string only when a query string is present, so this
        // comparison tests whether the URL has one.
        if (url.Replace(".aspx?", "*") != url)
        {
            // For ".../Default.aspx?fen_lei_id=3", the text between the first and second '*' is
            // "fen_lei_id=3". The result of liu_zi_mu_he_shu_zi on it becomes the cache file name.
            // Without a query string the name is "Default".
            url = liu_zi_mu_he_shu_zi(url.Replace(".aspx?", "*").Split('*')[1]);
        }
        else
        {
            url = "Default";
        }
        // gen_xin_txt must give the span first and its unit second; Convert.ToInt32 throws if
        // either is not a whole number.
        string[] gen_xin_she_zhi = gen_xin_txt;
        int gen_xin_shu = Convert.ToInt32(gen_xin_she_zhi[0]);
        int gen_xin_dan_wei = Convert.ToInt32(gen_xin_she_zhi[1]);

        // Stale files are purged before the age check, so the file checked below may have just
        // been removed.
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(gen_xin_shu, gen_xin_dan_wei, @"\" + wen_jian_jia + @"\huan_cun\");
        string path = @"\" + wen_jian_jia + @"\huan_cun\";
        string filename = url + ".html";
        int weiYuHuanCunShiJianWeiShu = 0;
        // Gets a number for this cache file, expressed in the configured unit, which is compared
        // with the refresh window below.
        weiYuHuanCunShiJianWeiShu = xiu_gai_duo_jiu(gen_xin_dan_wei, path + filename);
        // The accepted window is -(n-1) to n-1. For n=3 it is -2..2, so a value of 3 rebuilds the
        // page. For n=1 the lower bound is forced to 0, so any value other than 0 rebuilds.
        int t_shi_jian = gen_xin_shu - 1;
        int f_shi_jian = -(gen_xin_shu - 1);
        if (gen_xin_shu == 1)
        {
            f_shi_jian = 0;
        }
        if (weiYuHuanCunShiJianWeiShu > t_shi_jian || weiYuHuanCunShiJianWeiShu < f_shi_jian)
        {
            pageStr = shou_ye();
            try
            {
                // A failed write is ignored. The fresh page is still returned but is not cached,
                // so the next request rebuilds it again.
                fo.writeOneFile(path, filename, pageStr);
            }
            catch (Exception) { }
        }
        else
        {
            pageStr = fo.readOneFile(path, filename);
        }

        // The fang_dao_ban output is appended on both paths and is never written into the cache
        // file.
        return pageStr + fang_dao_ban("no", "yes");

    }

    public string shou_ye()
    {
        // The header, body and footer templates are joined first so that every placeholder below
        // is replaced across the whole page in one pass.
        pageStr = fo.readOneFile(@"\mo_ban\wen_zhang\", "tou.html");
        pageStr += fo.readOneFile(@"\mo_ban\wen_zhang\", "Default.html");
        pageStr += fo.readOneFile(@"\mo_ban\", "wei.html");


        // "0" is the fallback passed in when the request does not supply the value. fen_lei_id
        // later goes into the breadcrumb link.
        fen_lei_id = get_url_or_form_zhi("fen_lei_id", "0");
        ye = get_url_or_form_zhi("ye", "0");//当前页
        pai_xu = get_url_or_form_zhi("pai_xu", "0");


        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
        // Only the settings row with id 1 is read. Every column below comes from that single row.
        OleDbDataReader drPeiZhi = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        drPeiZhi.Read();
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(drPeiZhi["gong_si_qu_yu"].ToString()));
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(drPeiZhi["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(drPeiZhi["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(drPeiZhi["dian_hua1"].ToString()));
        // The " - " separator is added in front of dian_hua2 and dian_hua3 whether or not the
        // stored number is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(drPeiZhi["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(drPeiZhi["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(drPeiZhi["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(drPeiZhi["bie_an"].ToString()));
        string wang_zhan_ming = huan_yuan_te_shu_fu_hao(drPeiZhi["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(drPeiZhi["gong_zuo_shi_jian"].ToString()));
        // The freight values are inserted as stored, without passing through
        // huan_yuan_te_shu_fu_hao like the other settings.
        string yun_fei = drPeiZhi["yun_fei"].ToString();
        string mian_yun_fei = drPeiZhi["mian_yun_fei"].ToString();
        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
        pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(drPeiZhi["tong_ji_dai_ma"].ToString()));

        // A non-empty QQ number becomes a chat link plus a status image built from that number and
        // the site name. An empty one removes the placeholder. The same pattern repeats for qq2
        // and qq3.
        if (drPeiZhi["qq1"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq1}", @"<a target=""_blank"" href=""http://wpa.qq.com/msgrd?v=3&#038;uin=" + drPeiZhi["qq1"].ToString() + @"&#038;site=qq&#038;menu=yes""><img border=""0"" src=""http://wpa.qq.com/pa?p=2:" + drPeiZhi["qq1"].ToString() + @":41"" alt=""点击这里给" + wang_zhan_ming + @"发消息"" title=""点击这里给" + wang_zhan_ming + @"发消息""></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq1}", "");
        }
        if (drPeiZhi["qq2"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq2}", @"<a target=""_blank"" href=""http://wpa.qq.com/msgrd?v=3&#038;uin=" + drPeiZhi["qq2"].ToString() + @"&#038;site=qq&#038;menu=yes""><img border=""0"" src=""http://wpa.qq.com/pa?p=2:" + drPeiZhi["qq2"].ToString() + @":41"" alt=""点击这里给" + wang_zhan_ming + @"发消息"" title=""点击这里给" + wang_zhan_ming + @"发消息""></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq2}", "");
        }
        if (drPeiZhi["qq3"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq3}", @"<a target=""_blank"" href=""http://wpa.qq.com/msgrd?v=3&#038;uin=" + drPeiZhi["qq3"].ToString() + @"&#038;site=qq&#038;menu=yes""><img border=""0"" src=""http://wpa.qq.com/pa?p=2:" + drPeiZhi["qq3"].ToString() + @":41"" alt=""点击这里给" + wang_zhan_ming + @"发消息"" title=""点击这里给" + wang_zhan_ming + @"发消息""></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq3}", "");
        }

        string fu_wu_fan_wei = "";
        // The service-area block is emitted only when the column has text, so an empty value
        // leaves no empty div.
        if (drPeiZhi["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + drPeiZhi["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
        // The reader and the helper connection are closed before the other database is queried.
        drPeiZhi.Close(); drPeiZhi.Dispose(); guang_li_yuan.OleDbHelper2.Close();

        // Top 1 ordered by id descending picks the article with the highest id.
        sql = "select top 1 id,biao_ti,nei_rong,fa_bu_shi_jian,tu_pian1,tu_pian_miao_shu1,tu_pian2,tu_pian_miao_shu2,tu_pian3,tu_pian_miao_shu3,tu_pian4,tu_pian_miao_shu4 from [wen_zhang] order by id desc";
        OleDbDataReader drWenZhang = guan_li_jie_gou.OleDbHelper24.GetDataReader(sql);
        drWenZhang.Read();
        string biao_ti = drWenZhang["biao_ti"].ToString();
        string fa_bu_shi_jian = drWenZhang["fa_bu_shi_jian"].ToString();
        string nei_rong = drWenZhang["nei_rong"].ToString();
        nei_rong += xian_shi_tu_pian(wen_jian_jia, drWenZhang["tu_pian1"].ToString(), drWenZhang["tu_pian_miao_shu1"].ToString(), drWenZhang["tu_pian2"].ToString(), drWenZhang["tu_pian_miao_shu2"].ToString(), drWenZhang["tu_pian3"].ToString(), drWenZhang["tu_pian_miao_shu3"].ToString(), drWenZhang["tu_pian4"].ToString(), drWenZhang["tu_pian_miao_shu4"].ToString());
        // The view-count script receives the article id through its xin_xi_id query parameter.
        pageStr = pageStr.Replace("{$liu_lan_ci_shu}", "<script type=\"text/javascript\" src=\"../../../../admin/shou_ye/guan_li_jie_gou/liu_lan_ci_shu.aspx?xin_xi_id=" + drWenZhang["id"].ToString() + "\"></script>");
        pageStr = pageStr.Replace("{$fa_bu_shi_jian}", fa_bu_shi_jian);
        // Title and date are replaced before the article body is inserted. Any {$biao_ti} inside
        // the body therefore survives here and is later filled with the channel name.
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti);
        pageStr = pageStr.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
        drWenZhang.Close(); drWenZhang.Dispose(); guan_li_jie_gou.OleDbHelper24.Close();

        //当前位置Info
        string dang_qian_wei_zhi = "您所处位置：<a href=\"../../../../../../\" >首页</a> → <a href=\"../../../../" + wen_jian_jia + "/?fen_lei_id=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(fen_lei_id)) + "\" >" + ping_dao_ming + "</a> → " + biao_ti;
        // fen_lei_id is URL-encoded and then attribute-encoded for the link, while the article
        // title is inserted as read.
        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);

        string zuo_bian_fen_lei = "";

        // Lists all articles in ascending id order. Each row links to gljg/{fen_lei_id}/n{id}/
        // relative to the page.
        sql = "select id,biao_ti,fen_lei_id from [wen_zhang] order by id asc";
        OleDbDataReader drLieBiao = guan_li_jie_gou.OleDbHelper24.GetDataReader(sql);
        while (drLieBiao.Read())
        {
            zuo_bian_fen_lei += "<tr>";
            zuo_bian_fen_lei += "<td height=\"25\">·<a href=\"../../../" + wen_jian_jia + "/" + drLieBiao["fen_lei_id"] + "/n" + drLieBiao["id"] + "/\">" + drLieBiao["biao_ti"] + "</a></td>";
            zuo_bian_fen_lei += "</tr>";
        }
        drLieBiao.Close();
        drLieBiao.Dispose();
        guan_li_jie_gou.OleDbHelper24.Close();
        pageStr = pageStr.Replace("{$zuo_bian_fen_lei}", zuo_bian_fen_lei);
        // {$wang_zhan_ming} was already replaced earlier. This second pass fills copies brought in
        // by text inserted afterwards, such as the article body.
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
        pageStr = pageStr.Replace("{$keywords}", ping_dao_ming);
        pageStr = pageStr.Replace("{$shuo_ming}", shuo_ming == null ? "" : shuo_ming);
        // String.Replace already consumed every earlier {$biao_ti}, so the channel name lands only
        // in occurrences introduced after the title replacement.
        pageStr = pageStr.Replace("{$biao_ti}", ping_dao_ming);
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");

        return pageStr;
    }
}
