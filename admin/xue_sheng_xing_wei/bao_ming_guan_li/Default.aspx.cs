/*
 * Renders and handles the back-office list of bao_ming rows. A logged-in request either shows a
 * template page, builds a filtered, sorted, paged list, or runs a batch delete or flag update on
 * up to ten checked ids. esf_cj_guan_li first reads the request values into the properties.
 * zhi_zuo_url and xin_xi_lie_biao_fen_ye then read those properties, so their links are right only
 * after that method has set them. The list branch turns the filters into a where clause, and
 * xin_xi_lie_biao_fen_ye queries and slices the rows into HTML and a pager. Batch actions build
 * one SQL statement from form fields xuan_ze1 to xuan_ze10, the same checkbox names a ten-row list
 * page emits.
 */
using System;
using System.Web;
using OleDbHelper27 = bao_ming.OleDbHelper27;

/// <summary>
/// Its public methods return strings for the page: markup from the two builders, and a query string
/// from zhi_zuo_url.
/// </summary>
public class admin_esf_cj_guan_li : PublicClass
{
    /// <summary>
    /// Page number read from the request, 0 when absent; the paging method reads its page from the
    /// query string itself.
    /// </summary>
    public int ye
    {
        get
        {
            return _ye;
        }
        set
        {
            _ye = value;
        }
    }
    /// <summary>
    /// Column to search with guan_jian_ci; "0" means no field search, and only the column names
    /// tested in the list branch add a condition.
    /// </summary>
    public string ggclx
    {
        get
        {
            return _ggclx;
        }
        set
        {
            _ggclx = value;
        }
    }
    /// <summary>
    /// Search keyword with each single quote doubled by zhuan_yi_sql, ready to sit inside a quoted
    /// SQL literal.
    /// </summary>
    public string guan_jian_ci
    {
        get
        {
            return _guan_jian_ci;
        }
        set
        {
            _guan_jian_ci = value;
        }
    }
    /// <summary>
    /// Sort direction, held to "asc" or "desc" once esf_cj_guan_li has run, because it is pasted
    /// into the ORDER BY text.
    /// </summary>
    public string pai_xu_fang_shi
    {
        get
        {
            return _pai_xu_fang_shi;
        }
        set
        {
            _pai_xu_fang_shi = value;
        }
    }
    /// <summary>
    /// Sort column, held to one of the names in ke_pai_xu_de_lie (default id), because it is also
    /// pasted straight into ORDER BY.
    /// </summary>
    public string an_zhao_shen_me_pai_xu
    {
        get
        {
            return _an_zhao_shen_me_pai_xu;
        }
        set
        {
            _an_zhao_shen_me_pai_xu = value;
        }
    }
    /// <summary>
    /// Status filter as sent; empty means no filter, and it is parsed to a number before it reaches
    /// SQL.
    /// </summary>
    public string zhuang_tai
    {
        get
        {
            return _zhuang_tai;
        }
        set
        {
            _zhuang_tai = value;
        }
    }

    /// <summary>
    /// Dispatches on the xing_wei request value and returns the HTML for the whole response. Batch
    /// actions return early with an alert and a redirect. The two page branches and any unknown
    /// xing_wei fall through to the end, where fang_dao_ban output is appended to pageStr, so an
    /// unknown action yields that output alone.
    /// </summary>
    public string esf_cj_guan_li()
    {
        // 判断用户是否已登陆
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            // Not logged in: a zero-delay refresh sends the browser to the admin login page, and
            // nothing below runs, so no data is read or changed.
            return "<meta http-equiv=refresh content='0;URL=../../../../../admin/deng_lu.aspx'>";
        }



        string xing_wei = get_url_or_form_zhi("xing_wei", "");

        // This one xing_wei value calls lian_xi_zong_bu and returns an empty string, skipping all
        // parsing, output and fang_dao_ban.
        if (xing_wei == "fg3hh4uherhej")
        {
            lian_xi_zong_bu();
            return "";
        }



        //=============================初始化变量====开始======================================
        ye = get_url_or_form_zhi("ye", 0);

