#!/usr/bin/env python3
"""STAND-IN for the hardware: a tethered balloon with its tether box and SkySonde Server.

Not part of the program. It plays, coupled as a tethered balloon couples them:
- the tether box on a serial line: a pseudo-terminal linked at --port, answering up, down,
  stop, pressure, getoffset and setoffset=<mb>; a line `failsafe`, `manual` or `auto` on
  standard input sets the box's mode;
- the balloon: it climbs at --speed m/s while the reel runs up and sinks while it runs down,
  never below 0 m;
- SkySonde Server: on 127.0.0.1:--sonde-port every client gets a type-1 (PTU) packet in ASCII
  hex once a second, its pressure computed from the balloon's height over the ground pressure.
"""
import argparse
import binascii
import math
import os
import signal
import socket
import struct
import sys
import threading
import time
import tty

RD = 287.05  # gas constant of dry air, J/(kg K)
G0 = 9.80665  # standard gravity, m/s^2
TEMPERATURE_C = 15.0  # the one fixed air temperature of this atmosphere


class Balloon:
    def __init__(self, ground_pressure, speed):
        self.lock = threading.Lock()
        self.ground_pressure = ground_pressure
        self.speed = speed
        self.height = 0.0
        self.reel = 0  # 1 up, -1 down, 0 stopped
        self.offset = 0.0
        self.mode = "auto"

    def step(self, dt):
        with self.lock:
            self.height = max(0.0, self.height + self.reel * self.speed * dt)

    def sonde_pressure(self):
        with self.lock:
            height = self.height
        return self.ground_pressure * math.exp(-G0 * height / (RD * (TEMPERATURE_C + 273.15)))

    def answer(self, command):
        """The tether box's reply to one command line."""
        with self.lock:
            if self.mode != "auto":
                return self.mode
            if command in ("up", "down", "stop"):
                reel = {"up": 1, "down": -1, "stop": 0}[command]
                if reel != self.reel:
                    print("reel: %s at %.1f m" % (command, self.height), flush=True)
                self.reel = reel
                return command
            if command == "pressure":
                return "%.2f,%.1f" % (self.ground_pressure + self.offset, TEMPERATURE_C)
            if command == "getoffset":
                return "getoffset=%.2f" % self.offset
            if command.startswith("setoffset="):
                self.offset = float(command.split("=", 1)[1])
                return command
            return "unknown command: " + command

    def set_mode(self, mode):
        with self.lock:
            self.mode = mode
            if mode != "auto":
                self.reel = 0


def serve_tether_box(balloon, master):
    buffer = b""
    while True:
        data = os.read(master, 256)
        buffer += data
        while b"\n" in buffer:
            line, buffer = buffer.split(b"\n", 1)
            command = line.decode("ascii", "replace").strip()
            if command:
                os.write(master, (balloon.answer(command) + "\r\n").encode("ascii"))


def ptu_packet(frame, pressure_mb, temperature_c, humidity):
    body = struct.pack("<BBH", 0x01, 0x01, frame & 0xFFFF)
    body += struct.pack("<I", int(round(pressure_mb * 100)))[:3]
    body += struct.pack("<hH", int(round(temperature_c * 100)), int(round(humidity * 100)))
    return body + struct.pack("<H", binascii.crc_hqx(body, 0xFFFF))


def serve_sonde_client(balloon, connection):
    frame = 0
    try:
        while True:
            packet = ptu_packet(frame, balloon.sonde_pressure(), TEMPERATURE_C, 50.0)
            connection.sendall(packet.hex().upper().encode("ascii") + b"\r\n")
            frame += 1
            time.sleep(1.0)
    except OSError:
        connection.close()


def serve_sonde(balloon, listener):
    while True:
        connection, _ = listener.accept()
        threading.Thread(target=serve_sonde_client, args=(balloon, connection), daemon=True).start()


def read_modes(balloon):
    for line in sys.stdin:
        mode = line.strip()
        if mode in ("failsafe", "manual", "auto"):
            balloon.set_mode(mode)
            print("tether box mode: " + mode, flush=True)


def main():
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    parser.add_argument("--port", default="/tmp/ttyTetherBox")
    parser.add_argument("--ground-pressure", type=float, default=1013.25)
    parser.add_argument("--speed", type=float, default=1.0)
    parser.add_argument("--sonde-port", type=int, default=5000)
    args = parser.parse_args()

    balloon = Balloon(args.ground_pressure, args.speed)

    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(os.ttyname(slave), args.port)

    listener = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    listener.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    listener.bind(("127.0.0.1", args.sonde_port))
    listener.listen()

    threading.Thread(target=serve_tether_box, args=(balloon, master), daemon=True).start()
    threading.Thread(target=serve_sonde, args=(balloon, listener), daemon=True).start()
    threading.Thread(target=read_modes, args=(balloon,), daemon=True).start()
    print("tether box on %s, SkySonde Server on 127.0.0.1:%d" % (args.port, args.sonde_port), flush=True)

    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        while True:
            time.sleep(0.1)
            balloon.step(0.1)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(args.port)


if __name__ == "__main__":
    main()
