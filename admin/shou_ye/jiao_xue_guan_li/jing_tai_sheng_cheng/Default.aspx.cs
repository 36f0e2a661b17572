/*
 * Turns stored articles into static HTML files, one article per request, behind a back-office
 * login check. zhu_hang_shu is the entry point. It either shows the start page or, for
 * xing_wei=qi_dong_sheng_cheng, loads the first article at or after the requested id and passes it
 * to jin_tai_sheng_cheng. It then returns a meta refresh to the following id, so the browser
 * drives the loop until no article is left. jin_tai_sheng_cheng joins three template files, fills
 * their {$...} placeholders from the article, the settings row and the category table, and writes
 * the page to disk. Both methods share the pageStr field and the wen_jian_jia and ping_dao_ming
 * properties, which zhu_hang_shu sets before calling jin_tai_sheng_cheng.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Implementing IRequiresSessionState gives each request read-write access to ASP.NET session
/// state.
/// </summary>
public class _Default : PublicClass, System.Web.SessionState.IRequiresSessionState
{
  /// <summary>
  /// Reads the template files and writes the generated page; every path passed to it starts with a
  /// backslash.
  /// </summary>
  private CBF.Common.FileOper fo = new CBF.Common.FileOper();
  /// <summary>
  /// Output buffer shared by both methods; jin_tai_sheng_cheng overwrites it with the article page,
  /// so zhu_hang_shu reloads it afterwards before returning progress markup.
  /// </summary>
  private string pageStr = string.Empty;

  /// <summary>
  /// Folder name used both as the first segment of the output directory and in category and
  /// breadcrumb links; zhu_hang_shu sets it to "jxgl".
  /// </summary>
  public string wen_jian_jia
  {
    get { return _wen_jian_jia; }
    set { _wen_jian_jia = value; }
  }
  private string _wen_jian_jia;
  /// <summary>
  /// Channel name shown in the breadcrumb and in {$ping_dao_ming}; set by zhu_hang_shu before any
  /// generation.
  /// </summary>
  public string ping_dao_ming
  {
    get { return _ping_dao_ming; }
    set { _ping_dao_ming = value; }
  }
  private string _ping_dao_ming;

  /// <summary>
  /// Returns the whole response body as a string: a login redirect, the start page, a progress page
  /// with a redirect to the next id, or a finish or failure alert.
  /// </summary>
  public string zhu_hang_shu()
	{

			string xing_wei;//静态生成
			xing_wei = Request.QueryString["xing_wei"];
			// A missing parameter becomes "" so a bare request falls into the start-page case.
			if (xing_wei == null) xing_wei = "";

                        string hou_tai_deng_lu_zhuang_tai;
			hou_tai_deng_lu_zhuang_tai = deng_lu_zhuang_tai("hou_tai");
                        // Any state other than "已登陆" returns only the redirect to the login page,
                        // and nothing below runs.
                        if (hou_tai_deng_lu_zhuang_tai != "已登陆")
			{
				return "<meta http-equiv=refresh content='0;URL=../../../../../../../admin/deng_lu.aspx'>";
			}

                        string xin_xi_id = "";
                  // These two must be set here because jin_tai_sheng_cheng reads them when
                  // building links and the breadcrumb.
                  wen_jian_jia = "jxgl";
                  ping_dao_ming = "教学管理";


			switch(xing_wei)
			{
				case "":
					// The start page is returned through the final return, with fang_dao_ban
					// output appended.
					pageStr = fo.readOneFile("\\admin\\shou_ye\\jiao_xue_guan_li\\jing_tai_sheng_cheng\\", "shou_ye.html");
				break;
				case "qi_dong_sheng_cheng":

                		string id;
                		id = Request.Form["xin_xi_id"];
                		// The form value is tried first, then the query string; "" or "0" counts
                		// as missing, and with neither present generation starts at 1. Later steps
                		// arrive through the query string of the redirect.
                		if (id == "" || id == null || id == "0") id = Request.QueryString["xin_xi_id"];
                		if (id == "" || id == null || id == "0") id = "1";
                		// A non-numeric id makes Convert.ToInt32 throw a FormatException.
                		int num = System.Convert.ToInt32(id);
                		// Decremented so that "id > num" still includes the requested id: a
                		// request for 5 gives num 4, which finds article 5, or the next higher id
                		// such as 7 if 5 does not exist.
                		num--;

				string biao_ti;
				string nei_rong;
				string fen_lei_id;

				string tu_pian_zi_fu_chuan1;
				string tu_pian_zi_fu_chuan2;
				string tu_pian_zi_fu_chuan3;
				string tu_pian_zi_fu_chuan4;
				string tu_pian_miao_shu1;
				string tu_pian_miao_shu2;
				string tu_pian_miao_shu3;
				string tu_pian_miao_shu4;


				biao_ti = "";
				nei_rong = "";
				fen_lei_id = "";

				tu_pian_zi_fu_chuan1 = "";
				tu_pian_zi_fu_chuan2 = "";
				tu_pian_zi_fu_chuan3 = "";
				tu_pian_zi_fu_chuan4 = "";
				tu_pian_miao_shu1 = "";
				tu_pian_miao_shu2 = "";
				tu_pian_miao_shu3 = "";
				tu_pian_miao_shu4 = "";

				//获取新数据
                		string readSql;
                		// top 1 with ascending order picks the smallest qualifying id, so gaps in
                		// the id sequence are skipped rather than stopping the loop.
                		readSql = "select top 1 id,biao_ti,nei_rong,fen_lei_id,tu_pian1,tu_pian_miao_shu1,tu_pian2,tu_pian_miao_shu2,tu_pian3,tu_pian_miao_shu3,tu_pian4,tu_pian_miao_shu4 from [wen_zhang] where id > " + num.ToString() +" order by id asc";//在执行
                		System.Data.OleDb.OleDbDataReader jieguo_wen_zhang = jiao_xue_guan_li.OleDbHelper19.GetDataReader(readSql);

                        	if (jieguo_wen_zhang.Read())
				{
					xin_xi_id = jieguo_wen_zhang["id"].ToString();
					biao_ti = jieguo_wen_zhang["biao_ti"].ToString();
                        		nei_rong = jieguo_wen_zhang["nei_rong"].ToString();
					fen_lei_id = jieguo_wen_zhang["fen_lei_id"].ToString();
                        		tu_pian_zi_fu_chuan1 = jieguo_wen_zhang["tu_pian1"].ToString();
                        		tu_pian_miao_shu1 = jieguo_wen_zhang["tu_pian_miao_shu1"].ToString();
                        		tu_pian_zi_fu_chuan2 = jieguo_wen_zhang["tu_pian2"].ToString();
                        		tu_pian_miao_shu2 = jieguo_wen_zhang["tu_pian_miao_shu2"].ToString();
                        		tu_pian_zi_fu_chuan3 = jieguo_wen_zhang["tu_pian3"].ToString();
                        		tu_pian_miao_shu3 = jieguo_wen_zhang["tu_pian_miao_shu3"].ToString();
                        		tu_pian_zi_fu_chuan4 = jieguo_wen_zhang["tu_pian4"].ToString();
                        		tu_pian_miao_shu4 = jieguo_wen_zhang["tu_pian_miao_shu4"].ToString();
				}
				else
					{
                				// No row means every article has been generated: resources are
                				// closed, an alert is shown and the browser returns to the start
                				// page, which ends the chain.
                				jieguo_wen_zhang.Close();
                				jieguo_wen_zhang.Dispose();
                				jiao_xue_guan_li.OleDbHelper19.Close();
						return "<script> alert('静态生成完毕(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=../../../../../admin/shou_ye/jiao_xue_guan_li/jing_tai_sheng_cheng/'>";
					}
                		// The reader and helper are closed before jin_tai_sheng_cheng opens its
                		// own readers through the same OleDbHelper19.
                		jieguo_wen_zhang.Close();
                		jieguo_wen_zhang.Dispose();
                		jiao_xue_guan_li.OleDbHelper19.Close();

				// Image markup is appended to the body, so it becomes part of both the summary
				// text and {$nei_rong} in the generated page.
				nei_rong = nei_rong+xian_shi_tu_pian(wen_jian_jia,tu_pian_zi_fu_chuan1,tu_pian_miao_shu1,tu_pian_zi_fu_chuan2,tu_pian_miao_shu2,tu_pian_zi_fu_chuan3,tu_pian_miao_shu3,tu_pian_zi_fu_chuan4,tu_pian_miao_shu4);

                		// The target directory is the folder plus the category, e.g. "jxgl\3" for
                		// category 3.
                		if (jin_tai_sheng_cheng(xin_xi_id,fen_lei_id,biao_ti,nei_rong,wen_jian_jia+"\\"+fen_lei_id) == "ok")
				{
					// pageStr is reloaded here because jin_tai_sheng_cheng left the finished
					// article page in it.
					pageStr = fo.readOneFile("\\admin\\shou_ye\\jiao_xue_guan_li\\jing_tai_sheng_cheng\\", "zhi_xing_zhong.html");
					pageStr = pageStr.Replace("{$xin_xi_id}", xin_xi_id);
					// The next step asks for the found id plus one, e.g. after article 7 the
					// redirect carries xin_xi_id=8; because the lookup takes the first id at or
					// above that, the loop continues over gaps until the query returns no row.
					return pageStr+"</script><meta http-equiv=refresh content='0;URL=../../../../../admin/shou_ye/jiao_xue_guan_li/jing_tai_sheng_cheng/?xin_xi_id=" + (System.Convert.ToInt32(xin_xi_id)+1) + "&xing_wei=qi_dong_sheng_cheng'>";
				}
				else
					{
						return "<script> alert('静态生成失败，当前 信息编号 "+xin_xi_id+"(*^__^*)'); </script><meta http-equiv=refresh content='0;URL=../../../../../admin/shou_ye/jiao_xue_guan_li/jing_tai_sheng_cheng/'>";
					}

				default:
				// An unknown xing_wei leaves pageStr empty, so the response is only the
				// fang_dao_ban output.
				break;
			}


  		// Only the start-page and unknown-action paths reach this line; both generation outcomes
  		// return earlier.
  		return pageStr + fang_dao_ban("no","yes");


	}



        //-----------------
        //---生成静态html---
        //-----------------
	public string jin_tai_sheng_cheng(string xin_xi_id,string fen_lei_id,string biao_ti,string nei_rong,string mu_lu)
	{
                        // Builds the page as head + body + tail templates concatenated in that
                        // order, so each later Replace acts on all three at once.
                        pageStr = fo.readOneFile("\\mo_ban\\wen_zhang\\", "tou.html");
                        pageStr = pageStr + fo.readOneFile("\\mo_ban\\wen_zhang\\", "Default.html");
                        pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");

                                //发布时间
                                System.DateTime shi_jian = System.DateTime.Now;
                        
                        		//字符串装换或提取
                        		string chun_wen_ben = huan_yuan_te_shu_fu_hao(nei_rong);

                        		string x_nei_rong_2 = "";
                        		// Strips tags by keeping only the text before any "<" in each
                        		// ">"-separated piece: "a<b>c<d>e" splits into "a<b", "c<d", "e"
                        		// and yields "ace".
                        		string[] fen_ge_shu_zu = System.Text.RegularExpressions.Regex.Split(chun_wen_ben, ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        		chun_wen_ben = "";
                        		for (int i = 0; i < fen_ge_shu_zu.Length; i++)
                        		{
                                		x_nei_rong_2 = fen_ge_shu_zu[i].Replace("<", "f4ytjsi6kols5u5");//替换
                                		// The marker lets Regex.Split cut at "<"; element [0] is
                                		// the text before the first "<", or the whole piece when
                                		// it holds none.
                                		chun_wen_ben = chun_wen_ben + System.Text.RegularExpressions.Regex.Split(x_nei_rong_2, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
                        		}
                        		string x_nei_rong_3 = "";
                        		// Second pass does the same with "{" and "}", so template
                        		// placeholders in the article text cannot reach the summary.
                        		// "&nbsp;" is removed on every pass.
                        		fen_ge_shu_zu = System.Text.RegularExpressions.Regex.Split(chun_wen_ben, "}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        		chun_wen_ben = "";
                        		for (int i2 = 0; i2 < fen_ge_shu_zu.Length; i2++)
                        		{
                                		x_nei_rong_3 = fen_ge_shu_zu[i2].Replace("{", "f4ytjsi6kols5u5");//替换
                                		chun_wen_ben = chun_wen_ben + System.Text.RegularExpressions.Regex.Split(x_nei_rong_3, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
						chun_wen_ben = chun_wen_ben.Replace("&nbsp;", "");//提取
                        		}
                        // The summary placeholder gets the stripped text, passed to ti_qu_zi_fu
                        // together with 100.
                        pageStr = pageStr.Replace("{$shuo_ming}", ti_qu_zi_fu(chun_wen_ben, 100));
                        //---------------------------
                        //信息
                        //---------------------------
                        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,yun_fei,mian_yun_fei,tong_ji_dai_ma,fu_wu_fan_wei,qq1,qq2,qq3 from [guang_li_yuan] where id = 1";
                        // Site-wide settings come from the single [guang_li_yuan] row with id 1,
                        // read through a different helper than the article data.
                        System.Data.OleDb.OleDbDataReader jieguo_she_zhi = guang_li_yuan.OleDbHelper2.GetDataReader(sql);


                        // A row with id 1 must exist: the result of Read is not checked before the
                        // columns are read.
                        jieguo_she_zhi.Read();
                        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["gong_si_qu_yu"].ToString()));
                        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["lian_xi_ren"].ToString()));
                        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["di_zhi"].ToString()));
                        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["dian_hua1"].ToString()));
                        // The " - " separator is added even when a second or third phone number is
                        // empty, so the dash still appears in that case.
                        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(jieguo_she_zhi["dian_hua2"].ToString()));
                        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(jieguo_she_zhi["dian_hua3"].ToString()));
                        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["you_xiang"].ToString()));
                        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["bie_an"].ToString()));
				// Kept in a variable because the site name is reused in the alt and title text of
				// each chat link below.
				string wang_zhan_ming = huan_yuan_te_shu_fu_hao(jieguo_she_zhi["wan_zhan_ming"].ToString());
                        pageStr = pageStr.Replace("{$wang_zhan_ming}", wang_zhan_ming);
				//品牌标题替换
                        pageStr = pageStr.Replace("{$biao_ti}", biao_ti);

                        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["gong_zuo_shi_jian"].ToString()));

                        string yun_fei;
                        string mian_yun_fei;
                        //运费
			yun_fei = jieguo_she_zhi["yun_fei"].ToString();
                        mian_yun_fei = jieguo_she_zhi["mian_yun_fei"].ToString();

                        // Shipping fee values are inserted as read, without passing through
                        // huan_yuan_te_shu_fu_hao as the neighbouring fields do.
                        pageStr = pageStr.Replace("{$yun_fei}", yun_fei);
                        pageStr = pageStr.Replace("{$mian_yun_fei}", mian_yun_fei);

                        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(jieguo_she_zhi["tong_ji_dai_ma"].ToString()));
                        // A chat link and image are built only when the number is non-empty;
                        // otherwise the placeholder is cleared so no literal {$qq1} is left in the
                        // file.
                        if (jieguo_she_zhi["qq1"].ToString() != "")
                                pageStr = pageStr.Replace("{$qq1}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + jieguo_she_zhi["qq1"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + jieguo_she_zhi["qq1"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
                        else
                                pageStr = pageStr.Replace("{$qq1}", "");
                        if (jieguo_she_zhi["qq2"].ToString() != "")
                                pageStr = pageStr.Replace("{$qq2}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + jieguo_she_zhi["qq2"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + jieguo_she_zhi["qq2"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
                        else
                                pageStr = pageStr.Replace("{$qq2}", "");
                        if (jieguo_she_zhi["qq3"].ToString() != "")
                                pageStr = pageStr.Replace("{$qq3}", "<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&#038;uin=" + jieguo_she_zhi["qq3"].ToString() + "&#038;site=qq&#038;menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:" + jieguo_she_zhi["qq3"].ToString() + ":41\" alt=\"点击这里给" + wang_zhan_ming + "发消息\" title=\"点击这里给" + wang_zhan_ming + "发消息\"></a>");
                        else
                                pageStr = pageStr.Replace("{$qq3}", "");
                        string fu_wu_fan_wei;
                        fu_wu_fan_wei = "";
                                // The service-area block is wrapped in its own div only when it
                                // has text, so an empty value leaves no label behind.
                                if (jieguo_she_zhi["fu_wu_fan_wei"].ToString() != "")
                                fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + jieguo_she_zhi["fu_wu_fan_wei"].ToString() + "</div>";
                        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
                        pageStr = pageStr.Replace("{$shuo_ming}", jieguo_she_zhi["fu_wu_fan_wei"].ToString());



                        // Settings reader and helper are closed here, before the category queries
                        // start.
                        jieguo_she_zhi.Close();
                        jieguo_she_zhi.Dispose();
                        guang_li_yuan.OleDbHelper2.Close();
                        //信息-------------------------



                        //---------------------------
                        //子分类列表
                        //---------------------------
                        string lei_biao ;
                        lei_biao="";
                        //查询子分类   每个栏目名称
                        sql = "select id,lei_ming from [fen_lei] order by pai_xu_id asc";
                        // Every category is listed in pai_xu_id order, one table row and link
                        // each, with id and lei_ming inserted as read.
                        System.Data.OleDb.OleDbDataReader jieguo_fen_lei = jiao_xue_guan_li.OleDbHelper19.GetDataReader(sql);
                        while (jieguo_fen_lei.Read())
                        {
                        		lei_biao = lei_biao+"<tr>";
                        		lei_biao = lei_biao + "<td height=\"25\">·<a href=\"../../../" + wen_jian_jia + "/?fen_lei_id=" + jieguo_fen_lei["id"] + "\">" + jieguo_fen_lei["lei_ming"] + "</a></td>";
                        		lei_biao = lei_biao + "</tr>";
                        }
                        jieguo_fen_lei.Close();
                        jieguo_fen_lei.Dispose();
                        jiao_xue_guan_li.OleDbHelper19.Close();


                        pageStr = pageStr.Replace("{$zuo_bian_fen_lei}", lei_biao);

                        // The top navigation comes from ding_bu_dao_hang called with "4".
                        pageStr = pageStr.Replace("{$d_d_h_shang}", ding_bu_dao_hang("4"));




                        //子分类列表-------------------------

                        //--------------------
                        //文章详细中部
                        //--------------------
				string she_zhi_fen_lei_ming;
				she_zhi_fen_lei_ming = "";
				int fen_lei_bian_hao;
				// A category id that does not parse leaves fen_lei_bian_hao at 0, so the lookup
				// asks for id 0 and the name stays "" when no such row exists.
				int.TryParse(fen_lei_id, out fen_lei_bian_hao);
                        sql = "select id,lei_ming from [fen_lei] where id = "+fen_lei_bian_hao.ToString()+" order by id asc";
                        System.Data.OleDb.OleDbDataReader jieguo_fen_lei_ming = jiao_xue_guan_li.OleDbHelper19.GetDataReader(sql);
                        if (jieguo_fen_lei_ming.Read())
                        {
						she_zhi_fen_lei_ming = jieguo_fen_lei_ming["lei_ming"].ToString();
                        }
                        jieguo_fen_lei_ming.Close();
                        jieguo_fen_lei_ming.Dispose();
                        jiao_xue_guan_li.OleDbHelper19.Close();


                        string dang_qian_wei_zhi;
                        // The breadcrumb link uses fen_lei_id as received, while the category name
                        // comes from the parsed-number lookup above.
                        dang_qian_wei_zhi = "您所处位置：<a href=\"../../../../../../\" >首页</a> → <a href=\"../../../../" + wen_jian_jia + "/?fen_lei_id="+fen_lei_id+"\" >"+ping_dao_ming+"</a> → "+she_zhi_fen_lei_ming;
                        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);
                        pageStr = pageStr.Replace("{$ping_dao_ming}", ping_dao_ming);
                        pageStr = pageStr.Replace("{$biao_ti}", biao_ti);
                        pageStr = pageStr.Replace("{$keywords}", biao_ti);
                        // The full body, images included, goes into {$nei_rong}; the stripped text
                        // was used only for the summary.
                        pageStr = pageStr.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
                        // The publish time is the moment of generation captured above, since no
                        // time column is read from [wen_zhang]; regenerating an article changes
                        // it.
                        pageStr = pageStr.Replace("{$fa_bu_shi_jian}", shi_jian.ToString());
                        pageStr = pageStr.Replace("{$xin_xi_id}", xin_xi_id);
                        // The view count is not written into the file: a script tag loads
                        // liu_lan_ci_shu.aspx with the article id each time the static page is
                        // opened.
                        pageStr = pageStr.Replace("{$liu_lan_ci_shu}", "<script type=\"text/javascript\" src=\"../../../../admin/shou_ye/jiao_xue_guan_li/liu_lan_ci_shu.aspx?xin_xi_id="+xin_xi_id+"\"></script>");
                        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
                        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
                        // Uses the host of the admin request that runs the generation.
                        pageStr = pageStr.Replace("{$dang_qian_yu_ming}", System.Web.HttpContext.Current.Request.Url.Host);
                        pageStr = pageStr + fang_dao_ban("no","yes");
                        //--------------------



                fo.writeOneFile("\\"+mu_lu+"\\n"+xin_xi_id+"\\", "Default.html", pageStr);
		// Reached after writeOneFile returns. In the path "\\n" is a backslash followed by the
		// letter n, not a newline, so directory "jxgl\3" with id 12 gives
		// \jxgl\3\n12\Default.html.
		return "ok";

	}









}
