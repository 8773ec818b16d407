#!/usr/bin/env bash
# Builds RSSFeeds, lays the site out as SharePoint serves it, from src/ and the stand-in site in
# stubs/site, and serves it on http://127.0.0.1:$PORT/ (fastcgi-mono-server4 behind nginx) until stopped.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1))}
site=$(mktemp -d)
dotnet build src/RSSFeeds.csproj -nologo -v q -o "$site/bin"
cp -r stubs/site/. "$site"
mkdir -p "$site/_layouts/RSSFeeds" "$site/_CONTROLTEMPLATES/RSSFeeds/RSS Feeds"
cp src/Layouts/My_RSS_Feeds.aspx "$site/_layouts/"
cp src/Layouts/RSSFeeds/Project_RSS_Feeds.aspx "$site/_layouts/RSSFeeds/"
cp src/RSS_Feeds/RSS_FeedsUserControl.ascx "$site/_CONTROLTEMPLATES/RSSFeeds/RSS Feeds/RSS FeedsUserControl.ascx"
cat > "$site/nginx.conf" <<CONF
daemon off;
pid $site/nginx.pid;
error_log $site/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $site/body;
    server {
        listen 127.0.0.1:$PORT;
        root $site;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            fastcgi_index default.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:$FCGI_PORT &
trap 'kill $! 2>/dev/null; rm -rf "$site"' EXIT
trap exit INT TERM
echo "Serving http://127.0.0.1:$PORT/"
nginx -c "$site/nginx.conf"
