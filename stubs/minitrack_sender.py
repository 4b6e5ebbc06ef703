#!/usr/bin/env python3
"""STAND-IN for a ChronoTrack MiniTrack controller: sends the lines of a file as UDP datagrams to
127.0.0.1 on the given port, one datagram per line with a short pause. Each line has the ten
comma-separated fields UdpListener reads: type (P tag, K gpio, I immediate), tag, -, reader port,
controller MAC (hex), -, seconds since 1970 UTC, and three more. A time of "now" is replaced by
the current time.

    python3 stubs/minitrack_sender.py --port 10006 --file stubs/data/minitrack.txt
"""
import argparse, socket, time

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=10006)
parser.add_argument("--file", required=True)
parser.add_argument("--pause", type=float, default=0.2)
opts = parser.parse_args()
sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
with open(opts.file, encoding="utf-8") as f:
    for line in f:
        fields = line.strip().split(",")
        if len(fields) < 2:
            continue
        if len(fields) > 6 and fields[6] == "now":
            fields[6] = f"{time.time():.3f}"
        datagram = ",".join(fields)
        sock.sendto(datagram.encode(), ("127.0.0.1", opts.port))
        print("sent " + datagram, flush=True)
        time.sleep(opts.pause)
