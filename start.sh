#!/usr/bin/env bash
# Starts the report viewer under Mono with its arguments, after setting up the Dorriria stand-in
# (stubs/Dorriria) in $DORRIRIA_ROOT (default /opt/dorriria). Build first: see README.md.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
export MONO_IOMAP=all
mono "$here/stubs/Dorriria/bin/Debug/net48/DorririaSetup.exe" "${DORRIRIA_ROOT:-/opt/dorriria}"
exec mono "$here/src/ActiveReports_Viewer/bin/Debug/net48/ActiveReports_Viewer.exe" "$@"
