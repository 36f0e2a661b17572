/*
 * Checks the back office's login gate through Browser, which keeps its login between requests. It
 * covers a wrong password, the default account reaching a page identical to admin/Default1.htm,
 * every admin-home link opening once logged in, and the contact page. A refusal is recognised by
 * Dao_deng_lu, a zero-delay meta refresh to the login page.
 */
using System.IO;
using System.Text.RegularExpressions;
using NUnit.Framework;

/// <summary>The back office: login, admin home, contact-headquarters page.</summary>
[TestFixture]
public class HouTaiTests
{
    /// <summary>
    /// The run of dots and slashes lets relative forms such as ../../admin/deng_lu.aspx match from
    /// any folder depth.
    /// </summary>
    static readonly Regex Dao_deng_lu = new Regex(@"http-equiv=refresh content='0;URL=[./]*admin/deng_lu\.aspx'");

    static string Wen_jian(string p)
    {
        return File.ReadAllText(Site.Path(p));
    }

    [Test]
    public void A_wrong_password_is_refused()
    {
        Browser b = new Browser();
        StringAssert.Contains("用户名或密码错误", b.Post("/admin/deng_lu.aspx", "yong_hu_ming", "admin", "mi_ma", "admi"));
        StringAssert.IsMatch(Dao_deng_lu.ToString(), b.Get("/admin/"));
        // The error shows on the failed post only; a fresh GET of the login page is clean.
        StringAssert.DoesNotContain("用户名或密码错误", b.Get("/admin/deng_lu.aspx"));
    }

    [Test]
    public void The_default_account_reaches_the_admin_home()
    {
        Assert.AreEqual(Wen_jian("admin/Default1.htm"), new Browser().Deng_lu());
    }

    [Test]
    public void Admin_home_refreshes_to_login_until_logged_in_then_its_links_all_open()
    {
        Browser b = new Browser();
        StringAssert.IsMatch(Dao_deng_lu.ToString(), b.Get("/admin/"));
        b.Deng_lu();
        MatchCollection lian_jie = Regex.Matches(b.Get("/admin/"), "href=\"([^\"]+)\"");
        // Guards against a page with few links, which would let the loop pass with little checked.
        Assert.GreaterOrEqual(lian_jie.Count, 10);
        foreach (Match m in lian_jie)
        {
            // A page that errors throws here; a page that does not see the login refreshes to it.
            Assert.IsFalse(Dao_deng_lu.IsMatch(b.Get(m.Groups[1].Value)), m.Groups[1].Value);
        }
    }

    [Test]
    public void Contact_page_shows_on_part_004_without_login_and_on_the_others_after_it()
    {
        string lian_xi = Wen_jian("admin/lian_xi_zong_bu.html");
        string[] ye = {
            "/admin/xue_sheng_xing_wei/zheng_shu_xiu_gai/?xing_wei=fg3hh4uherhej",
            "/admin/xue_sheng_xing_wei/bao_ming_xiu_gai/?xing_wei=fg3hh4uherhej",
            "/admin/xue_sheng_xing_wei/bao_ming_guan_li/?xing_wei=fg3hh4uherhej",
            "/admin/xue_sheng_xing_wei/zheng_shu_guan_li/?xing_wei=YOUR_SERVICE_ACTION_KEY" };
        Browser b = new Browser();
        // This category action answers with the contact page before any login.
        Assert.AreEqual(lian_xi, b.Get("/admin/shou_ye/yuan_xi_she_zhi/fen_lei/?xing_wei=fg3hh4uherhej"));
        foreach (string p in ye)
        {
            StringAssert.IsMatch(Dao_deng_lu.ToString(), b.Get(p), p);
        }
        b.Deng_lu();
        foreach (string p in ye)
        {
            Assert.AreEqual(lian_xi, b.Get(p), p);
        }
    }
}
