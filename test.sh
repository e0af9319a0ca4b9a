#!/bin/bash
# Builds the game, the level editor and both test projects, and runs all tests.
# The game's tests open its XACT sounds (ALSOFT_DRIVERS=null serves a machine without a sound
# card); the editor's tests create WinForms controls under mono, so they run under xvfb-run.
set -eo pipefail
cd "$(dirname "$0")"
export ALSOFT_DRIVERS=${ALSOFT_DRIVERS:-null}

dotnet tool restore
dotnet build Chronobot/Chronobot.csproj
dotnet test tests/Chronobot.Tests

dotnet build tests/LevelEditor.Tests/LevelEditor.Tests.csproj
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/LevelEditor.Tests/bin/Debug/net48/LevelEditor.Tests.dll
