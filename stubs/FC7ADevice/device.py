#!/usr/bin/env python3
"""Stand-in for the FC7A controller: an HTTPS server on loopback that answers the requests of the
FC7A Utility Tool's HttpsCommunication from its own state. Its certificate (server.crt, server.key)
is signed by the root CA that ships in Common.dll as Common.Certification.rootCA.crt.

  GET  /api/status   {"typeNo", "osVersion", "status", "uptime", "loggedIn", "lastRequest"}; status
                     is RUN, or REBOOTING for REBOOT_SECONDS after a reboot request (then RUN,
                     uptime from 0), or STOPPED after a shut-down request without reboot
  GET  /api/firewall the firewall settings (--firewall, a JSON object)
  POST /api/request  {"shutdown": bool, "reboot": bool}: recorded, and a session is logged in
  POST /api/logout   the session is logged out

Each connection and request is printed on standard output.
Usage: device.py [--port 8443] [--cert server.crt --key server.key | --pem file] [--delay seconds]
                 [--os-version 1.0.0] [--firewall JSON]
"""
import argparse, json, os, ssl, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

REBOOT_SECONDS = 2
TYPE_NO = "FC7A-D16R4CS"


class Controller:
    def __init__(self, os_version, firewall):
        self.lock = threading.Lock()
        self.os_version = os_version
        self.firewall = firewall
        self.started = time.time()
        self.rebooting_until = 0.0
        self.stopped = False
        self.logged_in = False
        self.last_request = None

    def status(self):
        with self.lock:
            now = time.time()
            state = "STOPPED" if self.stopped else "REBOOTING" if now < self.rebooting_until else "RUN"
            return {"typeNo": TYPE_NO, "osVersion": self.os_version, "status": state,
                    "uptime": 0 if state != "RUN" else int(now - self.started),
                    "loggedIn": self.logged_in, "lastRequest": self.last_request}

    def request(self, shutdown, reboot):
        with self.lock:
            self.last_request = {"shutdown": shutdown, "reboot": reboot}
            self.logged_in = True
            if reboot:
                self.stopped = False
                self.rebooting_until = time.time() + REBOOT_SECONDS
                self.started = self.rebooting_until
            elif shutdown:
                self.stopped = True

    def logout(self):
        with self.lock:
            self.logged_in = False


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def answer(self, status, body):
        time.sleep(self.server.delay)
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        print("GET", self.path, flush=True)
        if self.path == "/api/status":
            self.answer(200, self.server.controller.status())
        elif self.path == "/api/firewall":
            self.answer(200, self.server.controller.firewall)
        else:
            self.answer(404, {"error": "not found"})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode() or "{}"
        print("POST", self.path, body, flush=True)
        try:
            data = json.loads(body)
        except ValueError:
            return self.answer(400, {"error": "bad json"})
        if self.path == "/api/request":
            self.server.controller.request(bool(data.get("shutdown")), bool(data.get("reboot")))
            self.answer(200, {"result": True})
        elif self.path == "/api/logout":
            self.server.controller.logout()
            self.answer(200, {"result": True})
        else:
            self.answer(404, {"error": "not found"})


class Server(ThreadingHTTPServer):
    daemon_threads = True

    def get_request(self):
        sock, address = self.socket.accept()
        print("CONNECT", address[0], flush=True)
        return self.context.wrap_socket(sock, server_side=True), address

    def handle_error(self, request, address):
        print("FAILED", address[0], flush=True)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8443)
    parser.add_argument("--cert", default=os.path.join(here, "server.crt"))
    parser.add_argument("--key", default=os.path.join(here, "server.key"))
    parser.add_argument("--pem", help="certificate and key in one file")
    parser.add_argument("--delay", type=float, default=0.0, help="seconds before each answer")
    parser.add_argument("--os-version", default="1.0.0", help="the controller's OS version")
    parser.add_argument("--firewall", type=json.loads, default={"enabled": True, "allowedPorts": [443]},
                        help="the firewall settings, a JSON object")
    args = parser.parse_args()
    server = Server(("127.0.0.1", args.port), Handler)
    server.context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    server.context.load_cert_chain(args.pem or args.cert, None if args.pem else args.key)
    server.controller = Controller(args.os_version, args.firewall)
    server.delay = args.delay
    print("LISTENING", args.port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
