/*
 * Serves an admin page that shows and saves one record of the zheng_shu table. zhu_han_shu first
 * requires the back-end login state, then branches on the xing_wei request value. An empty value
 * reads the record named by zheng_shu_id, fills the Default1.html template and returns the page.
 * "ti_jiao" updates or inserts a row from the posted fields and returns a script alert with a
 * redirect, while the template reader, the pageStr buffer and zhuan_yi are used only by that
 * method.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Net.Mail;
using System.Data.SqlClient;
using zheng_shu;
using DRADERO.Common;

public partial class _Default : PublicClass {

    public string _yong_hu_id;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string yong_hu_id {
        get { return _yong_hu_id; }
        set { _yong_hu_id = value; }
    }

    /// <summary>
    /// fo loads the HTML template from the site folder; pageStr holds the page text being built and
    /// stays empty unless the display branch fills it.
    /// </summary>
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    string pageStr = string.Empty;

    /// <summary>
    /// SQL 字符串转义
    /// </summary>
    private static string zhuan_yi(string zhi) {
        // Doubles each single quote so a value can sit inside a '...' literal, e.g. O'Neil becomes
        // O''Neil; null yields an empty string.
        return zhi == null ? "" : zhi.Replace("'", "''");
    }

    /// <summary>
    /// 主函数
    /// </summary>
    /// <returns></returns>
    public string zhu_han_shu() {
        // Any state other than the exact string "已登陆" returns only a meta refresh to the admin
        // login page, so nothing below runs.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆") {
            string tz_url = "<meta http-equiv=refresh content='0;URL=../../../../../admin/deng_lu.aspx'>";
            return tz_url;
        }
        string xing_wei = get_url_or_form_zhi("xing_wei", "");

        // This one action value runs lian_xi_zong_bu and returns an empty page, before any id or
        // return URL is read.
        if (xing_wei == "fg3hh4uherhej") {
            lian_xi_zong_bu();
            return "";
        }

        string sql = "";
        // Missing values default to "0", and an id of "0" later means the add form and an insert.
        string zheng_shu_id = get_url_or_form_zhi("zheng_shu_id", "0");
        string fan_hui_url = get_url_or_form_zhi("fan_hui_url", "0");

        switch (xing_wei) {
            case "":
                pageStr = fo.readOneFile("\\admin\\xue_sheng_xing_wei\\zheng_shu_xiu_gai\\", "Default1.html");
                string u_name = "", idnum = "", sex = "", ru_xue_shi_jian = "", bi_ye_shi_jian = "";
                string xue_li = "", zheng_shu_bian_hao = "", zhuang_tai = "";
                int id_zhi;
                // A non-numeric id leaves id_zhi at 0, so only a number reaches the SQL text; if
                // no row matches, every field stays an empty string.
                int.TryParse(zheng_shu_id, out id_zhi);
                sql = "select id,u_name,idnum,sex,ru_xue_shi_jian,bi_ye_shi_jian,xue_li,zheng_shu,zhuang_tai from [zheng_shu] where id = " + id_zhi + " order by id desc";
                OleDbDataReader dr = zheng_shu.OleDbHelper28.GetDataReader(sql);
                if (dr.Read()) {
                    u_name = dr["u_name"].ToString();
                    idnum = dr["idnum"].ToString();
                    sex = dr["sex"].ToString();
                    ru_xue_shi_jian = dr["ru_xue_shi_jian"].ToString();
                    bi_ye_shi_jian = dr["bi_ye_shi_jian"].ToString();
                    xue_li = dr["xue_li"].ToString();
                    zheng_shu_bian_hao = dr["zheng_shu"].ToString();
                    zhuang_tai = dr["zhuang_tai"].ToString();
                }
                // The reader is closed before the helper's Close is called.
                dr.Close();
                dr.Dispose();
                zheng_shu.OleDbHelper28.Close();

                pageStr = pageStr.Replace("{$u_name}", HttpUtility.HtmlEncode(u_name));
                pageStr = pageStr.Replace("{$idnum}", HttpUtility.HtmlEncode(idnum));
                string[] sexStrList = { "男", "女" };
                // Each option has a numbered placeholder: a stored sex of "女 " trims to match
                // index 1, so {$sex2} becomes selected="selected" and {$sex1} is blanked; a value
                // matching neither option blanks both.
                for (int i = 0; i < sexStrList.Length; i++) {
                    if (sexStrList[i].Trim() == sex.Trim()) {
                        pageStr = pageStr.Replace("{$sex" + (i + 1) + "}", "selected=\"selected\"");
                    } else {
                        pageStr = pageStr.Replace("{$sex" + (i + 1) + "}", "");
                    }
                }
                pageStr = pageStr.Replace("{$ru_xue_shi_jian}", HttpUtility.HtmlEncode(ru_xue_shi_jian));
                pageStr = pageStr.Replace("{$bi_ye_shi_jian}", HttpUtility.HtmlEncode(bi_ye_shi_jian));
                pageStr = pageStr.Replace("{$zheng_shu}", HttpUtility.HtmlEncode(zheng_shu_bian_hao));



                // Same pattern for status: a stored "1" selects {$zhuang_tai2} and blanks
                // {$zhuang_tai1}.
                string[] zhuang_taiStrList = { "0", "1" };
                for (int i = 0; i < zhuang_taiStrList.Length; i++) {
                    if (zhuang_taiStrList[i].Trim() == zhuang_tai.Trim()) {
                        pageStr = pageStr.Replace("{$zhuang_tai" + (i + 1) + "}", "selected=\"selected\"");
                    } else {
                        pageStr = pageStr.Replace("{$zhuang_tai" + (i + 1) + "}", "");
                    }
                }


                // The three education options map to {$xue_li1} through {$xue_li3}, so a stored
                // "研究生" selects {$xue_li3}.
                string[] xue_liStrList = { "本科", "专科", "研究生" };
                for (int i = 0; i < xue_liStrList.Length; i++) {
                    if (xue_liStrList[i].Trim() == xue_li.Trim()) {
                        pageStr = pageStr.Replace("{$xue_li" + (i + 1) + "}", "selected=\"selected\"");
                    } else {
                        pageStr = pageStr.Replace("{$xue_li" + (i + 1) + "}", "");
                    }
                }

                // The id and return URL are written back HTML-encoded, so submitting the form
                // carries them again.
                pageStr = pageStr.Replace("{$zheng_shu_id}", HttpUtility.HtmlEncode(zheng_shu_id));
                pageStr = pageStr.Replace("{$fan_hui_url}", HttpUtility.HtmlEncode(fan_hui_url));
                pageStr = pageStr.Replace("{$dang_qian_yu_ming}", HttpUtility.HtmlEncode(HttpContext.Current.Request.Url.Host));
                break;
            case "ti_jiao":
                // These escaped copies are used only by the insert; the update passes the raw form
                // values as parameters.
                string u_name_1 = zhuan_yi(get_url_or_form_zhi("u_name", "0"));
                string idnum_1 = zhuan_yi(get_url_or_form_zhi("idnum", "0"));
                string sex_1 = zhuan_yi(get_url_or_form_zhi("sex", "0"));
                string ru_xue_shi_jian_1 = zhuan_yi(get_url_or_form_zhi("ru_xue_shi_jian", "0"));
                string bi_ye_shi_jian_1 = zhuan_yi(get_url_or_form_zhi("bi_ye_shi_jian", "0"));
                string zhuang_tai_1 = zhuan_yi(get_url_or_form_zhi("zhuang_tai", "0"));
                string xue_li_1 = zhuan_yi(get_url_or_form_zhi("xue_li", "0"));
                string zheng_shu_1 = zhuan_yi(get_url_or_form_zhi("zheng_shu", "0"));
                // A form opened from a row posts its id, and that row is updated, as the
                // registration edit page does; the blank add form posts "0" and inserts a row.
                int zheng_shu_id_1;
                int.TryParse(zheng_shu_id, out zheng_shu_id_1);
                if (zheng_shu_id_1 != 0) {
                    sql = "update [zheng_shu] set u_name = ?,idnum = ?,sex = ?,ru_xue_shi_jian = ?,bi_ye_shi_jian = ?,zhuang_tai = ?,xue_li = ?,zheng_shu = ? where id = ?";
                    // Values are passed in the same order as the ? placeholders, which OLE DB
                    // binds by position, with the id last for the where clause.
                    zheng_shu.OleDbHelper28.ExecuteCmd(sql, get_url_or_form_zhi("u_name", "0"), get_url_or_form_zhi("idnum", "0"), get_url_or_form_zhi("sex", "0"),
                        get_url_or_form_zhi("ru_xue_shi_jian", "0"), get_url_or_form_zhi("bi_ye_shi_jian", "0"), get_url_or_form_zhi("zhuang_tai", "0"),
                        get_url_or_form_zhi("xue_li", "0"), get_url_or_form_zhi("zheng_shu", "0"), zheng_shu_id_1);
                    zheng_shu.OleDbHelper28.Close();
                    // After the alert, the page refreshes to the encoded fan_hui_url; when no
                    // return URL was sent this is "0".
                    return "<script> alert('信息修改成功(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + HttpUtility.HtmlEncode(fan_hui_url) + "'>";
                }
                // Each escaped value goes inside single quotes, and any field not posted is stored
                // as "0".
                sql = "insert into [zheng_shu](u_name,idnum,sex,ru_xue_shi_jian,bi_ye_shi_jian,zhuang_tai,xue_li,zheng_shu) values('" + u_name_1 + "','" + idnum_1 + "','" + sex_1 + "','" + ru_xue_shi_jian_1 + "','" + bi_ye_shi_jian_1 + "','" + zhuang_tai_1 + "','" + xue_li_1 + "','" + zheng_shu_1 + "')";
                zheng_shu.OleDbHelper28.ExecuteCmd(sql); zheng_shu.OleDbHelper28.Close();
                // Redirecting to "?" reloads with no action or id, which runs the display branch
                // with id "0".
                return "<script> alert('信息添加成功(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=?'>";
        }

        // Any action other than "" or "ti_jiao" returns this still-empty string.
        return pageStr;
    }//主函数结束
}
