#!/usr/bin/env python3
"""STAND-IN for the SyriTra results service (SOAP 1.1 over HTTP, on 127.0.0.1 only), for the
hot-list calls RendaRel's example makes: addToHotList, RemoveFromHotList and getHotList. It keeps
one hot list per arrangement for the user and password it was started with and answers each call
with the list as a DataSet (XML schema and diffgram) and a sqlcode: 0 when done, -1 for a wrong
user or password, 100 when the start number to remove is not on the list.

    python3 stubs/syritra_service.py --port 8088 --user timer --password secret
"""
import argparse, sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
SCHEMA = ('<xs:schema id="NewDataSet" xmlns="" xmlns:xs="http://www.w3.org/2001/XMLSchema" '
          'xmlns:msdata="urn:schemas-microsoft-com:xml-msdata"><xs:element name="NewDataSet" msdata:IsDataSet="true">'
          '<xs:complexType><xs:choice minOccurs="0" maxOccurs="unbounded"><xs:element name="HotList"><xs:complexType>'
          '<xs:sequence><xs:element name="Startnummer" type="xs:string" minOccurs="0" /></xs:sequence>'
          '</xs:complexType></xs:element></xs:choice></xs:complexType></xs:element></xs:schema>')


def dataset(numbers):
    rows = "".join(f'<HotList diffgr:id="HotList{i + 1}" msdata:rowOrder="{i}"><Startnummer>{escape(n)}</Startnummer></HotList>'
                   for i, n in enumerate(numbers))
    return (SCHEMA + '<diffgr:diffgram xmlns:msdata="urn:schemas-microsoft-com:xml-msdata" '
            'xmlns:diffgr="urn:schemas-microsoft-com:xml-diffgram-v1"><NewDataSet xmlns="">' + rows + '</NewDataSet></diffgr:diffgram>')


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # keeps connections open between requests, as a web server does

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        call = ET.fromstring(body).find(f"{{{SOAP}}}Body")[0]
        ns, operation = call.tag[1:].split("}")
        args = {child.tag.split("}")[1]: (child.text or "") for child in call}
        opts, lists = self.server.opts, self.server.hot_lists
        arrangement = args.get("ArrrangementUID", args.get("ArrangementUID", ""))
        numbers = lists.setdefault(arrangement, [])
        number = args.get("Startnummer", "")
        if operation not in ("addToHotList", "RemoveFromHotList", "getHotList"):
            self.send_error(500, "operation not offered by this stand-in: " + operation)
            return
        if args.get("Brukernavn") != opts.user or args.get("Passord") != opts.password:
            sqlcode = -1
        elif operation == "addToHotList":
            sqlcode = 0
            if number not in numbers:
                numbers.append(number)
        elif operation == "RemoveFromHotList":
            sqlcode = 0 if number in numbers else 100
            if number in numbers:
                numbers.remove(number)
        else:
            sqlcode = 0
        print(f"{operation} {arrangement} {number} -> sqlcode {sqlcode}, hot list {numbers}", flush=True)
        reply = (f'<s:Envelope xmlns:s="{SOAP}"><s:Body><{operation}Response xmlns="{ns}">'
                 f'<{operation}Result>{dataset(numbers if sqlcode != -1 else [])}</{operation}Result>'
                 f'<sqlcode>{sqlcode}</sqlcode></{operation}Response></s:Body></s:Envelope>').encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8088)
    parser.add_argument("--user", required=True)
    parser.add_argument("--password", required=True)
    opts = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", opts.port), Handler)
    server.daemon_threads = True
    server.opts, server.hot_lists = opts, {}
    print(f"SyriTra stand-in on 127.0.0.1:{opts.port}", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        sys.exit(0)
