#!/usr/bin/env bash
# Builds everything and runs all tests under Mono and Xvfb, with a HOME and a machine registry
# of their own that are removed afterwards; exits 0 only when every test passes.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ActiveReports_Viewer.slnx -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
work=/tmp/arv-tests-$$
mkdir -p "$work/home"
trap 'rm -rf "$work"' EXIT
status=0
HOME="$work/home" MONO_REGISTRY_PATH="$work/machine" MONO_IOMAP=all \
  xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" \
  tests/ActiveReports_Viewer.Tests/bin/Debug/net48/ActiveReports_Viewer.Tests.dll -noshadow -xml "$work/results.xml" "$@" || status=$?
python3 - "$work/results.xml" <<'PY'
import sys, xml.etree.ElementTree as tree
totals = [a for a in tree.parse(sys.argv[1]).getroot().iter("assembly")]
passed = sum(int(a.get("passed")) for a in totals)
failed = sum(int(a.get("failed")) + int(a.get("errors", "0")) for a in totals)
print(f"{passed} passed, {failed} failed")
PY
exit $status
