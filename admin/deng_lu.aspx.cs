using System;
using System.Data.OleDb;

/// <summary>
/// 后台登陆: checks the posted user name and password against the back office's account, row id 1 of
/// [guang_li_yuan], and marks the session's hou_tai area logged in.
/// </summary>
public class admin_deng_lu : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();

    public string deng_lu()
    {
        string xiao_xi = "";
        if (Request.HttpMethod == "POST")
        {
            OleDbDataReader dr = guang_li_yuan.OleDbHelper2.GetDataReader("select yong_hu_ming,mi_ma from [guang_li_yuan] where id = 1");
            bool dui = dr.Read() && get_url_or_form_zhi("yong_hu_ming", "") == dr["yong_hu_ming"].ToString()
                && get_url_or_form_zhi("mi_ma", "") == dr["mi_ma"].ToString();
            dr.Close();
            guang_li_yuan.OleDbHelper2.Close();
            if (dui)
            {
                Session["hou_tai"] = "已登陆";
                Response.Redirect("/admin/");
            }
            xiao_xi = "用户名或密码错误";
        }
        return fo.readOneFile(@"\admin\", "deng_lu.html").Replace("{$xiao_xi}", xiao_xi) + fang_dao_ban("yes", "no");
    }
}
