"""Stand-in for the app's content and activation server, which can't be had here.

Usage: content_server.py PORT FOLDER. Listens on 127.0.0.1:PORT and serves the .txt files of FOLDER by
name, also to requests that come to it as a proxy (the whole URL in the request line), so that
http_proxy=http://127.0.0.1:PORT points the scripts' fixed content address at it. Every activation
request (/activate/<pack>) is refused with "0", whatever the code: the licence check stays in force.
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlsplit(self.path).path
        file = os.path.join(sys.argv[2], os.path.basename(path))
        if path.startswith("/activate/"):
            body = b"0"
        elif path.endswith(".txt") and os.path.isfile(file):
            with open(file, "rb") as f:
                body = f.read()
        else:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
