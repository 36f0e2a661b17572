#!/bin/sh
# make test: copies the built site to a fresh folder with fresh databases made from the schema, serves
# it on its own port (TEST_PORT), runs the NUnit tests (TESTS, all of tests/ by default) over HTTP
# against it, stops it, and fails if a test fails.
set -e
cd "$(dirname "$0")/.."
port=${TEST_PORT:-8091}
site=$(mktemp -d)
out=$site.tests
server=
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null; rm -rf "$site" "$site.log" "$out"' EXIT
chmod 755 "$site"
git ls-files -co --exclude-standard | grep -v '^tests/' | grep -v '\.mdb$' | while read -r f; do
    [ -f "$f" ] && mkdir -p "$site/$(dirname "$f")" && cp "$f" "$site/$f"
done
cp -r bin "$site/"
make -s -C "$site" dbs
mkdir -p "$out"
mcs -target:library -nowarn:618 -out:"$out/SiteTests.dll" -r:/usr/lib/cli/nunit.framework-2.6.3/nunit.framework.dll \
    -r:System.Web -r:System.Data -r:System.Drawing -r:Mono.Data.Sqlite ${TESTS:-tests/*.cs}
host/run.sh "$site" "$port" > "$site.log" 2>&1 &
server=$!
tries=0
until curl -sf -o /dev/null "http://127.0.0.1:$port/admin/shou_ye/calnorio/liu_lan_ci_shu.aspx"; do
    tries=$((tries + 1)); [ $tries -lt 240 ] || { cat "$site.log"; exit 1; }; sleep 0.5
done
status=0
SITE_ROOT="$site" SITE_URL="http://127.0.0.1:$port" nunit-console -nologo -noshadow \
    -xml="$out/TestResult.xml" "$out/SiteTests.dll" || status=$?
sed -n 's/.*<test-results[^>]* total="\([0-9]*\)" errors="\([0-9]*\)" failures="\([0-9]*\)".*/\1 \2 \3/p' \
    "$out/TestResult.xml" | { read -r total errors failures; echo "$((total - errors - failures)) passed, $((errors + failures)) failed"; }
exit $status
