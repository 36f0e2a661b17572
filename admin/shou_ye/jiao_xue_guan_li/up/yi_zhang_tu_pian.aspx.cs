/*
 * Runs an image upload page. On every load it passes the record folder, with the arguments 1 and
 * 4, to shan_chu_zhi_ding_shi_jian_qian_de_wen_jian. On the button click it accepts a posted file
 * only when both its MIME type and its extension name a BMP, GIF or JPEG image. An accepted file
 * gets a name built from the current time, and an entry for it is added to the record file 1.txt
 * through the shared FileOper instance. The file is then saved under jxgl\tu_pian in a folder
 * built from shi_jian_mu_lu, and the label shows either a linked preview or the reason it was
 * refused.
 */
#region using 区域
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

using System.Drawing.Imaging;
#endregion

 
public partial class Inc_up_yi_zhang_tu_pian : PublicClass
{
    /// <summary>
    /// 保存图片名到txt文件中的路径
    /// </summary>
    private string _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing;
    /// <summary>
    /// 定义共公的文件操作类变量
    /// </summary>
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// 获取、设置图片名txt文件的路径
    /// </summary>
    public string bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing
    {
        set {
            _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing = value;
        }
        get {
            return _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing;
        }
    }

    /// <summary>
    /// Profile属性的设置
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get {
            // The cast throws an InvalidCastException if the context profile is not a
            // DefaultProfile.
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ASP.NET应用程序中每个对象的公共属性
    /// ApplicationInstance属性
    /// 封装了HttpApplication实例
    /// </summary>
    protected new System.Web.HttpApplication ApplicationInstance
    {
        get {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// 页面加载事件
    /// </summary>
    /// <param name="sender">事件源</param>
    /// <param name="e">事件信息</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on each request, postbacks included, because Page_Load runs before Button1_Click and
        // the click handler reads this folder.
        this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing = @"\admin\shou_ye\jiao_xue_guan_li\up\gif_ming\";

        this.shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 4, this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing);
    }

    /// <summary>
    /// 图片上传按钮事件
    /// </summary>
    /// <param name="sender">事件源</param>
    /// <param name="e">事件信息</param>
    protected void Button1_Click(object sender, EventArgs e)
    {


        if (FileUpload1.HasFile)
        {
            // The browser supplies ContentType; the extension is checked as well further down, and
            // a file must pass both checks.
            string 文件MIME类型 = FileUpload1.PostedFile.ContentType;
            //判断上传的文件类型是否合格
            if (文件MIME类型 == "image/bmp" || 文件MIME类型 == "image/gif" || 文件MIME类型 == "image/pjpeg" || 文件MIME类型 == "image/jpeg")
            {
                //文件存储过程
                string 获取文件准备上传的路径与名称 = FileUpload1.PostedFile.FileName;//获取文件准备上传的路径与名称
                #region 生成新的文件名
                //确定原上传的图片名拥有的文件类型
                System.DateTime 当前时间 = System.DateTime.Now;
                // When the id parameter is absent this is empty, and the entry below ends with a
                // bare "*"; "," and "*" separate the entries, so they are taken out of it.
                string 级数 = (Request.QueryString["id"] + "").Replace(",", "").Replace("*", "");

                // FileInfo.Name keeps only the last part of the name, so a full client path is
                // reduced to the bare file name.
                System.IO.FileInfo 文件类 = new System.IO.FileInfo(获取文件准备上传的路径与名称);
                string 完整文件名 = 文件类.Name;
                string[] allString = 完整文件名.Split('.');
                // A name with no dot, such as "photo", splits into one part and is refused; for
                // "a.b.JPG" only the last part, "JPG", is checked.
                if (allString.Length < 2 || !shi_tu_pian_kuo_zhan_ming(allString[allString.Length - 1]))
                {
                    Label1.Text = "文件类型不符";
                    return;
                }
                // The name is the time without separators, so no "/" or ":" reaches it, e.g.
                // 2026-12-15 9:05:07 gives 2026121590507. Two uploads within the same second get
                // the same name.
                string 新的文件名 = 当前时间.ToString("yyyyMdHmmss") + "." + allString[allString.Length - 1];
                string 图片文件名_我最新的图片名 = "1.txt";
                #region MyRegion

                string 原来保存4级图片的地址与名称_还没更新图片 = fo.readOneFile(this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing, 图片文件名_我最新的图片名);
                string 级数与更新日期_保存上载图片的目录图片名加级数 = "";
                级数与更新日期_保存上载图片的目录图片名加级数 = shi_jian_mu_lu(当前时间.ToString()) + 新的文件名 + "*" + 级数;
                // Stored text of eight characters or fewer is discarded and replaced by the new
                // entry; longer text keeps its old entries, and the new one is appended after a
                // comma.
                if (原来保存4级图片的地址与名称_还没更新图片.Length > 8)
                {
                    级数与更新日期_保存上载图片的目录图片名加级数 = 原来保存4级图片的地址与名称_还没更新图片 + "," + shi_jian_mu_lu(当前时间.ToString()) + 新的文件名 + "*" + 级数;
                }
                fo.writeOneFile(this.bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing, 图片文件名_我最新的图片名, 级数与更新日期_保存上载图片的目录图片名加级数);
                #endregion
                #endregion
                #region  String 利用系统当前日期生成目录存储 = @"\jxgl\tu_pian" + shi_jian_mu_lu(当前时间.ToString()).Replace("/", @"\\");

                // Each "/" in the result of shi_jian_mu_lu becomes two backslashes for the disk
                // path; the label markup below turns them back into "/" for the links.
                String 利用系统当前日期生成目录存储 = @"\jxgl\tu_pian" + shi_jian_mu_lu(当前时间.ToString()).Replace("/", @"\\");
                String 新文件存储地址 = Server.MapPath("~") + 利用系统当前日期生成目录存储;//生成新的文件存储地址
                if (!System.IO.Directory.Exists(新文件存储地址))
                {
                    // CreateDirectory also creates any missing parent folders.
                    System.IO.Directory.CreateDirectory(新文件存储地址);
                }
                //新文件名称

                string 新文件存储地址与名称 = 新文件存储地址 + 新的文件名;
                #endregion

                //文件上载
                if (System.IO.File.Exists(新文件存储地址与名称) == false)
                {
                    // The upload controls are hidden only after a successful save, so after a
                    // failure the user can still choose another file.
                    try
                    {
                        FileUpload1.SaveAs(新文件存储地址与名称);
                        Label1.Text = "<a href=\"../../../../../.." + 利用系统当前日期生成目录存储.Replace(@"\\", "/") + 新的文件名 + "\" target=\"_blank\"><img src=\"../../../../.." + 利用系统当前日期生成目录存储.Replace(@"\\", "/") + 新的文件名 + "\" border=\"0\" height=\"80\" width=\"330\"></a>";
                        Button1.Visible = false;
                        FileUpload1.Visible = false;

                    }
                    catch (Exception ex)
                    {
                        Label1.Text = "上传失败," + ex.Message;
                    }
                }
                else
                {
                    // Because names are unique only to the second, this branch is reached when two
                    // uploads with the same extension land in the same second.
                    Label1.Text = "文件已经存在";
                    return;
                }
            }
            else
            {
                Label1.Text = "文件类型不符";
            }
        }
    }

    /// <summary>
    /// 判断扩展名是否为BMP、GIF或JPEG图片的扩展名
    /// </summary>
    /// <param name="扩展名">不含点的扩展名</param>
    /// <returns>是图片扩展名时返回true</returns>
    private static bool shi_tu_pian_kuo_zhan_ming(string 扩展名)
    {
        // Trimming and invariant lowercasing make " JPG" match "jpg". The list also allows jpe and
        // jfif, but the MIME check in Button1_Click still has to pass for those files.
        string 小写扩展名 = 扩展名.Trim().ToLowerInvariant();
        return 小写扩展名 == "bmp" || 小写扩展名 == "gif" || 小写扩展名 == "jpg" || 小写扩展名 == "jpeg" || 小写扩展名 == "jpe" || 小写扩展名 == "jfif";
    }
}
