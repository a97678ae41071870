#!/usr/bin/env bash
# Installs (when missing) and starts MariaDB on this machine, then creates the database and user
# `saas` and loads db/schema.sql. Safe to run again.
set -eu
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping --silent 2>/dev/null; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mariadbd-safe >/dev/null 2>&1 &)
  for _ in $(seq 60); do mariadb-admin ping --silent 2>/dev/null && break; sleep 1; done
fi
mariadb -e "CREATE DATABASE IF NOT EXISTS saas;
  CREATE USER IF NOT EXISTS 'saas'@'localhost' IDENTIFIED BY 'saas';
  GRANT ALL ON saas.* TO 'saas'@'localhost';"
mariadb saas < schema.sql
