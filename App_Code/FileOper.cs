using System.IO;
using System.Text;
using System.Web;

namespace DRADERO.Common
{
    /// <summary>
    /// 文件操作: reads and writes text files under the site root; dir is relative to the root and
    /// written with backslashes, e.g. @"\mo_ban\wen_zhang\".
    /// </summary>
    public class FileOper
    {
        /// <summary>The full path of file in dir.</summary>
        internal static string lu_jing(string dir, string file)
        {
            return (HttpRuntime.AppDomainAppPath + dir + file).Replace('\\', '/');
        }

        /// <summary>The file's text; "没有读取到数据" when there is no such file.</summary>
        public string readOneFile(string dir, string file)
        {
            string p = lu_jing(dir, file);
            return File.Exists(p) ? File.ReadAllText(p, Encoding.UTF8) : "没有读取到数据";
        }

        /// <summary>Writes text as the whole file, making its folder when missing.</summary>
        public void writeOneFile(string dir, string file, string text)
        {
            Directory.CreateDirectory(lu_jing(dir, ""));
            File.WriteAllText(lu_jing(dir, file), text, new UTF8Encoding(false));
        }
    }
}

namespace CBF.Common
{
    /// <summary>The same file operations under the name that part of the site uses.</summary>
    public class FileOper : DRADERO.Common.FileOper { }
}
