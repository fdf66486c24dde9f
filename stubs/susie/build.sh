#!/bin/sh
# Builds the stand-in Susie plug-ins into the folder given (default: stubs/susie/bin).
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here/bin}
mkdir -p "$out"
gcc -shared -fPIC -O2 -Wall -o "$out/ifppm.spi" "$here/ppm.c"
gcc -shared -fPIC -O2 -Wall -o "$out/axtar.spi" "$here/tar.c"
