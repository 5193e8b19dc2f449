#!/usr/bin/env bash
# Stand-in for the clinic's database server: starts this machine's MariaDB (installing it where it
# is missing) and loads clinic.sql afresh, with the visit dates counted from today.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

if ! command -v mysqld >/dev/null 2>&1; then
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server >/dev/null
fi
if ! mysqladmin -uroot status >/dev/null 2>&1; then
  service mariadb start >/dev/null
fi

d2=$(date -d yesterday +%Y%m%d)
d1=$(date -d "$d2 -1 day" +%Y%m%d)
[ "${d1:0:6}" = "${d2:0:6}" ] || d1=$(date +%Y%m%d)
d7=$(date -d "7 days ago" +%Y%m%d)
pd=$(date -d "${d2:0:6}01 -1 day" +%Y%m%d)

# Seven days ago may fall in the same month, whose tables exist already.
same=""
[ "${d7:0:6}" = "${d2:0:6}" ] && same="/{M7} LIKE/d"

sed -e "$same" -e "s/{D1}/$d1/g" -e "s/{D2}/$d2/g" -e "s/{D7}/$d7/g" -e "s/{PD}/$pd/g" \
    -e "s/{M}/${d2:0:6}/g" -e "s/{M7}/${d7:0:6}/g" -e "s/{PM}/${pd:0:6}/g" \
    "$here/clinic.sql" | mysql -uroot
