#!/usr/bin/env bash
# Starts the report viewer under Mono with its arguments, after setting up the Dorriria stand-in
# (stubs/Dorriria) in $DORRIRIA_ROOT (default /opt/dorriria); builds first when the viewer is not built.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
export MONO_IOMAP=all
[ -f "$here/src/ActiveReports_Viewer/bin/Debug/net48/ActiveReports_Viewer.exe" ] || dotnet build "$here/ActiveReports_Viewer.slnx" -nologo -v q
mono "$here/stubs/Dorriria/bin/Debug/net48/DorririaSetup.exe" "${DORRIRIA_ROOT:-/opt/dorriria}"
exec mono "$here/src/ActiveReports_Viewer/bin/Debug/net48/ActiveReports_Viewer.exe" "$@"
