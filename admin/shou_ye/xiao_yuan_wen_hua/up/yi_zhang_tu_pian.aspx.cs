/*
 * Handles a single image upload. Page_Load sets the folder that holds the list file 1.txt and
 * passes it to the base cleanup helper. Button1_Click checks the posted file's content type and
 * extension, names it after the current time and appends a record to 1.txt. It then saves the
 * image in a time-based subfolder under xywh\tu_pian. Button1_Click reads the folder property that
 * Page_Load sets, and results and errors go to Label1.
 */
#pragma warning disable 1591

public class Inc_up_yi_zhang_tu_pian : PublicClass, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.FileUpload FileUpload1;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.HtmlControls.HtmlForm form2;
    
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();  //定义文件操作类的fo实例;
    private string _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing;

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
    
    /// <summary>
    /// 保存条图片名txt文件的路径
    /// </summary>
    public string bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing
    {
        get { return _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing; }
        set { _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing = value; }
    }

    protected void Page_Load(object sender, System.EventArgs e) {
        // This is set on every request, postbacks included, because Button1_Click reads it to find
        // 1.txt and the property is not kept between requests.
        bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing = "\\admin\\shou_ye\\xiao_yuan_wen_hua\\up\\gif_ming\\";
        base.shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 4, this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing);
    }

    protected void Button1_Click(object sender, System.EventArgs e) {
        
        if (FileUpload1.HasFile) {
            string strType = FileUpload1.PostedFile.ContentType;
            // The content type is checked first. A file with an allowed type still has to pass the
            // extension check below.
            if (strType == "image/bmp" || strType == "image/gif" || strType == "image/pjpeg" || strType == "image/jpeg") {
                string FileName = FileUpload1.PostedFile.FileName;
                System.DateTime ss = System.DateTime.Now;           //定义DateTIme类型变量ss;
                // Commas and asterisks are removed because a record in 1.txt is name*id and
                // records are joined by commas. A missing id becomes an empty string.
                string id = (Request.QueryString["id"] + "").Replace(",", "").Replace("*", "");
                System.IO.FileInfo tt = new System.IO.FileInfo(FileName);
                
                string s = tt.Name;
                string[] arr1 = s.Split('.');                  //由“.”号分割，最后一段为图片的格式;
                string kuo_zhan_ming = arr1[arr1.Length - 1].ToLowerInvariant();
                // The last piece after splitting on dots is the extension. A name with no dot
                // gives one piece and fails the length test. The match ignores case, but the new
                // name keeps the original case.
                if (arr1.Length < 2 || (kuo_zhan_ming != "bmp" && kuo_zhan_ming != "gif" && kuo_zhan_ming != "jpg" && kuo_zhan_ming != "jpeg" && kuo_zhan_ming != "jpe")) {
                    Label1.Text = "文件类型不符";
                    return;
                }
                // Month, day and hour have no zero padding. If the resulting name already exists,
                // the File.Exists check below reports it instead of overwriting.
                string newname = ss.ToString("yyyyMdHmmss") + "." + arr1[arr1.Length - 1];  //定义文件名newname,文件名由时间组成加格式;

                string bao_cun_tu_pian_ming_wen_jian_ming = "1.txt";
                string ylsj = fo.readOneFile(this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing, bao_cun_tu_pian_ming_wen_jian_ming);      //定义新的变量将读取的1.txt文件内容赋给他
                string save_txt_content = ""; //定义新变量，并初始化
                save_txt_content = base.shi_jian_mu_lu(ss.ToString()) + newname + "*" + id;
                // Content of 8 characters or fewer counts as no list, so the file is replaced by
                // the single new record. Longer content gets the record appended after a comma.
                if (ylsj.Length > 8)    //读取的文件内容是否已有值：字符串长度大于8；
                {
                    save_txt_content = ylsj + "," + base.shi_jian_mu_lu(ss.ToString()) + newname + "*" + id;  //将新的文件名赋给新定义的变量
                }

                fo.writeOneFile(this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing, bao_cun_tu_pian_ming_wen_jian_ming, save_txt_content);
                //生成目录xywh，并保存xywh目录的路径
                string xywh_mulu_lujing = "\\xywh\\tu_pian" + base.shi_jian_mu_lu(ss.ToString()).Replace("/", @"\\");
                //创建file_path变量：找到当前根目录组成路径，再加上图片存取路径；
                string file_path = Server.MapPath("~") + xywh_mulu_lujing;

                //判断该路径下是否存在file文件夹；不存在则创建新文件：
                if (!System.IO.Directory.Exists(file_path)) {
                    //创建file_path所指的文件夹
                    System.IO.Directory.CreateDirectory(file_path);
                }
                string totalname = file_path + newname;
                if (!System.IO.File.Exists(totalname)) {
                    try {
                        FileUpload1.SaveAs(totalname);
                        Label1.Text = "<a href=\"../../../../../.." + xywh_mulu_lujing.Replace(@"\\", "/") + newname + "\" target=\"_blank\"><img src=\"../../../../.." + xywh_mulu_lujing.Replace(@"\\", "/") + newname + "\" border=\"0\" height=\"80\" width=\"330\"></a>";
                        // Hiding both controls stops a second upload from this rendered page.
                        this.Button1.Visible = false;
                        this.FileUpload1.Visible = false;
                    }
                    catch (System.Exception e1) {
                        Label1.Text = "上传失败," + e1.Message;
                    }
                }
                else {
                    Label1.Text = "文件已经存在";
                    return;
                }
            }
            else {
                Label1.Text = "文件类型不符";
            }
        }
    }
}