        ggclx = get_url_or_form_zhi("ggclx", "0");
        // Escaped once, here, before any LIKE clause below embeds the value.
        guan_jian_ci = zhuan_yi_sql(get_url_or_form_zhi("guan_jian_ci", "0"));

        pai_xu_fang_shi = get_url_or_form_zhi("pai_xu_fang_shi", "desc");
        // Any other direction falls back to desc, so only these two keywords can reach the ORDER
        // BY text.
        if (pai_xu_fang_shi != "desc" && pai_xu_fang_shi != "asc")
        {
            pai_xu_fang_shi = "desc";
        }

        an_zhao_shen_me_pai_xu = get_url_or_form_zhi("an_zhao_shen_me_pai_xu", "id");
        string[] ke_pai_xu_de_lie = { "id", "u_name", "idnum", "sex", "mingzhu", "addone_id", "addtwo_id", "address", "sjren", "youbian", "gtel", "ytel", "qq", "kebie", "biyexiao", "huikao", "yizhiyuan", "erzhi", "zhusu", "shi_jian", "zhuang_tai" };
        // Unknown sort names, including an empty one, fall back to id; for example, qq passes
        // unchanged, while any name not in the array becomes id.
        if (Array.IndexOf(ke_pai_xu_de_lie, an_zhao_shen_me_pai_xu) < 0)
        {
            an_zhao_shen_me_pai_xu = "id";
        }

        zhuang_tai = get_url_or_form_zhi("zhuang_tai", "");

        string xuan_ze_str = "";
        // xuan_ze_shu counts the ids taken by a batch action and starts at 0; xuan_ze_id only
        // receives the TryParse result, and the id itself is used in its string form.
        int xuan_ze_shu = new int();
        int xuan_ze_id;

