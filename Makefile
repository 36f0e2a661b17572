# Builds every page into its own bin/App_Web_<name>.dll, as the precompiled site had, and makes each
# missing database App_Data/<namespace>.mdb from App_Data/schema.sql.
MCS = mcs
REFS = -r:System.Web -r:System.Data -r:System.Drawing -r:Mono.Data.Sqlite -r:System.Configuration
SHARED = $(wildcard App_Code/*.cs stubs/*.cs)
PAGES = $(shell find . -name '*.aspx.cs' ! -name '*.designer.cs' ! -path './tests/*' | sed 's|^\./||')
DBS = guang_li_yuan guang_gao xin_wen_zong_heng guo_ji_jiao_liu jiao_xue_guan_li yuan_xi_she_zhi calnorio \
      zhao_sheng_pin_dao wei_nin_fu_wu guan_li_jie_gou xiao_yuan_wen_hua xue_xiao_gai_kuo bao_ming zheng_shu
PORT ?= 8080

name = App_Web_$(subst /,_,$(patsubst %/Default,%,$(basename $(basename $1))))

all: $(foreach p,$(PAGES),bin/$(call name,$p).dll) dbs

dbs: $(DBS:%=App_Data/%.mdb)

App_Data/%.mdb: | App_Data/schema.sql
	sqlite3 $@ < App_Data/schema.sql >/dev/null

define page
bin/$(call name,$1).dll: $1 $(wildcard $(1:.aspx.cs=.aspx.designer.cs)) $(SHARED)
	@mkdir -p bin
	$(MCS) -target:library -nowarn:108,114,168,219,414,618,649,1591,436 -out:$$@ $(REFS) $$^
endef
$(foreach p,$(PAGES),$(eval $(call page,$p)))

run: all
	host/run.sh $(CURDIR) $(PORT)

test: all
	tests/run.sh

clean:
	rm -rf bin

.PHONY: all dbs run test clean
