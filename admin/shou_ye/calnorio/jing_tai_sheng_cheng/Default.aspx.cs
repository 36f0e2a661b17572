/*
 * Generates static HTML pages for the articles in the wen_zhang table, one article per request,
 * and chains requests together with meta-refresh redirects. zhu_hang_shu checks the back-office
 * login, then either shows the start page template or finds the next article at or after the
 * requested id. For that article it calls jin_tai_sheng_cheng, which fills a template with the
 * article, the site settings, the category list and breadcrumb links, and then writes the result
 * to disk. Both methods share the pageStr buffer, so the caller only loads its own progress
 * template after generation has finished with it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text.RegularExpressions;//引入正则表达式类
using DRADERO.Common;

//继承公共类
public partial class _Default : PublicClass
{
	/// <summary>
	/// Reads every template used here and writes the generated page.
	/// </summary>
	FileOper fo = new FileOper();
	/// <summary>
	/// Shared output buffer: zhu_hang_shu puts its page template here, and jin_tai_sheng_cheng
	/// overwrites it with the article page it builds.
	/// </summary>
	private string pageStr = string.Empty;

	/// <summary>
	/// 文件夹
	/// </summary>
	private string _wen_jian_jia;
	/// <summary>
	/// Set to "quasarel" on each logged-in request; it is used as the output root folder and in the
	/// category and breadcrumb links.
	/// </summary>
	public string wen_jian_jia
	{
		get {  return _wen_jian_jia;  }
		set {	_wen_jian_jia = value;  }
	}

	/// <summary>
	/// 频道名
	/// </summary>
	private string _ping_dao_ming;
	/// <summary>
	/// Set to "dallanor" on each logged-in request; it is shown as the middle breadcrumb link and
	/// fills {$ping_dao_ming}.
	/// </summary>
	public string ping_dao_ming
	{
		get {  return _ping_dao_ming;  }
		set {	_ping_dao_ming = value;  }
	}

	/// <summary>
	/// Returns the whole response as a string: a login redirect, the start page, a progress page
	/// that redirects to the next id, or a done or failed alert.
	/// </summary>
	public string zhu_hang_shu()
	{
		//行为
		string xing_wei = base.Request.QueryString["xing_wei"];
		if (xing_wei == null)
		{
			xing_wei = "";
		}//end if
		//判断是否登陆
		if ( base.deng_lu_zhuang_tai("hou_tai") != "已登陆" )
		{
			// The redirect is returned as the page content, so nothing below runs for a visitor
			// who is not logged in.
			return "<meta http-equiv=refresh content='0;URL=../../../../../../../admin/deng_lu.aspx'>";
		}
		
		string xin_xi_id = "";
		wen_jian_jia = "quasarel";
		ping_dao_ming = "dallanor";
		//XX首页设置开始□
		if (xing_wei == "" )
		{
			// With no xing_wei, only the start template is loaded, and it is returned with the
			// fang_dao_ban output appended. Any other unknown xing_wei leaves pageStr empty.
			pageStr = fo.readOneFile(@"\admin\shou_ye\calnorio\jing_tai_sheng_cheng\", "shou_ye.html");
		}//XX首页设置结束△

		//XX静态生成开始□
		if( xing_wei == "qi_dong_sheng_cheng" )
		{
			string xin_xi_id2;
			xin_xi_id2 = base.Request.Form["xin_xi_id"];
			// The posted form value wins over the query string, and an empty, missing or "0" id
			// starts at 1. Non-numeric text makes Convert.ToInt32 throw a FormatException.
			if (xin_xi_id2 == "" || xin_xi_id2 == null || xin_xi_id2 == "0"){xin_xi_id2 = base.Request.QueryString["xin_xi_id"];}
			if (xin_xi_id2 == "" || xin_xi_id2 == null || xin_xi_id2 == "0"){xin_xi_id2 = "1";}
			int xin_xi_id3 = Convert.ToInt32(xin_xi_id2);
			// Subtracting 1 turns "id > n" into "id >= requested", so gaps in ids are skipped. For
			// example, with ids 3 and 7, a start at 1 gets 3, the redirect to 4 gets 7, and 8
			// finds nothing.
			xin_xi_id3 = xin_xi_id3 - 1;
			
			string biao_ti;
			string nei_rong;
			string fen_lei_id;
			string tu_pian1;
			string tu_pian_miao_shu1;
			string tu_pian2;
			string tu_pian_miao_shu2;
			string tu_pian3;
			string tu_pian_miao_shu3;
			string tu_pian4;
			string tu_pian_miao_shu4;
			
			biao_ti = "";
			nei_rong = "";
			fen_lei_id = "";
			tu_pian1 = "";
			tu_pian_miao_shu1 = "";
			tu_pian2 = "";
			tu_pian_miao_shu2 = "";
			tu_pian3 = "";
			tu_pian_miao_shu3 = "";
			tu_pian4 = "";
			tu_pian_miao_shu4 = "";
			
			string cha_xun = "select top 1 id,biao_ti,nei_rong,fen_lei_id,tu_pian1,tu_pian_miao_shu1,tu_pian2,tu_pian_miao_shu2,tu_pian3,tu_pian_miao_shu3,tu_pian4,tu_pian_miao_shu4 from [wen_zhang] where id > " + xin_xi_id3 + " order by id asc";
			OleDbDataReader myreader22 = calnorio.OleDbHelper21.GetDataReader(cha_xun);
			if (myreader22.Read())
			{
				xin_xi_id = myreader22["id"].ToString();
				biao_ti = myreader22["biao_ti"].ToString();
				nei_rong = myreader22["nei_rong"].ToString();
				fen_lei_id = myreader22["fen_lei_id"].ToString();
				tu_pian1 = myreader22["tu_pian1"].ToString();
				tu_pian_miao_shu1 = myreader22["tu_pian_miao_shu1"].ToString();
				tu_pian2 = myreader22["tu_pian2"].ToString();
				tu_pian_miao_shu2 = myreader22["tu_pian_miao_shu2"].ToString();
				tu_pian3 = myreader22["tu_pian3"].ToString();
				tu_pian_miao_shu3 = myreader22["tu_pian_miao_shu3"].ToString();
				tu_pian4 = myreader22["tu_pian4"].ToString();
				tu_pian_miao_shu4 = myreader22["tu_pian_miao_shu4"].ToString();
			}
			else
			{
				// No article remains at or after the requested id, so the run ends with the done
				// alert and a redirect back to the start page.
				myreader22.Close();
				myreader22.Dispose();
				calnorio.OleDbHelper21.Close();
				return "<script> alert('静态生成完毕(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=../../../../../admin/shou_ye/calnorio/jing_tai_sheng_cheng/'>";
			}//end if
			// The reader and helper are closed here before jin_tai_sheng_cheng opens its own
			// readers.
			myreader22.Close();
			myreader22.Dispose();
			calnorio.OleDbHelper21.Close();
			string nei_rong_bi_qian;
			// Whatever xian_shi_tu_pian returns for the four tu_pian / tu_pian_miao_shu pairs is
			// appended to the article body before the page is generated.
			nei_rong_bi_qian = nei_rong + xian_shi_tu_pian(wen_jian_jia,tu_pian1,tu_pian_miao_shu1,tu_pian2,tu_pian_miao_shu2,tu_pian3,tu_pian_miao_shu3,tu_pian4,tu_pian_miao_shu4);
			
			string zhi_xing_jie_guo;
			// The page is written to \quasarel\<fen_lei_id>\n<id>\Default.html. For example,
			// article 12 in category 3 goes to \quasarel\3\n12\Default.html.
			zhi_xing_jie_guo = jin_tai_sheng_cheng(xin_xi_id, fen_lei_id, biao_ti, nei_rong_bi_qian, wen_jian_jia + @"\" + fen_lei_id);
			
			if (zhi_xing_jie_guo == "ok")
			{
				// This template is loaded only after generation, because jin_tai_sheng_cheng has
				// already used pageStr.
				pageStr = fo.readOneFile(@"\admin\shou_ye\calnorio\jing_tai_sheng_cheng\", "zhi_xing_zhong.html");
				pageStr = pageStr.Replace("{$xin_xi_id}",xin_xi_id);
				// The refresh passes the processed id plus 1 back with qi_dong_sheng_cheng, so
				// each page load generates exactly one article.
				return pageStr + @"</script><meta http-equiv=refresh content='0;URL=../../../../../admin/shou_ye/calnorio/jing_tai_sheng_cheng/?xin_xi_id="+(Convert.ToInt32(xin_xi_id)+1)+ @"&xing_wei=qi_dong_sheng_cheng'>";
			}
			else
			{
				// The alert names the article id that did not produce "ok", and the redirect
				// returns to the start page.
				return @"<script> alert('静态生成失败，当前 信息编号 "+ xin_xi_id + @"(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=../../../../../admin/shou_ye/calnorio/jing_tai_sheng_cheng/'>";
			}
		}//XX静态生成结束△

		//方倒版
		//返回页面
		return pageStr + fang_dao_ban("no", "yes");
	}//end void

	/// <summary>
	/// 静态生成
	/// </summary>
	/// <param name="xin_xi_id">信息id</param>
	/// <param name="biao_ti">标题</param>
	/// <param name="nei_rong">内容</param>
	/// <returns>成功：ok ；失败错误信息</returns>
	public string jin_tai_sheng_cheng(string xin_xi_id, string fen_lei_id, string biao_ti, string nei_rong, string mu_lu)
	{
		//模板
		pageStr = fo.readOneFile(@"\mo_ban\wen_zhang\", "tou.html");
		// The page is assembled as the article head template, then the article body template, then
		// the shared footer, before any placeholders are replaced.
		pageStr += fo.readOneFile(@"\mo_ban\wen_zhang\", "Default.html");
		pageStr += fo.readOneFile(@"\mo_ban\", "wei.html");
		
		//获取发布时间
		DateTime fa_bu_shi_jian = System.DateTime.Now;



		//取纯文本开始□
		string nei_rong_qch;
		// This step builds plain text for {$shuo_ming}. After huan_yuan_te_shu_fu_hao, splitting
		// on ">" and keeping only the part before any "<" (swapped for a marker and split on it)
		// drops tags. For example, "a<b>c" splits into "a<b" and "c", which gives "ac".
		nei_rong_qch = huan_yuan_te_shu_fu_hao(nei_rong);
		string nei_rong_qch1;
		nei_rong_qch1 = "";
		string[] fen_ge_shu_zu = System.Text.RegularExpressions.Regex.Split(nei_rong_qch, ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		nei_rong_qch = "";
		for (int i = 0; i < fen_ge_shu_zu.Length; i++)
		{
			nei_rong_qch1 = fen_ge_shu_zu[i].Replace("<", "f4ytjsi6kols5u5");
			nei_rong_qch += System.Text.RegularExpressions.Regex.Split(nei_rong_qch1, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
		}
		string nei_rong_qch2;
		nei_rong_qch2 = "";
		// This drops "{...}" runs the same way and removes every "&nbsp;". For example, "a{b}c"
		// becomes "ac".
		string[] fen_ge_shu_zu2 = System.Text.RegularExpressions.Regex.Split(nei_rong_qch, "}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		nei_rong_qch = "";
		for (int i = 0; i < fen_ge_shu_zu2.Length; i++)
		{
			nei_rong_qch2 = fen_ge_shu_zu2[i].Replace("{", "f4ytjsi6kols5u5");
			nei_rong_qch += System.Text.RegularExpressions.Regex.Split(nei_rong_qch2, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
			nei_rong_qch = nei_rong_qch.Replace("&nbsp;", "");
		}

		
		//替换信息开始□
		//说明
		pageStr = pageStr.Replace("{$shuo_ming}", ti_qu_zi_fu(nei_rong_qch, 100));
		//获取网站设置替换默认内容开始□
		base.sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
		// Site-wide settings come from the single guang_li_yuan row with id 1.
		OleDbDataReader myreader23 = guang_li_yuan.OleDbHelper2.GetDataReader(base.sql);
		myreader23.Read();
		pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(myreader23["gong_si_qu_yu"].ToString()));
		pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(myreader23["lian_xi_ren"].ToString()));
		pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(myreader23["di_zhi"].ToString()));
		pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(myreader23["dian_hua1"].ToString()));
		// The second and third phone numbers get a " - " prefix, even when the stored value is
		// empty.
		pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(myreader23["dian_hua2"].ToString()));
		pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(myreader23["dian_hua3"].ToString()));
		pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(myreader23["you_xiang"].ToString()));
		pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(myreader23["bie_an"].ToString()));
		//网站名
		string wang_zhan_ming;
		wang_zhan_ming = huan_yuan_te_shu_fu_hao(myreader23["wan_zhan_ming"].ToString());
		pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
		//标题
		pageStr = pageStr.Replace("{$biao_ti}", biao_ti);
		//工作时间
		pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(myreader23["gong_zuo_shi_jian"].ToString()));
		// Both fee values are inserted exactly as stored, without huan_yuan_te_shu_fu_hao.
		string yun_fei = myreader23["yun_fei"].ToString();
		string mian_yun_fei = myreader23["mian_yun_fei"].ToString();
		pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
		pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);
		//统计代码
		pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(myreader23["tong_ji_dai_ma"].ToString()));
		//QQ
		if (myreader23["qq1"].ToString() != "")
		{
			// A non-empty qq1 becomes a chat link and button image built from the number and the
			// site name. The qq2 and qq3 blocks below follow the same pattern, and an empty value
			// clears its placeholder.
			pageStr = pageStr.Replace("{$qq1}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + myreader23["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + myreader23["qq1"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
		}
		else
		{
			pageStr = pageStr.Replace("{$qq1}", "");
		}//end if
		if (myreader23["qq2"].ToString() != "")
		{
			pageStr = pageStr.Replace("{$qq2}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + myreader23["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + myreader23["qq2"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
		}
		else
		{
			pageStr = pageStr.Replace("{$qq2}", "");
		}//end if
		if (myreader23["qq3"].ToString() != "")
		{
			pageStr = pageStr.Replace("{$qq3}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + myreader23["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + myreader23["qq3"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
		}
		else
		{
			pageStr = pageStr.Replace("{$qq3}", "");
		}//end if
		//服务范围
		string fu_wu_fan_wei;
		fu_wu_fan_wei = "";
		if (myreader23["fu_wu_fan_wei"].ToString() != "")
		{
			// The service-range block is wrapped in a div only when it has text; otherwise
			// {$fu_wu_fan_wei} becomes empty.
			fu_wu_fan_wei = @"<div class=""di_nei_rong"">服务范围：" + myreader23["fu_wu_fan_wei"].ToString() + @"</div>";
		}
		pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
		//关键字
		pageStr = pageStr.Replace("{$shuo_ming}", myreader23["fu_wu_fan_wei"].ToString());
		myreader23.Close();
		myreader23.Dispose();
		guang_li_yuan.OleDbHelper2.Close();
		//获取网站设置替换默认内容结束△
		//分类
		string zuo_bian_fen_lei;
		zuo_bian_fen_lei = "";
		base.sql = "select id,lei_ming from [fen_lei] order by pai_xu_id asc";
		OleDbDataReader myreader1 = calnorio.OleDbHelper21.GetDataReader(base.sql);
		// Builds one table row per category, in pai_xu_id order, each linking to the folder
		// listing filtered by that category id.
		while (myreader1.Read())
		{
			zuo_bian_fen_lei += "<tr>";
			zuo_bian_fen_lei += "<td height=\"25\">·<a href=\"../../../" + wen_jian_jia + "/?fen_lei_id=" + myreader1["id"]+ "\">" + myreader1["lei_ming"]+"</a></td>";
			zuo_bian_fen_lei += "</tr>";
		}//end while
		myreader1.Close();
		myreader1.Dispose();
		calnorio.OleDbHelper21.Close();
		pageStr = pageStr.Replace("{$zuo_bian_fen_lei}", zuo_bian_fen_lei);
		//顶部导航
		pageStr = pageStr.Replace("{$d_d_h_shang}", ding_bu_dao_hang("4"));
		//当前位置
		string fen_lei_ming;
		fen_lei_ming = "";
		int fen_lei_hao;
		// When fen_lei_id does not parse, TryParse leaves 0, so only an integer ever reaches the
		// SQL. If no category row matches, the breadcrumb ends with an empty name.
		int.TryParse(fen_lei_id, out fen_lei_hao);
		base.sql = "select id,lei_ming from [fen_lei] where id = "+fen_lei_hao+" order by id asc";
		OleDbDataReader myreader2 = calnorio.OleDbHelper21.GetDataReader(base.sql);
		if (myreader2.Read())
		{
			fen_lei_ming = myreader2["lei_ming"].ToString();
		}
		myreader2.Close();
		myreader2.Dispose();
		calnorio.OleDbHelper21.Close();
		string dang_qian_wei_zhi;
		// For example, this gives "您所处位置：首页 → dallanor → <category name>", where the middle link
		// carries the article's fen_lei_id.
		dang_qian_wei_zhi = "您所处位置：" + @"<a href=""../../../../../../"" >首页</a> → " + @"<a href=""../../../../" + wen_jian_jia + "/?fen_lei_id=" + fen_lei_id + @""" >" + ping_dao_ming + "</a> → " + fen_lei_ming;
		pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);
		//频道名
		pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
		//标题
		pageStr = pageStr.Replace("{$biao_ti}", biao_ti);
		//页面关键字
		pageStr = pageStr.Replace("{$keywords}", biao_ti);
		//内容
		pageStr = pageStr.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
		//发布时间
		pageStr = pageStr.Replace("{$fa_bu_shi_jian}", fa_bu_shi_jian.ToString());
		//信息id
		pageStr = pageStr.Replace("{$xin_xi_id}", xin_xi_id);
		//发布时间
		pageStr = pageStr.Replace("{$fa_bu_shi_jian}", fa_bu_shi_jian.ToString());
		//相关文章
		pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
		//浏览次数
		pageStr = pageStr.Replace("{$liu_lan_ci_shu}", @"<script type=""text/javascript"" src=""../../../../admin/shou_ye/calnorio/liu_lan_ci_shu.aspx?xin_xi_id="+xin_xi_id+@"""></script>");
		// Link-row placeholders are cleared so that no raw tokens remain in the static file.
		pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
		pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
		//当前域名
		pageStr = pageStr.Replace("{$dang_qian_yu_ming}", System.Web.HttpContext.Current.Request.Url.Host);
		//替换信息结束△
		
		//方倒版
		pageStr += fang_dao_ban("no", "yes");
		
		//写入文件
		fo.writeOneFile(@"\" + mu_lu + @"\n" + xin_xi_id + @"\", "Default.html", pageStr);
		
		// This is reached only after the file has been written; the caller treats "ok" as success
		// and redirects to the next id.
		return "ok";
	}//end void
	


}//end class
