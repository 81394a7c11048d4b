#!/usr/bin/env bash
# Builds the whole project and runs its tests on this machine: installs what a new Debian machine lacks
# (Mono, Xvfb, the Firebird 3 server), starts Firebird on 127.0.0.1:3050, then runs the xunit tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
pkgs=""
command -v mono >/dev/null 2>&1 || pkgs="$pkgs mono-complete"
command -v xvfb-run >/dev/null 2>&1 || pkgs="$pkgs xvfb xauth"
[ -x /usr/sbin/fbguard ] || pkgs="$pkgs firebird3.0-server"
/usr/bin/python3 -c "import pyftpdlib" >/dev/null 2>&1 || pkgs="$pkgs python3-pyftpdlib"
if [ -n "$pkgs" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $pkgs
fi
./start-firebird.sh
export MONO_IOMAP=all
xvfb-run -a dotnet test tests/Tests.csproj --blame-hang-timeout 5m --blame-hang-dump-type none "$@"
