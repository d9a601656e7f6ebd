#!/bin/bash
# Checks each job in two rounds of the service, started by mono-service.
set -e
dotnet build src/*/* -o bin
rm -rf run && mkdir run && cd run
echo "INSERT INTO Orders VALUES(1,2,'');INSERT INTO Shop VALUES(1,'','');
INSERT INTO Ecoupon VALUES(1,'2000-01-01',0),(2,'2999-01-01',0);" > a.sql
mono-service -d:$PWD -l:$PWD/lock ../bin/ServiceEVTEDOROnlinetest.exe
sleep 9 && echo nonsense > b.sql && sleep 63 && kill $(cat lock)
test ! -e a.sql && test -e b.sql
grep -P '^1\t3\t[0-9A-F]{32}$' Orders.txt
grep -P '^1\t<RSAKeyValue>.*\t.*<D>' Shop.txt
grep -P '^1\t.*\t1$' Ecoupon.txt && grep -P '^2\t.*\t0$' Ecoupon.txt
grep TongBu ErrorLog.txt
