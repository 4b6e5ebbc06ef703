#!/usr/bin/env python3
"""STAND-IN for a StreamManagerService server, speaking the TCP line protocol as DraleLia's
Updater does: greeting, authentication seed, authorize~<user>~<sha1(seed+password)>,
SET_STREAM_SETTING~ACK_RECEIVED~1, then RAW_TRANS records (each acked with ackreceive~<UUID>) and
CT01_33 records (no ack). It prints every line it receives. Listens on 127.0.0.1 only.

    python3 stubs/stream_manager.py --port 61611 --user timer --password secret [--wrong-ack]

--wrong-ack answers each RAW_TRANS with the UUID of the record before it (an out-of-order ack).
"""
import argparse, hashlib, os, socketserver, sys


class Handler(socketserver.StreamRequestHandler):
    def send(self, line):
        self.wfile.write((line + "\r\n").encode())

    def handle(self):
        opts = self.server.opts
        greeting = self.rfile.readline().decode().strip()
        print(f"{self.client_address}: {greeting}", flush=True)
        seed = os.urandom(20).hex()
        self.send("authentication-seed=" + seed)
        authorize = self.rfile.readline().decode().strip().split("~")
        expected = hashlib.sha1((seed + opts.password).encode()).hexdigest()
        if len(authorize) != 3 or authorize[0] != "authorize" or authorize[1] != opts.user or authorize[2] != expected:
            print(f"{self.client_address}: authorization refused: {'~'.join(authorize)}", flush=True)
            return
        self.send("ack~authorize")
        previous_uuid = "none"
        for raw in self.rfile:
            line = raw.decode().strip()
            if not line:
                continue
            print(line, flush=True)
            if line == "SET_STREAM_SETTING~ACK_RECEIVED~1":
                self.send("ack~SET_STREAM_SETTING")
            elif line.startswith("RAW_TRANS~"):
                uuid = line[len("RAW_TRANS~"):].split(";")[1]
                self.send("ackreceive~" + (previous_uuid if opts.wrong_ack else uuid))
                previous_uuid = uuid


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=61611)
    parser.add_argument("--user", required=True)
    parser.add_argument("--password", required=True)
    parser.add_argument("--wrong-ack", action="store_true")
    opts = parser.parse_args()
    server = Server(("127.0.0.1", opts.port), Handler)
    server.opts = opts
    print(f"StreamManagerService stand-in on 127.0.0.1:{opts.port}", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        sys.exit(0)
