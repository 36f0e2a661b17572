/*
 * Gives each database-bound helper static methods that run SQL over OleDb against one .mdb file
 * through the Jet provider. A numbered helper passes itself as T, so the generic type is closed
 * once per helper. Each closed type keeps its own connection string and its own connection for
 * each thread. Every public method goes through Lian_jie(), which creates the connection on a
 * thread's first call and reopens it whenever it is not open. Close() only closes it, so the next
 * call on that thread opens the same object again.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;

namespace DRADERO.Data
{
    /// <summary>
    /// 数据库操作: the shared body of the numbered helpers. Each helper names itself as T, and its
    /// namespace names its database, App_Data\&lt;namespace&gt;.mdb. Readers and commands of one request
    /// share the connection of their thread until Close() is called.
    /// </summary>
    internal class OleDbHelper<T>
    {
        /// <summary>
        /// Built once per closed type from T's namespace. For OleDbHelper19 in jiao_xue_guan_li
        /// this is App_Data/jiao_xue_guan_li.mdb under the application root.
        /// </summary>
        static readonly string lian_jie_zi_fu_chuan = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
            + HttpRuntime.AppDomainAppPath + "App_Data/" + typeof(T).Namespace + ".mdb";

        /// <summary>
        /// ThreadStatic gives every thread its own slot, which starts as null. A field initializer
        /// would run only on the first thread, so the connection is created lazily in Lian_jie
        /// instead.
        /// </summary>
        [ThreadStatic]
        static OleDbConnection lian_jie;

        static OleDbConnection Lian_jie()
        {
            if (lian_jie == null)
            {
                lian_jie = new OleDbConnection(lian_jie_zi_fu_chuan);
            }
            // Covers both a new connection and one left closed by Close().
            if (lian_jie.State != ConnectionState.Open)
            {
                lian_jie.Open();
            }
            return lian_jie;
        }

        public static OleDbDataReader GetDataReader(string sql)
        {
            return new OleDbCommand(sql, Lian_jie()).ExecuteReader();
        }

        public static DataSet GetDataSet(string sql)
        {
            DataSet ds = new DataSet();
            // The adapter finds the connection already open, so it leaves it open after Fill.
            new OleDbDataAdapter(new OleDbCommand(sql, Lian_jie())).Fill(ds);
            return ds;
        }

        /// <summary>The first column of the first row as a number; 0 when there is no row.</summary>
        public static int ExecuteScalar(string sql)
        {
            object zhi = new OleDbCommand(sql, Lian_jie()).ExecuteScalar();
            // ExecuteScalar gives null when there is no row and DBNull for a NULL value.
            // Convert.ToInt32 turns null into 0 but throws on DBNull, hence the explicit check.
            return zhi == DBNull.Value ? 0 : Convert.ToInt32(zhi);
        }

        /// <summary>Runs sql; its "?" marks take the values zhi, in order.</summary>
        public static int ExecuteCmd(string sql, params object[] zhi)
        {
            OleDbCommand cmd = new OleDbCommand(sql, Lian_jie());
            foreach (object z in zhi)
            {
                // OleDb binds "?" marks by position, so a null name is enough; only the order of
                // zhi matters.
                cmd.Parameters.AddWithValue(null, z);
            }
            return cmd.ExecuteNonQuery();
        }

        public static void Close()
        {
            // Guards a thread that never ran a query. The field is kept, so a later call reuses
            // and reopens it.
            if (lian_jie != null)
            {
                lian_jie.Close();
            }
        }
    }
}

namespace guang_li_yuan { internal class OleDbHelper2 : DRADERO.Data.OleDbHelper<OleDbHelper2> { } }
namespace guang_gao { internal class OleDbHelper13 : DRADERO.Data.OleDbHelper<OleDbHelper13> { } }
namespace xin_wen_zong_heng { internal class OleDbHelper17 : DRADERO.Data.OleDbHelper<OleDbHelper17> { } }
namespace guo_ji_jiao_liu { internal class OleDbHelper18 : DRADERO.Data.OleDbHelper<OleDbHelper18> { } }
namespace jiao_xue_guan_li { internal class OleDbHelper19 : DRADERO.Data.OleDbHelper<OleDbHelper19> { } }
namespace yuan_xi_she_zhi { internal class OleDbHelper20 : DRADERO.Data.OleDbHelper<OleDbHelper20> { } }
namespace calnorio { internal class OleDbHelper21 : DRADERO.Data.OleDbHelper<OleDbHelper21> { } }
namespace zhao_sheng_pin_dao { internal class OleDbHelper22 : DRADERO.Data.OleDbHelper<OleDbHelper22> { } }
namespace wei_nin_fu_wu { internal class OleDbHelper23 : DRADERO.Data.OleDbHelper<OleDbHelper23> { } }
namespace guan_li_jie_gou { internal class OleDbHelper24 : DRADERO.Data.OleDbHelper<OleDbHelper24> { } }
namespace xiao_yuan_wen_hua { internal class OleDbHelper25 : DRADERO.Data.OleDbHelper<OleDbHelper25> { } }
namespace xue_xiao_gai_kuo { internal class OleDbHelper26 : DRADERO.Data.OleDbHelper<OleDbHelper26> { } }
namespace bao_ming { internal class OleDbHelper27 : DRADERO.Data.OleDbHelper<OleDbHelper27> { } }
namespace zheng_shu { internal class OleDbHelper28 : DRADERO.Data.OleDbHelper<OleDbHelper28> { } }
