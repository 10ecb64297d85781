#!/usr/bin/env bash
# Builds the solution and runs every test project under Mono (xunit.console), under Xvfb when there is no display.
# Prints one closing line: "N passed, N failed". Exit code: non-zero on a build or test failure.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build POS.slnx -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 0 failed"; echo "build failed" >&2; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/*/tools/net48/xunit.console.exe | tail -1)
results=$(mktemp -d)
# -noreset: an X server that resets when its last client leaves drops the connections made meanwhile ("Could not open display").
run() { if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" "$@"; else "$@"; fi; }
status=0
for proj in $(grep -o 'tests/[^"]*\.csproj' POS.slnx); do
  name=$(basename "$proj" .csproj)
  dll=$(dirname "$proj")/bin/Debug/net48/$name.dll
  # Mono now and then aborts on exit (a WCF or remoting thread aborted at shutdown) after the runner wrote its results:
  # the results decide then; a run that wrote none fails below.
  (cd "$(dirname "$dll")" && run mono "$runner" "$(basename "$dll")" -noappdomain -parallel none -xml "$results/$name.xml") ||
    { [ -s "$results/$name.xml" ] && echo "$name: the runner exited with an error after writing its results" >&2; } || status=1
done
python3 - "$results" <<'PY' || status=1
import sys, glob, xml.etree.ElementTree as ET
p = f = 0
for x in glob.glob(sys.argv[1] + '/*.xml'):
    for a in ET.parse(x).getroot().iter('assembly'):
        p += int(a.get('passed', 0)); f += int(a.get('failed', 0)) + int(a.get('errors', 0) or 0)
print(f'{p} passed, {f} failed')
sys.exit(1 if f else 0)
PY
exit $status
