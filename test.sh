#!/usr/bin/env bash
# Installs what is missing, builds everything and runs all tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
packages="mono-devel libmono-system-windows-forms4.0-cil xvfb xauth"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $packages >/dev/null
fi
for project in LiveUpdateInfo/LiveUpdateInfo.csproj stubs/LiveUpdateService/LiveUpdateService.csproj tests/LiveUpdate.Tests/LiveUpdate.Tests.csproj; do
  dotnet build -nologo -v q "$project"
done
runner="$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe | head -1)"
log="$(mktemp)"
status=0
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/LiveUpdate.Tests/LiveUpdate.Tests.dll -parallel none -noshadow 2>&1 | tee "$log" || status=$?
# The runner's summary as one closing line: passed and failed counts.
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
  awk '{ printf "tests: %d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
rm -f "$log"
exit $status
