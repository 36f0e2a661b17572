#!/bin/sh
# Serves the site folder $1 on http://127.0.0.1:$2/ with nginx in front of fastcgi-mono-server4,
# until stopped.
root=$(cd "$1" && pwd)
port=$2
tmp=$(mktemp -d) && chmod 755 "$tmp"
trap 'kill $fcgi $web 2>/dev/null; rm -rf "$tmp"' EXIT
trap 'exit 0' INT TERM
sed -e "s|@ROOT@|$root|g" -e "s|@PORT@|$port|g" -e "s|@TMP@|$tmp|g" "$(dirname "$0")/nginx.conf" > "$tmp/nginx.conf"
export MONO_IOMAP=all
fastcgi-mono-server4 --applications=/:"$root" --socket=unix --filename="$tmp/fastcgi.sock" &
fcgi=$!
while [ ! -S "$tmp/fastcgi.sock" ]; do sleep 0.2; done
chmod 666 "$tmp/fastcgi.sock"
nginx -c "$tmp/nginx.conf" &
web=$!
wait $web
