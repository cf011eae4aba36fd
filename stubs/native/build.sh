#!/bin/bash
# Builds the native stand-ins (see README "Stand-ins"): each stubs/native/<name>.c becomes
# bin/lib<name>.so, which Mono finds when the code's DllImport names <name>.dll.
set -e
here=$(cd "$(dirname "$0")" && pwd)
out="$here/../../bin"
mkdir -p "$out"
for c in "$here"/*.c; do
  [ -e "$c" ] || continue
  n=$(basename "$c" .c)
  gcc -shared -fPIC -O1 -o "$out/lib$n.so" "$c" -lpthread -lm
done
