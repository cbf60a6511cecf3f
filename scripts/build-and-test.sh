#!/bin/bash
# Builds the whole solution and runs every test (run it under xvfb-run -a: the tests open real forms).
# Each test runs with a fresh home folder, so the program starts on a fresh configuration and registry.
# Each test runs in a test host of its own: under Mono, forms, timers and idle handlers that one run
# of the program leaves in a process disturb the next run. Each also gets an X server of its own, since
# the idle lock reads the X server's idle time.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build Cydario.sln -nologo -v:q
export DOTNET_CLI_HOME="$HOME" NUGET_PACKAGES="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
export MONO_IOMAP=all
passed=0; failed=0; failures=""; : > /tmp/failed-tests.log
for test in $(for f in $(grep -rlE "\[(Fact|Theory)" tests/Cydario.Tests --include=*.cs); do
    class=$(grep -oE "class [A-Za-z]+" "$f" | head -1 | cut -d' ' -f2)
    grep -A15 -E "\[(Fact|Theory)" "$f" | grep -oE "public void [A-Za-z_0-9]+" | awk -v c="$class" '{print c "." $3}'
  done | sort -u); do
  HOME="$(mktemp -d)" timeout 300 xvfb-run -a -s "-screen 0 1600x1200x24" dotnet test tests/Cydario.Tests --no-build -nologo --filter "FullyQualifiedName~.$test" > /tmp/dotnet-test.log 2>&1 || true
  cat /tmp/dotnet-test.log
  grep -q "No test matches" /tmp/dotnet-test.log && continue
  line=$(grep -E "Failed: +[0-9]+, Passed: +[0-9]+" /tmp/dotnet-test.log | tail -1 || true)
  if [ -z "$line" ]; then echo "$test: no result (timed out or crashed)"; failed=$((failed + 1)); failures="$failures $test"; cat /tmp/dotnet-test.log >> /tmp/failed-tests.log; continue; fi
  n=$(echo "$line" | sed -E 's/.*Failed: +([0-9]+).*/\1/')
  [ "$n" -eq 0 ] || { failures="$failures $test"; cat /tmp/dotnet-test.log >> /tmp/failed-tests.log; }
  failed=$((failed + n))
  passed=$((passed + $(echo "$line" | sed -E 's/.*Passed: +([0-9]+).*/\1/')))
done
echo "$passed passed, $failed failed"
[ -z "$failures" ] || { cat /tmp/failed-tests.log; echo "failed:$failures"; }
[ "$failed" -eq 0 ]
