/*
 * Builds the 教学管理 listing page as HTML and serves it from a per-URL cache file under
 * \jxgl\huan_cun\ while that file is young enough, rebuilding it otherwise. zhu_kong is the entry
 * point: it derives the cache file name from the query string, checks the cache age window, and on
 * a miss calls shou_ye. shou_ye joins three template files and fills their placeholders from the
 * guang_li_yuan settings row, the paged article list from xin_xi_lie_biao_fen_ye and a category
 * sidebar. zhi_zuo_url reads the fen_lei_id and pai_xu properties that shou_ye assigns, so it must
 * run after them. pageStr is shared state that each build overwrites.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;

public class _Default : PublicClass
{
    private string _ye;
    private string _fen_lei_id;
    private string _pai_xu;
    private string _xiang_xi_ci;
    private string _wen_jian_jia;

    /// <summary>
    /// fo reads and writes the template and cache files, each addressed as a folder and file name
    /// pair.
    /// </summary>
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Holds the page being built; shou_ye overwrites it, and zhu_kong then replaces it with either
    /// the fresh or the cached text.
    /// </summary>
    private string pageStr = string.Empty;

    public _Default()
    {
    }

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

    public string zhu_kong()
    {
        wen_jian_jia = "jxgl";
        base.ping_dao_ming = "教学管理";
        string ye_mian_ming = base.Request.Url.AbsoluteUri;
        // Replace changes the string only when ".aspx?" occurs, so the inequality tests for a
        // query string. The text after it, up to any later '*', goes through liu_zi_mu_he_shu_zi
        // to become the cache file name. Every request without a query string shares the "Default"
        // cache file.
        if (ye_mian_ming.Replace(".aspx?", "*") != ye_mian_ming)
        {
            string ti_huan_hou = ye_mian_ming.Replace(".aspx?", "*");
            ye_mian_ming = base.liu_zi_mu_he_shu_zi(ti_huan_hou.Split('*')[1]);
        }
        else
        {
            ye_mian_ming = "Default";
        }

        // gen_xin_txt supplies the interval in [0] and its unit in [1]; both must parse as
        // integers or Convert.ToInt32 throws.
        string[] geng_xin = base.gen_xin_txt;
        int jian_ge = Convert.ToInt32(geng_xin[0]);
        int dan_wei = Convert.ToInt32(geng_xin[1]);
        base.shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(jian_ge, dan_wei, "\\" + wen_jian_jia + "\\huan_cun\\");
        string huan_cun_mu_lu = "\\" + wen_jian_jia + "\\huan_cun\\";
        string wen_jian_ming = ye_mian_ming + ".html";
        // yi_guo_qu is the cache file's age as returned by xiu_gai_duo_jiu for unit dan_wei.
        int yi_guo_qu = base.xiu_gai_duo_jiu(dan_wei, huan_cun_mu_lu + wen_jian_ming);
        // The cache counts as fresh while the age lies in [-(jian_ge-1), jian_ge-1]. With jian_ge
        // 3 the window is -2..2, so an age of 3 rebuilds; with jian_ge 1 both bounds are 0 and
        // only age 0 is fresh.
        int shang_xian = jian_ge - 1;
        int xia_xian = -(jian_ge - 1);
        if (jian_ge == 1)
        {
            xia_xian = 0;
        }

        if (yi_guo_qu > shang_xian || yi_guo_qu < xia_xian)
        {
            pageStr = shou_ye();
            // A failed write is swallowed so the freshly built page is still returned; with no
            // cache file written, a later request rebuilds again.
            try
            {
                fo.writeOneFile(huan_cun_mu_lu, wen_jian_ming, pageStr);
            }
            catch (Exception)
            {
            }
        }
        else
        {
            pageStr = fo.readOneFile(huan_cun_mu_lu, wen_jian_ming);
        }
        // The fang_dao_ban output is appended after caching, so it is produced on every request
        // and never stored in the cache file.
        return pageStr + base.fang_dao_ban("no", "yes");
    }

    public string shou_ye()
    {
        // Header, list body and footer templates are joined first so that every later Replace
        // works on the whole page.
        pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
        pageStr += fo.readOneFile("\\mo_ban\\lie_biao\\", "Default.html");
        pageStr += fo.readOneFile("\\mo_ban\\", "wei.html");
        fen_lei_id = base.get_url_or_form_zhi("fen_lei_id", "0");
        int fen_lei_hao;
        // A non-integer fen_lei_id falls back to "0", meaning no category filter; the value is
        // later placed in the SQL where clause and in link query strings.
        if (!int.TryParse(fen_lei_id, out fen_lei_hao))
        {
            fen_lei_id = "0";
        }
        ye = base.get_url_or_form_zhi("ye", "0");
        pai_xu = base.get_url_or_form_zhi("pai_xu", "0");

        base.sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
        OleDbDataReader du_qu_qi = guang_li_yuan.OleDbHelper2.GetDataReader(base.sql);
        // Row id 1 holds the site settings; Read's result is not checked, so the field reads
        // assume that row exists.
        du_qu_qi.Read();
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["gong_si_qu_yu"].ToString()));
        pageStr = pageStr.Replace("{$lian_xi_ren}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["dian_hua1"].ToString()));
        // The " - " separator is added even when dian_hua2 or dian_hua3 is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + base.huan_yuan_te_shu_fu_hao(du_qu_qi["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + base.huan_yuan_te_shu_fu_hao(du_qu_qi["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["bie_an"].ToString()));
        string wang_zhan_ming = base.huan_yuan_te_shu_fu_hao(du_qu_qi["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["gong_zuo_shi_jian"].ToString()));
        // yun_fei and mian_yun_fei are inserted as stored, without passing through
        // huan_yuan_te_shu_fu_hao.
        string yun_fei = du_qu_qi["yun_fei"].ToString();
        string mian_yun_fei = du_qu_qi["mian_yun_fei"].ToString();
        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
        pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", base.huan_yuan_te_shu_fu_hao(du_qu_qi["tong_ji_dai_ma"].ToString()));

        // A non-empty qq field becomes a chat link and status image built from that number and the
        // site name; an empty one just removes its placeholder. qq2 and qq3 repeat the same
        // pattern.
        if (du_qu_qi["qq1"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq1}",
                "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + du_qu_qi["qq1"].ToString()
                + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + du_qu_qi["qq1"].ToString()
                + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq1}", "");
        }

        if (du_qu_qi["qq2"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq2}",
                "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + du_qu_qi["qq2"].ToString()
                + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + du_qu_qi["qq2"].ToString()
                + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq2}", "");
        }

        if (du_qu_qi["qq3"].ToString() != "")
        {
            pageStr = pageStr.Replace("{$qq3}",
                "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + du_qu_qi["qq3"].ToString()
                + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + du_qu_qi["qq3"].ToString()
                + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
        }
        else
        {
            pageStr = pageStr.Replace("{$qq3}", "");
        }

        string fu_wu_fan_wei = "";
        // The service range block, label included, appears only when the field is non-empty.
        if (du_qu_qi["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + du_qu_qi["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
        du_qu_qi.Close();
        du_qu_qi.Dispose();
        // The settings connection is closed before the article list and sidebar run their own
        // queries.
        guang_li_yuan.OleDbHelper2.Close();

        string tiao_jian = "";
        // Both branches keep the zhuang_tai = 0 filter: with fen_lei_id 5 the clause becomes "
        // where zhuang_tai = 0  and fen_lei_id = 5", and with 0 it is just the prefix.
        string qian_zhui = " where zhuang_tai = 0 ";
        if (fen_lei_id != "0")
        {
            tiao_jian = tiao_jian + qian_zhui + " and fen_lei_id = " + fen_lei_id;
            qian_zhui = "";
        }
        pai_xu = base.get_url_or_form_zhi("pai_xu", "0");
        if (tiao_jian == "")
        {
            tiao_jian = qian_zhui;
        }
        // Articles are always listed by id descending; pai_xu travels only in the generated links,
        // not in the query.
        string pai_xu_zi_duan = "id";
        string pai_xu_fang_shi = "desc";
        // For fen_lei_id 5 and pai_xu 0 the page link template is "?fen_lei_id=5&ye={$di_ji_ye}",
        // with the {$di_ji_ye} token left for fen_ye_lan.
        string[] lie_biao = xin_xi_lie_biao_fen_ye(tiao_jian, pai_xu_zi_duan, pai_xu_fang_shi, zhi_zuo_url("ye", "{$di_ji_ye}"));
        pageStr = pageStr.Replace("{$xin_xi_lie_biao}", lie_biao[0]);
        pageStr = pageStr.Replace("{$fen_ye_lan}", lie_biao[1]);

        string fen_lei_html = "";
        base.sql = "select id,lei_ming from [fen_lei] order by pai_xu_id asc";
        OleDbDataReader fen_lei_du_qu = jiao_xue_guan_li.OleDbHelper19.GetDataReader(base.sql);
        // Each category, in pai_xu_id order, becomes one table row linking back to this folder
        // with its id as fen_lei_id.
        while (fen_lei_du_qu.Read())
        {
            fen_lei_html += "<tr>";
            fen_lei_html = fen_lei_html + "<td height=\"25\">·<a href=\"../../../" + wen_jian_jia + "/?fen_lei_id="
                + fen_lei_du_qu["id"] + "\">" + fen_lei_du_qu["lei_ming"] + "</a></td>";
            fen_lei_html += "</tr>";
        }
        fen_lei_du_qu.Close();
        fen_lei_du_qu.Dispose();
        jiao_xue_guan_li.OleDbHelper19.Close();

        pageStr = pageStr.Replace("{$zuo_bian_fen_lei}", fen_lei_html);
        // Repeated so that any {$wang_zhan_ming} brought in by text inserted after the first pass
        // is also filled.
        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
        pageStr = pageStr.Replace("{$ping_dao_ming}", base.ping_dao_ming);
        pageStr = pageStr.Replace("{$keywords}", base.ping_dao_ming);
        // shuo_ming is filled while the list is built, so this step must follow
        // xin_xi_lie_biao_fen_ye; the ?? covers a null value when nothing was added to it.
        pageStr = pageStr.Replace("{$shuo_ming}", base.shuo_ming ?? "");
        pageStr = pageStr.Replace("{$biao_ti}", base.ping_dao_ming);
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        return pageStr;
    }

    /// <summary>
    /// Returns the list table in [0] and the pager in [1], at twelve rows per page, paging in
    /// memory over the rows the query returns, which its top clause caps.
    /// </summary>
    public string[] xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string an_zhao_shen_me_pai_xu, string pai_xu_fang_shi, string fen_ye_url)
    {
        string[] jie_guo = new string[] { "", "" };
        // ye is read from the query string only, whereas shou_ye also accepts a form value.
        string ye_ma = base.Request.QueryString["ye"];
        // dang_qian_ye keeps the raw value, 0 when ye is absent, empty or not a number, and goes to
        // fen_ye_lan; only ye_hao is defaulted to 1.
        int dang_qian_ye;
        int.TryParse(ye_ma, out dang_qian_ye);
        if (dang_qian_ye == 0)
        {
            ye_ma = "1";
        }
        int ye_hao = Convert.ToInt32(ye_ma);
        int mei_ye_tiao_shu = 12;
        // Page 3 gives kai_shi 24 and rows 24..35; with 30 rows jie_shu clamps to 30, and a page
        // past the end yields an empty table.
        int kai_shi = (ye_hao - 1) * mei_ye_tiao_shu;

        string cha_xun = "select top 666 id,biao_ti,nei_rong,fa_bu_shi_jian,fen_lei_id from [wen_zhang] "
            + cha_xun_tiao_jian + " order by " + an_zhao_shen_me_pai_xu + " " + pai_xu_fang_shi;
        DataTable biao = jiao_xue_guan_li.OleDbHelper19.GetDataSet(cha_xun).Tables[0];
        int zong_shu = biao.Rows.Count;
        int jie_shu;
        if (kai_shi + mei_ye_tiao_shu > biao.Rows.Count)
        {
            jie_shu = biao.Rows.Count;
        }
        else
        {
            jie_shu = kai_shi + mei_ye_tiao_shu;
        }

        jie_guo[0] += "<table  border=\"0\" cellpadding=\"0\" cellspacing=\"0\" wIDth=\"100%\">";
        for (int i = kai_shi; i < jie_shu; i++)
        {
            DataRow hang = biao.Rows[i];
            // The first three titles on the page are appended, each after a comma, to
            // base.shuo_ming, which ti_qu_zi_fu cuts to 80 once it grows longer.
            if (i < kai_shi + 3)
            {
                base.shuo_ming = base.shuo_ming + "," + hang["biao_ti"].ToString();
                if (base.shuo_ming.Length > 80)
                {
                    base.shuo_ming = base.ti_qu_zi_fu(base.shuo_ming, 80);
                }
            }
            jie_guo[0] += "<tr onmouseover=\"className='A'\" onmouseout=\"className='V'\"><td height=\"25\">";
            jie_guo[0] += "·<a href='../../../../" + wen_jian_jia + "/" + hang["fen_lei_id"].ToString()
                + "/n" + hang["id"].ToString() + "/' target='_blank'  title=\"" + hang["biao_ti"].ToString()
                + "\"><font color=\"#000000\">" + hang["biao_ti"].ToString() + "</font></a>";
            // Only the text before the first space of fa_bu_shi_jian is shown.
            jie_guo[0] += " </td><td wIDth=\"*\" nowrap align=right><span  >"
                + hang["fa_bu_shi_jian"].ToString().Split(' ')[0] + " </span>&nbsp;";
            jie_guo[0] += "</td></tr>";
            jie_guo[0] += "<tr><td Height=1 colspan=2 background=../../../../../../tu_pian/11.gif ></td></tr>";
        }
        biao.Dispose();
        jiao_xue_guan_li.OleDbHelper19.Close();
        jie_guo[0] += "</table>";

        // The pager is emitted only when there is more than one page; fen_ye_lan receives the raw
        // dang_qian_ye, which may be 0.
        if (zong_shu > mei_ye_tiao_shu)
        {
            jie_guo[1] += "<div class=\"dian_pin_fen_ye\">";
            jie_guo[1] += base.fen_ye_lan(dang_qian_ye, mei_ye_tiao_shu, zong_shu, fen_ye_url, 8);
            jie_guo[1] += "</div>";
        }
        return jie_guo;
    }

    /// <summary>
    /// Builds a query string that keeps the current fen_lei_id and pai_xu (pai_xu URL-encoded)
    /// unless one of them is the key being set, then appends dang_qian_biao_qian=zhi with zhi
    /// unencoded. With fen_lei_id "5", zhi_zuo_url("pai_xu","1") gives
    /// "?fen_lei_id=5&amp;pai_xu=1"; with nothing to keep and an unknown key it returns "?".
    /// </summary>
    public string zhi_zuo_url(string dang_qian_biao_qian, string zhi)
    {
        string url = "?";
        string lian_jie_fu = "";
        if (dang_qian_biao_qian != "fen_lei_id" && fen_lei_id != "0")
        {
            url = url + lian_jie_fu + "fen_lei_id=" + fen_lei_id;
            lian_jie_fu = "&";
        }
        if (dang_qian_biao_qian != "pai_xu" && pai_xu != "0")
        {
            url = url + lian_jie_fu + "pai_xu=" + HttpUtility.UrlEncode(pai_xu);
            lian_jie_fu = "&";
        }
        if (dang_qian_biao_qian == "ye")
        {
            url = url + lian_jie_fu + "ye=" + zhi;
            lian_jie_fu = "&";
        }
        if (dang_qian_biao_qian == "fen_lei_id")
        {
            url = url + lian_jie_fu + "fen_lei_id=" + zhi;
            lian_jie_fu = "&";
        }
        if (dang_qian_biao_qian == "pai_xu")
        {
            url = url + lian_jie_fu + "pai_xu=" + zhi;
            lian_jie_fu = "&";
        }
        return url;
    }
}