        if (xing_wei == "guang_li_xin_xi")
        {
            // Management page: the template is shown as it is, with the fang_dao_ban output added
            // at the end.
            pageStr = fo.readOneFile("\\admin\\xue_sheng_xing_wei\\bao_ming_guan_li\\", "guang_li_xin_xi.html");
        }
        else if (xing_wei == "")
        {
            // Default action: the list template, whose {$xin_xi_lie_biao} and {$fen_ye_lan}
            // placeholders are filled below.
            string nei_rong = fo.readOneFile("\\admin\\xue_sheng_xing_wei\\bao_ming_guan_li\\", "lie_biao.html");

            //---开始-- 得到分页table字符串，代替原来的

            string cha_xun_tiao_jian = "";
            // he holds the where prefix until the first condition uses it, and is then emptied so
            // the prefix is written only once.
            string he = " where id > 0 ";


            if (zhuang_tai != "")
            {
                int zhuang_tai_shu;
                // A status that is not a number parses to 0, so the filter becomes zhuang_tai = 0
                // instead of failing. Example: zhuang_tai=1 gives " where id > 0  and zhuang_tai =
                // 1".
                int.TryParse(zhuang_tai, out zhuang_tai_shu);
                cha_xun_tiao_jian += he + " and zhuang_tai = " + zhuang_tai_shu;
                he = "";
            }


            // Only the columns tested below add a LIKE condition; any other ggclx value adds
            // nothing. Example: ggclx=qq with keyword 123 and no status gives " where id > 0  and
            // qq like '%123%'".
            if (ggclx != "0")
            {
                if (ggclx == "u_name")
                {
                    cha_xun_tiao_jian += he + " and u_name like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "idnum")
                {
                    cha_xun_tiao_jian += he + " and idnum like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "sex")
                {
                    cha_xun_tiao_jian += he + " and sex like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "addone_id")
                {
                    cha_xun_tiao_jian += he + " and addone_id like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "address")
                {
                    cha_xun_tiao_jian += he + " and address like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "sjren")
                {
                    cha_xun_tiao_jian += he + " and sjren like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "youbian")
                {
                    cha_xun_tiao_jian += he + " and youbian like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "gtel")
                {
                    cha_xun_tiao_jian += he + " and gtel like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "ytel")
                {
                    cha_xun_tiao_jian += he + " and ytel like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "qq")
                {
                    cha_xun_tiao_jian += he + " and qq like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "kebie")
                {
                    cha_xun_tiao_jian += he + " and kebie like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "biyexiao")
                {
                    cha_xun_tiao_jian += he + " and biyexiao like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "huikao")
                {
                    cha_xun_tiao_jian += he + " and huikao like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "yizhiyuan")
                {
                    cha_xun_tiao_jian += he + " and yizhiyuan like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "erzhi")
                {
                    cha_xun_tiao_jian += he + " and erzhi like '%" + guan_jian_ci + "%'";
                    he = "";
                }
                else if (ggclx == "zhusu")
                {
                    cha_xun_tiao_jian += he + " and zhusu like '%" + guan_jian_ci + "%'";
                    he = "";
                }
            }


            // When neither filter applied, the condition is just the prefix, so the query always
            // gets a where clause.
            if (cha_xun_tiao_jian == "")
            {
                cha_xun_tiao_jian = he;
            }

            // The page-link template keeps the current filters and sort, and leaves {$di_ji_ye}
            // for the pager to fill with each page number.
            string[] fenYeStrs = xin_xi_lie_biao_fen_ye(cha_xun_tiao_jian, an_zhao_shen_me_pai_xu, pai_xu_fang_shi, zhi_zuo_url("ye", "{$di_ji_ye}"));

            nei_rong = nei_rong.Replace("{$xin_xi_lie_biao}", fenYeStrs[0]);
            nei_rong = nei_rong.Replace("{$fen_ye_lan}", fenYeStrs[1]);
            //---结束-

            pageStr = nei_rong;
        }
        else if (xing_wei == "shang_chu")
        {
            // Batch delete: the base statement has no where clause; one is added below from the
            // checked ids.
            sql = "delete from [bao_ming]";
            // Ten fields are read because a list page shows ten rows and names their checkboxes
            // xuan_ze1 to xuan_ze10, so this count must match meiyeshu in the paging method.
            for (int i = 0; i < 10; i++)
            {
                xuan_ze_str = Request.Form["xuan_ze" + (i + 1)];
                // Empty, missing or non-integer values become "0" and are skipped, as is an id
                // sent as 0, so only integer text is joined into the SQL.
                if (xuan_ze_str == "" || xuan_ze_str == null || !int.TryParse(xuan_ze_str, out xuan_ze_id))
                {
                    xuan_ze_str = "0";
                }
                if (xuan_ze_str != "0")
                {
                    xuan_ze_shu++;
                    if (xuan_ze_shu == 1)
                    {
                        // The first id opens the where clause, and later ones are joined with or.
                        // Example: ids 5 and 9 give "delete from [bao_ming] where id = 5 or id =
                        // 9".
                        sql += " where id = " + xuan_ze_str;
                    }
                    else
                    {
                        sql += " or id = " + xuan_ze_str;
                    }
                }
            }
            // The statement runs only when at least one id was taken; with none it would have no
            // where clause and would affect every row.
            if (xuan_ze_shu != 0)
            {
                OleDbHelper27.ExecuteCmd(sql);
                OleDbHelper27.Close();
            }
            // Reports how many ids were taken, including when none were, then reloads the
            // referring page, or this list when no referrer was sent.
            return ("<script> alert('成功删除" + xuan_ze_shu + "条信息(*^__^*)'); </script>" +
                    "<meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>");
        }
        else if (xing_wei == "she_wei_lu_qu")
        {
            // Marks the checked rows as admitted by setting zhuang_tai to '1'; ids are gathered
            // exactly as in the delete branch.
            sql = "update [bao_ming] set zhuang_tai = '1'";
            for (int i = 0; i < 10; i++)
            {
                xuan_ze_str = Request.Form["xuan_ze" + (i + 1)];
                if (xuan_ze_str == "" || xuan_ze_str == null || !int.TryParse(xuan_ze_str, out xuan_ze_id))
                {
                    xuan_ze_str = "0";
                }
                if (xuan_ze_str != "0")
                {
                    xuan_ze_shu++;
                    if (xuan_ze_shu == 1)
                    {
                        sql += " where id = " + xuan_ze_str;
                    }
                    else
                    {
                        sql += " or id = " + xuan_ze_str;
                    }
                }
            }
            // Same guard as the delete: with no id taken, this update would have no where clause
            // and would set every row.
            if (xuan_ze_shu != 0)
            {
                OleDbHelper27.ExecuteCmd(sql);
                OleDbHelper27.Close();
            }
            // The count in the alert is the number of ids taken from the form, not a row count
            // reported by the database.
            return ("<script> alert('成功将" + xuan_ze_shu + "条报名名单设置为录取(*^__^*)'); </script>" +
                    "<meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>");
        }
        else if (xing_wei == "qu_xiao_lu_qu")
        {
            // Sets zhuang_tai back to '0', the value the list shows as not admitted.
            sql = "update [bao_ming] set zhuang_tai = '0'";
            for (int i = 0; i < 10; i++)
            {
                xuan_ze_str = Request.Form["xuan_ze" + (i + 1)];
                if (xuan_ze_str == "" || xuan_ze_str == null || !int.TryParse(xuan_ze_str, out xuan_ze_id))
                {
                    xuan_ze_str = "0";
                }
                if (xuan_ze_str != "0")
                {
                    xuan_ze_shu++;
                    if (xuan_ze_shu == 1)
                    {
                        sql += " where id = " + xuan_ze_str;
                    }
                    else
                    {
                        sql += " or id = " + xuan_ze_str;
                    }
                }
            }
            if (xuan_ze_shu != 0)
            {
                OleDbHelper27.ExecuteCmd(sql);
                OleDbHelper27.Close();
            }
            return ("<script> alert('成功将" + xuan_ze_shu + "条报名名单设置为取消录取(*^__^*)'); </script>" +
                    "<meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>");
        }
        else if (xing_wei == "tui_jian")
        {
            // Sets tui_jian to '1' for the checked rows, with the same id handling and guard as
            // above.
            sql = "update [bao_ming] set tui_jian = '1'";
            for (int i = 0; i < 10; i++)
            {
                xuan_ze_str = Request.Form["xuan_ze" + (i + 1)];
                if (xuan_ze_str == "" || xuan_ze_str == null || !int.TryParse(xuan_ze_str, out xuan_ze_id))
                {
                    xuan_ze_str = "0";
                }
                if (xuan_ze_str != "0")
                {
                    xuan_ze_shu++;
                    if (xuan_ze_shu == 1)
                    {
                        sql += " where id = " + xuan_ze_str;
                    }
                    else
                    {
                        sql += " or id = " + xuan_ze_str;
                    }
                }
            }
            if (xuan_ze_shu != 0)
            {
                OleDbHelper27.ExecuteCmd(sql);
                OleDbHelper27.Close();
            }
            return ("<script> alert('成功将" + xuan_ze_shu + "条信息设为推荐(*^__^*)'); </script>" +
                    "<meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>");
        }
        else if (xing_wei == "qu_xiao_tui_jian")
        {
            // Clears tui_jian to '0' for the checked rows, again only when at least one id was
            // taken.
            sql = "update [bao_ming] set tui_jian = '0'";
            for (int i = 0; i < 10; i++)
            {
                xuan_ze_str = Request.Form["xuan_ze" + (i + 1)];
                if (xuan_ze_str == "" || xuan_ze_str == null || !int.TryParse(xuan_ze_str, out xuan_ze_id))
                {
                    xuan_ze_str = "0";
                }
                if (xuan_ze_str != "0")
                {
                    xuan_ze_shu++;
                    if (xuan_ze_shu == 1)
                    {
                        sql += " where id = " + xuan_ze_str;
                    }
                    else
                    {
                        sql += " or id = " + xuan_ze_str;
                    }
                }
            }
            if (xuan_ze_shu != 0)
            {
                OleDbHelper27.ExecuteCmd(sql);
                OleDbHelper27.Close();
            }
            return ("<script> alert('成功取消推荐" + xuan_ze_shu + "条信息(*^__^*)'); </script>" +
                    "<meta http-equiv=refresh content='0;URL=" + lai_yuan_ye() + "'>");
        }





        //---开始-- 放到版里

        pageStr += fang_dao_ban("yes", "no");
        //---结束-

        return pageStr;
    }
    /**
     * 分页函数
     * cha_xun_tiao_jian="where id > 0 sort = '买卖'";
     * an_zhao_shen_me_pai_xu="id";
     * pai_xu_fang_shi="desc";
     * fen_ye_url="cs.aspx?ye={$di_ji_ye}";
     * 返回拼接好的string类型数组，0索引是信息列表，1索引是分页
     */
    public string[] xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string an_zhao_shen_me_pai_xu, string pai_xu_fang_shi, string fen_ye_url)
    {
        // Element 0 collects the header, the rows and the table; element 1 stays empty unless the
        // rows exceed one page, so the caller can substitute both in every case.
        string[] xianShiStr = new string[2] { "", "" };


        string sql_str = "";

        //分页开始-------------------------------

        int dangqianye;


        //取页数
        string ye_str = Request.QueryString["ye"];
        // chuan_ru_ye keeps the page as sent, so a missing page is 0 here while the rows below use
        // page 1; a page that is not a number counts as 0, and any page below 1 shows page 1.
        int chuan_ru_ye;
        int.TryParse(ye_str, out chuan_ru_ye);
        if (chuan_ru_ye < 1)
        {
            ye_str = "1";
        }
        // Convert cannot fail here: TryParse has already accepted ye_str as a number of 1 or more,
        // or ye_str was replaced by "1".
        dangqianye = Convert.ToInt32(ye_str);


        int meiyeshu = 10;
        // Ten rows per page. Example: page 3 starts at row index 20.
        int kaishi = (dangqianye - 1) * meiyeshu;


        //约束条件
        sql_str = ("select top 666 id,u_name,idnum,sex,mingzhu,addone_id,addtwo_id,address,sjren,youbian,gtel,ytel,qq,kebie,biyexiao,huikao,yizhiyuan,erzhi,zhusu,shi_jian,zhuang_tai from [bao_ming] "
            + cha_xun_tiao_jian + " order by " + an_zhao_shen_me_pai_xu + " " + pai_xu_fang_shi);
        // top 666 caps the rows read, so at most 666 records, or 67 pages, can be listed whatever
        // the table holds; the page is then sliced from this result in memory.
        System.Data.DataSet dset = OleDbHelper27.GetDataSet(sql_str);
        System.Data.DataTable dtable = dset.Tables[0];


        //取总记录数
        int zs_jl_sh = dtable.Rows.Count;


        int jieshu;
        // jieshu is the exclusive end, clipped to the row count. Example: with 25 rows, page 3
        // shows rows 20 to 24; page 4 starts at 30, past the end, so no rows appear.
        if (kaishi + meiyeshu > dtable.Rows.Count)
        {
            jieshu = dtable.Rows.Count;
        }
        else
        {
            jieshu = kaishi + meiyeshu;
        }

        string pai_xu_can_shu = "";
        // Header links ask for the opposite of the current direction, so clicking a column title
        // again flips the order.
        if (pai_xu_fang_shi == "desc")
        {
            pai_xu_can_shu = "&pai_xu_fang_shi=asc";
        }
        else
        {
            pai_xu_can_shu = "&pai_xu_fang_shi=desc";
        }


        // Each title links back to this page sorted by its column, keeping the other filters
        // through zhi_zuo_url; the last cell holds the select-all box, which calls the client-side
        // rquan_xuan.
        xianShiStr[0] += "<div class=\"hou_tai_lie_biao_biao_ti_tao\">"
        + "<div class=\"h_t_l_b_jian_ge1\"></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\">修改</div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "id") + pai_xu_can_shu + "\" >编号</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "u_name") + pai_xu_can_shu + "\" >姓名</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "sex") + pai_xu_can_shu + "\" >性别</a></div>"

        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:70px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "mingzhu") + pai_xu_can_shu + "\" >名族</a></div>"

        + "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:60px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "addone_id") + pai_xu_can_shu + "\" >省份</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "addtwo_id") + pai_xu_can_shu + "\" >城市</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "sjren") + pai_xu_can_shu + "\" >收件人</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "kebie") + pai_xu_can_shu + "\" >科别</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:70px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "zhuang_tai") + pai_xu_can_shu + "\" >状态</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:110px;\"><a href=\"" + zhi_zuo_url("an_zhao_shen_me_pai_xu", "shi_jian") + pai_xu_can_shu + "\" >报名时间</a></div>"
        + "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:30px;\"><input name=\"quan_xuan\" type=\"checkbox\" id=\"quan_xuan\" onclick=\"rquan_xuan();\" value=\"全选\" /></div>"

        + "</div>";


        xianShiStr[0] += "<table width=\"980\">";

        string zhuang_tai_wen_zi = "";

        // jishu numbers the checkboxes from 1 within the page, giving the xuan_ze names the batch
        // actions read.
        int jishu = 1;
        for (int i = kaishi; i < jieshu; i++)
        {
            // Only the text "0" counts as not admitted; any other value, including an empty one,
            // is shown as admitted in red.
            if (dtable.Rows[i]["zhuang_tai"].ToString() == "0")
            {
                zhuang_tai_wen_zi = "未被录取";
            }
            else
            {
                zhuang_tai_wen_zi = "<font color=\"red\">已被录取</font>";
            }


            // The edit link passes the row id and this page's full URL, URL-encoded, as
            // fan_hui_url. Text cells are HTML-encoded, and sjren and shi_jian keep only the part
            // before the first space.
            xianShiStr[0] += ("<tr onmouseover=\"className='A'\" onmouseout=\"className='V'\"><td>"
                + "<div class=\"hou_tai_lie_biao_zheng_wen_tao\">"
                + "<div class=\"h_t_l_b_jian_ge1\"></div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\"><a href=\"../bao_ming_xiu_gai/?bao_ming_id=" + dtable.Rows[i]["id"].ToString() + "&fan_hui_url=" + HttpUtility.UrlEncode(Request.Url.AbsoluteUri) + "\"> 修改 </a></div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + dtable.Rows[i]["id"].ToString() + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["u_name"].ToString()) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:40px;\"><font color=\"red\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["sex"].ToString()) + "</font></a></div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:70px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["mingzhu"].ToString()) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["addone_id"].ToString()) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["addtwo_id"].ToString()) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["sjren"].ToString().Split(' ')[0]) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:60px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["kebie"].ToString()) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:70px;\">" + zhuang_tai_wen_zi + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu\" style=\"width:110px;\">" + HttpUtility.HtmlEncode(dtable.Rows[i]["shi_jian"].ToString().Split(' ')[0]) + "</div>"
                + "<div class=\"h_t_l_b_yuan_shu5px\" style=\"width:30px;\"><input name=\"xuan_ze" + jishu + "\" type=\"checkbox\" id=\"xuan_ze" + jishu + "\" value=\"" + HttpUtility.HtmlAttributeEncode(dtable.Rows[i]["id"].ToString()) + "\" /></div>"

                + "</div>"
                );


            jishu++;

            xianShiStr[0] += ("</td></tr>");
        }

        //关闭（datatable，OleDbHelper）
        dtable.Dispose();
        // Every needed value is already copied into the markup, so the table and the connection
        // are released before the pager is built.
        OleDbHelper27.Close();


        xianShiStr[0] += ("</table>");


        //分页字符串输出
        if (zs_jl_sh > meiyeshu)
        {
            // fen_ye_lan receives the page, the page size, the capped total and the link template.
            // Example: 10 rows give no pager, and 11 rows give one.
            xianShiStr[1] += "<div class=\"fen_ye_jia_qi_ta\">";
            xianShiStr[1] += fen_ye_lan(chuan_ru_ye, meiyeshu, zs_jl_sh, fen_ye_url, 4);
            xianShiStr[1] += "</div>";
        }



        return xianShiStr;
    }
    /**
     * 用于在表格中制作
     * dang_qian_biao_qian是当前表示的参数
     * zhi当前表示的参数对应值
     * http地址好匹配?
     * html打印字符串
     */
    public string zhi_zuo_url(string dang_qian_biao_qian, string zhi)
    {
        // Builds a query string that keeps the current sort, status filter, field search and
        // keyword, URL-encoded, and sets the named parameter to zhi, always appended last.
        // Defaults are left out: desc, an empty zhuang_tai and a ggclx of "0" are never written.
        string fan_hui_str = "?";
        // wen_hao_he_and stays empty until the first parameter is written, so no & follows the ?
        // directly, and each later parameter gets one.
        string wen_hao_he_and = "";

        // Each kept parameter that can be overridden is skipped when it is the named one, so it
        // appears only once, with the new value, near the end.
        if (dang_qian_biao_qian != "pai_xu_fang_shi" && pai_xu_fang_shi != "desc")
        {
            fan_hui_str += wen_hao_he_and + "pai_xu_fang_shi=" + pai_xu_fang_shi;
            wen_hao_he_and = "&";
        }

        // Example: sorting by u_name with default state gives "?an_zhao_shen_me_pai_xu=u_name".
        if (dang_qian_biao_qian != "an_zhao_shen_me_pai_xu" && an_zhao_shen_me_pai_xu != "0")
        {
            fan_hui_str += wen_hao_he_and + "an_zhao_shen_me_pai_xu=" + an_zhao_shen_me_pai_xu;
            wen_hao_he_and = "&";
        }

        // Example: with asc order, sort id and zhuang_tai 1, the pager template is
        // "?pai_xu_fang_shi=asc&an_zhao_shen_me_pai_xu=id&zhuang_tai=1&ye={$di_ji_ye}".
        if (dang_qian_biao_qian != "zhuang_tai" && zhuang_tai != "")
        {
            fan_hui_str += wen_hao_he_and + "zhuang_tai=" + HttpUtility.UrlEncode(zhuang_tai);
            wen_hao_he_and = "&";
        }

        // The keyword is carried as it was sent, since guan_jian_ci holds it with its quotes
        // doubled for the SQL.
        if (ggclx != "0")
        {
            fan_hui_str += wen_hao_he_and + "ggclx=" + HttpUtility.UrlEncode(ggclx) + "&guan_jian_ci=" + HttpUtility.UrlEncode(get_url_or_form_zhi("guan_jian_ci", "0"));
            wen_hao_he_and = "&";
        }


        // Example: with default state the pager template is
        // "?an_zhao_shen_me_pai_xu=id&ye={$di_ji_ye}".
        if (dang_qian_biao_qian == "ye")
        {
            // zhi is appended without encoding, so a placeholder such as {$di_ji_ye} stays literal
            // for the pager to replace.
            fan_hui_str += wen_hao_he_and + "ye=" + zhi;
            wen_hao_he_and = "&";
        }


        if (dang_qian_biao_qian == "pai_xu_fang_shi")
        {
            fan_hui_str += wen_hao_he_and + "pai_xu_fang_shi=" + zhi;
            wen_hao_he_and = "&";
        }

        if (dang_qian_biao_qian == "an_zhao_shen_me_pai_xu")
        {
            fan_hui_str += wen_hao_he_and + "an_zhao_shen_me_pai_xu=" + zhi;
            wen_hao_he_and = "&";
        }

        if (dang_qian_biao_qian == "zhuang_tai")
        {
            fan_hui_str += wen_hao_he_and + "zhuang_tai=" + zhi;
            wen_hao_he_and = "&";
        }


        // A dang_qian_biao_qian other than the four names tested above adds nothing for zhi,
        // leaving only the kept parameters.
        return fan_hui_str;
    }

    //转义SQL字符串中的单引号
    private static string zhuan_yi_sql(string zhi)
    {
        // Null passes through unchanged; otherwise each ' becomes '', the SQL form of a quote
        // inside a quoted literal. Example: a'b gives a''b.
        return zhi == null ? zhi : zhi.Replace("'", "''");
    }



    #region 定义成员字段
    //文件操作类
    CBF.Common.FileOper fo = new CBF.Common.FileOper();

    //页面输出对象
    string pageStr = string.Empty;



    /// <summary>
    /// Backing fields for the request properties, holding these defaults until esf_cj_guan_li
    /// assigns them.
    /// </summary>
    private int _ye = new int();
    private string _ggclx = "";
    private string _guan_jian_ci = "";
    private string _pai_xu_fang_shi = "";
    private string _an_zhao_shen_me_pai_xu = "";
    private string _zhuang_tai = "";
    #endregion
}
