/*
 * Requests each channel's liu_lan_ci_shu.aspx directly and compares its whole answer with the
 * script line that Xie builds. Per-address markers in the channel's admin kong_zhi folder decide
 * whether a view counts. Qing_kong deletes them so the next request is a first view, and
 * backdating them makes an old view count again.
 */
using System;
using System.IO;
using NUnit.Framework;

/// <summary>The article view counters, liu_lan_ci_shu.aspx of each channel.</summary>
[TestFixture]
public class LiuLanCiShuTests
{
    static string JiShu(string pin_dao, string xin_xi_id)
    {
        return new Browser().Get("/admin/shou_ye/" + pin_dao + "/liu_lan_ci_shu.aspx?xin_xi_id=" + xin_xi_id);
    }

    static string Xie(int shu)
    {
        return "document.write(\"\\u003cfont color=\\\"red\\\"\\u003e" + shu + "\\u003c/font\\u003e\");";
    }

    static void Qing_kong(string pin_dao)
    {
        string kong_zhi = Site.Path("admin/shou_ye/" + pin_dao + "/kong_zhi");
        if (Directory.Exists(kong_zhi))
        {
            Directory.Delete(kong_zhi, true);
        }
    }

    [Test]
    public void First_view_from_an_address_counts_once()
    {
        foreach (string pin_dao in new[] { "calnorio", "guan_li_jie_gou" })
        {
            Qing_kong(pin_dao);
            Site.Sql(pin_dao, "delete from wen_zhang; insert into wen_zhang (id, biao_ti, zong_dian_ji) values (3, 'a', 41)");
            Assert.AreEqual(Xie(42), JiShu(pin_dao, "3"), pin_dao);
            // The same address again: 42 is still shown, and the stored count stays 42.
            Assert.AreEqual(Xie(42), JiShu(pin_dao, "3"), pin_dao);
            Assert.AreEqual(42L, Site.Sql(pin_dao, "select zong_dian_ji from wen_zhang where id = 3"), pin_dao);
        }
    }

    [Test]
    public void A_marker_older_than_a_day_counts_again()
    {
        Qing_kong("wei_nin_fu_wu");
        Site.Sql("wei_nin_fu_wu", "delete from wen_zhang; insert into wen_zhang (id, biao_ti, zong_dian_ji) values (3, 'a', 41)");
        Assert.AreEqual(Xie(42), JiShu("wei_nin_fu_wu", "3"));
        foreach (string marker in Directory.GetFiles(Site.Path("admin/shou_ye/wei_nin_fu_wu/kong_zhi")))
        {
            // Two days back passes the one-day limit, so the next request counts again (43), and a
            // repeat stays at 43.
            File.SetLastWriteTime(marker, DateTime.Now.AddDays(-2));
        }
        Assert.AreEqual(Xie(43), JiShu("wei_nin_fu_wu", "3"));
        Assert.AreEqual(Xie(43), JiShu("wei_nin_fu_wu", "3"));
    }

    [Test]
    public void A_missing_or_non_numeric_id_takes_each_part_s_own_path()
    {
        foreach (string pin_dao in new[] { "calnorio", "guo_ji_jiao_liu", "zhao_sheng_pin_dao" })
        {
            Qing_kong(pin_dao);
            Site.Sql(pin_dao, "delete from wen_zhang");
        }
        // With a non-numeric id, calnorio writes 0 without creating any marker. guo_ji_jiao_liu
        // returns nothing, and zhao_sheng_pin_dao writes 0 for a non-numeric or an empty id.
        Assert.AreEqual(Xie(0), JiShu("calnorio", "abc"));
        Assert.IsFalse(Directory.Exists(Site.Path("admin/shou_ye/calnorio/kong_zhi")));
        Assert.AreEqual("", JiShu("guo_ji_jiao_liu", "abc"));
        Assert.AreEqual(Xie(0), JiShu("zhao_sheng_pin_dao", "abc"));
        Assert.AreEqual(Xie(0), JiShu("zhao_sheng_pin_dao", ""));
    }
}
