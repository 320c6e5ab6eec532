#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs the tests under Mono and Xvfb and
# prints "N passed, N failed". Exits non-zero when a test fails or the build breaks.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/AlriRa.Tests.csproj -nologo -v q
bash stubs/start-sql.sh
out=tests/bin/Debug/net48
export MONO_IOMAP=all
status=0
rm -f "$out/results.xml"
( cd "$out" && timeout 1800 xvfb-run -a mono xunit.console.exe AlriRa.Tests.dll -noappdomain -parallel none -xml results.xml ) || status=$?
python3 - "$out/results.xml" <<'PY' || status=1
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors') or 0)} failed, {a.get('skipped')} skipped")
except Exception:
    print("0 passed, 1 failed")
    sys.exit(1)
PY
exit $status
