#!/usr/bin/env bash
# WebBELL のテスト: ビルドした phpserver.exe を専用の Xvfb の中で Mono で動かし、
# TCP のクライアントとマウス操作（xdotool）で人と同じように使います。
set -u
[ -n "${WEBBELL_XVFB:-}" ] || exec env WEBBELL_XVFB=1 xvfb-run -a -s '-screen 0 1024x768x24' bash "$0" "$@"
src=$(cd "$(dirname "$0")/../src/phpserver" && pwd)
dotnet build "$src" -c Release -nologo -v q >/dev/null || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
exe=$src/bin/Release/net48/phpserver.exe
# 画面に最初から入っている返事の文字とメッセージボックスの最大数
reply=$(sed -n 's/.*textBox1\.Text = "\(.*\)";/\1/p' "$src/Form1.Designer.cs")
max=$(sed -n 's/.*textBox3\.Text = "\(.*\)";/\1/p' "$src/Form1.Designer.cs")
work=$(mktemp -d) app= tray= busy= pass=0 fail=0
trap 'kill -9 $app $tray $busy 2>/dev/null; rm -rf "$work"' EXIT

waitfor() { for _ in $(seq 50); do eval "$1" && return 0; sleep 0.2; done; echo "  timed out: $1"; return 1; }
listening() { ss -ltn "sport = :$1" | grep -q LISTEN; }
# start フォルダ ポート [tray]: そのフォルダで起動し、ポートが開いて窓が出るまで待つ
start() {
	mkdir -p "$1"
	if [ -n "${3:-}" ]; then trayer >/dev/null 2>&1 & tray=$!; waitfor 'xdotool search --name "^panel$" >/dev/null' || return 1; fi
	# Mono の X の入力メソッドは、別のスレッドが同時に窓を作ると落ちることがあるので使わない
	(cd "$1" && MONO_WINFORMS_XIM_STYLE=disabled exec mono "$exe") >/dev/null 2>&1 & app=$!
	waitfor "listening $2" && waitfor "shown 1"
}
finish() { kill -9 $app $tray $busy 2>/dev/null; wait $app $tray $busy 2>/dev/null; app= tray= busy=; }
# ring ポート 文字 エンコード: 送って返事を表示する
ring() { printf %s "$2" | iconv -t "$3" | nc -N -w 5 localhost "$1" | iconv -f "$3"; }
rings() { local got; got=$(ring "$@"); [ "$got" = "$want"$'\r' ] || { echo "  '$2' got '$got'"; return 1; }; }
# reset ポート: つないで何も送らず、返事の前に RST で切る
reset() { python3 -c 'import socket,struct,sys,time; s=socket.create_connection(("localhost",int(sys.argv[1]))); time.sleep(0.3); s.setsockopt(socket.SOL_SOCKET,socket.SO_LINGER,struct.pack("ii",1,0)); s.close()' "$1"; }
boxes() { xdotool search --name '^OK$' 2>/dev/null | wc -l; }
# Mono の libgdiplus は複数のスレッドが同時にメッセージボックスを作ると落ちるので、1 つずつ鳴らし、描き終わるのを待つ
opened() { waitfor "[ \"\$(boxes)\" = $1 ]" && sleep 0.5; }
bell() { rings "$@" && opened "$4"; }
window() { xwininfo -root -tree | awk -v n="\"$1\":" '$2 == n { print $1; exit }'; }
shown() { [ "$(xdotool search --onlyvisible --name '^start$' | wc -l)" = "$1" ]; }
click() { xdotool mousemove --window "$1" 10 "${2:-10}"; sleep 0.3; xdotool click 1; }
# タスクトレイのメニューの K 番目（0 起動, 1 開く, 2 閉じる, 3 切る）を選ぶ
traymenu() {
	xdotool mousemove --window "$(xdotool search --name '^panel$')" 12 12 click 3
	waitfor 'm=$(xdotool search --onlyvisible --name "Menu PopUp")' || return 1
	click "$m" $(( (2 * $1 + 1) * $(xwininfo -id "$m" | awk '/Height/ { print $2 }') / 8 ))
}

test_ring() {
	start "$work/ring" 51201 && want=$reply &&
	waitfor '[ -n "$(window 待ってます（起動中）。)" ]' &&
	bell 51201 こんにちは euc-jp 1 && reset 51201 && opened 2 &&
	bell 51201 ごめんください euc-jp 3 && bell 51201 '' euc-jp 4
}
test_settings() {
	mkdir -p "$work/settings" && printf '51299\nutf-8\n' > "$work/settings/settei.txt" &&
	printf 'ようこそ WebBELL へ\n二行目\n' > "$work/settings/welcome.txt" &&
	start "$work/settings" 51299 && want='ようこそ WebBELL へ' && rings 51299 テスト utf-8
}
test_popup_limit() {
	start "$work/limit" 51201 && want=$reply || return 1
	for i in $(seq "$max"); do bell 51201 "呼び出し$i" euc-jp "$i" || return 1; done
	rings 51201 もう一回 euc-jp && rings 51201 さらに euc-jp && sleep 1 && [ "$(boxes)" = "$max" ]
}
# portbox: ふさがったポートで起動し、知らせのボックスを OK で閉じる
portbox() { start "$work/again" 51201 && opened 1 && click "$(xdotool search --name '^OK$')" && waitfor '[ "$(boxes)" = 0 ]' && kill -0 $app; }
test_start_again() {
	# ポートがふさがっていれば知らせて、空いてから start で起動できる
	nc -l 51201 >/dev/null 2>&1 & busy=$!
	# Mono は窓とボックスを別々のスレッドで同時に描くと、まれに落ちたりクリックをなくしたりするので、一度だけやり直す
	{ portbox || { echo "  once more"; kill -9 $app; wait $app; portbox; }; } 2>/dev/null && want=$reply &&
	{ kill $busy; wait $busy; busy=; } 2>/dev/null && click "$(xdotool search --onlyvisible --name '^start$')" &&
	waitfor 'listening 51201' && click "$(xdotool search --onlyvisible --name '^start$')" &&
	opened 1 && rings 51201 もしもし euc-jp
}
test_hide_and_show() {
	start "$work/hide" 51201 tray &&
	click "$(window 隠す)" && waitfor 'shown 0' &&
	traymenu 1 && waitfor 'shown 1'
}
test_stop() {
	start "$work/stop" 51201 && click "$(xdotool search --onlyvisible --name '^stop$')" &&
	waitfor '! kill -0 $app 2>/dev/null' && ! listening 51201 && [ -z "$(ring 51201 x euc-jp 2>/dev/null)" ]
}

for t in ring settings popup_limit start_again hide_and_show stop; do
	if "test_$t"; then pass=$((pass + 1)); echo "ok $t"; else fail=$((fail + 1)); echo "FAIL $t"; fi
	finish
done
echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
