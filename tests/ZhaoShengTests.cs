/*
 * Integration tests for the admission pages: registration, admission query and certificate query.
 * Each test resets its database tables through Site.Sql and drives the pages over HTTP with a
 * Browser. Posts go through Song, which sets the Referer. Queries need the captcha code, which Ma
 * recovers by redrawing every four-digit number and comparing pixels. The Ma call must use the
 * same Browser as the query that follows it, because a fresh Browser with no captcha fetch gets
 * the error alert.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using NUnit.Framework;

/// <summary>Online registration, admission query and certificate query, through the captcha page.</summary>
[TestFixture]
public class ZhaoShengTests
{
    /// <summary>
    /// Form field names, posted and checked in this order. u_name must stay first, because the
    /// stored-field check skips index 0 and checks the name on its own.
    /// </summary>
    static readonly string[] Zi_duan = { "u_name", "idnum", "sex", "mingzhu", "addone_id", "addtwo_id", "address", "sjren",
        "youbian", "gtel", "ytel", "qq", "kebie", "biyexiao", "huikao", "yizhiyuan", "erzhi", "zhusu" };

    /// <summary>Reads the captcha the browser gets by drawing each code as the page does and comparing pixels.</summary>
    static string Ma(Browser b)
    {
        // The captcha must be 50 by 20 pixels like hua. Otherwise the pixel arrays differ in
        // length and SequenceEqual never matches.
        using (Bitmap tu = new Bitmap(new MemoryStream(b.DownloadData(Site.Url + "/zspd/yan_zheng_ma.aspx"))))
        using (Bitmap hua = new Bitmap(50, 20))
        using (Graphics g = Graphics.FromImage(hua))
        using (Font zi = new Font(FontFamily.GenericMonospace, 11))
        {
            int[] mu_biao = Xiang_su(tu);
            // Tries 0000 through 9999 in turn, redrawing the same font and offset each time, so a
            // match is the code whose rendering is identical pixel for pixel.
            for (int i = 0; i < 10000; i++)
            {
                g.Clear(Color.White);
                g.DrawString(i.ToString("0000"), zi, Brushes.Black, 2, 2);
                if (Xiang_su(hua).SequenceEqual(mu_biao))
                {
                    return i.ToString("0000");
                }
            }
        }
        Assert.Fail("no 4-digit code draws the captcha");
        return null;
    }

    static int[] Xiang_su(Bitmap t)
    {
        // Locking as 32bpp ARGB gives four bytes per pixel, so rows carry no padding. One int per
        // pixel then covers the whole image in row order.
        BitmapData d = t.LockBits(new Rectangle(0, 0, t.Width, t.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        int[] p = new int[t.Width * t.Height];
        Marshal.Copy(d.Scan0, p, 0, p.Length);
        t.UnlockBits(d);
        return p;
    }

    /// <summary>Posts a form as a browser does, with the form page as Referer.</summary>
    static string Song(Browser b, string path, params string[] fields)
    {
        b.Headers["Referer"] = Site.Url + path;
        return b.Post(path, fields);
    }

    static string Bao_ming(Browser b, string u_name)
    {
        // Each field becomes a name/value pair; u_name gets the given name and every other field
        // gets its own name plus 值. For example, sex is posted as sex=sex值. The trailing pair
        // xing_wei=ti_jiao selects the submit action.
        return Song(b, "/zspd/zxbm/", Zi_duan.SelectMany(f => new[] { f, f == "u_name" ? u_name : f + "值" })
            .Concat(new[] { "xing_wei", "ti_jiao" }).ToArray());
    }

    static string Lu_qu(Browser b, string u_name, string ma)
    {
        return Song(b, "/zspd/lu_qu_cha_xun/", "xing_wei", "lu_qu_cha_xun", "u_name", u_name, "yan_zheng_ma", ma);
    }

    static string Zheng_shu(Browser b, string u_name, string bian_hao, string ma)
    {
        // The certificate form posts the same xing_wei value as the admission query.
        return Song(b, "/zspd/zheng_shu_cha_xun/", "xing_wei", "lu_qu_cha_xun", "u_name", u_name,
            "zheng_shu_bian_hao", bian_hao, "yan_zheng_ma", ma);
    }

    [Test]
    public void A_registration_from_the_form_is_stored_with_its_fields()
    {
        Site.Sql("bao_ming", "delete from bao_ming");
        Site.Sql("zhao_sheng_pin_dao", "delete from fen_lei; insert into fen_lei (lei_ming) values ('招生简章')");
        Browser b = new Browser();
        string biao_dan = b.Get("/zspd/zxbm/");
        StringAssert.Contains("招生简章", biao_dan);
        // The extra entry checks that the hidden xing_wei input carries the value ti_jiao, not
        // just that it exists.
        foreach (string f in Zi_duan.Concat(new[] { "xing_wei\" value=\"ti_jiao" }))
        {
            StringAssert.Contains("name=\"" + f + "\"", biao_dan);
        }
        string da = Bao_ming(b, "张三");
        StringAssert.Contains("alert('报名成功')", da);
        StringAssert.Contains("URL=" + Site.Url + "/zspd/zxbm/", da);
        Assert.AreEqual(1L, Site.Sql("bao_ming", "select count(*) from bao_ming"));
        foreach (string f in Zi_duan.Skip(1))
        {
            Assert.AreEqual(f + "值", Site.Sql("bao_ming", "select " + f + " from bao_ming"), f);
        }
        Assert.AreEqual("张三", Site.Sql("bao_ming", "select u_name from bao_ming"));
        // A fresh registration starts with zhuang_tai 0, which the admission query reports as not
        // yet admitted.
        Assert.AreEqual(0L, Site.Sql("bao_ming", "select zhuang_tai from bao_ming"));
        // shi_jian must be a parseable time set by the server within the last five minutes.
        Assert.Less((DateTime.Now - DateTime.Parse((string)Site.Sql("bao_ming", "select shi_jian from bao_ming"))).TotalMinutes, 5);
    }

    [Test]
    public void The_admission_query_finds_a_registration_by_its_name_and_status()
    {
        // A row for another name already has zhuang_tai 1, so the query has to filter by name and
        // not just find any admitted row.
        Site.Sql("bao_ming", "delete from bao_ming; insert into bao_ming (u_name, idnum, t_bianhao, zhuang_tai) values ('张三', '0', '0', 1)");
        Browser b = new Browser();
        Bao_ming(b, "李四");
        StringAssert.Contains("<img src=\"/zspd/yan_zheng_ma.aspx\">", b.Get("/zspd/lu_qu_cha_xun/"));
        StringAssert.Contains("李四</font>你还没有被录取", Lu_qu(b, "李四", Ma(b)));
        // Changing only the status flips the answer, showing the result comes from zhuang_tai.
        Site.Sql("bao_ming", "update bao_ming set zhuang_tai = 1 where u_name = '李四'");
        StringAssert.Contains("李四</font>恭喜您被录取了", Lu_qu(b, "李四", Ma(b)));
    }

    [Test]
    public void The_certificate_query_shows_the_certificate_for_its_exact_name_and_number()
    {
        Site.Sql("zheng_shu", "delete from zheng_shu; insert into zheng_shu (u_name, idnum, sex, ru_xue_shi_jian, bi_ye_shi_jian, xue_li, zheng_shu)"
            + " values ('王小明', '110101', '男', '2020-9-1', '2023-7-1', '中专', 'ZS2023')");
        Browser b = new Browser();
        StringAssert.Contains("<img src=\"/zspd/yan_zheng_ma.aspx\">", b.Get("/zspd/zheng_shu_cha_xun/"));
        string da = Zheng_shu(b, "王小明", "ZS2023", Ma(b));
        foreach (string zhi in new[] { "王小明", "110101", "男", "2020-9-1", "2023-7-1", "中专", "ZS2023" })
        {
            StringAssert.Contains("&nbsp; " + zhi + "</td>", da);
        }
    }

    [Test]
    public void Queries_without_a_match_say_so()
    {
        Site.Sql("bao_ming", "delete from bao_ming; insert into bao_ming (u_name, idnum) values ('赵五', '220202')");
        Site.Sql("zheng_shu", "delete from zheng_shu; insert into zheng_shu (u_name, zheng_shu) values ('王小明', 'ZS2023')");
        Browser b = new Browser();
        string ma = Ma(b);
        // 赵 is a prefix of the stored 赵五, so a match here would mean the query matches partial
        // names.
        StringAssert.Contains("抱歉没有符合的信息！！！", Lu_qu(b, "赵", ma));
        // Covers a partial name, a partial number and an empty number; each must miss, and no
        // certificate table may appear.
        foreach (string[] cha in new[] { new[] { "王小", "ZS2023" }, new[] { "王小明", "ZS20" }, new[] { "王小明", "" } })
        {
            string da = Zheng_shu(b, cha[0], cha[1], ma);
            StringAssert.Contains("抱歉查不到你的证书！", da, cha[0] + " " + cha[1]);
            StringAssert.DoesNotContain("毕业证书编号", da);
        }
    }

    [Test]
    public void A_wrong_code_answers_the_alert_on_both_queries()
    {
        Site.Sql("bao_ming", "delete from bao_ming; insert into bao_ming (u_name) values ('李四')");
        Site.Sql("zheng_shu", "delete from zheng_shu; insert into zheng_shu (u_name, zheng_shu) values ('王小明', 'ZS2023')");
        Browser b = new Browser();
        // Adds one modulo 10000 so the wrong code always differs and keeps four digits. For
        // example, 9999 becomes 0000 and 0042 becomes 0043.
        string cuo = ((int.Parse(Ma(b)) + 1) % 10000).ToString("0000");
        foreach (string da in new[] { Lu_qu(b, "李四", cuo), Zheng_shu(b, "王小明", "ZS2023", cuo) })
        {
            StringAssert.Contains("alert('验证码输入错误请 重新填写')", da);
            // Neither the queried name nor the stored name may be echoed when the code is wrong.
            StringAssert.DoesNotContain("李四", da);
            StringAssert.DoesNotContain("王小明", da);
        }
    }

    [Test]
    public void With_no_code_in_the_session_both_queries_answer_the_alert_sending_back_to_the_referrer_as_text()
    {
        foreach (string path in new[] { "/zspd/lu_qu_cha_xun/", "/zspd/zheng_shu_cha_xun/" })
        {
            Browser b = new Browser();
            // The Referer carries a single quote to check how it is written back into the
            // redirect.
            b.Headers["Referer"] = Site.Url + path + "?a='b";
            string da = b.Post(path, "xing_wei", "lu_qu_cha_xun", "u_name", "李四", "yan_zheng_ma", "1234");
            StringAssert.Contains("alert('验证码输入错误请 重新填写')", da, path);
            // The quote must come back as &#39; inside the single-quoted URL, so the attribute
            // still ends at the expected '>.
            StringAssert.Contains("URL=" + Site.Url + path + "?a=&#39;b'>", da, path);
        }
    }

    [Test]
    public void Query_pages_show_the_school_contact_on_the_form_and_the_answer()
    {
        // Row 1 of guang_li_yuan supplies the school address shown on every query page.
        Site.Sql("guang_li_yuan", "update guang_li_yuan set di_zhi = '学府路1号' where id = 1");
        Browser b = new Browser();
        string ma = Ma(b);
        foreach (string da in new[] { b.Get("/zspd/lu_qu_cha_xun/"), b.Get("/zspd/zheng_shu_cha_xun/"), Lu_qu(b, "无此人", ma), Zheng_shu(b, "无此人", "0", ma) })
        {
            StringAssert.Contains("学府路1号", da);
            // No {$ placeholder may survive into the page, on either the form or the answer.
            StringAssert.DoesNotContain("{$", da);
        }
    }

    [Test]
    public void With_a_page_cache_posted_forms_are_answered_fresh_and_not_kept()
    {
        Site.Sql("bao_ming", "delete from bao_ming");
        Site.Sql("zheng_shu", "delete from zheng_shu; insert into zheng_shu (u_name, zheng_shu) values ('王小明', 'ZS2023')");
        try
        {
            // Turns on the page cache setting for this test; the finally block restores it even if
            // an assertion fails.
            File.WriteAllText(Site.Path("App_Data/gen_xin.txt"), "60,6");
            foreach (string p in new[] { "zxbm", "lu_qu_cha_xun", "zheng_shu_cha_xun" })
            {
                // Deletes any cached copies so the test starts with no stored pages.
                File.Delete(Site.Path("zspd/" + p + "/huan_cun/Default.html"));
            }
            Browser b = new Browser();
            StringAssert.Contains("alert('报名成功')", Bao_ming(b, "李四"));
            StringAssert.Contains("name=\"u_name\"", b.Get("/zspd/zxbm/"));
            // A second identical post after a GET must still register, so the count becomes 2 and
            // posts are never answered from the cache.
            StringAssert.Contains("alert('报名成功')", Bao_ming(b, "李四"));
            Assert.AreEqual(2L, Site.Sql("bao_ming", "select count(*) from bao_ming"));
            string ma = Ma(b);
            string cuo = ((int.Parse(ma) + 1) % 10000).ToString("0000");
            StringAssert.Contains("alert(", Lu_qu(b, "李四", cuo));
            // After the wrong-code alert, a GET must show the form again, so the cached page is
            // not the alert.
            StringAssert.Contains("name=\"u_name\"", b.Get("/zspd/lu_qu_cha_xun/"));
            StringAssert.Contains("李四</font>你还没有被录取", Lu_qu(b, "李四", ma));
            StringAssert.Contains("&nbsp; 王小明</td>", Zheng_shu(b, "王小明", "ZS2023", ma));
            StringAssert.Contains("name=\"u_name\"", b.Get("/zspd/zheng_shu_cha_xun/"));
            StringAssert.Contains("alert(", Zheng_shu(b, "王小明", "ZS2023", cuo));
        }
        finally
        {
            // Puts back the setting the other tests run with.
            File.WriteAllText(Site.Path("App_Data/gen_xin.txt"), "0,5");
        }
    }
}
