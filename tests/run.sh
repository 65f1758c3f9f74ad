#!/usr/bin/env bash
# Builds the program, the launcher stand-in and the tests, then runs the tests under Mono in a
# virtual X screen, from the tests' folder (lang.ini and the sprites are read from there).
set -euo pipefail
cd "$(dirname "$0")/TransitionsSample.Tests"
dotnet build -nologo -v q TransitionsSample.Tests.csproj
cd bin/Debug/net48
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* .
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe TransitionsSample.Tests.dll "$@"
