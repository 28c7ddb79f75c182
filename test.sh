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
  curl -sf -o /dev/null -m 60 $site/ && break
  kill -0 $started 2>/dev/null || { cat .run/site.log; echo "0 passed, 1 failed"; exit 1; }
  sleep 1
done
passed=0 failed=0
check() { # NAME COMMAND...: runs one check and counts it
  if "${@:2}"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi
}
get() { curl -s -m 60 "$site/$1"; }
shows() { get "$1" | grep -qF -- "$2"; }
goes_to() { # PAGE URL: PAGE redirects to URL
  [ "$(curl -s -m 60 -o /dev/null -w '%{redirect_url}' "$site/$1")" = "$2" ]
}
links() { get "$1" | grep -o '<a href="goods.aspx?aid=[^<]*</a>'; }
# The links to the stand-in's items of category $1 whose title holds $2, in catalogue order.
catalogue_links() {
  awk -F'\t' -v c="$1" -v k="$2" '$2 == c && index($4, k) { print "<a href=\"goods.aspx?aid=" $1 "\">" $4 "</a>" }' stubs/catalogue.txt
}

home_menu() {
  local page
  page=$(get default.aspx)
  grep -qF '<form action="category.aspx" method="get"><input name="keyword"' <<<"$page" || return 1
  # Every row of converer.txt after its header.
  sed '1d' site/converer.txt | while IFS=, read -r code _ name _; do
    grep -qF "<a href=\"category.aspx?catid=$code\">$name</a>" <<<"$page" || return 1
  done
}
check "home page shows the search form and the category menu" home_menu

# Category 16 has 21 items: 20 on page 0, one on page 1. 连衣裙 is %E8%BF%9E%E8%A1%A3%E8%A3%99.
check "category list shows the page count" shows "category.aspx?catid=16" '<span id="Label1">1</span>'
check "category list shows its first 20 items" diff <(links "category.aspx?catid=16") <(catalogue_links 16 | head -20)
check "category page 1 shows the rest" diff <(links "category.aspx?catid=16&page=1") <(catalogue_links 16 | tail -n +21)
check "a keyword narrows the list" \
  diff <(links "category.aspx?catid=16&keyword=%E8%BF%9E%E8%A1%A3%E8%A3%99") <(catalogue_links 16 连衣裙)
check "an empty keyword lists all" diff <(links "category.aspx?catid=16&keyword=&page=1") <(catalogue_links 16 | tail -n +21)
check "next-page link keeps keyword, mid and sr" shows "category.aspx?catid=16&keyword=%E8%BF%9E%E8%A1%A3%E8%A3%99&mid=1001&sr=1" \
  'category.aspx?catid=16&keyword=%e8%bf%9e%e8%a1%a3%e8%a3%99&mid=1001&sr=1&page=1"'

product_page() {
  local page text
  page=$(get "goods.aspx?aid=10002")
  for text in "<h1>修身牛仔裤</h1>" "Price: 12800" "Seller: bluesky88, rank 2310" \
    '<img src="http://pics.taobaocdn.com/newrank/s_blue_2.gif"' '<a href="goodsurl.aspx?aid=10002">'; do
    grep -qF "$text" <<<"$page" || return 1
  done
}
check "product page shows the item and its seller's rank" product_page
check "product page with no aid goes home" goes_to goods.aspx $site/default.aspx
check "product page with an unknown aid goes home" goes_to "goods.aspx?aid=99" $site/default.aspx

# The stand-in's click links: pid, then the item's detail URL or its seller's shop, URL-encoded.
click="http://s.click.taobao.com/t?pid"
check "buy link of an even id carries web.config's pid" goes_to "goodsurl.aspx?aid=10002" \
  "$click=mm_10000000_0_0&url=http%3a%2f%2fitem.taobao.com%2fitem.htm%3fid%3d5200002"
check "buy link of an odd id carries the fixed pid" goes_to "goodsurl.aspx?aid=10001" \
  "$click=YOUR_PID&url=http%3a%2f%2fitem.taobao.com%2fitem.htm%3fid%3d5200001"
check "shop link leads to the seller's shop" goes_to "shopurl.aspx?aid=10002" \
  "$click=mm_10000000_0_0&url=http%3a%2f%2fshop1002.taobao.com%2f"
check "buy link with no aid goes home" goes_to goodsurl.aspx $site/default.aspx
check "shop link with no aid goes home" goes_to shopurl.aspx $site/default.aspx
check "a broken id lands on the error page" goes_to "goodsurl.aspx?aid=abc" "$site/err.aspx?aspxerrorpath=/goodsurl.aspx"
error_page() {
  local page
  page=$(curl -s -m 60 -L "$site/goodsurl.aspx?aid=abc")
  grep -qF 'this page could not be shown' <<<"$page" && grep -qF '<a href="default.aspx">' <<<"$page"
}
check "the error page says so and links home" error_page

# Last: with the stand-in stopped, the service fails.
kill "$(cat .run/stubs.pid)"
check "category list goes home when the service fails" goes_to "category.aspx?catid=16" $site/default.aspx

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
