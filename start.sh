#!/usr/bin/env bash
# Builds the program, puts the stand-in's erp12.exe.config next to it, starts the stand-ins in
# stubs/ and runs the program on the current DISPLAY.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/AlriRa.csproj -nologo -v q
out=src/bin/Debug/net48
cp stubs/erp12.exe.config "$out/"
bash stubs/start-sql.sh
cd "$out" && MONO_IOMAP=all exec mono AlriRa.exe
