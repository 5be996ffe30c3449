#!/usr/bin/env python3
# Stand-in for the update server (http://updates.example/AppInfoList.xml), which can't be had.
# Use it as an HTTP proxy: every GET for a path ending in /AppInfoList.xml answers with the file
# given (default: stubs/updates/AppInfoList.xml), read anew on each request; anything else is 404.
# Usage: python3 stubs/update_server.py [PORT [FILE]]  (PORT 0 or none: a free port on 127.0.0.1)
# It prints the port it listens on, then serves until killed; point http_proxy (Mono) at it.
import http.server, os, sys

FILE = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "updates", "AppInfoList.xml")

class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        if not self.path.endswith("/AppInfoList.xml"):
            self.send_error(404)
            return
        with open(FILE, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
