#!/usr/bin/env bash
# Builds RP02Prog and runs its tests under Mono.
set -e
cd "$(dirname "$0")"
. ./setup.sh
dotnet test tests/RP02Prog.Tests
