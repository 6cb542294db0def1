#!/bin/bash
# Builds M4, starts the back-end replacement (stubs/BackEnd) on 127.0.0.1 and runs the terminal under Mono.
set -e
cd "$(dirname "$0")"
dotnet build M4.sln -nologo -v q
mono stubs/BackEnd/bin/Debug/net48/BackEnd.exe 8700 8701 &
BACKEND=$!
trap 'kill $BACKEND 2>/dev/null' EXIT
sleep 1
mono src/bin/Debug/net48/M4.exe "$@"
