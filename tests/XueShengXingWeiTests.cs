/*
 * Exercises the certificate (zheng_shu) and registration (bao_ming) lists and edit forms as a
 * logged-in Browser. Tian resets a table so ids start at 1 in argument order, and Hang reads the
 * ids a list page shows, in order. Lian_jie pulls a link's href by its text, and Pi_liang posts
 * the bulk form with the list as referrer. Assertions compare list order, response messages and
 * aggregates read back through Site.Sql. Most tests loop over both lists, which take the same
 * query fields.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using NUnit.Framework;

/// <summary>The back office's certificate and registration pages under /admin/xue_sheng_xing_wei/.</summary>
[TestFixture]
public class XueShengXingWeiTests
{
    const string ZS_BIAO = "/admin/xue_sheng_xing_wei/zheng_shu_guan_li/";
    const string ZS_XIU_GAI = "/admin/xue_sheng_xing_wei/zheng_shu_xiu_gai/";
    const string BM_BIAO = "/admin/xue_sheng_xing_wei/bao_ming_guan_li/";
    // Each list with its database; both tables have u_name and zhuang_tai.
    static readonly string[][] LIE_BIAO = { new[] { "zheng_shu", ZS_BIAO }, new[] { "bao_ming", BM_BIAO } };

    static Browser Deng_lu()
    {
        Browser b = new Browser();
        b.Deng_lu();
        return b;
    }

    /// <summary>Empties the table and puts in rows (id, u_name, zhuang_tai) named like "a3:1".</summary>
    static void Tian(string db, params string[] hang)
    {
        // Clearing the table's sqlite_sequence row restarts ids at 1, so rows get ids 1, 2, ... in
        // the order given.
        string sql = "delete from " + db + "; delete from sqlite_sequence where name = '" + db + "';";
        foreach (string h in hang)
        {
            string[] z = h.Split(':');
            // "a13:1" gives u_name a13 with zhuang_tai 1; without a colon zhuang_tai is 0.
            // tui_jian is always 0.
            sql += "insert into " + db + " (u_name, zhuang_tai, tui_jian) values ('" + z[0] + "', " + (z.Length > 1 ? z[1] : "0") + ", 0);";
        }
        Site.Sql(db, sql);
    }

    /// <summary>The row ids the list shows, in order (each row's checkbox carries its id).</summary>
    static List<string> Hang(string html)
    {
        List<string> ids = new List<string>();
        // \1 requires the checkbox's name and id to share one number. The row id is the box's
        // value, not that number.
        foreach (Match m in Regex.Matches(html, "name=\"xuan_ze(\\d+)\" type=\"checkbox\" id=\"xuan_ze\\1\" value=\"(\\d+)\""))
        {
            ids.Add(m.Groups[2].Value);
        }
        return ids;
    }

    static string Lian_jie(string html, string wen_zi)
    {
        // wen_zi goes into the pattern unescaped, and whitespace may surround it inside the
        // anchor. With no match the empty group gives "", and decoding turns &amp; into &.
        return HttpUtility.HtmlDecode(Regex.Match(html, "<a href=\"([^\"]*)\"[^>]*>\\s*" + wen_zi + "\\s*</a>").Groups[1].Value);
    }

    /// <summary>Posts the list's bulk form from the list page, as a browser does (with its referrer).</summary>
    static string Pi_liang(Browser b, string lie_biao, params string[] zi_duan)
    {
        // The Referer stays set on the Browser for its later requests.
        b.Headers[HttpRequestHeader.Referer] = Site.Url + lie_biao;
        return b.Post(lie_biao, zi_duan);
    }

    [Test]
    public void Certificate_form_adds_a_row_the_list_shows_and_fills_from_a_row()
    {
        Tian("zheng_shu");
        Browser b = Deng_lu();
        // An id with no row opens an empty form.
        StringAssert.Contains("name=\"u_name\" value=\"\"", b.Get(ZS_XIU_GAI + "?zheng_shu_id=99"));
        // No zheng_shu_id is posted, so this adds a row.
        StringAssert.Contains("信息添加成功", b.Post(ZS_XIU_GAI, "xing_wei", "ti_jiao", "u_name", "O'Neil", "idnum", "4401",
            "sex", "女", "ru_xue_shi_jian", "2020-9-1", "bi_ye_shi_jian", "2023-7-1", "xue_li", "专科", "zheng_shu", "ZS-77", "zhuang_tai", "1"));
        string lie = b.Get(ZS_BIAO);
        // The apostrophe is HTML-encoded in the list.
        StringAssert.Contains("O&#39;Neil", lie);
        StringAssert.Contains("ZS-77", lie);
        // Edit links are relative ("../"), so they are rebased onto /admin/xue_sheng_xing_wei/.
        string biao_dan = b.Get(Lian_jie(lie, "修改").Replace("../", "/admin/xue_sheng_xing_wei/"));
        StringAssert.Contains("value=\"ZS-77\"", biao_dan);
        StringAssert.Contains("<option value=\"女\" selected=\"selected\">", biao_dan);
        StringAssert.Contains("<option value=\"专科\" selected=\"selected\">", biao_dan);
        StringAssert.Contains("<option value=\"1\" selected=\"selected\">", biao_dan);
        // Exactly the three stored choices are preselected.
        Assert.AreEqual(3, Regex.Matches(biao_dan, "selected=").Count);
    }

    [Test]
    public void Certificate_edit_saves_the_opened_row_without_adding_one()
    {
        Tian("zheng_shu", "Li", "Wang");
        Browser b = Deng_lu();
        // The list runs newest first, so its first edit link opens Wang, id 2.
        string biao_dan = b.Get(Lian_jie(b.Get(ZS_BIAO), "修改").Replace("../", "/admin/xue_sheng_xing_wei/"));
        string id = Regex.Match(biao_dan, "name=\"zheng_shu_id\" value=\"([^\"]*)\"").Groups[1].Value;
        StringAssert.Contains("信息修改成功", b.Post(ZS_XIU_GAI, "xing_wei", "ti_jiao", "zheng_shu_id", id, "u_name", "O'Wang",
            "sex", "女", "xue_li", "专科", "zheng_shu", "ZS-78", "zhuang_tai", "0"));
        // Row 2 is changed in place, and no third row appears.
        Assert.AreEqual("Li O'Wang", Site.Sql("zheng_shu", "select group_concat(u_name, ' ') from (select u_name from zheng_shu order by id)"));
    }

    [Test]
    public void Certificate_list_sets_status_and_recommendation_of_ticked_rows()
    {
        Tian("zheng_shu", "a", "b", "c");
        Browser b = Deng_lu();
        // The number in xuan_ze<n> names the box; its value is the row id, so rows 3 and 1 are
        // set.
        StringAssert.Contains("成功将2条", Pi_liang(b, ZS_BIAO, "xing_wei", "she_wei_lu_qu", "xuan_ze1", "3", "xuan_ze3", "1"));
        // In the certificate list, rows with zhuang_tai 1 show the red 已被取消 label.
        Assert.AreEqual(2, Regex.Matches(b.Get(ZS_BIAO), "red\">已被取消").Count);
        StringAssert.Contains("成功将1条", Pi_liang(b, ZS_BIAO, "xing_wei", "qu_xiao_lu_qu", "xuan_ze1", "3"));
        StringAssert.Contains("成功将1条信息设为推荐", Pi_liang(b, ZS_BIAO, "xing_wei", "tui_jian", "xuan_ze2", "2"));
        // Each pair is zhuang_tai then tui_jian, in id order: row 1 still 1, row 2 recommended,
        // row 3 back to 0.
        Assert.AreEqual("10 01 00", Site.Sql("zheng_shu", "select group_concat(zhuang_tai || tui_jian, ' ') from (select * from zheng_shu order by id)"));
        StringAssert.Contains("成功取消推荐1条", Pi_liang(b, ZS_BIAO, "xing_wei", "qu_xiao_tui_jian", "xuan_ze2", "2"));
        Assert.AreEqual(0L, Site.Sql("zheng_shu", "select sum(tui_jian) from zheng_shu"));
    }

    [Test]
    public void Registration_edit_from_a_filtered_list_saves_the_form_and_returns_to_that_list()
    {
        Tian("bao_ming", "Li", "Wang");
        Browser b = Deng_lu();
        string lie_biao = BM_BIAO + "?zhuang_tai=0&an_zhao_shen_me_pai_xu=u_name";
        string xiu_gai = Lian_jie(b.Get(lie_biao), "修改").Replace("../", "/admin/xue_sheng_xing_wei/");
        // Both rows have status 0, and under this sort the first edit link is for id 2.
        StringAssert.Contains("bao_ming_id=2&", xiu_gai);
        string biao_dan = b.Get(xiu_gai);
        StringAssert.Contains("value=\"Wang\"", biao_dan);
        // fan_hui_url carries the filtered list address through the form, so the answer links back
        // to it.
        string fan_hui = HttpUtility.HtmlDecode(Regex.Match(biao_dan, "name=\"fan_hui_url\" value=\"([^\"]*)\"").Groups[1].Value);
        string da_an = b.Post(xiu_gai, "xing_wei", "ti_jiao", "bao_ming_id", "2", "fan_hui_url", fan_hui,
            "u_name", "WangXin", "idnum", "4402", "sex", "女", "kebie", "文科", "zhuang_tai", "1");
        StringAssert.Contains("信息修改成功", da_an);
        // The answer's link keeps both query values, with & encoded as &amp;.
        StringAssert.Contains("bao_ming_guan_li/Default.aspx?zhuang_tai=0&amp;an_zhao_shen_me_pai_xu=u_name'>", da_an);
        string lie = b.Get(BM_BIAO);
        StringAssert.Contains("WangXin", lie);
        StringAssert.Contains("文科", lie);
        StringAssert.Contains("red\">已被录取", lie);
        Assert.AreEqual("Li", Site.Sql("bao_ming", "select u_name from bao_ming where id = 1"));
    }

    [Test]
    public void Registration_list_admits_the_ticked_rows()
    {
        Tian("bao_ming", "Li", "Wang");
        Browser b = Deng_lu();
        // xuan_ze2 carries value 1, so row 1 (Li) is admitted, not row 2.
        StringAssert.Contains("成功将1条报名名单设置为录取", Pi_liang(b, BM_BIAO, "xing_wei", "she_wei_lu_qu", "xuan_ze2", "1"));
        // The admission query answers 恭喜您被录取了 for zhuang_tai 1.
        Assert.AreEqual("1 0", Site.Sql("bao_ming", "select group_concat(zhuang_tai, ' ') from (select zhuang_tai from bao_ming order by id)"));
        StringAssert.Contains("red\">已被录取", b.Get(BM_BIAO));
        StringAssert.Contains("成功将1条报名名单设置为取消录取", Pi_liang(b, BM_BIAO, "xing_wei", "qu_xiao_lu_qu", "xuan_ze1", "1"));
        Assert.AreEqual(0L, Site.Sql("bao_ming", "select sum(zhuang_tai) from bao_ming"));
    }

    [Test]
    public void Lists_filter_by_status_and_name_and_sort_by_name_with_the_header_link()
    {
        foreach (string[] l in LIE_BIAO)
        {
            // Ids are 1 cat:1, 2 ant:0, 3 bee:1 and 4 cab:0, and the default order is id
            // descending.
            Tian(l[0], "cat:1", "ant:0", "bee:1", "cab:0");
            Browser b = Deng_lu();
            CollectionAssert.AreEqual(new[] { "3", "1" }, Hang(b.Get(l[1] + "?zhuang_tai=1")), l[0]);
            // Names containing "ca" are cab (4) and cat (1). With ggclx=0 the keyword is not
            // applied, and all four show.
            CollectionAssert.AreEqual(new[] { "4", "1" }, Hang(b.Get(l[1] + "?ggclx=u_name&guan_jian_ci=ca")), l[0]);
            CollectionAssert.AreEqual(new[] { "4", "3", "2", "1" }, Hang(b.Get(l[1] + "?ggclx=0&guan_jian_ci=ca")), l[0]);
            string lie = b.Get(l[1]);
            // The name header sorts ant, bee, cab, cat, giving 2, 3, 4, 1. The same header on that
            // page reverses the order.
            lie = b.Get(l[1] + Lian_jie(lie, "姓名"));
            CollectionAssert.AreEqual(new[] { "2", "3", "4", "1" }, Hang(lie), l[0]);
            CollectionAssert.AreEqual(new[] { "1", "4", "3", "2" }, Hang(b.Get(l[1] + Lian_jie(lie, "姓名"))), l[0]);
        }
        // The certificate list also filters by sex and education.
        Site.Sql("zheng_shu", "update zheng_shu set sex = '男', xue_li = '本科'; update zheng_shu set sex = '女' where id in (2, 3); update zheng_shu set xue_li = '专科' where id = 3");
        // Only row 3 is both 女 and 专科.
        CollectionAssert.AreEqual(new[] { "3" }, Hang(Deng_lu().Get(ZS_BIAO + "?sex=" + HttpUtility.UrlEncode("女") + "&xue_li=" + HttpUtility.UrlEncode("专科"))));
    }

    [Test]
    public void Lists_show_ten_rows_a_page_and_the_rest_on_page_two()
    {
        foreach (string[] l in LIE_BIAO)
        {
            Tian(l[0], "r1", "r2", "r3", "r4", "r5", "r6", "r7", "r8", "r9", "r10", "r11", "r12");
            Browser b = Deng_lu();
            string ye1 = b.Get(l[1]);
            Assert.AreEqual(10, Hang(ye1).Count, l[0]);
            // Twelve rows at ten a page, so page 2 holds the two oldest, 2 and 1.
            CollectionAssert.AreEqual(new[] { "2", "1" }, Hang(b.Get(l[1] + Lian_jie(ye1, "2"))), l[0]);
        }
    }

    [Test]
    public void Page_links_keep_the_status_filter_and_the_search()
    {
        foreach (string[] l in LIE_BIAO)
        {
            // Status 0 drops a13 and the keyword "a" drops c12, leaving ids 1..11: ten on page 1
            // and id 1 on page 2.
            Tian(l[0], "a1", "a2", "a3", "a4", "a5", "a6", "a7", "a8", "a9", "a10", "a11", "c12", "a13:1");
            Browser b = Deng_lu();
            string ye1 = b.Get(l[1] + "?zhuang_tai=0&ggclx=u_name&guan_jian_ci=a");
            CollectionAssert.AreEqual(new[] { "1" }, Hang(b.Get(l[1] + Lian_jie(ye1, "2"))), l[0]);
            // A status that is no number stays a value of the links, not markup.
            StringAssert.Contains("zhuang_tai=0%22&", b.Get(l[1] + "?zhuang_tai=0%22"), l[0]);
        }
        // The certificate list also keeps sex and education.
        Site.Sql("zheng_shu", "update zheng_shu set sex = '男', xue_li = '本科'; update zheng_shu set sex = '女' where id = 12; update zheng_shu set xue_li = '专科' where id = 13");
        Browser b2 = Deng_lu();
        // Row 12 (女) and row 13 (专科) fall out, leaving 1..11, so page 2 again holds only id 1.
        string ye = b2.Get(ZS_BIAO + "?sex=" + HttpUtility.UrlEncode("男") + "&xue_li=" + HttpUtility.UrlEncode("本科"));
        CollectionAssert.AreEqual(new[] { "1" }, Hang(b2.Get(ZS_BIAO + Lian_jie(ye, "2"))));
    }

    [Test]
    public void Bulk_delete_removes_exactly_the_ticked_rows_and_no_box_changes_nothing()
    {
        foreach (string[] l in LIE_BIAO)
        {
            Tian(l[0], "a", "b", "c", "d");
            Browser b = Deng_lu();
            // The boxes carry ids 4 and 2; those rows go, leaving 3 and 1.
            StringAssert.Contains("成功删除2条信息", Pi_liang(b, l[1], "xing_wei", "shang_chu", "xuan_ze1", "4", "xuan_ze3", "2"), l[0]);
            CollectionAssert.AreEqual(new[] { "3", "1" }, Hang(b.Get(l[1])), l[0]);
            // An empty or non-numeric value deletes nothing.
            StringAssert.Contains("成功删除0条信息", Pi_liang(b, l[1], "xing_wei", "shang_chu", "xuan_ze1", "", "xuan_ze2", "x"), l[0]);
            // With no box ticked, no row changes, and each list answers with the same wording.
            StringAssert.Contains("成功将0条报名名单设置为录取", Pi_liang(b, l[1], "xing_wei", "she_wei_lu_qu"), l[0]);
            StringAssert.Contains("成功将0条信息设为推荐", Pi_liang(b, l[1], "xing_wei", "tui_jian"), l[0]);
            // Two rows are left, neither admitted nor recommended.
            Assert.AreEqual("2 0 0", Site.Sql(l[0], "select count(*) || ' ' || sum(zhuang_tai) || ' ' || sum(tui_jian) from " + l[0]), l[0]);
        }
    }

    [Test]
    public void An_unknown_sort_column_or_direction_falls_back_to_id_desc()
    {
        foreach (string[] l in LIE_BIAO)
        {
            // Ids are 1 b, 2 c and 3 a.
            Tian(l[0], "b", "c", "a");
            Browser b = Deng_lu();
            // An unknown column falls back to id while a valid asc is kept, giving 1, 2, 3.
            CollectionAssert.AreEqual(new[] { "1", "2", "3" }, Hang(b.Get(l[1] + "?an_zhao_shen_me_pai_xu=nope&pai_xu_fang_shi=asc")), l[0]);
            // A column name with extra text is unknown too, and an unknown direction gives
            // descending order: 3, 2, 1.
            CollectionAssert.AreEqual(new[] { "3", "2", "1" }, Hang(b.Get(l[1] + "?an_zhao_shen_me_pai_xu=u_name;drop&pai_xu_fang_shi=sideways")), l[0]);
            // A known column with an unknown direction sorts by name descending: c, b, a, that is
            // 2, 1, 3.
            CollectionAssert.AreEqual(new[] { "2", "1", "3" }, Hang(b.Get(l[1] + "?an_zhao_shen_me_pai_xu=u_name&pai_xu_fang_shi=sideways")), l[0]);
        }
    }
}
