#!/usr/bin/env bash
# Builds everything: the serial stand-in (stubs/kernel32, with gcc), the solution (dotnet), then
# puts the device definition files and the company plug-in stand-in into the language folders
# (tr-TR, en-US) beside EvtaDex.exe and beside the tests.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p stubs/kernel32/bin
gcc -shared -fPIC -O2 -Wall -o stubs/kernel32/bin/libkernel32.so stubs/kernel32/kernel32.c
dotnet build EvtaDex.slnx -nologo -v q -clp:NoSummary
for dir in EvtaDex/bin/Debug/net48 tests/EvtaDex.Tests/bin/Debug/net48; do
    mono EvtaDex/definitions/bin/Debug/net48/MakeDeviceDefinitions.exe "$dir"
    for culture in tr-TR en-US; do
        mkdir -p "$dir/$culture/cinf"
        cp stubs/cinf/bin/Debug/net48/Cinf1.dll "$dir/$culture/cinf/ALMENIX.dll"
    done
done
