#!/usr/bin/env bash
# Starts the replacement server and the app on the text "phone" (commands on standard input;
# `help` lists them). The server's output, with the codes its stand-in mail sends, goes to
# $DRAVERIX_SERVER_LOG (default /tmp/draverix-server.log). The app keeps its data in
# $DRAVERIX_DATA (default ~/.draverix).
set -e
cd "$(dirname "$0")"
dotnet build DraveRix.sln -v q -nologo > /dev/null
dotnet stubs/TradingServer/bin/Debug/net10.0/TradingServer.dll --port 5080 > "${DRAVERIX_SERVER_LOG:-/tmp/draverix-server.log}" 2>&1 &
trap 'kill $!' EXIT
sleep 2
dotnet stubs/Android/Launcher/bin/Debug/net10.0/Launcher.dll
