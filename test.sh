#!/usr/bin/env bash
# Builds everything, then runs all tests with xunit's console runner under mono inside xvfb-run.
# The serial stand-in is preloaded into mono (not into Xvfb) with the simulated devices the tests use.
set -euo pipefail
cd "$(dirname "$0")"
bash build.sh
# The runner is copied beside the tests, so that Application.StartupPath, where the program looks
# for its language folders, is the tests' folder.
tests=tests/EvtaDex.Tests/bin/Debug/net48
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/* "$tests/"
export EVTADEX_SIM_DEVICES="COM3:1:19:9600:E;COM3:2:30:9600:E;COM4:3:20:19200:N;COM4:7:99:19200:N"
xvfb-run -a env LD_PRELOAD="$PWD/stubs/kernel32/bin/libkernel32.so" \
    mono "$tests/xunit.console.exe" "$tests/EvtaDex.Tests.dll" -parallel none "$@"
