#!/usr/bin/env bash
# Prepares and starts one of the six programs on Mono, with the stand-in servers (stubs/):
#
#   programs/start.sh <program> [args...]
#   program: dakota20 | dakota30 | Assistent | AssistentLe | ZertProfile | ZertProfileLe
#
# 1. builds the program (and the stand-in servers) if the exe is missing or older than the sources,
# 2. copies 027_dakota/System to the work folder (once) and points the folders in Konfig.ini there,
# 3. writes an empty, encrypted block list (SPRLSTAG.ini / SPRLSTLE.ini) with the program's own 046 AesCrypt,
# 4. sets HKCU\Software\SOLRATIA\dakota\<dakota.ag|dakota.le>\System (Mono: ~/.mono/registry) to that folder,
# 5. starts the stand-in servers in the background unless their port is already taken
#    (ExtraServer 8080, OstcServer 8081, KundenServer 8082, SmtpSink 2525),
# 6. runs the program (under xvfb-run when there is no DISPLAY) and returns its exit code.
#
# No licence file (mf.dat) is made: without one the program refuses to start, as it should.
# Environment: DAKOTA_WORK   work folder (default ~/dakota-work); the system folder is $DAKOTA_WORK/<variante>/System
#              DAKOTA_BIN / DAKOTA_OBJ   build output folder names (default bin / obj)
set -euo pipefail

root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
prog=${1:-}
case "$prog" in
  dakota20|Assistent|ZertProfile) variante=dakota.ag; sperrliste=SPRLSTAG.ini ;;
  dakota30|AssistentLe|ZertProfileLe) variante=dakota.le; sperrliste=SPRLSTLE.ini ;;
  *) echo "Aufruf: $0 <dakota20|dakota30|Assistent|AssistentLe|ZertProfile|ZertProfileLe> [Argumente...]" >&2; exit 2 ;;
esac
shift

work=${DAKOTA_WORK:-$HOME/dakota-work}
bin=${DAKOTA_BIN:-bin}
obj=${DAKOTA_OBJ:-obj}
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

# What a new machine lacks (as .ci/run): Mono with its C# shell, Xvfb.
if ! command -v mono >/dev/null || ! command -v csharp >/dev/null || ! command -v xvfb-run >/dev/null; then
  DEBIAN_FRONTEND=noninteractive apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb xauth
fi

# --- 1. build -------------------------------------------------------------------------------------
build() { # <project dir> <name>
  local exe="$1/$bin/Debug/$2.exe"
  if [ ! -f "$exe" ] || [ -n "$(find "$root" -path "$root/.git" -prune -o \( -name '*.cs' -o -name '*.csproj' \) \
        -newer "$exe" -not -path '*/obj*' -not -path '*/bin*' -print -quit)" ]; then
    local log; log=$(mktemp)
    if ! dotnet build "$1/$2.csproj" -nologo -v:q "-clp:ErrorsOnly" "-p:BaseOutputPath=$bin/" "-p:BaseIntermediateOutputPath=$obj/" >"$log" 2>&1; then
      cat "$log" >&2; rm -f "$log"; exit 1
    fi
    rm -f "$log"
    touch "$exe" # an up-to-date build leaves the exe as it was
  fi
}
build "$root/programs/$prog" "$prog"
for s in ExtraServer OstcServer KundenServer SmtpSink; do
  [ -f "$root/stubs/$s/$bin/Debug/$s.exe" ] || build "$root/stubs/$s" "$s"
done
bindir="$root/programs/$prog/$bin/Debug"

# --- 2. system folder -----------------------------------------------------------------------------
sys="$work/$variante/System"
if [ ! -f "$sys/Konfig.ini" ]; then
  mkdir -p "$sys"
  cp -r "$root/027_dakota/System/." "$sys/"
  sed -i "s#/tmp/dakota/#$work/$variante/#" "$sys/Konfig.ini"
fi

# --- 3. block list, encrypted as the program reads it (046 AesCrypt) ------------------------------
if [ ! -f "$sys/$sperrliste" ]; then
  leer=$(mktemp)
  MONO_PATH="$bindir" csharp -r:"$bindir/046_SOLRATIAdakotaAesCrypt.dll" -e "string err; if (!new SOLRATIA.dakota.AesCrypt.AesCrypt().VerschluessleDatei(\"$leer\", \"$sys/$sperrliste\", out err)) { System.Console.Error.WriteLine(err); System.Environment.Exit(1); }"
  rm -f "$leer"
fi

# --- 4. registry value naming the system folder ---------------------------------------------------
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\SOLRATIA\\dakota\\$variante\", \"System\", @\"$sys\");"

# --- 5. stand-in servers --------------------------------------------------------------------------
server="$work/Server"
mkdir -p "$server"
frei() { ! (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
starte() { # <port> <name> [args...]
  local port=$1 name=$2; shift 2
  frei "$port" || return 0
  nohup mono "$root/stubs/$name/$bin/Debug/$name.exe" "$@" >"$server/$name.log" 2>&1 &
  for _ in $(seq 300); do frei "$port" || return 0; sleep 0.2; done
  echo "$name startet nicht auf Port $port, siehe $server/$name.log" >&2
}
starte 8080 ExtraServer 8080 "$server/ExtraAblage"
starte 8081 OstcServer --port 8081 --daten "$server/OstcDaten"
starte 8082 KundenServer --port 8082 --stammdaten "$server/Stammdaten"
starte 2525 SmtpSink 2525 "$server/Mails"

# --- 6. the program -------------------------------------------------------------------------------
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$bindir/$prog.exe" "$@"
else
  exec xvfb-run -a mono "$bindir/$prog.exe" "$@"
fi
