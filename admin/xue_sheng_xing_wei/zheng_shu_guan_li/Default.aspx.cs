/*
 * Serves an admin page over the [zheng_shu] table. esf_cj_guan_li checks the back-office login and
 * copies request parameters into the properties. It then loads a template, applies a bulk delete
 * or flag update to the rows checked on the list, or builds the filtered list. For the list, it
 * turns the filters into a WHERE clause and passes it, with the checked sort column and direction,
 * to xin_xi_lie_biao_fen_ye, which queries at most 666 rows and renders one page of ten plus a
 * pager. BuildUrl reads the same properties for sort and pager links, so its links are only
 * correct after esf_cj_guan_li has filled them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using DRADERO.Common;

/// <summary>
/// Request parameters are kept in fields behind public properties, so the entry method, the list
/// renderer and BuildUrl all see one set of values for a request.
/// </summary>
public class admin_esf_cj_guan_li : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Reads the HTML templates from the page's folder for the template case and the list case.
    /// </summary>
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Collects the page body; only the template case, the list case and the default fall-through
    /// reach the end of esf_cj_guan_li where it is returned.
    /// </summary>
    private string pageStr = string.Empty;
    int _pageIndex;
    string _searchField, _guan_jian_ci, _pai_xu_fang_shi, _an_zhao_shen_me_pai_xu, _zhuang_tai, _gender, _education;
    /// <summary>
    /// Gives a typed view of the context profile; the cast throws if the profile object is of
    /// another type.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// PageIndex is set from "ye", but the list renderer reads Request.QueryString["ye"] itself and
    /// declares a local PageIndex that hides this property.
    /// </summary>
    public int PageIndex { get { return _pageIndex; } set { _pageIndex = value; } }
    public string SearchField { get { return _searchField; } set { _searchField = value; } }
    public string guan_jian_ci { get { return _guan_jian_ci; } set { _guan_jian_ci = value; } }
    public string pai_xu_fang_shi { get { return _pai_xu_fang_shi; } set { _pai_xu_fang_shi = value; } }
    public string an_zhao_shen_me_pai_xu { get { return _an_zhao_shen_me_pai_xu; } set { _an_zhao_shen_me_pai_xu = value; } }
    public string zhuang_tai { get { return _zhuang_tai; } set { _zhuang_tai = value; } }
    public string Gender { get { return _gender; } set { _gender = value; } }
    public string Education { get { return _education; } set { _education = value; } }


    /// <summary>
    /// Returns the HTML for the whole request: a login redirect, an empty string, an
    /// alert-and-refresh snippet after a bulk action, or the page body with the fang_dao_ban output
    /// appended.
    /// </summary>
    public string esf_cj_guan_li()
    {
        // Any login state text other than the expected one returns a meta refresh to the admin
        // login page before any parameter is read.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            return "<meta http-equiv=refresh content='0;URL=../../../../../admin/deng_lu.aspx'>";
        }

        string xing_wei = get_url_or_form_zhi("xing_wei", "");
        // This fixed action value passes the request to lian_xi_zong_bu and returns an empty body,
        // skipping the parameter reading and the switch.
        if (xing_wei == "YOUR_SERVICE_ACTION_KEY")
        {
            lian_xi_zong_bu();
            return "";
        }

        // A value of "0" means no filter for the search field, sex and education; the keyword's
        // default "0" only matters once a search field is chosen.
        PageIndex = get_url_or_form_zhi("ye", 0);
        SearchField = get_url_or_form_zhi("ggclx", "0");
        guan_jian_ci = get_url_or_form_zhi("guan_jian_ci", "0");
        Gender = get_url_or_form_zhi("sex", "0");
        Education = get_url_or_form_zhi("xue_li", "0");
        pai_xu_fang_shi = get_url_or_form_zhi("pai_xu_fang_shi", "desc");
        // Only "desc" and "asc" pass, so an input such as "descx" falls back to "desc"; the value
        // is placed into ORDER BY as text.
        if (pai_xu_fang_shi != "desc" && pai_xu_fang_shi != "asc")
        {
            pai_xu_fang_shi = "desc";
        }
        an_zhao_shen_me_pai_xu = get_url_or_form_zhi("an_zhao_shen_me_pai_xu", "id");
        // The nine allowed names are exactly the columns that xin_xi_lie_biao_fen_ye selects, and
        // the value goes into ORDER BY as text, so any other input becomes "id".
        if (Array.IndexOf(new string[] { "id", "u_name", "idnum", "sex", "ru_xue_shi_jian", "bi_ye_shi_jian", "xue_li", "zheng_shu", "zhuang_tai" }, an_zhao_shen_me_pai_xu) < 0)
        {
            an_zhao_shen_me_pai_xu = "id";
        }
        // An empty status adds no condition to the list query.
        zhuang_tai = get_url_or_form_zhi("zhuang_tai", "");

        // These locals are shared by all bulk cases; xuan_ze_shu counts accepted ids and decides
        // whether the next id opens the WHERE clause or joins it with OR.
        string id = "";
        int idShu;
        int xuan_ze_shu = 0;

        switch (xing_wei)
        {
            default:

                break;

            case "guang_li_xin_xi":
                //读入“正文”
                pageStr = fo.readOneFile(@"\admin\xue_sheng_xing_wei\zheng_shu_guan_li\", "guang_li_xin_xi.html");
                break;

            //删除信息
            case "shang_chu":
                // The statement starts without a WHERE clause, and one is added only when an id is
                // accepted. The statement runs only when xuan_ze_shu is above zero, so with
                // nothing checked no row is touched.
                sql = "delete from [zheng_shu]";
                // Reads xuan_ze1 to xuan_ze10, the ten checkbox names that one list page writes.
                // For example, xuan_ze1=5 and xuan_ze3=9 give "delete from [zheng_shu] where id =
                // 5 or id = 9" and a count of 2.
                for (int i = 0; i < 10; i++)
                {
                    id = Request.Form["xuan_ze" + (i + 1).ToString()];
                    // Missing, empty or non-integer values become "0", which is then skipped; an
                    // accepted id is appended as its original text, which passed int.TryParse.
                    if (id == "" || id == null || !int.TryParse(id, out idShu))
                    {
                        id = "0";
                    }
                    if (id != "0")
                    {
                        xuan_ze_shu += 1;
                        if (xuan_ze_shu == 1)
                        {
                            sql += " where id = " + id;
                        }
                        else
                        {
                            sql += " or id = " + id;
                        }
                    }
                }
                if (xuan_ze_shu != 0)
                {
                    // The statement runs and the helper's connection is closed before the alert
                    // text is built.
                    zheng_shu.OleDbHelper28.ExecuteCmd(sql);
                    zheng_shu.OleDbHelper28.Close();
                }
                // The same count is shown in the alert, and then the page reloads the referring
                // page, or this list when no referrer was sent.
                return "<script> alert('成功删除" + xuan_ze_shu.ToString() + "条信息(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>";


            //设为录取
            case "she_wei_lu_qu":
                // Uses the same id collection as the delete case to set status '1' on the checked
                // rows; the list shows any status other than "0" with its red label.
                sql = "update [zheng_shu] set zhuang_tai = '1'";
                for (int i = 0; i < 10; i++)
                {
                    id = Request.Form["xuan_ze" + (i + 1).ToString()];
                    if (id == "" || id == null || !int.TryParse(id, out idShu))
                    {
                        id = "0";
                    }
                    if (id != "0")
                    {
                        xuan_ze_shu += 1;
                        if (xuan_ze_shu == 1)
                        {
                            sql += " where id = " + id;
                        }
                        else
                        {
                            sql += " or id = " + id;
                        }
                    }
                }
                if (xuan_ze_shu != 0)
                {
                    zheng_shu.OleDbHelper28.ExecuteCmd(sql);
                    zheng_shu.OleDbHelper28.Close();
                }
                // The alert count is the number of accepted ids, not the number of rows changed;
                // it is 0 when nothing was checked, and the refresh still runs.
                return "<script> alert('成功将" + xuan_ze_shu.ToString() + "条报名名单设置为录取(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>";

            //取消录取
            case "qu_xiao_lu_qu":
                // Puts status back to '0', the value the list shows with its plain label.
                sql = "update [zheng_shu] set zhuang_tai = '0'";
                for (int i = 0; i < 10; i++)
                {
                    id = Request.Form["xuan_ze" + (i + 1).ToString()];
                    if (id == "" || id == null || !int.TryParse(id, out idShu))
                    {
                        id = "0";
                    }
                    if (id != "0")
                    {
                        xuan_ze_shu += 1;
                        if (xuan_ze_shu == 1)
                        {
                            sql += " where id = " + id;
                        }
                        else
                        {
                            sql += " or id = " + id;
                        }
                    }
                }
                if (xuan_ze_shu != 0)
                {
                    zheng_shu.OleDbHelper28.ExecuteCmd(sql);
                    zheng_shu.OleDbHelper28.Close();
                }
                return "<script> alert('成功将" + xuan_ze_shu.ToString() + "条报名名单设置为取消录取(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>";


            //设为推荐
            case "tui_jian":
                // Sets the tui_jian column to '1' on the checked rows; the list query does not
                // select tui_jian, so the change is not visible on this page.
                sql = "update [zheng_shu] set tui_jian = '1'";
                for (int i = 0; i < 10; i++)
                {
                    id = Request.Form["xuan_ze" + (i + 1).ToString()];
                    if (id == "" || id == null || !int.TryParse(id, out idShu))
                    {
                        id = "0";
                    }
                    if (id != "0")
                    {
                        xuan_ze_shu += 1;
                        if (xuan_ze_shu == 1)
                        {
                            sql += " where id = " + id;
                        }
                        else
                        {
                            sql += " or id = " + id;
                        }
                    }
                }
                if (xuan_ze_shu != 0)
                {
                    zheng_shu.OleDbHelper28.ExecuteCmd(sql);
                    zheng_shu.OleDbHelper28.Close();
                }
                return "<script> alert('成功将" + xuan_ze_shu.ToString() + "条信息设为推荐(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>";

            //设为取消推荐
            case "qu_xiao_tui_jian":
                // Sets tui_jian back to '0', with the same id collection and the same rule that
                // nothing runs when no id is accepted.
                sql = "update [zheng_shu] set tui_jian = '0'";
                for (int i = 0; i < 10; i++)
                {
                    id = Request.Form["xuan_ze" + (i + 1).ToString()];
                    if (id == "" || id == null || !int.TryParse(id, out idShu))
                    {
                        id = "0";
                    }
                    if (id != "0")
                    {
                        xuan_ze_shu += 1;
                        if (xuan_ze_shu == 1)
                        {
                            sql += " where id = " + id;
                        }
                        else
                        {
                            sql += " or id = " + id;
                        }
                    }
                }
                if (xuan_ze_shu != 0)
                {
                    zheng_shu.OleDbHelper28.ExecuteCmd(sql);
                    zheng_shu.OleDbHelper28.Close();
                }
                return "<script> alert('成功取消推荐" + xuan_ze_shu.ToString() + "条信息(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>";

            // An empty action renders the filtered, sorted and paged list.
            case "":

                string banMianNeiRong = fo.readOneFile(@"\admin\xue_sheng_xing_wei\zheng_shu_guan_li\", "lie_biao.html");

                string sqlChaXunTiaoJian = "";
                // The prefix goes before the first condition only and is then cleared, so later
                // conditions join with " and". With status "1" and sex "x", the clause is " where
                // id > 0  and zhuang_tai = 1 and sex like '%x%'".
                string tiao_jian_qian_zhui = " where id > 0 ";
                int zhuangTaiShu;
                // Single quotes are doubled, so a keyword such as a'b stays inside its string
                // literal.
                string guanJianCi = (guan_jian_ci ?? "").Replace("'", "''");
                // A status that is not an integer adds no condition, although BuildUrl still
                // carries it in links.
                if (zhuang_tai != "" && int.TryParse(zhuang_tai, out zhuangTaiShu))
                {
                    sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and zhuang_tai = " + zhuangTaiShu + "";
                    tiao_jian_qian_zhui = "";
                }
                // Sex and education match as substrings through like '%...%', so "0" is the only
                // value that turns these filters off.
                if (Gender != "0")
                {
                    sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and sex like '%" + (Gender ?? "").Replace("'", "''") + "%'";
                    tiao_jian_qian_zhui = "";
                }
                if (Education != "0")
                {
                    sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and xue_li like '%" + (Education ?? "").Replace("'", "''") + "%'";
                    tiao_jian_qian_zhui = "";
                }
                // The search field picks one of fifteen columns to match the keyword against as a
                // substring, and an unknown field name adds nothing. When ggclx is set but
                // guan_jian_ci is absent, its default "0" is searched for as text.
                if (SearchField != "0")
                {
                    if (SearchField == "u_name")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and u_name like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "idnum")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and idnum like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "addone_id")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and addone_id like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "address")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and address like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "sjren")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and sjren like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "youbian")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and youbian like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "gtel")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and gtel like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "ytel")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and ytel like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "qq")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and qq like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "kebie")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and kebie like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "biyexiao")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and biyexiao like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "huikao")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and huikao like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "yizhiyuan")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and yizhiyuan like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "erzhi")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and erzhi like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                    else if (SearchField == "zhusu")
                    {
                        sqlChaXunTiaoJian += tiao_jian_qian_zhui + " and zhusu like '%" + guanJianCi + "%'";
                        tiao_jian_qian_zhui = "";
                    }
                }
                // With no filter the prefix was never used, so it becomes the whole clause and the
                // query still has " where id > 0 ".
                if (sqlChaXunTiaoJian == "")
                {
                    sqlChaXunTiaoJian = tiao_jian_qian_zhui;
                }
                // BuildUrl builds the pager link pattern, so it keeps every current filter and
                // sort and ends with ye={$di_ji_ye}.
                string[] strList = xin_xi_lie_biao_fen_ye(sqlChaXunTiaoJian, an_zhao_shen_me_pai_xu, pai_xu_fang_shi, BuildUrl("ye", "{$di_ji_ye}"));
                // The two results fill the row placeholder and the pager placeholder of the list
                // template.
                banMianNeiRong = banMianNeiRong.Replace("{$xin_xi_lie_biao}", strList[0]);
                banMianNeiRong = banMianNeiRong.Replace("{$fen_ye_lan}", strList[1]);
                pageStr = banMianNeiRong;
                break;
        }

        // Every path that falls out of the switch gets this appended, including an unknown action,
        // which gets only this.
        pageStr += fang_dao_ban("yes", "no");
        return pageStr;
    }




    //信息列表分页
    public string[] xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string an_zhao_shen_me_pai_xu, string pai_xu_fang_shi, string fen_ye_url)
    {
        // Index 0 holds the header and rows, and index 1 holds the pager, which stays empty when
        // all rows fit on one page.
        string[] strArr = new string[] { "", "" };

        string ye_str = "";

        // Only the query string is read, so a page number sent in a posted form is ignored here.
        ye_str = Request.QueryString["ye"];
        // chuan_ru_ye keeps the raw "ye" value, which is 0 when the parameter is absent or not a
        // number, and this is what fen_ye_lan receives. The row offset below uses page 1 for any
        // page below 1.
        int chuan_ru_ye;
        int.TryParse(ye_str, out chuan_ru_ye);
        if (chuan_ru_ye < 1)
        {
            ye_str = "1";
        }
        // ye_str now holds text that parsed to 1 or more, or "1". Page 3 gives n = 20, the index
        // of the first row shown.
        int PageIndex = Convert.ToInt32(ye_str);
        int PageSize = 10;
        int n = (PageIndex - 1) * PageSize;

        // Filtering, sorting and the 666-row cap all happen in the database, and paging is then
        // done in memory over the returned rows. So Sum is at most 666, and pages past 67 come up
        // empty.
        string sql_str = "select top 666 id,u_name,idnum,sex,ru_xue_shi_jian,bi_ye_shi_jian,xue_li,zheng_shu ,zhuang_tai from [zheng_shu] " + cha_xun_tiao_jian + " order by " + an_zhao_shen_me_pai_xu + " " + pai_xu_fang_shi;
       
         DataTable theTable =zheng_shu.OleDbHelper28.GetDataSet(sql_str).Tables[0];

        int Sum = theTable.Rows.Count;
        int jie_shu;
        // jie_shu is the smaller of n + 10 and the row count. With 23 rows, page 3 shows rows 20
        // to 22; page 5 has n = 40 and jie_shu = 23, so the loop does not run.
        if (n + PageSize > theTable.Rows.Count)
        {
            jie_shu = theTable.Rows.Count;
        }
        else
        {
            jie_shu = n + PageSize;
        }


        // Each header link carries the opposite of the current direction, so clicking a column
        // heading again reverses its order.
        string pai_xu = "";
        if (pai_xu_fang_shi == "desc")
        { pai_xu = "&pai_xu_fang_shi=asc"; }
        else
        { pai_xu = "&pai_xu_fang_shi=desc"; }

        strArr[0] += "<div class=\"hou_tai_lie_biao_biao_ti_tao\">";
        strArr[0] += "<div class=\"h_t_l_b_jian_ge1\"></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\">修改</div>";
        // BuildUrl with the sort key leaves ye out, so a sort link opens the first page.
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "id") + pai_xu + "\" >编号</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "u_name") + pai_xu + "\" >姓名</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "sex") + pai_xu + "\" >性别</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:70px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "xue_li") + pai_xu + "\" >学历</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:200px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "zheng_shu") + pai_xu + "\" >证书编号</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:70px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "zhuang_tai") + pai_xu + "\" >状态</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:110px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "ru_xue_shi_jian") + pai_xu + "\" >入学时间</a></div>";
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:110px;\"><a href=\"" + BuildUrl("an_zhao_shen_me_pai_xu", "bi_ye_shi_jian") + pai_xu + "\" >毕业时间</a></div>";
        // The select-all box calls the browser function rquan_xuan when clicked.
        strArr[0] += "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:30px;\"><input name=\"quan_xuan\" type=\"checkbox\" id=\"quan_xuan\" onclick=\"rquan_xuan();\" value=\"全选\" /></div>";
        strArr[0] += "</div>";


        strArr[0] += "<table width=\"980\">";
        string zhuang_tai_wen_zi = "";
        // Checkbox numbers restart at 1 on every page, whatever the absolute row index i is, to
        // match the xuan_ze1 to xuan_ze10 fields that the bulk actions read.
        int i_xu_hao = 1;
        for (int i = n; i < jie_shu; i++)
        {
            // Status "0" shows the plain label; any other value, including an empty one, shows the
            // red label.
            if (theTable.Rows[i]["zhuang_tai"].ToString() == "0")
            {
                zhuang_tai_wen_zi = "正常";
            }
            else
            {
                zhuang_tai_wen_zi = "<font color=\"red\">已被取消</font>";
            }

            strArr[0] += "<tr onmouseover=\"className='A'\" onmouseout=\"className='V'\"><td>";
            strArr[0] += "<div class=\"hou_tai_lie_biao_zheng_wen_tao\">";
            strArr[0] += "<div class=\"h_t_l_b_jian_ge1\"></div>";
            // The current absolute URI is appended as fan_hui_url, URL-encoded so that its own query stays in it.
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\"><a href=\"../zheng_shu_xiu_gai/?zheng_shu_id=" + HttpUtility.UrlEncode(theTable.Rows[i]["id"].ToString()) + "&fan_hui_url=" + HttpUtility.UrlEncode(Request.Url.AbsoluteUri) + "\"> 修改 </a></div>";
            // Cell text is HTML-encoded, and the checkbox value below uses attribute encoding.
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["id"].ToString()) + "</div>";
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["u_name"].ToString()) + "</div>";
            // Only the text before the first space of the sex value is shown.
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\"><font color=\"red\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["sex"].ToString().Split(' ')[0]) + "</font></a></div>";
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:70px;\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["xue_li"].ToString()) + "</div>";
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:200px;\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["zheng_shu"].ToString()) + "</div>";
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:70px;\">" + zhuang_tai_wen_zi + "</div>";
            // For both date columns, only the text before the first space of the converted value
            // is kept, which drops a time part written after it.
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:110px;\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["ru_xue_shi_jian"].ToString().Split(' ')[0]) + "</div>";
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu\" style=\"width:110px;\">" + HttpUtility.HtmlEncode(theTable.Rows[i]["bi_ye_shi_jian"].ToString().Split(' ')[0]) + "</div>";
            strArr[0] += "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:30px;\"><input name=\"xuan_ze" + i_xu_hao + "\" type=\"checkbox\" id=\"xuan_ze" + i_xu_hao + "\" value=\"" + HttpUtility.HtmlAttributeEncode(theTable.Rows[i]["id"].ToString()) + "\" /></div>";
            strArr[0] += "</div>";
            i_xu_hao += 1;
            strArr[0] += "</td></tr>";
        }

        // The table is released and the helper is closed only after all rows have been written.
        theTable.Dispose();
        zheng_shu.OleDbHelper28.Close();
        strArr[0] += "</table>";

        //开始建立自动“分页选项”
        if (Sum > PageSize)
        {
            // This is reached only when more than ten rows came back, so a single page gets no
            // pager.
            strArr[1] += "<div class=\"fen_ye_jia_qi_ta\">";
            strArr[1] += fen_ye_lan(chuan_ru_ye, PageSize, Sum, fen_ye_url, 4);
            strArr[1] += "</div>";
        }



        //结束建立自动“分页选项”
        return strArr;

    }



    /// <summary>
    /// Builds a query string that carries the current direction, sort column, status, search field
    /// with keyword, sex and education, URL-encoded, with the parameter named by
    /// dang_qian_biao_qian set to zhi instead. For example, BuildUrl("ye", "{$di_ji_ye}") with asc,
    /// id and no filter gives "?pai_xu_fang_shi=asc&amp;an_zhao_shen_me_pai_xu=id&amp;ye={$di_ji_ye}".
    /// </summary>
    public string BuildUrl(string dang_qian_biao_qian, string zhi)
    {
        // url starts with "?" and fen_ge_fu stays empty until the first parameter, so no parameter
        // gets a leading "&"; with no parameters at all the result is just "?".
        string url = "?";
        string fen_ge_fu = "";

        // A parameter being replaced is skipped in its carry-over block and written once at the
        // end with zhi. "desc" is the default direction and is left out.
        if (dang_qian_biao_qian != "pai_xu_fang_shi" && pai_xu_fang_shi != "desc")
        {
            url += fen_ge_fu + "pai_xu_fang_shi=" + pai_xu_fang_shi;
            fen_ge_fu = "&";
        }
        // After the check in esf_cj_guan_li, this holds one of the nine column names and never
        // "0", so it is written unless it is the key being set.
        if (dang_qian_biao_qian != "an_zhao_shen_me_pai_xu" && an_zhao_shen_me_pai_xu != "0")
        {
            url += fen_ge_fu + "an_zhao_shen_me_pai_xu=" + an_zhao_shen_me_pai_xu;
            fen_ge_fu = "&";
        }
        // The status default is "", and "0" is a filter of its own.
        if (dang_qian_biao_qian != "zhuang_tai" && zhuang_tai != "")
        {
            url += fen_ge_fu + "zhuang_tai=" + HttpUtility.UrlEncode(zhuang_tai);
            fen_ge_fu = "&";
        }
        // "0" is the default of the search field, sex and education, so it is left out.
        if (SearchField != "0")
        {
            // The keyword is written only together with its field, so a keyword without a field is
            // dropped from links.
            url += fen_ge_fu + "ggclx=" + HttpUtility.UrlEncode(SearchField) + "&guan_jian_ci=" + HttpUtility.UrlEncode(guan_jian_ci);
            fen_ge_fu = "&";
        }
        if (Gender != "0")
        {
            url += fen_ge_fu + "sex=" + HttpUtility.UrlEncode(Gender);
            fen_ge_fu = "&";
        }
        if (Education != "0")
        {
            url += fen_ge_fu + "xue_li=" + HttpUtility.UrlEncode(Education);
            fen_ge_fu = "&";
        }

        // Only ye, pai_xu_fang_shi, an_zhao_shen_me_pai_xu and zhuang_tai can be set, and any
        // other key adds nothing. zhi is appended last without URL encoding, which keeps
        // placeholders such as {$di_ji_ye} as they are. ye is never carried over from the request,
        // so links built for other keys lead to the first page.
        if (dang_qian_biao_qian == "ye")
        {
            url += fen_ge_fu + "ye=" + zhi;
            fen_ge_fu = "&";
        }
        if (dang_qian_biao_qian == "pai_xu_fang_shi")
        {
            url += fen_ge_fu + "pai_xu_fang_shi=" + zhi;
            fen_ge_fu = "&";
        }
        if (dang_qian_biao_qian == "an_zhao_shen_me_pai_xu")
        {
            url += fen_ge_fu + "an_zhao_shen_me_pai_xu=" + zhi;
            fen_ge_fu = "&";
        }
        if (dang_qian_biao_qian == "zhuang_tai")
        {
            url += fen_ge_fu + "zhuang_tai=" + zhi;
            fen_ge_fu = "&";
        }

        return url;
    }
}
