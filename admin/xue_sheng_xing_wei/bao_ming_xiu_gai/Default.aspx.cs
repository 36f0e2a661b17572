/*
 * Serves an admin page that edits one enrollment record in the bao_ming table, choosing its work
 * from the xing_wei request value. zhu_han_shu first sends visitors without a back-office login to
 * the login page. An empty xing_wei reads the record by bao_ming_id and fills the Default1.html
 * template's {$...} placeholders. "ti_jiao" writes the posted fields back to the same row and
 * redirects to fan_hui_url. All SQL is built as text, so every value passes through sql_zhi or
 * sql_id first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using DRADERO.Common;

public class _Default : PublicClass
{
    /// <summary>
    /// Used only to load the HTML template in the display branch.
    /// </summary>
    FileOper fo = new FileOper();
    /// <summary>
    /// Holds the page being built; it starts empty and is filled only in the display branch, so
    /// every other branch that falls through to the final return yields an empty string.
    /// </summary>
    string pageStr = string.Empty;

    public string _yong_hu_id;
    public string yong_hu_id
    {
        get { return _yong_hu_id; }
        set { _yong_hu_id = value; }
    }

    /// <summary>
    /// Makes a value fit inside a single-quoted SQL literal by doubling each quote and turning null
    /// into an empty string, e.g. O'Neil becomes O''Neil.
    /// </summary>
    private static string sql_zhi(string zhi)
    {
        return zhi == null ? "" : zhi.Replace("'", "''");
    }

    /// <summary>
    /// Always returns decimal integer text for the unquoted id in WHERE clauses, because a failed
    /// TryParse leaves id at 0: "42" gives "42", while "12abc" or null gives "0" and matches no row
    /// unless a row has id 0.
    /// </summary>
    private static string sql_id(string zhi)
    {
        int id;
        int.TryParse(zhi, out id);
        return id.ToString();
    }

    public string zhu_han_shu()
    {
        // Any login state other than the logged-in marker returns only a meta refresh to the admin
        // login page, so neither the update nor the read below runs.
        if (this.deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            return "<meta http-equiv=refresh content='0;URL=../../../../../admin/deng_lu.aspx'>";
        }

        string xing_wei = this.get_url_or_form_zhi("xing_wei", "");

        // This branch hands off to lian_xi_zong_bu and returns an empty page.
        if (xing_wei == "fg3hh4uherhej")
        {
            this.lian_xi_zong_bu();
            return "";
        }
        else if (xing_wei == "ti_jiao")//动作之提交
        {
            //取值
            string U_name = this.get_url_or_form_zhi("u_name", "0");
            string Idnum = this.get_url_or_form_zhi("idnum", "0");
            string Sex = this.get_url_or_form_zhi("sex", "0");
            string Mingzhu = this.get_url_or_form_zhi("mingzhu", "0");
            string Addone_id = this.get_url_or_form_zhi("addone_id", "0");
            string Addtwo_id = this.get_url_or_form_zhi("addtwo_id", "0");
            string Address = this.get_url_or_form_zhi("address", "0");
            string Sjren = this.get_url_or_form_zhi("sjren", "0");
            string Youbian = this.get_url_or_form_zhi("youbian", "0");
            string Gtel = this.get_url_or_form_zhi("gtel", "0");
            string Ytel = this.get_url_or_form_zhi("ytel", "0");
            string Qq = this.get_url_or_form_zhi("qq", "0");
            string Kebie = this.get_url_or_form_zhi("kebie", "0");
            string Biyexiao = this.get_url_or_form_zhi("biyexiao", "0");
            string Huikao = this.get_url_or_form_zhi("huikao", "0");
            string Yizhiyuan = this.get_url_or_form_zhi("yizhiyuan", "0");
            string Erzhi = this.get_url_or_form_zhi("erzhi", "0");
            string Zhusu = this.get_url_or_form_zhi("zhusu", "0");
            string Shi_jian = this.get_url_or_form_zhi("shi_jian", "0");
            string Zhuang_tai = this.get_url_or_form_zhi("zhuang_tai", "0");
            string zheng_shu_bian_hao = this.get_url_or_form_zhi("zheng_shu_bian_hao", "0");
            string ru_xue_shi_jian = this.get_url_or_form_zhi("ru_xue_shi_jian", "0");
            string t_bianhao = this.get_url_or_form_zhi("t_bianhao", "0");
            string bao_ming_id = this.get_url_or_form_zhi("bao_ming_id", "0");
            string fan_hui_url = this.get_url_or_form_zhi("fan_hui_url", "0");

            // Every column is written as a quoted string through sql_zhi, while the id goes
            // unquoted through sql_id; a missing or non-numeric bao_ming_id becomes 0 and targets
            // that row.
            string sql = "update [bao_ming] set t_bianhao = '" + sql_zhi(t_bianhao) + "',ru_xue_shi_jian = '" + sql_zhi(ru_xue_shi_jian) + "',zheng_shu_bian_hao = '" + sql_zhi(zheng_shu_bian_hao) + "',u_name = '" + sql_zhi(U_name) + "',idnum = '" + sql_zhi(Idnum) + "',sex = '" + sql_zhi(Sex) + "',mingzhu = '" + sql_zhi(Mingzhu) + "',addone_id = '" + sql_zhi(Addone_id) + "',addtwo_id = '" + sql_zhi(Addtwo_id) + "',address = '" + sql_zhi(Address) + "',sjren = '" + sql_zhi(Sjren) + "',youbian = '" + sql_zhi(Youbian) + "',gtel = '" + sql_zhi(Gtel) + "',ytel = '" + sql_zhi(Ytel) + "',qq = '" + sql_zhi(Qq) + "',kebie = '" + sql_zhi(Kebie) + "',biyexiao = '" + sql_zhi(Biyexiao) + "',huikao = '" + sql_zhi(Huikao) + "',yizhiyuan = '" + sql_zhi(Yizhiyuan) + "',erzhi = '" + sql_zhi(Erzhi) + "',zhusu = '" + sql_zhi(Zhusu) + "',shi_jian = '" + sql_zhi(Shi_jian) + "',zhuang_tai = '" + sql_zhi(Zhuang_tai) + "' where id = " + sql_id(bao_ming_id) + "";
            bao_ming.OleDbHelper27.ExecuteCmd(sql);
            // The helper connection is closed right after the command, and the same is done after
            // the read in the display branch.
            bao_ming.OleDbHelper27.Close();

            // The alert runs first, then the meta refresh sends the browser to fan_hui_url;
            // HtmlEncode keeps quotes in that URL from ending the content attribute.
            return "<script> alert('信息修改成功(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + HttpUtility.HtmlEncode(fan_hui_url) + "'>";
        }
        else if (xing_wei == "")//else 动作
        {
            //0.读取文本文件
            //\admin\xue_sheng_xing_wei\bao_ming_xiu_gai\Default1.html
            this.pageStr = fo.readOneFile(@"\admin\xue_sheng_xing_wei\bao_ming_xiu_gai\", "Default1.html");

            //取参数
            string t_bianhao = "";
            string ru_xue_shi_jian = "";
            string zheng_shu_bian_hao = "";
            string U_name = "";
            string Idnum = "";
            string Sex = "";
            string Mingzhu = "";
            string Addone_id = "";
            string Addtwo_id = "";
            string Address = "";
            string Sjren = "";
            string Youbian = "";
            string Gtel = "";
            string Ytel = "";
            string Qq = "";
            string Kebie = "";
            string Biyexiao = "";
            string Huikao = "";
            string Yizhiyuan = "";
            string Erzhi = "";
            string Zhusu = "";
            string Shi_jian = "";
            string Zhuang_tai = "";
            string bao_ming_id = this.get_url_or_form_zhi("bao_ming_id", "0");
            string fan_hui_url = this.get_url_or_form_zhi("fan_hui_url", "0");

            //查询报名
            string sql = "select t_bianhao,ru_xue_shi_jian,zheng_shu_bian_hao,u_name,idnum,sex,mingzhu,addone_id,addtwo_id,address,sjren,youbian,gtel,ytel,qq,kebie,biyexiao,huikao,yizhiyuan,erzhi,zhusu,shi_jian,zhuang_tai from [bao_ming] where id = " + sql_id(bao_ming_id) + " order by id desc";
            // Only the first row is read; since id selects a single record, the order by clause
            // does not change the result.
            OleDbDataReader dr = bao_ming.OleDbHelper27.GetDataReader(sql);
            if (dr.Read())
            {
                U_name = dr["u_name"].ToString();
                Idnum = dr["idnum"].ToString();
                Sex = dr["sex"].ToString();
                Mingzhu = dr["mingzhu"].ToString();
                Addone_id = dr["addone_id"].ToString();
                Addtwo_id = dr["addtwo_id"].ToString();
                Address = dr["address"].ToString();
                Sjren = dr["sjren"].ToString();
                Youbian = dr["youbian"].ToString();
                Gtel = dr["gtel"].ToString();
                Ytel = dr["ytel"].ToString();
                Qq = dr["qq"].ToString();
                Kebie = dr["kebie"].ToString();
                Biyexiao = dr["biyexiao"].ToString();
                Huikao = dr["huikao"].ToString();
                Yizhiyuan = dr["yizhiyuan"].ToString();
                Erzhi = dr["erzhi"].ToString();
                Zhusu = dr["zhusu"].ToString();
                Shi_jian = dr["shi_jian"].ToString();
                Zhuang_tai = dr["zhuang_tai"].ToString();
                zheng_shu_bian_hao = dr["zheng_shu_bian_hao"].ToString();
                ru_xue_shi_jian = dr["ru_xue_shi_jian"].ToString();
                t_bianhao = dr["t_bianhao"].ToString();
            }
            // The reader is closed and disposed before the helper connection is closed.
            dr.Close();
            dr.Dispose();
            bao_ming.OleDbHelper27.Close();

            // Each database value is HTML-encoded before insertion so stored text cannot change
            // the template's markup.
            this.pageStr = pageStr.Replace("{$u_name}", HttpUtility.HtmlEncode(U_name));
            this.pageStr = pageStr.Replace("{$idnum}", HttpUtility.HtmlEncode(Idnum));

            // Picks the selected option in the sex dropdown: index i fills {$sex(i+1)}, the
            // matching entry gets selected="selected" and the other gets an empty string. Example:
            // Sex "女" turns {$sex2} into the attribute and {$sex1} into nothing. A value matching
            // neither leaves both blank, so no option is preselected.
            string[] st1 = { "男", "女" };//数组性别
            int ib1 = 0;
            for (ib1 = 0; ib1 < st1.Length; ib1++)
            {
                if (st1[ib1].Trim() == Sex.Trim())
                {
                    this.pageStr = pageStr.Replace("{$sex" + (ib1 + 1) + "}", "selected=\"selected\"");
                }
                else
                {
                    this.pageStr = pageStr.Replace("{$sex" + (ib1 + 1) + "}", "");
                }
            }

            this.pageStr = pageStr.Replace("{$mingzhu}", HttpUtility.HtmlEncode(Mingzhu));
            this.pageStr = pageStr.Replace("{$addone_id}", HttpUtility.HtmlEncode(Addone_id));
            this.pageStr = pageStr.Replace("{$addtwo_id}", HttpUtility.HtmlEncode(Addtwo_id));
            this.pageStr = pageStr.Replace("{$address}", HttpUtility.HtmlEncode(Address));
            this.pageStr = pageStr.Replace("{$sjren}", HttpUtility.HtmlEncode(Sjren));
            this.pageStr = pageStr.Replace("{$youbian}", HttpUtility.HtmlEncode(Youbian));
            this.pageStr = pageStr.Replace("{$gtel}", HttpUtility.HtmlEncode(Gtel));
            this.pageStr = pageStr.Replace("{$ytel}", HttpUtility.HtmlEncode(Ytel));
            this.pageStr = pageStr.Replace("{$qq}", HttpUtility.HtmlEncode(Qq));
            this.pageStr = pageStr.Replace("{$kebie}", HttpUtility.HtmlEncode(Kebie));
            this.pageStr = pageStr.Replace("{$biyexiao}", HttpUtility.HtmlEncode(Biyexiao));
            this.pageStr = pageStr.Replace("{$huikao}", HttpUtility.HtmlEncode(Huikao));
            this.pageStr = pageStr.Replace("{$yizhiyuan}", HttpUtility.HtmlEncode(Yizhiyuan));
            this.pageStr = pageStr.Replace("{$erzhi}", HttpUtility.HtmlEncode(Erzhi));
            this.pageStr = pageStr.Replace("{$address}", HttpUtility.HtmlEncode(Address));
            this.pageStr = pageStr.Replace("{$zhusu}", HttpUtility.HtmlEncode(Zhusu));
            this.pageStr = pageStr.Replace("{$shi_jian}", HttpUtility.HtmlEncode(Shi_jian));
            this.pageStr = pageStr.Replace("{$zhusu}", HttpUtility.HtmlEncode(Zhusu));
            this.pageStr = pageStr.Replace("{$zheng_shu_bian_hao}", HttpUtility.HtmlEncode(zheng_shu_bian_hao));
            this.pageStr = pageStr.Replace("{$ru_xue_shi_jian}", HttpUtility.HtmlEncode(ru_xue_shi_jian));
            this.pageStr = pageStr.Replace("{$t_bianhao}", HttpUtility.HtmlEncode(t_bianhao));

            // Works the same way for status, with "0" tied to {$zhuang_tai1} and "1" to
            // {$zhuang_tai2}; surrounding spaces are trimmed before comparing, so " 1 " still
            // selects the second option.
            string[] st2 = { "0", "1" };//数组状态
            int ib2 = 0;
            for (ib2 = 0; ib2 < st2.Length; ib2++)
            {
                if (st2[ib2].Trim() == Zhuang_tai.Trim())
                {
                    this.pageStr = pageStr.Replace("{$zhuang_tai" + (ib2 + 1) + "}", "selected=\"selected\"");
                }
                else
                {
                    this.pageStr = pageStr.Replace("{$zhuang_tai" + (ib2 + 1) + "}", "");
                }
            }

            // The id and return URL are echoed from the request, not from the database, so the
            // form can send them back on submit.
            this.pageStr = pageStr.Replace("{$bao_ming_id}", HttpUtility.HtmlEncode(bao_ming_id));
            this.pageStr = pageStr.Replace("{$fan_hui_url}", HttpUtility.HtmlEncode(fan_hui_url));
            // Fills in the host name of the current request.
            this.pageStr = pageStr.Replace("{$dang_qian_yu_ming}", HttpUtility.HtmlEncode(System.Web.HttpContext.Current.Request.Url.Host));
        }

        return pageStr;
    }//用来写功能
}
