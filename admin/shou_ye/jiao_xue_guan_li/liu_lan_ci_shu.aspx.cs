/// <summary>
/// Counts an article's views, letting each client address raise the count once while its marker
/// file survives. zhu_hang_shu names a text file after the client address and article id, and fills
/// a new file with placeholder text. If the file still holds that placeholder, the method reads the
/// stored total from the database, adds one, saves it back, and writes the new total into the file.
/// If the file already holds a number, that number is shown without touching the database. Either
/// way the count is wrapped in red-font HTML and passed through html_zhuan_js.
/// </summary>
public class Class_liu_lan_ci_shu : PublicClass, System.Web.SessionState.IRequiresSessionState {
    
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    
    public string zhu_hang_shu() {
        string xinXiId;
        string result;
        string folder;
        string fileName;
        bool needsQuery;
        int clickCount;
        int articleId;
        xinXiId = base.Request.QueryString["xin_xi_id"];
        // A missing or non-numeric id shows a red 0 without touching files or the database.
        if (!int.TryParse(xinXiId, out articleId)) {
            return base.html_zhuan_js("<font color=\"red\">0</font>");
        }
        result = "";
        folder = "\\admin\\shou_ye\\jiao_xue_guan_li\\kong_zhi\\";
        // ":" of an IPv6 address is not allowed in a file name.
        fileName = ((((base.Request.UserHostAddress.Replace(":", "-") + "and") + articleId.ToString()) + ".txt"));
        needsQuery = false;
        clickCount = 0;
        base.que_bao_wen_jian_cun_zai(folder, fileName, "没有读取到数据");
        base.shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 3, folder);
        pageStr = fo.readOneFile(folder, fileName);
        if ((pageStr == "没有读取到数据")) {
            needsQuery = true;
        }
        else {
            // Any content other than the placeholder must parse as an integer, or Convert.ToInt32
            // throws.
            clickCount = System.Convert.ToInt32(pageStr);
        }
        if (needsQuery) {
            // articleId was parsed as an int above, so only digits are added to this SQL.
            clickCount = jiao_xue_guan_li.OleDbHelper19.ExecuteScalar((("select zong_dian_ji from [wen_zhang]  where id = " + articleId)));
            jiao_xue_guan_li.OleDbHelper19.Close();
            clickCount = (clickCount + 1);
            string updateSql;
            updateSql = ((("update [wen_zhang] set zong_dian_ji = '" 
                            + clickCount) 
                            + "' where id = ") 
                            + articleId);
            jiao_xue_guan_li.OleDbHelper19.ExecuteCmd(updateSql);
            jiao_xue_guan_li.OleDbHelper19.Close();
            // This replaces the placeholder, so later visits from the same address read the cached
            // number instead of incrementing again.
            fo.writeOneFile(folder, fileName, clickCount.ToString());
        }
        result = base.html_zhuan_js((("<font color=\"red\">" + (clickCount.ToString() + "</font>"))));
        return result;
    }
    
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    
    private string pageStr = string.Empty;
    
    public Class_liu_lan_ci_shu() {
    }
}
