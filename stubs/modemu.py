#!/usr/bin/env python3
"""Stand-in for the serial I/O modules (a device that cannot be had here).

Makes a pseudo-terminal for each COM port named in the module file and links it as COMn in the
given folder, where Mono's SerialPort opens it. A module answers only when the line settings the
program set on the port match its own. DCON: $AAM name, $AAF firmware, $AA2 configuration,
%AANNTTCCFF new address/baud/format, #AA an analog reading, ?AA for anything else, with checksums
when the module's checksum is on. Modbus RTU and ASCII: function 46h sub-function 00h (name) and
20h (firmware), an exception reply for others. On a backplane port the module in the slot written
to BACKPLANE_SLOT by the platform stand-in answers at address 00.

usage: modemu.py [module-file] [folder]
"""
import math
import os
import select
import sys
import termios
import time

BAUD = {termios.B1200: 3, termios.B2400: 4, termios.B4800: 5, termios.B9600: 6, termios.B19200: 7,
        termios.B38400: 8, termios.B57600: 9, termios.B115200: 10}


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


def checksum(text):
    return '%02X' % (sum(text.encode()) & 0xFF)


class Module:
    def __init__(self, port, address, name, firmware, baud, fmt, cks, protocol):
        self.port = int(port)
        self.slot = int(address[1:]) if address.startswith('S') else None
        self.address = 0 if self.slot is not None else int(address, 16)
        self.name, self.firmware, self.baud, self.format = name, firmware, int(baud), fmt
        self.checksum, self.protocol = cks == '1', protocol

    def dcon(self, body):
        aa = '%02X' % self.address
        if body[0] == '$' and body[3:] == 'M':
            return '!' + aa + self.name
        if body[0] == '$' and body[3:] == 'F':
            return '!' + aa + self.firmware
        if body[0] == '$' and body[3:] == '2':
            return '!%s00%02X%02X' % (aa, self.baud, 0x40 if self.checksum else 0)
        if body[0] == '#' and len(body) == 3:
            return '>+%06.3f' % (5 + 5 * math.sin(time.time()))
        if body[0] == '%' and len(body) == 11:
            try:
                new, baud, fmt = int(body[3:5], 16), int(body[7:9], 16), int(body[9:11], 16)
            except ValueError:
                return '?' + aa
            if self.slot is None:
                self.address = new
            self.baud, self.checksum = baud, bool(fmt & 0x40)
            return '!%02X' % new
        return '?' + aa

    def modbus(self, pdu):
        if len(pdu) >= 3 and pdu[1] == 0x46 and pdu[2] == 0x00:
            return pdu[:3] + self.name.encode()
        if len(pdu) >= 3 and pdu[1] == 0x46 and pdu[2] == 0x20:
            return pdu[:3] + self.firmware.encode()
        return bytes([pdu[0], pdu[1] | 0x80, 0x01])


class Port:
    def __init__(self, number, folder):
        self.number, self.folder = number, folder
        self.master, slave = os.openpty()
        self.slave = slave  # kept open so the master never reads EIO between opens
        link = os.path.join(folder, 'COM%d' % number)
        if os.path.lexists(link):
            os.remove(link)
        os.symlink(os.ttyname(slave), link)
        self.modules, self.buf = [], b''

    def line(self):
        attrs = termios.tcgetattr(self.master)
        iflag, cflag = attrs[0], attrs[2]
        # a pseudo-terminal cannot hold PARENB; stubs/native/ptyioctl.c keeps it as INPCK
        parity = 'N' if not (iflag & termios.INPCK or cflag & termios.PARENB) else ('O' if cflag & termios.PARODD else 'E')
        return BAUD.get(attrs[5]), parity + '8' + ('2' if cflag & termios.CSTOPB else '1')

    def slot(self):
        try:
            with open(os.path.join(self.folder, 'BACKPLANE_SLOT')) as f:
                return int(f.read())
        except (OSError, ValueError):
            return None

    def find(self, address):
        baud, fmt = self.line()
        slot = self.slot()
        for m in self.modules:
            here = m.slot == slot if m.slot is not None else True
            if here and m.address == address and m.baud == baud and m.format == fmt:
                return m
        return None

    def answer(self, frame):
        if frame.startswith(b':') and frame.endswith(b'\r\n'):
            try:
                data = bytes.fromhex(frame[1:-2].decode())
            except ValueError:
                return None
            if len(data) < 3 or sum(data) & 0xFF:
                return None
            m = self.find(data[0])
            if m is None or m.protocol != 'ASCII':
                return None
            reply = m.modbus(data[:-1])
            return b':' + (reply + bytes([-sum(reply) & 0xFF])).hex().upper().encode() + b'\r\n'
        if frame.endswith(b'\r') and all(32 <= b < 127 for b in frame[:-1]):
            text = frame[:-1].decode()
            try:
                m = self.find(int(text[1:3], 16))
            except ValueError:
                return None
            if m is None or m.protocol != 'DCON':
                return None
            if m.checksum:
                if len(text) < 5 or checksum(text[:-2]) != text[-2:].upper():
                    return None
                text = text[:-2]
            reply = m.dcon(text)
            return (reply + (checksum(reply) if m.checksum else '') + '\r').encode()
        if len(frame) >= 4 and crc16(frame) == 0:
            m = self.find(frame[0])
            if m is None or m.protocol != 'RTU':
                return None
            reply = m.modbus(frame[:-2])
            crc = crc16(reply)
            return reply + bytes([crc & 0xFF, crc >> 8])
        return None


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    data = sys.argv[1] if len(sys.argv) > 1 else os.path.join(here, 'modules.txt')
    folder = sys.argv[2] if len(sys.argv) > 2 else os.getcwd()
    ports = {}
    with open(data) as f:
        for line in f:
            fields = line.split()
            if len(fields) == 8 and not fields[0].startswith('#'):
                m = Module(*fields)
                if m.port not in ports:
                    ports[m.port] = Port(m.port, folder)
                ports[m.port].modules.append(m)
    print('modemu: serving ' + ', '.join('COM%d' % n for n in sorted(ports)) + ' in ' + folder, flush=True)
    by_fd = {p.master: p for p in ports.values()}
    while True:
        ready, _, _ = select.select(list(by_fd), [], [], 0.005)
        for fd in ready:
            by_fd[fd].buf += os.read(fd, 4096)
        if ready:
            continue
        for p in ports.values():
            if p.buf:
                reply = p.answer(p.buf)
                p.buf = b''
                if reply:
                    os.write(p.master, reply)


if __name__ == '__main__':
    main()
