#!/usr/bin/env bash
# Starts the site on a fresh database folder and checks each job over HTTP.
cd "$(dirname "$0")/.." || exit 1
export MUSICSTORE_DATA=$(mktemp -d)
./start.sh > /dev/null 2>&1 & site=$!
trap 'kill $site; wait $site; rm -rf "$MUSICSTORE_DATA"' EXIT
B=http://127.0.0.1:8080/StoreManager pass=0 fail=0
get() { curl -s -b "$MUSICSTORE_DATA/c" -c "$MUSICSTORE_DATA/c" -L "$@" | tr -d '\n'; }
add() { get --data-urlencode "Title=$1" -d "GenreId=$2&ArtistId=$3" $B/Create; }
id() { curl -s $B | grep -A1 "<td>$1<" | grep -oE 'Details/[0-9]+' | cut -d/ -f2; }
titles() { echo $(get "$B?page=$1" | grep -oE '>A[0-9]+<' | tr -d '<>'); }
# ok NAME PAGE TEXT...: PAGE holds each TEXT but no !TEXT
ok() {
    local name=$1 page=$2 t; shift 2
    for t; do
        if [[ $t = !* ]]; then [[ $page != *"${t#!}"* ]]; else [[ $page = *"$t"* ]]; fi ||
            { fail=$((fail + 1)); echo "FAIL: $name: $t"; return; }
    done
    pass=$((pass + 1))
}
for i in $(seq 300); do curl -sf -o /dev/null $B && break; sleep 1; done

ok "an empty title returns the form, saving nothing" "$(add '' 1 1)$(get $B)" 标题不能为空哦~ 'name="GenreId"' '!Details/'
for i in $(seq -w 20); do add A$i 1 2 > /dev/null; done
ok "the list shows 18 a page, newest first" "<$(titles 1)|$(titles 2)>$(get $B)" "<$(echo $(seq -f A%02g 20 -1 3))|A02 A01>" \
    "<td>A20</td><td>摇滚</td><td>王菲</td>" "?page=2"
add "Blue Train" 2 1 > /dev/null; add "blue moon" 2 1 > /dev/null; add 红色 3 2 > /dev/null
ok "a search lists the matches in any case" "$(get -d aa=BLUE $B)" "Blue Train" "blue moon" '!红色' 'value="BLUE"'
ok "a search for <b> gives an empty list" "$(get --data-urlencode 'aa=<b>' $B)" '!Details/' 'value="&lt;b>"'
ok "an empty search lists all again" "$(get -d aa= $B)" 红色
id=$(id "Blue Train")
ok "details show title, genre and artist" "$(get $B/Details/$id)" "<h2>Blue Train</h2><p>类型: 爵士</p><p>艺术家: John Coltrane</p>"
ok "a bad id or one with no album gives the error page" "$(get $B/Details/abc)|$(get $B/Details/424242)" "非法输入 已记录IP~" 无此记录哦~
ok "an edit shows the album's genre and artist and changes all three" \
    "$(get $B/Edit/$id)$(get -d "AlbumId=$id&GenreId=1&ArtistId=2&Title=Giant Steps" $B/Edit/$id)" \
    'selected="selected" value="2">爵士' "<td>Giant Steps</td><td>摇滚</td><td>王菲</td>" '!<td>Blue'
id=$(id 红色)
ok "delete asks, then removes the album" "$(get $B/Delete/$id)$(get -d '' $B/Delete/$id)" "<h2>红色</h2>" '!<td>红色' "blue moon"
echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
