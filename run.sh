#!/usr/bin/env bash
# Builds and starts RP02Prog under Mono.
set -e
cd "$(dirname "$0")"
. ./setup.sh
dotnet build src/ms/c_/source/ctecka/RP02Prog.csproj
MONO_IOMAP=all mono src/ms/c_/source/ctecka/bin/Debug/net48/RP02Prog.exe
