#!/usr/bin/env bash
# Builds the stand-in of the native bootstrapper library (bootstrapper.c) for Windows when a
# MinGW-w64 cross compiler is on the PATH; prints a note and succeeds otherwise.
#   bash stubs/OfficeSuite.Documents.Bootstrapper/build.sh [output folder]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here/bin}
cc=$(command -v x86_64-w64-mingw32-gcc || true)
if [ -z "$cc" ]; then
    echo "bootstrapper: no x86_64-w64-mingw32-gcc here; OfficeSuite.Documents.Bootstrapper.dll not built"
    exit 0
fi
mkdir -p "$out"
"$cc" -shared -O2 -Wall -o "$out/OfficeSuite.Documents.Bootstrapper.dll" "$here/bootstrapper.c" -lgdi32
echo "bootstrapper: built $out/OfficeSuite.Documents.Bootstrapper.dll"
