#!/usr/bin/env bash
# Builds everything and runs the xunit tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
export MONO_IOMAP=all
timeout 1500 xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/TcGateway.Tests.dll -noshadow
