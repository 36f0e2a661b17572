using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using Mono.Data.Sqlite;

/// <summary>The test site that tests/run.sh serves: its address, its folder and its databases.</summary>
public static class Site
{
    public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL");
    public static readonly string Root = Environment.GetEnvironmentVariable("SITE_ROOT");

    /// <summary>A path under the site folder, written with "/".</summary>
    public static string Path(string p)
    {
        return Root + "/" + p.TrimStart('/');
    }

    /// <summary>Runs SQL on App_Data/&lt;db&gt;.mdb and gives the first column of the first row.</summary>
    public static object Sql(string db, string sql)
    {
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path("App_Data/" + db + ".mdb")))
        {
            c.Open();
            using (SqliteCommand cmd = new SqliteCommand(sql, c))
            {
                return cmd.ExecuteScalar();
            }
        }
    }
}

/// <summary>A browser with its own cookies, so its session lasts across requests.</summary>
public class Browser : WebClient
{
    CookieContainer cookies = new CookieContainer();

    public Browser()
    {
        Encoding = Encoding.UTF8;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        HttpWebRequest r = (HttpWebRequest)base.GetWebRequest(address);
        r.CookieContainer = cookies;
        return r;
    }

    public string Get(string path)
    {
        return DownloadString(global::Site.Url + path);
    }

    /// <summary>Posts the form fields given as name, value, name, value, ...</summary>
    public string Post(string path, params string[] fields)
    {
        NameValueCollection form = new NameValueCollection();
        for (int i = 0; i < fields.Length; i += 2)
        {
            form.Add(fields[i], fields[i + 1]);
        }
        return Encoding.UTF8.GetString(UploadValues(global::Site.Url + path, form));
    }

    /// <summary>Logs in to the back office with the account that the schema ships.</summary>
    public string Deng_lu()
    {
        return Post("/admin/deng_lu.aspx", "yong_hu_ming", "admin", "mi_ma", "admin");
    }
}
