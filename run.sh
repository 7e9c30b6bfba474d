#!/usr/bin/env bash
# Starts the program with the ECU stand-in on a virtual serial cable: the program's end is
# /dev/ttyUSB0, the stand-in's end is a pty link in the build folder. Needs mono, socat, gcc.
set -e
cd "$(dirname "$0")"
dotnet build PelsaLix.csproj -nologo -v q
dotnet build stubs/EcuSim/EcuSim.csproj -nologo -v q
[ -f stubs/ptyshim.so ] || gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl
out=bin/Debug/net48
socat pty,raw,echo=0,link=/dev/ttyUSB0 pty,raw,echo=0,link="$PWD/$out/ecu-pty" &
cable=$!
sleep 1
mono stubs/EcuSim/bin/Debug/net48/EcuSim.exe "$PWD/$out/ecu-pty" /dev/ttyUSB0 &
ecu=$!
trap 'kill $ecu $cable 2>/dev/null' EXIT
cd "$out"
LD_PRELOAD="$OLDPWD/stubs/ptyshim.so" mono PelsaLix.exe
