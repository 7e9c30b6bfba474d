#!/usr/bin/env bash
# Builds the program and its tests and runs them under Mono. Needs mono, socat, gcc and a display
# (DISPLAY, for example from Xvfb).
set -e
cd "$(dirname "$0")"
[ -f stubs/ptyshim.so ] || gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
dotnet build tests/Tests.csproj -nologo -v q
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net48*' | head -1)
LD_PRELOAD="$PWD/stubs/ptyshim.so" mono "$runner" tests/bin/Debug/net48/Tests.dll "$@"
