using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// 验证码: a random 4-digit code, kept in Session["yan_zheng_ma"] for the query pages, answered as a PNG.
/// </summary>
public class zspd_yan_zheng_ma : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    public string tu_pian()
    {
        string ma = new Random().Next(10000).ToString("0000");
        Session["yan_zheng_ma"] = ma;
        using (Bitmap tu = new Bitmap(50, 20))
        using (Graphics g = Graphics.FromImage(tu))
        using (MemoryStream liu = new MemoryStream())
        {
            g.Clear(Color.White);
            g.DrawString(ma, new Font(FontFamily.GenericMonospace, 11), Brushes.Black, 2, 2);
            tu.Save(liu, ImageFormat.Png);
            Response.ContentType = "image/png";
            Response.BinaryWrite(liu.ToArray());
        }
        return "";
    }
}
