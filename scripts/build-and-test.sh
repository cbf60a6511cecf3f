#!/bin/bash
# Builds the whole solution and runs every test (run it under xvfb-run -a: the tests open real forms).
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build Cydario.sln -nologo -v:q
dotnet test Cydario.sln --no-build -nologo 2>&1 | tee /tmp/dotnet-test.log
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+).*/\2 passed, \1 failed/p' /tmp/dotnet-test.log | tail -1
