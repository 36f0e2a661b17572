using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

/// <summary>
/// 公共类: the base page of the site, with the members its pages share.
/// </summary>
public class PublicClass : System.Web.UI.Page
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();

    /// <summary>查询语句</summary>
    public string sql { get; set; }
    /// <summary>频道名</summary>
    public string ping_dao_ming { get; set; }
    /// <summary>页面说明</summary>
    public string shuo_ming { get; set; }

    /// <summary>
    /// The pages were written for the zh-CN dates of their time, "2026-12-15 4:27:01": upload names
    /// and date folders are cut from DateTime.ToString().
    /// </summary>
    protected override void InitializeCulture()
    {
        CultureInfo zh = new CultureInfo("zh-CN");
        zh.DateTimeFormat.ShortDatePattern = "yyyy-M-d";
        Thread.CurrentThread.CurrentCulture = zh;
        base.InitializeCulture();
    }

    /// <summary>网址或表单的值: the query-string value, else the form value, else mo_ren.</summary>
    public string get_url_or_form_zhi(string ming, string mo_ren)
    {
        string zhi = Request.QueryString[ming];
        if (string.IsNullOrEmpty(zhi))
        {
            zhi = Request.Form[ming];
        }
        return string.IsNullOrEmpty(zhi) ? mo_ren : zhi;
    }

    public int get_url_or_form_zhi(string ming, int mo_ren)
    {
        int zhi;
        return int.TryParse(get_url_or_form_zhi(ming, ""), out zhi) ? zhi : mo_ren;
    }

    /// <summary>登陆状态: "已登陆" when the session marks the area lei_xing logged in.</summary>
    public string deng_lu_zhuang_tai(string lei_xing)
    {
        return Session[lei_xing] as string == "已登陆" ? "已登陆" : "未登陆";
    }

    /// <summary>来源页: the page the request came from, else this page's own path.</summary>
    public string lai_yuan_ye()
    {
        return Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : Request.Path;
    }

    /// <summary>联系总部: writes the back office's contact page to the response.</summary>
    public void lian_xi_zong_bu()
    {
        Response.Write(fo.readOneFile(@"\admin\", "lian_xi_zong_bu.html"));
    }

    /// <summary>防盗版: the copyright notice appended after each page.</summary>
    public string fang_dao_ban(string hou_tai, string qian_tai)
    {
        return "<div align=\"center\">" + (hou_tai == "yes" ? "后台管理 " : "") + "版权所有</div>";
    }

    /// <summary>确保文件存在: creates the file holding nei_rong when it is missing.</summary>
    public void que_bao_wen_jian_cun_zai(string mu_lu, string wen_jian, string nei_rong)
    {
        if (!File.Exists(DRADERO.Common.FileOper.lu_jing(mu_lu, wen_jian)))
        {
            fo.writeOneFile(mu_lu, wen_jian, nei_rong);
        }
    }

    /// <summary>
    /// 删除指定时间前的文件: deletes the files in mu_lu written shu or more units ago
    /// (dan_wei: 1 year, 2 month, 3 day, 4 hour, 5 minute, 6 second).
    /// </summary>
    public void shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(int shu, int dan_wei, string mu_lu)
    {
        if (!Directory.Exists(DRADERO.Common.FileOper.lu_jing(mu_lu, "")))
        {
            return;
        }
        foreach (string wen_jian in Directory.GetFiles(DRADERO.Common.FileOper.lu_jing(mu_lu, "")))
        {
            if (xiu_gai_duo_jiu(dan_wei, mu_lu + Path.GetFileName(wen_jian)) >= shu)
            {
                File.Delete(wen_jian);
            }
        }
    }

    /// <summary>修改多久: how many units ago the file was last written; int.MaxValue when missing.</summary>
    public int xiu_gai_duo_jiu(int dan_wei, string wen_jian)
    {
        string p = DRADERO.Common.FileOper.lu_jing(wen_jian, "");
        if (!File.Exists(p))
        {
            return int.MaxValue;
        }
        DateTime t = File.GetLastWriteTime(p);
        DateTime now = DateTime.Now;
        switch (dan_wei)
        {
            case 1: return now.Year - t.Year;
            case 2: return (now.Year - t.Year) * 12 + now.Month - t.Month;
            case 3: return (now.Date - t.Date).Days;
            case 4: return (int)(now - t).TotalHours;
            case 5: return (int)(now - t).TotalMinutes;
            default: return (int)(now - t).TotalSeconds;
        }
    }

    /// <summary>更新设置: {n, unit} of the page cache, from App_Data\gen_xin.txt.</summary>
    public string[] gen_xin_txt
    {
        get { return fo.readOneFile(@"\App_Data\", "gen_xin.txt").Trim().Split(','); }
    }

    /// <summary>html转js: a script statement that writes html into the page.</summary>
    public string html_zhuan_js(string html)
    {
        return "document.write(\"" + HttpUtility.JavaScriptStringEncode(html) + "\");";
    }

    /// <summary>留字母和数字</summary>
    public string liu_zi_mu_he_shu_zi(string s)
    {
        return Regex.Replace(s ?? "", "[^0-9A-Za-z]", "");
    }

    /// <summary>只留数字: "0" when there is none.</summary>
    public string zhi_liu_shu_zi(string s)
    {
        string shu = Regex.Replace(s ?? "", "[^0-9]", "");
        return shu == "" ? "0" : shu;
    }

    /// <summary>还原特殊符号: the stored text with its escaped symbols turned back.</summary>
    public string huan_yuan_te_shu_fu_hao(string s)
    {
        return s == null ? "" : HttpUtility.HtmlDecode(s);
    }

    /// <summary>提取字符: the first chang characters.</summary>
    public string ti_qu_zi_fu(string s, int chang)
    {
        s = s ?? "";
        return s.Length > chang ? s.Substring(0, chang) : s;
    }

    /// <summary>
    /// 分页栏: first/previous, at most xian_shi_shu page numbers around the current one, next/last;
    /// url holds {$di_ji_ye} where the page number goes. One page or none gives "".
    /// </summary>
    public string fen_ye_lan(int dang_qian_ye, int mei_ye, int zong_shu, string url, int xian_shi_shu)
    {
        int zong_ye = (zong_shu + mei_ye - 1) / mei_ye;
        if (zong_ye <= 1)
        {
            return "";
        }
        int ye = Math.Min(Math.Max(dang_qian_ye, 1), zong_ye);
        int kai_shi = Math.Max(1, Math.Min(ye - xian_shi_shu / 2, zong_ye - xian_shi_shu + 1));
        StringBuilder lan = new StringBuilder();
        lan.Append(lian_jie(url, 1, "首页") + lian_jie(url, Math.Max(ye - 1, 1), "上一页"));
        for (int i = kai_shi; i < kai_shi + xian_shi_shu && i <= zong_ye; i++)
        {
            lan.Append(i == ye ? " <b>" + i + "</b> " : lian_jie(url, i, i.ToString()));
        }
        lan.Append(lian_jie(url, Math.Min(ye + 1, zong_ye), "下一页") + lian_jie(url, zong_ye, "尾页"));
        return lan.ToString();
    }

    static string lian_jie(string url, int ye, string wen_zi)
    {
        return " <a href=\"" + url.Replace("{$di_ji_ye}", ye.ToString()) + "\">" + wen_zi + "</a> ";
    }

    /// <summary>显示图片: the article's pictures under wen_jian_jia/tu_pian with their captions.</summary>
    public string xian_shi_tu_pian(string wen_jian_jia, string tu_pian1, string miao_shu1, string tu_pian2, string miao_shu2,
        string tu_pian3, string miao_shu3, string tu_pian4, string miao_shu4)
    {
        string[] tu_pian = { tu_pian1, miao_shu1, tu_pian2, miao_shu2, tu_pian3, miao_shu3, tu_pian4, miao_shu4 };
        string html = "";
        for (int i = 0; i < tu_pian.Length; i += 2)
        {
            if (!string.IsNullOrEmpty(tu_pian[i]))
            {
                html += "<p align=\"center\"><img src=\"/" + wen_jian_jia.Replace('\\', '/') + "/tu_pian" + tu_pian[i]
                    + "\" border=\"0\"><br>" + tu_pian[i + 1] + "</p>";
            }
        }
        return html;
    }

    /// <summary>时间目录: the date folder of a time, "/2026/12/15/".</summary>
    public string shi_jian_mu_lu(string shi_jian)
    {
        return DateTime.Parse(shi_jian).ToString("/yyyy/MM/dd/");
    }

    /// <summary>顶部导航: the top navigation bar, item dang_qian ("1".."7") marked current.</summary>
    public string ding_bu_dao_hang(string dang_qian)
    {
        string[] lan_mu = { "/", "首页", "/gljg/", "管理结构", "/wnfw/", "为你服务", "/jxgl/", "教学管理",
            "/zspd/zxbm/", "在线报名", "/zspd/lu_qu_cha_xun/", "录取查询", "/zspd/zheng_shu_cha_xun/", "证书查询" };
        string html = "";
        for (int i = 0; i < lan_mu.Length; i += 2)
        {
            html += "<a href=\"" + lan_mu[i] + "\"" + ((i / 2 + 1).ToString() == dang_qian ? " class=\"dang_qian\"" : "")
                + ">" + lan_mu[i + 1] + "</a> ";
        }
        return html;
    }

    /// <summary>网站名获取: wan_zhan_ming of the settings row.</summary>
    public string wang_zhan_ming_hq()
    {
        System.Data.OleDb.OleDbDataReader dr = guang_li_yuan.OleDbHelper2.GetDataReader("select wan_zhan_ming from [guang_li_yuan] where id = 1");
        string ming = dr.Read() ? huan_yuan_te_shu_fu_hao(dr["wan_zhan_ming"].ToString()) : "";
        dr.Close();
        guang_li_yuan.OleDbHelper2.Close();
        return ming;
    }
}
