#!/usr/bin/env bash
# Stand-in for the AlreNex central, a server that can't be had here: Debian's MariaDB and OpenSSH,
# on 127.0.0.1 only, each with a data folder and config of its own, serving the database that the
# loader logs in against (schema.sql) and, over SFTP, the libraries and stand-in modules it
# downloads (dlls/versao.txt, dlls/nextiphash.txt and the files listed there).
# Usage: start.sh [PORT]. No PORT: SSH on 22 and the database on 3306. PORT: SSH on PORT and the
# database on PORT + 1, the layout of "Personalizar Portas" with Porta Inicial PORT.
# Does nothing but publish the files again when that central is already running.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
ssh_port=${1:-22}
db_port=$((${1:-3305} + 1))
dir=${TMPDIR:-/tmp}/alrenex-central-$ssh_port
sftp_user='<SFTP_USER>'
sftp_password='<SFTP_PASSWORD>'
mkdir -p "$dir/sftp/dlls"

# Libraries and modules, built when missing, published with their version and checksums.
libs=$root/src/bin/Debug/net48
[ -f "$libs/BLL.dll" ] || dotnet build "$root/src/Loader.csproj" -nologo -v q
mods=$root/stubs/modules/bin
mkdir -p "$mods"
for m in Manager Station Callcenter Client; do
    [ -f "$mods/AlreNex $m.dll" ] || mcs -nologo -target:library -define:"${m^^}" -r:System.Windows.Forms.dll \
        -r:System.Drawing.dll -out:"$mods/AlreNex $m.dll" "$root/stubs/modules/Modulo.cs"
done
cp "$libs/Modelos.dll" "$libs/DAL.dll" "$libs/BLL.dll" "$mods"/*.dll "$dir/sftp/dlls/"
(cd "$dir/sftp/dlls" && echo 500000 > versao.txt && md5sum *.dll > nextiphash.txt)
chmod a+rx "$dir" && chmod -R a+rX "$dir/sftp"

# Database
if ! mariadb-admin --socket="$dir/db.sock" ping >/dev/null 2>&1; then
    fresh=
    [ -d "$dir/db/mysql" ] || { mariadb-install-db --no-defaults --skip-test-db --user=root --datadir="$dir/db" >/dev/null; fresh=1; }
    setsid mariadbd --no-defaults --user=root --datadir="$dir/db" --port="$db_port" --bind-address=127.0.0.1 \
        --socket="$dir/db.sock" --pid-file="$dir/db.pid" --log-error="$dir/db.log" </dev/null >/dev/null 2>&1 &
    for _ in $(seq 60); do mariadb-admin --socket="$dir/db.sock" ping >/dev/null 2>&1 && break; sleep 0.5; done
    [ -z "$fresh" ] || mariadb --socket="$dir/db.sock" < "$here/schema.sql"
fi

# SFTP
id "$sftp_user" >/dev/null 2>&1 || useradd --badname -M -d "$dir/sftp" "$sftp_user"
echo "$sftp_user:$sftp_password" | chpasswd
if ! { [ -f "$dir/sshd.pid" ] && kill -0 "$(cat "$dir/sshd.pid")" 2>/dev/null; }; then
    mkdir -p /run/sshd
    [ -f "$dir/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$dir/host_key"
    cat > "$dir/sshd_config" <<CONF
Port $ssh_port
ListenAddress 127.0.0.1
HostKey $dir/host_key
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
PidFile $dir/sshd.pid
Subsystem sftp internal-sftp -d $dir/sftp
CONF
    /usr/sbin/sshd -f "$dir/sshd_config" -E "$dir/sshd.log"
fi
echo "central: SSH on 127.0.0.1:$ssh_port, database on 127.0.0.1:$db_port ($dir)"
