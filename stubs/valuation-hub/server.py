#!/usr/bin/env python3
# Stand-in for the valuation hub's web service (cloud., beta. and valuation-hub.example), for runs and tests
# here. OBREVO reaches it through http_proxy=http://127.0.0.1:PORT, so requests come with absolute URLs.
# Each session's files are kept under DATA_DIR/<session id>/: upload/<file name>, token, opened, comps.zip.
# Usage: server.py PORT DATA_DIR [SETUP_EXE]
import email.utils
import io
import os
import re
import sys
import uuid
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

DATA = sys.argv[2]
SETUP = sys.argv[3] if len(sys.argv) > 3 else None


class Hub(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, code, body=b"", headers=()):
        self.send_response(code)
        for name, value in headers:
            self.send_header(name, value)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def session(self, query, key):
        sid = query.get(key, [""])[0]
        folder = os.path.join(DATA, sid)
        return folder if re.fullmatch(r"[0-9a-f]{32}", sid) and os.path.isdir(folder) else None

    def open_session(self, host, query, body):
        sid = uuid.uuid4().hex
        folder = os.path.join(DATA, sid)
        os.makedirs(os.path.join(folder, "upload"))
        if "fileName" in query:
            with open(os.path.join(folder, "upload", os.path.basename(query["fileName"][0])), "wb") as f:
                f.write(body)
        with open(os.path.join(folder, "token"), "w") as f:
            f.write(query.get("token", [""])[0])
        self.answer(200, ("[TOTALRedirect=http://%s/input.aspx?resto=%s]" % (host, sid)).encode())

    def report(self, folder, query):
        files = {name: open(os.path.join(folder, "upload", name), "rb").read()
                 for name in os.listdir(os.path.join(folder, "upload"))}
        if not files:
            files["session.xml"] = ('<SESSION id="%s"/>' % os.path.basename(folder)).encode()
        if query.get("type") != ["MISMO"]:
            return next(iter(files.values()))
        buffer = io.BytesIO()
        with zipfile.ZipFile(buffer, "w") as z:
            for name, data in files.items():
                z.writestr(name, data)
        return buffer.getvalue()

    def comps(self, folder, body):
        boundary = re.search(r"boundary=(.+)", self.headers.get("Content-Type", "")).group(1).encode()
        part = body.split(b"--" + boundary)[1]
        with open(os.path.join(folder, "comps.zip"), "wb") as f:
            f.write(part.split(b"\r\n\r\n", 1)[1][:-2])
        self.answer(200, b"OK")

    def installer(self):
        mtime = int(os.path.getmtime(SETUP))
        since = self.headers.get("If-Modified-Since")
        if since and email.utils.parsedate_to_datetime(since).timestamp() >= mtime:
            return self.answer(304)
        with open(SETUP, "rb") as f:
            self.answer(200, f.read(), [("Last-Modified", email.utils.formatdate(mtime, usegmt=True))])

    def route(self):
        url = urlsplit(self.path)
        host, path, query = url.netloc or self.headers.get("Host", ""), url.path.lower(), parse_qs(url.query)
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length) if length else b""
        if path == "/upload.ashx" and (self.command == "POST" or "nofile" in query):
            return self.open_session(host, query, body)
        if path == "/obrevo/setup.exe" and SETUP:
            return self.installer()
        folder = self.session(query, {"/input.aspx": "resto", "/getreport.ashx": "fromSession",
                                      "/compupload.ashx": "session"}.get(path, ""))
        if folder is None:
            return self.answer(404)
        if path == "/input.aspx":
            open(os.path.join(folder, "opened"), "w").close()
            return self.answer(200, b"<html><body>Genie</body></html>", [("Content-Type", "text/html")])
        if path == "/compupload.ashx" and self.command == "POST":
            return self.comps(folder, body)
        if path == "/getreport.ashx" and os.path.exists(os.path.join(folder, "opened")):
            return self.answer(200, self.report(folder, query))
        self.answer(404)

    do_GET = do_POST = route


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Hub).serve_forever()
