#!/usr/bin/env bash
# Starts NICCheckList with its stand-ins: a fresh Mono registry holding the network driver's entries, powershell.exe on PATH.
set -euo pipefail
root=$(cd "$(dirname "$0")/../.." && pwd)
exe=$root/003_NICCheckList/bin/Debug/net48/NICCheckList.exe
ps=$root/stubs/PowerShell/bin/Debug/net48
[ -f "$exe" ] || dotnet build "$root/003_NICCheckList/NICCheckList.csproj"
[ -f "$ps/powershell.exe" ] || dotnet build "$root/stubs/PowerShell/PowerShell.csproj"
export MONO_REGISTRY_PATH=$(mktemp -d)
bash "$root/stubs/NetworkDriver/seed-registry.sh" "$MONO_REGISTRY_PATH"
echo "Registry: $MONO_REGISTRY_PATH, log: $PWD/nictool.log" >&2
# Program.FindPowerShell splits PATH on ';': the stand-in's folder comes after one, and the ':' before it keeps the Unix PATH whole
export PATH="$PATH:;$ps"
exec mono "$exe" "$@"
