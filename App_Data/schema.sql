-- One schema serves every database App_Data/<namespace>.mdb (SQLite files, made by the build).
PRAGMA journal_mode = WAL;
create table guang_li_yuan (id integer primary key autoincrement, wan_zhan_ming text, gong_si_qu_yu text,
  lian_xi_ren text, di_zhi text, dian_hua1 text, dian_hua2 text, dian_hua3 text, you_xiang text, bie_an text,
  gong_zuo_shi_jian text, yun_fei text, mian_yun_fei text, tong_ji_dai_ma text, fu_wu_fan_wei text,
  qq1 text, qq2 text, qq3 text, yong_hu_ming text, mi_ma text);
-- The back office's account: admin / admin until changed here.
insert into guang_li_yuan (id, wan_zhan_ming, yong_hu_ming, mi_ma) values (1, '职业学校', 'admin', 'admin');
create table link (id integer primary key autoincrement, link_ming text, link_url text, tu_pian_url text,
  lian_jie_lei_xing integer default 0);
create table guang_gao (id integer primary key autoincrement, guang_gao_ming text, guang_gao_gif text,
  guang_gao_link text, guang_gao_wei_zhi integer default 0);
create table wen_zhang (id integer primary key autoincrement, biao_ti text, nei_rong text, fa_bu_shi_jian text,
  fen_lei_id integer default 0, zong_dian_ji integer default 0, zhuang_tai integer default 0,
  tu_pian1 text, tu_pian_miao_shu1 text, tu_pian2 text, tu_pian_miao_shu2 text,
  tu_pian3 text, tu_pian_miao_shu3 text, tu_pian4 text, tu_pian_miao_shu4 text);
create table fen_lei (id integer primary key autoincrement, lei_ming text, fa_bu_shi_jian text,
  pai_xu_id integer default 0);
create table bao_ming (id integer primary key autoincrement, u_name text, idnum text, sex text, mingzhu text,
  addone_id text, addtwo_id text, address text, sjren text, youbian text, gtel text, ytel text, qq text,
  kebie text, biyexiao text, huikao text, yizhiyuan text, erzhi text, zhusu text, shi_jian text,
  zhuang_tai integer default 0, tui_jian integer default 0, t_bianhao text, ru_xue_shi_jian text,
  zheng_shu_bian_hao text);
create table zheng_shu (id integer primary key autoincrement, u_name text, idnum text, sex text,
  ru_xue_shi_jian text, bi_ye_shi_jian text, xue_li text, zheng_shu text, zhuang_tai integer default 0,
  tui_jian integer default 0, addone_id text, address text, sjren text, youbian text, gtel text, ytel text,
  qq text, kebie text, biyexiao text, huikao text, yizhiyuan text, erzhi text, zhusu text);
