/*
 * Drives the back office as a logged-in Browser. Department categories are added, renamed, deleted
 * and paged, and the static generator is stepped by following its meta-refresh URLs. Pictures are
 * posted back through the upload page's own WebForms form. Zhao is the shared extractor: it takes
 * a pattern's first group, HTML-decodes it, and fails with the whole page when the pattern is
 * absent. Form actions and links are always read from the served page, never built, so the tests
 * follow whatever the pages emit.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;

/// <summary>Back office: department categories, static article pages, picture uploads.</summary>
[TestFixture]
public class HouTaiWenZhangTests
{
    const string FenLei = "/admin/shou_ye/yuan_xi_she_zhi/fen_lei/";
    /// <summary>
    /// Each pair names a channel's database and admin folder, then its public folder.
    /// </summary>
    static readonly string[][] PinDao = { new[] { "calnorio", "quasarel" }, new[] { "jiao_xue_guan_li", "jxgl" } };
    /// <summary>
    /// Same pairing, for the channels whose upload page is tested.
    /// </summary>
    static readonly string[][] ShangChuan = { new[] { "xiao_yuan_wen_hua", "xywh" }, new[] { "jiao_xue_guan_li", "jxgl" },
        new[] { "zhao_sheng_pin_dao", "zspd" } };

    static Browser Deng_lu()
    {
        Browser b = new Browser();
        b.Deng_lu();
        return b;
    }

    static string Zhao(string html, string moshi)
    {
        Match m = Regex.Match(html, moshi);
        Assert.IsTrue(m.Success, moshi + " not in: " + html);
        // Decoding turns &amp; in action and href values back into &, ready to request.
        return WebUtility.HtmlDecode(m.Groups[1].Value);
    }

    static void Shan_mu_lu(string p)
    {
        if (Directory.Exists(Site.Path(p))) Directory.Delete(Site.Path(p), true);
    }

    [Test]
    public void A_category_is_added_renamed_and_deleted_through_the_pages()
    {
        Site.Sql("yuan_xi_she_zhi", "delete from fen_lei");
        Browser b = Deng_lu();
        // The add form's action is read from the page. Posting to it answers with the list showing
        // the new category.
        string tian_jia = Zhao(b.Get(FenLei + "?xing_wei=tian_jia"), "action=\"([^\"]*)\"");
        StringAssert.Contains(">计算机系</a>", b.Post(FenLei + tian_jia, "lei_ming", "计算机系", "pai_xu_id", "2"));
        // fen_lei was emptied, so this is the new row's id.
        string id = Site.Sql("yuan_xi_she_zhi", "select id from fen_lei").ToString();

        // The edit link is the list's guang_li_xin_xi link, and its form shows the current name.
        string bian_ji = b.Get(FenLei + Zhao(b.Get(FenLei), "href=\"(\\?xing_wei=guang_li_xin_xi[^\"]*)\""));
        StringAssert.Contains("value=\"计算机系\"", bian_ji);
        StringAssert.Contains("修改成功", b.Post(FenLei + Zhao(bian_ji, "action=\"([^\"]*)\""), "lei_ming", "电子系", "pai_xu_id", "2"));
        string lie_biao = b.Get(FenLei);
        StringAssert.Contains(">电子系</a>", lie_biao);
        StringAssert.DoesNotContain("计算机系", lie_biao);

        StringAssert.Contains("shang_chu(" + id + ")", lie_biao);
        // A folder yxsz/n<id> holding a page stands for the category's static output; deleting the
        // category must remove it.
        Directory.CreateDirectory(Site.Path("yxsz/n" + id));
        File.WriteAllText(Site.Path("yxsz/n" + id + "/Default.html"), "x");
        // The delete request carries the list page as referrer, as a browser click would.
        b.Headers["Referer"] = Site.Url + FenLei;
        // The delete link sits in a single-quoted script string to which the list appends the id,
        // as shang_chu(id) shows. The test appends the id the same way.
        StringAssert.Contains("成功删除", b.Get(FenLei + Zhao(lie_biao, "'(\\?xing_wei=shang_chu_xin_xi[^']*)'") + id));
        StringAssert.DoesNotContain("电子系", b.Get(FenLei));
        Assert.IsFalse(Directory.Exists(Site.Path("yxsz/n" + id)));
    }

    [Test]
    public void Eleven_categories_make_a_second_list_page()
    {
        Site.Sql("yuan_xi_she_zhi", "delete from fen_lei");
        for (int i = 1; i <= 11; i++)
        {
            Site.Sql("yuan_xi_she_zhi", "insert into fen_lei (lei_ming, pai_xu_id) values ('lei" + i + "', " + i + ")");
        }
        Browser b = Deng_lu();
        string ye1 = b.Get(FenLei);
        // Ten categories a page, so the eleventh, lei11, goes to page 2.
        Assert.AreEqual(10, Regex.Matches(ye1, ">lei\\d+</a>").Count);
        StringAssert.Contains("href=\"?ye=2\"", ye1);
        string ye2 = b.Get(FenLei + "?ye=2");
        Assert.AreEqual(1, Regex.Matches(ye2, ">lei\\d+</a>").Count);
        StringAssert.Contains(">lei11</a>", ye2);
    }

    static void Wen_zhang(string pin_dao, string wen_jian_jia)
    {
        // Category 3 holds articles 1, 2 and 4. Id 3 is absent, so generation must skip it, and
        // only article 1 has a picture.
        Site.Sql(pin_dao, "delete from wen_zhang; delete from fen_lei; insert into fen_lei (id, lei_ming) values (3, '教务处');"
            + "insert into wen_zhang (id, biao_ti, nei_rong, fen_lei_id, tu_pian1, tu_pian_miao_shu1, fa_bu_shi_jian) values"
            + " (1, '文章1', '正文1', 3, '/2026/1/2/a.gif', '图一', '2026-1-2'), (2, '文章2', '正文2', 3, '', '', '2026-1-2'),"
            + " (4, '文章4', '正文4', 3, '', '', '2026-1-2')");
        // Clears earlier output and view markers, so the generated folders and the counters start
        // from nothing.
        Shan_mu_lu(wen_jian_jia + "/3");
        Shan_mu_lu("admin/shou_ye/" + pin_dao + "/kong_zhi");
    }

    static string Xia_yi_ge(Uri dang_qian, string ye)
    {
        // The generator moves on with a meta refresh. Its URL= value is resolved against the
        // current page and returned as path and query.
        return new Uri(dang_qian, Zhao(ye, "URL=([^']*)'")).PathAndQuery;
    }

    [Test]
    public void Generation_from_id_1_writes_each_article_and_ends_with_the_alert()
    {
        Browser b = Deng_lu();
        foreach (string[] p in PinDao)
        {
            Wen_zhang(p[0], p[1]);
            string lu_jing = "/admin/shou_ye/" + p[0] + "/jing_tai_sheng_cheng/";
            string kai_shi = Zhao(b.Get(lu_jing), "action=\"([^\"]*)\"");
            // Posting id 1 starts the run. One post and three followed refreshes cover articles 1,
            // 2 and 4 and the closing page.
            string ye = b.Post(lu_jing + kai_shi, "xin_xi_id", "1");
            string url = Xia_yi_ge(new Uri(Site.Url + lu_jing + kai_shi), ye);
            for (int i = 0; i < 3; i++)
            {
                ye = b.Get(url);
                url = Xia_yi_ge(new Uri(Site.Url + url), ye);
            }
            StringAssert.Contains("静态生成完毕", ye, p[0]);
            // Exactly n1, n2 and n4 are written, with no folder for the missing id 3.
            CollectionAssert.AreEquivalent(new[] { "n1", "n2", "n4" },
                Array.ConvertAll(Directory.GetDirectories(Site.Path(p[1] + "/3")), Path.GetFileName), p[0]);
            foreach (string id in new[] { "1", "2", "4" })
            {
                string wen = "/" + p[1] + "/3/n" + id + "/";
                string html = new Browser().Get(wen);
                StringAssert.Contains("<h1>文章" + id + "</h1>", html, p[0]);
                StringAssert.Contains("正文" + id, html, p[0]);
                StringAssert.Contains("→ 教务处", html, p[0]);
                StringAssert.DoesNotContain("{$", html, p[0]);
                // Loading each page's counter script counts one view, so zong_dian_ji becomes 1.
                new Browser().Get(new Uri(new Uri(Site.Url + wen), Zhao(html, "<script type=\"text/javascript\" src=\"([^\"]*)\"")).PathAndQuery);
                Assert.AreEqual(1L, Site.Sql(p[0], "select zong_dian_ji from wen_zhang where id = " + id), p[0] + " " + id);
            }
            // Article 1's stored picture path is served under the channel's tu_pian folder.
            StringAssert.Contains("<img src=\"/" + p[1] + "/tu_pian/2026/1/2/a.gif\"", new Browser().Get("/" + p[1] + "/3/n1/"), p[0]);
        }
        // The public list's relative link to article 2 must resolve to the generated page.
        string lian_jie = Zhao(new Browser().Get("/jxgl/"), "href='([^']*/jxgl/3/n2/)'");
        StringAssert.Contains("<h1>文章2</h1>", new Browser().Get(new Uri(new Uri(Site.Url + "/jxgl/"), lian_jie).PathAndQuery));
    }

    [Test]
    public void Generation_from_a_missing_id_takes_the_next_one_then_ends()
    {
        Browser b = Deng_lu();
        foreach (string[] p in PinDao)
        {
            Wen_zhang(p[0], p[1]);
            string lu_jing = "/admin/shou_ye/" + p[0] + "/jing_tai_sheng_cheng/?xing_wei=qi_dong_sheng_cheng&xin_xi_id=3";
            // Starting at the missing id 3 writes the next existing one, 4, and nothing before it.
            // The following refresh ends the run.
            string ye = b.Post(lu_jing, "xin_xi_id", "");
            Assert.IsTrue(File.Exists(Site.Path(p[1] + "/3/n4/Default.html")), p[0]);
            Assert.IsFalse(Directory.Exists(Site.Path(p[1] + "/3/n1")), p[0]);
            StringAssert.Contains("静态生成完毕", b.Get(Xia_yi_ge(new Uri(Site.Url + lu_jing), ye)), p[0]);
        }
    }

    [Test]
    public void Without_login_the_pages_send_to_the_login_page()
    {
        foreach (string lu_jing in new[] { FenLei, "/admin/shou_ye/calnorio/jing_tai_sheng_cheng/",
            "/admin/shou_ye/jiao_xue_guan_li/jing_tai_sheng_cheng/?xing_wei=qi_dong_sheng_cheng" })
        {
            StringAssert.Contains("admin/deng_lu.aspx", new Browser().Get(lu_jing), lu_jing);
        }
        // Without login this action still answers, with the contact page.
        StringAssert.Contains("联系总部", new Browser().Get(FenLei + "?xing_wei=fg3hh4uherhej"));
    }

    /// <summary>Gets the upload page, then posts its form back with the file, as a browser does.</summary>
    static string Shang_chuan(Browser b, string pin_dao, string id, string ming, string lei_xing)
    {
        string lu_jing = "/admin/shou_ye/" + pin_dao + "/up/yi_zhang_tu_pian.aspx?id=" + id;
        string ye = b.Get(lu_jing);
        // Ticks make a boundary that is unlikely to occur in the body.
        string jie = "----h7" + DateTime.Now.Ticks;
        StringBuilder s = new StringBuilder();
        foreach (string zi_duan in new[] { "__VIEWSTATE", "__EVENTVALIDATION", "Button1" })
        {
            // View state and event validation are copied from the served page, because a WebForms
            // postback must return them. Button1's value makes the post a click of that button.
            string zhi = zi_duan == "Button1" ? "上传" : Zhao(ye, "id=\"" + zi_duan + "\" value=\"([^\"]*)\"");
            s.Append("--" + jie + "\r\nContent-Disposition: form-data; name=\"" + zi_duan + "\"\r\n\r\n" + zhi + "\r\n");
        }
        s.Append("--" + jie + "\r\nContent-Disposition: form-data; name=\"FileUpload1\"; filename=\"" + ming
            + "\"\r\nContent-Type: " + lei_xing + "\r\n\r\nGIF89a\r\n--" + jie + "--\r\n");
        b.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + jie;
        byte[] da_an = b.UploadData(Site.Url + lu_jing, "POST", Encoding.UTF8.GetBytes(s.ToString()));
        // Removed so that later requests on the same Browser are not sent as multipart.
        b.Headers.Remove(HttpRequestHeader.ContentType);
        return Zhao(Encoding.UTF8.GetString(da_an), "<span id=\"Label1\">(.*?)</span>");
    }

    static string Lie_biao(string pin_dao)
    {
        string p = Site.Path("admin/shou_ye/" + pin_dao + "/up/gif_ming/1.txt");
        // Entries are separated by ',', and each is "<picture path>*<id>". Returns empty when
        // nothing has been listed yet.
        return File.Exists(p) ? File.ReadAllText(p) : "";
    }

    [Test]
    public void A_gif_uploaded_on_each_page_is_saved_and_listed_and_a_second_appends()
    {
        Browser b = Deng_lu();
        foreach (string[] p in ShangChuan)
        {
            // Removes earlier lists, so the first round finds exactly one entry.
            Shan_mu_lu("admin/shou_ye/" + p[0] + "/up/gif_ming");
        }
        foreach (string id in new[] { "7", "8" })
        {
            foreach (string[] p in ShangChuan)
            {
                string label = Shang_chuan(b, p[0], id, "a.gif", "image/gif");
                string[] tiao = Lie_biao(p[0]).Split(',');
                // Round 7 writes the first entry, and round 8 appends a second.
                Assert.AreEqual(id == "7" ? 1 : 2, tiao.Length, p[0]);
                string[] zui_hou = tiao[tiao.Length - 1].Split('*');
                Assert.AreEqual(id, zui_hou[1], p[0]);
                // The label shows the saved path; backslashes are turned into slashes before
                // comparing.
                StringAssert.Contains("tu_pian" + zui_hou[0] + "\"", label.Replace('\\', '/'), p[0]);
                Assert.IsTrue(File.Exists(Site.Path(p[1] + "/tu_pian" + zui_hou[0])), p[0]);
            }
            // Puts the two rounds in different seconds.
            Thread.Sleep(1100);
        }
    }

    [Test]
    public void Another_type_or_extension_is_refused_and_a_jpeg_is_accepted()
    {
        Browser b = Deng_lu();
        foreach (string[] p in ShangChuan)
        {
            Shan_mu_lu("admin/shou_ye/" + p[0] + "/up/gif_ming");
            Assert.AreEqual("文件类型不符", Shang_chuan(b, p[0], "1", "a.txt", "text/plain"), p[0]);
            // A .txt name is refused even when sent as image/gif, and no entry is written.
            Assert.AreEqual("文件类型不符", Shang_chuan(b, p[0], "1", "a.txt", "image/gif"), p[0]);
            Assert.AreEqual("", Lie_biao(p[0]), p[0]);
            StringAssert.Contains("<img", Shang_chuan(b, p[0], "1", "a.jpg", "image/jpeg"), p[0]);
        }
    }
}
