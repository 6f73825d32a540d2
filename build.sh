#!/usr/bin/env bash
# Builds everything: the serial stand-in (stubs/kernel32, with gcc) and the solution (dotnet).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p stubs/kernel32/bin
gcc -shared -fPIC -O2 -Wall -o stubs/kernel32/bin/libkernel32.so stubs/kernel32/kernel32.c
dotnet build EvtaDex.slnx -nologo -v q -clp:NoSummary
