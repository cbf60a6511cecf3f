#!/bin/bash
# Builds the whole solution and runs every test (run it under xvfb-run -a: the tests open real forms).
# The tests run with a fresh home folder, so the program starts on a fresh configuration and registry.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build Cydario.sln -nologo -v:q
export DOTNET_CLI_HOME="$HOME" NUGET_PACKAGES="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
export HOME="$(mktemp -d)" MONO_IOMAP=all
dotnet test Cydario.sln --no-build -nologo 2>&1 | tee /tmp/dotnet-test.log
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+).*/\2 passed, \1 failed/p' /tmp/dotnet-test.log | tail -1
