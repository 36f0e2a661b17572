/*
 * Fetches the public channel pages over HTTP after seeding each channel's database through
 * Site.Sql, then checks the rendered HTML. Each test seeds the tables it reads, so it does not
 * rely on what earlier tests left behind. Ye() is the one way pages are fetched, and it also fails
 * any page that still holds the text "{$". The two cache tests switch App_Data/gen_xin.txt to
 * "60,6" and always write "0,5" back in finally, so the other tests keep running with that
 * setting.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using NUnit.Framework;

/// <summary>The public channel pages: home, 管理结构, 为你服务, the 教学管理 list, and their page cache.</summary>
[TestFixture]
public class GongGongYeMianTests
{
    static string Ye(string path)
    {
        // A new Browser per page, so nothing an earlier Browser kept, such as a login, is carried
        // along. The path doubles as the failure message.
        string ye = new Browser().Get(path);
        StringAssert.DoesNotContain("{$", ye, path);
        return ye;
    }

    static int Shu(string ye, string wen_zi)
    {
        // The text is escaped so it matches literally, and matches do not overlap.
        return Regex.Matches(ye, Regex.Escape(wen_zi)).Count;
    }

    /// <summary>14 listed articles 文章1..14 (1-3 in category 16, the rest 15), one hidden, two categories.</summary>
    static void Lie_biao_shu_ju()
    {
        // The recursive query yields i = 1..14, and publish times rise with i, so 文章14 is newest
        // and 文章1 oldest. Row 20 has zhuang_tai 1, and category 16 sorts before 15 by pai_xu_id.
        Site.Sql("jiao_xue_guan_li", "delete from wen_zhang; delete from fen_lei;"
            + " with recursive n(i) as (select 1 union all select i + 1 from n where i < 14)"
            + " insert into wen_zhang (id, biao_ti, fen_lei_id, fa_bu_shi_jian) select i, '文章' || i, case when i <= 3 then 16 else 15 end, '2026-12-' || i || ' 8:00:00' from n;"
            + " insert into wen_zhang (id, biao_ti, fen_lei_id, zhuang_tai) values (20, '隐藏', 15, 1);"
            + " insert into fen_lei (id, lei_ming, pai_xu_id) values (15, '教务通知', 2), (16, '考试安排', 1)");
    }

    [Test]
    public void Home_shows_settings_each_list_from_its_database_and_category_ads_and_links()
    {
        // Seeds one text link (type 0) and ten image links (type 1); the page is expected to show
        // nine of the images.
        Site.Sql("guang_li_yuan", "update guang_li_yuan set di_zhi = '学府路1号' where id = 1; delete from link;"
            + " insert into link (link_ming, link_url, lian_jie_lei_xing) values ('友站', 'http://you.example/', 0);"
            + " with recursive n(i) as (select 1 union all select i + 1 from n where i < 10)"
            + " insert into link (link_ming, link_url, tu_pian_url, lian_jie_lei_xing) select 'tu' || i, 'http://t.example/', '/t.gif', 1 from n");
        // Only the position-2 ad should reach the home page; bc.gif at position 1 must stay off
        // it.
        Site.Sql("guang_gao", "delete from guang_gao; insert into guang_gao (guang_gao_ming, guang_gao_gif, guang_gao_link, guang_gao_wei_zhi)"
            + " values ('广告', 'zs.gif', 'http://zs.example/', 2), ('别处', 'bc.gif', 'http://bc.example/', 1)");
        // Each 错类 row sits in a category that its database's home list does not show, so all of
        // them must be absent.
        Site.Sql("xin_wen_zong_heng", "delete from wen_zhang; insert into wen_zhang (id, biao_ti, fen_lei_id, fa_bu_shi_jian) values"
            + " (1, '综合新闻一二三四五六七八九十一二三四五六', 8, ''), (2, '学院新闻', 11, ''), (3, '教学动态', 9, '2026-12-3 8:00:00'), (4, '错类甲', 15, '')");
        Site.Sql("guo_ji_jiao_liu", "delete from wen_zhang; insert into wen_zhang (id, biao_ti, fen_lei_id) values (1, '就业动态', 15), (2, '就业指导', 16), (3, '错类乙', 8)");
        Site.Sql("jiao_xue_guan_li", "delete from wen_zhang; insert into wen_zhang (id, biao_ti, fen_lei_id, fa_bu_shi_jian) values (1, '教学管理', 15, ''), (2, '错类丙', 9, '')");
        string ye = Ye("/");
        StringAssert.Contains("职业学校", ye);
        StringAssert.Contains("学府路1号", ye);
        StringAssert.Contains("<a href=\"/jxgl/\">教学管理</a>", ye);
        // The title holds 20 characters. The link text keeps the first 15, while the title
        // attribute keeps all of them.
        StringAssert.Contains("xwzh/8/n1/\" target=\"_blank\" class=\"\" title=\"综合新闻一二三四五六七八九十一二三四五六\">综合新闻一二三四五六七八九十一</a>", ye);
        StringAssert.Contains("xwzh/11/n2/", ye);
        StringAssert.Contains("xwzh/9/n3/", ye);
        // A stored time shows as its date part only.
        StringAssert.Contains("2026-12-3</td>", ye);
        StringAssert.Contains("gjjl/15/n1/", ye);
        StringAssert.Contains("gjjl/16/n2/", ye);
        StringAssert.Contains("jxgl/15/n1/", ye);
        foreach (string cuo in new[] { "错类甲", "错类乙", "错类丙", "bc.gif" })
        {
            StringAssert.DoesNotContain(cuo, ye);
        }
        StringAssert.Contains("admin/guang_gao_guang_li/up/ImgUpload/zs.gif", ye);
        StringAssert.Contains("http://zs.example/", ye);
        StringAssert.Contains("友情链接：<a href=\"http://you.example/\" target=\"_blank\">友站</a>", ye);
        Assert.AreEqual(9, Shu(ye, "<img src=\"/t.gif\""));
    }

    [Test]
    public void Article_pages_show_the_newest_article_and_its_counter_climbs_on_a_first_view()
    {
        foreach (string[] p in new[] { new[] { "/gljg/", "guan_li_jie_gou" }, new[] { "/wnfw/", "wei_nin_fu_wu" } })
        {
            // Removing the view markers makes this request the article's first view, so its
            // counter must climb.
            string kong_zhi = Site.Path("admin/shou_ye/" + p[1] + "/kong_zhi");
            if (Directory.Exists(kong_zhi))
            {
                Directory.Delete(kong_zhi, true);
            }
            // Article 2 is the newer one, so it is the page's subject. Its body is stored
            // HTML-encoded and must come out as markup, and its picture path is served under the
            // channel's tu_pian folder.
            Site.Sql(p[1], "delete from wen_zhang; insert into wen_zhang (id, biao_ti, nei_rong, fa_bu_shi_jian, fen_lei_id, zong_dian_ji, tu_pian1, tu_pian_miao_shu1)"
                + " values (1, '旧文', '旧', '', 2, 0, null, null), (2, '新文', '&lt;p&gt;正文&lt;/p&gt;', '2026-12-5 10:00:00', 3, 7, '/2026/12/05/a.jpg', '校门')");
            string ye = Ye(p[0]);
            StringAssert.Contains("<h1>新文</h1>", ye, p[0]);
            StringAssert.Contains("<p>正文</p>", ye, p[0]);
            StringAssert.Contains("<img src=\"" + p[0] + "tu_pian/2026/12/05/a.jpg\" border=\"0\"><br>校门", ye, p[0]);
            StringAssert.Contains("2026-12-5 10:00:00", ye, p[0]);
            StringAssert.Contains("→ 新文", ye, p[0]);
            // The older article is linked as <channel>/<category>/n<id>/.
            StringAssert.Contains(p[0] + "2/n1/\">旧文</a>", ye, p[0]);
            // The counter moves only when the page's script is fetched. The test loads it the way
            // a browser would, resolving src against the page URL.
            string src = Regex.Match(ye, "<script type=\"text/javascript\" src=\"([^\"]+)\"></script>").Groups[1].Value;
            string js = new Browser().DownloadString(new Uri(new Uri(Site.Url + p[0]), src));
            StringAssert.Contains("\\u003e8\\u003c", js, p[0]);
            Assert.AreEqual(8L, Site.Sql(p[1], "select zong_dian_ji from wen_zhang where id = 2"), p[0]);
        }
    }

    [Test]
    public void List_shows_listed_articles_newest_first_and_categories_by_pai_xu_id()
    {
        Lie_biao_shu_ju();
        // Leaves 文章1 and 文章2, both in category 16, plus the hidden row 20.
        Site.Sql("jiao_xue_guan_li", "delete from wen_zhang where id between 3 and 14");
        string ye = Ye("/jxgl/");
        // 文章2 was published later, so it must come first.
        Assert.Less(ye.IndexOf("title=\"文章2\""), ye.IndexOf("title=\"文章1\""));
        StringAssert.Contains("'../../../../jxgl/16/n2/'", ye);
        StringAssert.Contains("2026-12-2 </span>", ye);
        StringAssert.DoesNotContain("隐藏", ye);
        // Two rows fit on one page, and then the text dian_pin_fen_ye does not appear.
        StringAssert.DoesNotContain("dian_pin_fen_ye", ye);
        // 考试安排 (pai_xu_id 1) must precede 教务通知 (pai_xu_id 2).
        Assert.Less(ye.IndexOf("jxgl/?fen_lei_id=16\">考试安排"), ye.IndexOf("jxgl/?fen_lei_id=15\">教务通知"));
    }

    [Test]
    public void List_shows_12_a_page_with_a_pager_and_page_2_the_rest()
    {
        Lie_biao_shu_ju();
        string ye = Ye("/jxgl/");
        // 14 listed rows at 12 a page. Page 1 holds 12 starting with 文章14. Page 2 holds the other
        // 2, ending with 文章1, and shows 2 in bold as the current page.
        Assert.AreEqual(12, Shu(ye, "title=\"文章"));
        StringAssert.Contains("title=\"文章14\"", ye);
        StringAssert.Contains("<a href=\"?ye=2\">下一页</a>", ye);
        ye = Ye("/jxgl/?ye=2");
        Assert.AreEqual(2, Shu(ye, "title=\"文章"));
        StringAssert.Contains("title=\"文章1\"", ye);
        StringAssert.Contains("<b>2</b>", ye);
    }

    [Test]
    public void List_keeps_one_category_and_a_non_numeric_one_lists_all()
    {
        Lie_biao_shu_ju();
        string ye = Ye("/jxgl/?fen_lei_id=16");
        // Category 16 holds 文章1..3, so three rows show and there is no link into category 15.
        Assert.AreEqual(3, Shu(ye, "title=\"文章"));
        StringAssert.DoesNotContain("/15/n", ye);
        ye = Ye("/jxgl/?fen_lei_id=abc");
        // A non-numeric category is ignored, giving the full first page of 12 and a link to page
        // 2.
        Assert.AreEqual(12, Shu(ye, "title=\"文章"));
        StringAssert.Contains("<a href=\"?ye=2\">", ye);
    }

    [Test]
    public void List_takes_an_empty_or_non_numeric_page_as_page_1()
    {
        Lie_biao_shu_ju();
        foreach (string ye in new[] { Ye("/jxgl/?ye="), Ye("/jxgl/?ye=abc") })
        {
            Assert.AreEqual(12, Shu(ye, "title=\"文章"));
            StringAssert.Contains("<b>1</b>", ye);
        }
    }

    [Test]
    public void Home_keeps_no_request_host_in_its_kept_copy()
    {
        try
        {
            // With this setting a kept copy counts as fresh for 60 seconds, as the 61-second step
            // in the next test shows.
            File.WriteAllText(Site.Path("App_Data/gen_xin.txt"), "60,6");
            File.Delete(Site.Path("huan_cun/Default.html"));
            // The copy was deleted above, so this request, with a different Host header, is the
            // one that writes it.
            HttpWebRequest r = (HttpWebRequest)WebRequest.Create(Site.Url + "/");
            r.Host = "jia.example";
            r.GetResponse().Close();
            // This fetch is served from that copy, which must not carry the Host of the request
            // that made it.
            string ye = Ye("/");
            StringAssert.DoesNotContain("jia.example", ye);
            StringAssert.Contains("127.0.0.1", ye);
        }
        finally
        {
            File.WriteAllText(Site.Path("App_Data/gen_xin.txt"), "0,5");
        }
    }

    [Test]
    public void Each_page_serves_its_kept_copy_inside_the_window_and_a_fresh_one_after()
    {
        // Each entry gives the page path, the database its list reads, and the folder of its kept
        // copy.
        string[][] ye_mian = { new[] { "/", "xin_wen_zong_heng", "huan_cun" }, new[] { "/gljg/", "guan_li_jie_gou", "gljg/huan_cun" },
            new[] { "/wnfw/", "wei_nin_fu_wu", "wnfw/huan_cun" }, new[] { "/jxgl/", "jiao_xue_guan_li", "jxgl/huan_cun" } };
        try
        {
            File.WriteAllText(Site.Path("App_Data/gen_xin.txt"), "60,6");
            foreach (string[] p in ye_mian)
            {
                string huan_cun = Site.Path(p[2] + "/Default.html");
                // Deleting the copy makes the first fetch render from the database and write a new
                // one.
                File.Delete(huan_cun);
                Site.Sql(p[1], "delete from wen_zhang; insert into wen_zhang (id, biao_ti, fen_lei_id) values (1, '旧版', 8)");
                StringAssert.Contains("旧版", Ye(p[0]), p[0]);
                Site.Sql(p[1], "update wen_zhang set biao_ti = '新版'");
                // Still 旧版: the database changed, but the copy is under 60 seconds old.
                StringAssert.Contains("旧版", Ye(p[0]), p[0]);
                // Backdated past the 60-second window, the copy is stale, so the next fetch
                // renders 新版.
                File.SetLastWriteTime(huan_cun, DateTime.Now.AddSeconds(-61));
                StringAssert.Contains("新版", Ye(p[0]), p[0]);
            }
        }
        finally
        {
            File.WriteAllText(Site.Path("App_Data/gen_xin.txt"), "0,5");
        }
    }
}
