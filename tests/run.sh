#!/usr/bin/env bash
# Builds and runs the tests: starts the stand-in central on the test ports (SSH on CENTRAL_PORTA,
# the database on the next port), then runs them under Xvfb with a scratch home folder, where Mono
# keeps HKCU and the download folder. Arguments go on to dotnet test.
set -euo pipefail
cd "$(dirname "$0")/.."
export CENTRAL_PORTA=${CENTRAL_PORTA:-42200}
bash stubs/central/start.sh "$CENTRAL_PORTA"
dotnet build tests -nologo -v q
scratch=$(mktemp -d)
HOME=$scratch MONO_IOMAP=all xvfb-run -a dotnet test tests --no-build "$@"
