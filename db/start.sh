#!/usr/bin/env bash
# Starts MariaDB when it is not running, creates the database wms and its user, and loads db/schema.sql
# and then each SQL file given as an argument. Running it again duplicates no row.
set -e
cd "$(dirname "$0")/.."
if ! mysqladmin -uroot ping > /dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe > /dev/null 2>&1 &)
  for i in $(seq 60); do mysqladmin -uroot ping > /dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot -e "CREATE DATABASE IF NOT EXISTS wms CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'wms'@'localhost' IDENTIFIED BY 'wms';
  GRANT ALL ON wms.* TO 'wms'@'localhost';"
for f in db/schema.sql "$@"; do mysql -uroot --default-character-set=utf8mb4 wms < "$f"; done
