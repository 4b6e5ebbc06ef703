#!/usr/bin/env python3
"""STAND-IN for two HTTP services DraleLia calls, on 127.0.0.1 only:

  tv          the TV graphics service as TVHandler calls it: GET /Status and
              GET /TimeRecorder/Transaction?... answered 200; each transaction's fields are printed.
  controllers the ChronoTrack controller-list web service as ChronoTrackControllerRegistry calls it:
              GET /GetChronoTrackControllers answers the JSON list (MacAddress, Serial,
              ActiveOffset) read from the data file given at start.

    python3 stubs/http_services.py tv --port 9090
    python3 stubs/http_services.py controllers --port 5050 --file stubs/data/controllers.json
"""
import argparse, json, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, urlsplit


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # keeps connections open between requests, as a web server does

    def answer(self, status, body=b"", content_type="text/plain"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urlsplit(self.path)
        opts = self.server.opts
        if opts.service == "tv" and url.path == "/Status":
            self.answer(200, b"OK")
        elif opts.service == "tv" and url.path == "/TimeRecorder/Transaction":
            print(" ".join(f"{k}={v}" for k, v in parse_qsl(url.query, keep_blank_values=True)), flush=True)
            self.answer(200, b"OK")
        elif opts.service == "controllers" and url.path == "/GetChronoTrackControllers":
            with open(opts.file, encoding="utf-8") as f:
                controllers = json.load(f)
            self.answer(200, json.dumps(controllers).encode(), "application/json")
        else:
            self.answer(404)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("service", choices=["tv", "controllers"])
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--file", help="JSON list of controllers (controllers service)")
    opts = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", opts.port), Handler)
    server.daemon_threads = True
    server.opts = opts
    print(f"{opts.service} stand-in on 127.0.0.1:{opts.port}", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        sys.exit(0)
