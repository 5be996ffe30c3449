#!/usr/bin/env bash
# Builds the program, its tests and the Windows stand-in (stubs/), then runs the tests under
# Mono inside Xvfb. Usage, from the project's root: bash tests/run.sh [xunit.console options]
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build tests/WallPaperCalendar3.Tests.csproj -c Release -nologo -v q
OUT=tests/bin/Release/net48

# The Windows host: user32 under the names the code imports, gdi32 through the dllmap in
# 壁纸月历.exe.config.
gcc -shared -fPIC -O2 -o "$OUT/libuser32.so" stubs/win32.c
cp "$OUT/libuser32.so" "$OUT/libUser32.so"
cp "$OUT/libuser32.so" "$OUT/libgdi32.so"
cp "tests/壁纸月历.exe.config" "$OUT/壁纸月历.exe.config"

# Mono refuses reference assemblies; with the attribute's name changed it reads their
# metadata, which it needs to lay out classes whose members name WPF types. No WPF code runs.
# WindowsBase and System.Xaml are not copied: Mono has its own (System.Windows.Point and Size run).
PKG=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
REF="$PKG/microsoft.netframework.referenceassemblies.net48/1.0.3/build/.NETFramework/v4.8"
for a in PresentationFramework PresentationCore UIAutomationTypes \
         UIAutomationProvider ReachFramework System.Printing; do
  LC_ALL=C sed 's/ReferenceAssemblyAttribute/ReferenceAssemblyAttributX/g' "$REF/$a.dll" > "$OUT/$a.dll"
done

export MONO_IOMAP=all
export HOME="${TEST_HOME:-$(mktemp -d)}"
# ComFun.LoadConfig starts a quiet update check (http://updates.example/): under the tests it
# goes to a closed local port, never outside. UpdateTests sets its own proxy (stubs/update_server.py).
export http_proxy=http://127.0.0.1:9
xvfb-run -a mono "$PKG/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  "$OUT/WallPaperCalendar3.Tests.dll" -noshadow -parallel none "$@"
