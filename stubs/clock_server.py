#!/usr/bin/env python3
"""STAND-IN for a network clock behind a Korenix serial-device server (and for the main window's
clock by IP): listens on 127.0.0.1, and to each client that connects sends the lines of a file
one line per write with a short pause, each followed by --eol; then prints whatever it receives
(pings, Emit /QM, Sportel time set) until the client goes. Lines may hold escapes such as \\x02,
\\x8e or \\r, so control characters and binary records (MyLaps P3) can be written in the file.

    python3 stubs/clock_server.py --port 3221 --file stubs/data/timy.txt --eol '\\r'
"""
import argparse, codecs, socketserver, sys, time


def unescape(text):
    return codecs.decode(text, "unicode_escape").encode("latin-1")


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        opts = self.server.opts
        print(f"{self.client_address} connected", flush=True)
        with open(opts.file, encoding="utf-8") as f:
            records = [unescape(line.rstrip("\r\n")) + unescape(opts.eol) for line in f if line.strip()]
        for record in records:
            self.request.sendall(record)
            time.sleep(opts.pause)
        while True:
            data = self.request.recv(4096)
            if not data:
                break
            print(f"{self.client_address} sent {data!r}", flush=True)
        print(f"{self.client_address} closed", flush=True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, required=True)
    parser.add_argument("--file", required=True)
    parser.add_argument("--eol", default="\\r", help="written after each line, with escapes (default \\r)")
    parser.add_argument("--pause", type=float, default=0.2)
    opts = parser.parse_args()
    server = Server(("127.0.0.1", opts.port), Handler)
    server.opts = opts
    print(f"clock stand-in on 127.0.0.1:{opts.port} sending {opts.file}", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        sys.exit(0)
