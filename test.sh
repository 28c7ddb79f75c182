#!/usr/bin/env bash
# Starts the site with start.sh, checks its pages over HTTP with curl, then stops what it started.
# The last line counts the checks; the exit code is non-zero when one fails.
cd "$(dirname "$0")" || exit 1
site=http://127.0.0.1:8080
mkdir -p .run
./start.sh > .run/site.log 2>&1 &
started=$!
trap 'kill $started 2>/dev/null; wait $started' EXIT
for i in $(seq 300); do
  curl -s -o /dev/null -m 60 $site/ && break
  kill -0 $started 2>/dev/null || { cat .run/site.log; echo "0 passed, 1 failed"; exit 1; }
  sleep 1
done
passed=0 failed=0
check() { # NAME COMMAND...: runs one check and counts it
  if "${@:2}"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
get() { curl -s -m 60 "$site/$1"; }

home_menu() {
  local page
  page=$(get default.aspx)
  grep -qF '<form action="category.aspx" method="get"><input name="keyword"' <<<"$page" || return 1
  # The rows of converer.txt between its header and its last line, which is left unread.
  sed '1d;$d' site/converer.txt | while IFS=, read -r code _ name _; do
    grep -qF "<a href=\"category.aspx?catid=$code\">$name</a>" <<<"$page" || return 1
  done
}
check "home page shows the search form and the category menu" home_menu

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
