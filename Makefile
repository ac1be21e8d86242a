SOURCES = $(shell find src stubs -name '*.cs')
SERVE = fastcgi-mono-server4 /applications=/:$(CURDIR)/src/ /socket=tcp:127.0.0.1:9089

all: src/bin/FT.dll src/App_Data/FT.db

src/bin/FT.dll: $(SOURCES) src/BL/FT.txt
	mkdir -p src/bin
	resgen src/BL/FT.txt src/bin/FT.resources
	mcs -t:library -out:$@ -r:System.Web,System.Data,System.Configuration,Mono.Data.Sqlite -resource:src/bin/FT.resources,FT.resources $(SOURCES)

src/App_Data/FT.db: src/App_Data/Schema.sql stubs/MarketData.sql
	rm -f $@
	cat $^ | sqlite3 $@

start:
	mkdir -p /tmp/ftmail
	nginx -p $(CURDIR)/ -c nginx.conf

run: all start
	$(SERVE)

test: all start
	$(SERVE) > /tmp/ftserver.log 2>&1 & echo $$! > mono.pid; \
	curl -so /dev/null --retry 30 --retry-all-errors http://127.0.0.1:8089/frm/MarketMovement.aspx; \
	python3 -m pytest -q tests; rc=$$?; kill $$(cat mono.pid) $$(cat nginx.pid); exit $$rc
