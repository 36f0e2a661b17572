/*
 * Takes one uploaded picture for the admissions channel, saves it under zspd\tu_pian in a date
 * folder and records it in gif_ming\1.txt. Page_Load runs on every request, the upload postback
 * included, and first deletes gif_ming files written one or more whole hours ago, so 1.txt
 * restarts after an hour without uploads. Button1_Click checks the reported content type and the
 * extension, names the picture from the current time, appends the entry and shows a preview link.
 */
using System; 
using System.Web.Security; 
using System.Web.UI; 
using System.Web.UI.HtmlControls; 
using System.Web.UI.WebControls; 
using System.Web.UI.WebControls.WebParts; 
using System.IO;

public partial class Inc_up_yi_zhang_tu_pian : PublicClass
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();

    /// <summary>
    /// 保存图片的路径
    /// </summary>
    #region
    private string _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing;
    /// <summary>
    /// 保存图片的路径
    /// </summary>
    public string bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing
    {
        get { return _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing; }
        set { _bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing = value; }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // 保存图片的路径  
        bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing = "\\admin\\shou_ye\\zhao_sheng_pin_dao\\up\\gif_ming\\";


        // 遍历删除所图片  
        shan_chu_zhi_ding_shi_jian_qian_de_wen_jian(1, 4, bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        if (FileUpload1.HasFile)
        {
            string C_v_ContentType = FileUpload1.PostedFile.ContentType;
            // 写if语句 且仅能插入 .bmp  .gif  .jpg 格式的图片
            if (C_v_ContentType == "image/bmp" || C_v_ContentType == "image/gif" || C_v_ContentType == "image/pjpeg" || C_v_ContentType == "image/jpeg")
            {
                // 取得上传文件的本地名称
                string temp_path = FileUpload1.PostedFile.FileName;
                DateTime n_d_dqsj = DateTime.Now;

                // Commas separate entries in 1.txt and "*" separates a picture's path from its id,
                // so both are stripped from the id.
                string temp_tu_pian_id = (Request.QueryString["id"] + "").Replace(",", "").Replace("*", "");

                System.IO.FileInfo file = new System.IO.FileInfo(temp_path);
                string fileString = file.Name;
                string[] s1 = fileString.Split('.');

                // 扩展名同样仅限 .bmp  .gif  .jpg  .jpeg
                string v_kuo_zhan_ming = s1[s1.Length - 1].ToLowerInvariant();
                // A name with no dot splits into one part, and it is rejected even when that part
                // reads "jpg".
                if (s1.Length < 2 || (v_kuo_zhan_ming != "bmp" && v_kuo_zhan_ming != "gif" && v_kuo_zhan_ming != "jpg" && v_kuo_zhan_ming != "jpeg"))
                {
                    Label1.Text = "文件类型不符";
                    return;
                }

                // 新图片名
                string n_v_tu_pian_ming = n_d_dqsj.ToString("yyyyMdHmmss") + "." + s1[s1.Length - 1];

                string temp_bao_cun_tu_pian_ming_wen_jian_ming = "1.txt";
                // 读文件 获取上一个图片的ID值
                string temp_wen_jian = fo.readOneFile(bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing, temp_bao_cun_tu_pian_ming_wen_jian_ming);

                // 新文件内容
                string temp_wen_jian_nei_rong = "";
                // At 2026-12-15 4:27:01 the name is "2026121542701.jpg" and, for id 5, the entry
                // is "/2026/12/15/2026121542701.jpg*5". The date part comes from shi_jian_mu_lu,
                // which parses the time's culture string back, so the entry is relative to
                // zspd\tu_pian. Two uploads in one second get the same name, and the second is
                // refused as already existing.
                temp_wen_jian_nei_rong = shi_jian_mu_lu(n_d_dqsj.ToString()) + n_v_tu_pian_ming + "*" + temp_tu_pian_id;

                // 写文件

                if (temp_wen_jian.Length > 8) // 如果存在图片
                {
                    // The not-found text from readOneFile has seven characters, so only a file
                    // that already has a real entry is extended with a comma; otherwise the new
                    // entry replaces the file's text.
                    temp_wen_jian_nei_rong = temp_wen_jian + "," + shi_jian_mu_lu(n_d_dqsj.ToString()) + n_v_tu_pian_ming + "*" + temp_tu_pian_id;
                }

                fo.writeOneFile(bao_cun_tu_pian_ming_txt_wen_jian_de_lu_jing, temp_bao_cun_tu_pian_ming_wen_jian_ming, temp_wen_jian_nei_rong);


                // 上传的图片最终存储的路径
                string v_create_path = @"\zspd\tu_pian" + shi_jian_mu_lu(n_d_dqsj.ToString()).Replace("/", @"\\");
                string v_final_dir = Server.MapPath("~") + v_create_path;// 文件夹路径
                // 判断该路径是否已经存在
                if (!Directory.Exists(v_final_dir))
                {
                    Directory.CreateDirectory(v_final_dir);// 如果不存在，新建一个文件夹
                }
                string v_final_file = v_final_dir + n_v_tu_pian_ming; // 得到文件路径及文件名

                // 判断得到的路径是否已经存在
                if (!File.Exists(v_final_file))
                {
                    // 文件不存在
                    try
                    {
                        // 保存图片路径

                        FileUpload1.SaveAs(v_final_file);
                        // The preview links to the saved picture and shows it at 80 by 330; hiding
                        // the button and upload box leaves the page without a second upload.
                        Label1.Text = "<a href=\"../../../../../.." + v_create_path.Replace(@"\\", "/") + n_v_tu_pian_ming + "\"" + " target=\"_blank\"><img src=\"../../../../.." + v_create_path.Replace(@"\\", "/") + n_v_tu_pian_ming + "\"" + " border=\"0\" height=\"80\" width=\"330\"></a>";
                        Button1.Visible = false;
                        FileUpload1.Visible = false;
                    }
                    catch (Exception err)
                    {
                        Label1.Text = "上传失败," + err.Message;
                    }
                }
                else
                {
                    // 已存在相  同的文件，给出提示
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
}
