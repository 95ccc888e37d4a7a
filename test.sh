#!/usr/bin/env bash
# Builds RP02Prog and the RP-02 stand-in, and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
. ./setup.sh
LD_PRELOAD=$PWD/stubs/ptyserial.so dotnet test tests/RP02Prog.Tests
