#!/usr/bin/env bash
# Builds everything and runs all tests; prints a closing line "tests: N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.slnx -nologo -v q
set +e
log=$(mktemp)
dotnet test Game.slnx --no-build -nologo 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
set -e
passed=$(grep -aoE 'Passed: +[0-9]+' "$log" | awk '{s+=$2} END{print s+0}')
failed=$(grep -aoE 'Failed: +[0-9]+' "$log" | awk '{s+=$2} END{print s+0}')
echo "tests: $passed passed, $failed failed"
exit $rc
