#!/usr/bin/env bash
# Serves the site at http://127.0.0.1:8080/: builds it, then starts the stand-in for the outside
# servers (stubs/, port 8099, reached through web.config's proxy setting), the Mono FastCGI host and
# nginx in front of it, all on loopback. Ctrl-C stops them.
cd "$(dirname "$0")" && here=$PWD || exit 1
dotnet build site -v q -nologo || exit 1
mkdir -p .run
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT
trap 'exit 130' INT TERM
mono stubs/bin/stubs.exe 8099 & pids+=($!)
echo $! > .run/stubs.pid
fastcgi-mono-server4 /applications=/:"$here/site" /socket=tcp:127.0.0.1:9001 & pids+=($!)
nginx -p "$here/.run" -c "$here/nginx.conf" -e stderr & pids+=($!)
echo "Serving http://127.0.0.1:8080/"
wait
