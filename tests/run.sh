#!/usr/bin/env bash
# Builds the program, then runs it as a user does against the stand-in measurements API on 127.0.0.1.
set -u
cd "$(dirname "$0")/.."
dotnet build src || exit 1
tmp=$(mktemp -d)
printf '[%s{}]' "$(printf '{},%.0s' $(seq 149))" >"$tmp/data.json"
url=http://127.0.0.1:5081 passed=0 failed=0 server=
trap 'kill $server 2>/dev/null; rm -rf "$tmp"' EXIT
serve() { # starts the stand-in for example@example.com with password $1 and waits until it answers
  dotnet run stubs/MeasurementsServer.cs --urls $url --User example@example.com --Password "$1" --Data "$tmp/data.json" >/dev/null 2>&1 &
  server=$!
  for _ in $(seq 120); do curl -s -o /dev/null $url && break; sleep 1; done
}
program() { out=$(dotnet src/bin/Debug/net10.0/API_Console_Example.dll $url </dev/null 2>&1); rc=$?; kill $server; wait $server; }
result() { # $1: the case, $2: 0 when it held
  if [ "$2" = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); printf 'FAIL: %s\n%s\n' "$1" "$out"; fi
}

serve YOUR_PASSWORD
program
[ $rc = 0 ] && grep -qx 'Number of measurements received in this request: 100' <<<"$out" && grep -qx 'Total number of measurements: 150' <<<"$out"
result "the job: 100 of 150 measurements" $?

serve another-password
program
[ $rc != 0 ] && grep -q 401 <<<"$out" && ! grep -q NullReferenceException <<<"$out"
result "wrong password: the run ends with 401" $?

echo "$passed passed, $failed failed"
[ $failed = 0 ]
