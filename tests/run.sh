#!/bin/bash
cd "$(dirname "$0")/.."
setsid make start >/dev/null 2>&1 & host=$!
trap 'kill -- -$host' EXIT
rm -f src/images/photo.jpg; t=$(mktemp -d); head -c 3000 /dev/urandom > $t/photo.jpg
pass=0 fail=0
check() { if [ "$1" = "$2" ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
post() { curl -sf --retry 60 --retry-delay 1 --retry-connrefused -F "upload=@$t/photo.jpg;filename=${2-photo.jpg}" "http://127.0.0.1:8080/imageuploader.ashx?ImagePath=${3-/images}&CKEditorFuncNum=$1"; }
check "$(post 2)" '<script>window.parent.CKEDITOR.tools.callFunction(2, "/images/photo.jpg");</script>'
cmp $t/photo.jpg src/images/photo.jpg; check $? 0
check "$(post x)" '<script>window.parent.CKEDITOR.tools.callFunction(, "/images/photo.jpg");</script>'
check "$(post 2 photo.txt)$(post 2 photo.jpg /)" ''
echo "$pass passed, $fail failed"
[ $fail = 0 ]
