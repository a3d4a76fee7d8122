#!/usr/bin/env python3
"""Stand-in for the BGAN terminal, a device that is not here: it plays the terminal on one
address (127.0.0.1) for the upgrader, with ZING on TCP 1827, FTP on 21 and a telnet shell on 23.
Its state is a folder that stands for the terminal's flash (tffs0/, ram0/); every answer is
computed from that folder. It is not the terminal's software.

  python3 stubs/terminal.py --flash DIR [--release 2.06.100] [--battery] [--pic 1.2.3.4]
"""
import argparse
import fnmatch
import os
import posixpath
import re
import shutil
import socket
import socketserver
import struct
import threading

VERSION_CMD, RESET_CMD, CHKDSK_CMD, HALT_GPRS_STACK, PIC_REL_INFO = 4, 13, 50, 51, 129
ANSWERS = {VERSION_CMD: 0x1004, RESET_CMD: 0x100D, CHKDSK_CMD: 0x1032, HALT_GPRS_STACK: 0x1033,
           PIC_REL_INFO: 0x1081}
RELEASE_FILE = re.compile(r'bganx_(\d+)_(\d+)_(\d+)\.(bin|hif)$')


class Terminal:
    def __init__(self, args):
        self.flash = os.path.abspath(args.flash)
        self.battery = args.battery
        self.password = args.password
        self.pic = [int(n) for n in args.pic.split('.')]
        self.release = None
        self.sessions = set()
        self.reboot = False
        if args.release and not os.path.exists(self.local('/tffs0/image.txt')):
            name = '/tffs0/bin/bganx_%s.%s' % (args.release.replace('.', '_'),
                                                'hif' if args.release.startswith('8') else 'bin')
            self.write(name, 'release %s' % args.release)
            self.write('/tffs0/image.txt', name)
        os.makedirs(self.local('/ram0/swupgrade'), exist_ok=True)
        self.boot()

    def local(self, path):
        """The flash folder's file for a terminal path such as /tffs0/bin/x."""
        return os.path.join(self.flash, posixpath.normpath('/' + path).lstrip('/'))

    def write(self, path, text):
        os.makedirs(os.path.dirname(self.local(path)), exist_ok=True)
        with open(self.local(path), 'w') as f:
            f.write(text)

    def boot(self):
        """Starts the release that /tffs0/image.txt names; without one the terminal is in BOOTROM.
        Like any reboot it ends the telnet sessions."""
        for session in list(self.sessions):
            try:
                session.shutdown(socket.SHUT_RDWR)
            except OSError:
                pass
        try:
            with open(self.local('/tffs0/image.txt')) as f:
                image = f.read().strip()
        except OSError:
            image = ''
        match = RELEASE_FILE.search(image)
        self.release = '.'.join(match.groups()[:3]) if match and os.path.isfile(self.local(image)) else None
        print('boot: %s' % (self.release or 'BOOTROM'), flush=True)

    def zing(self, cmd):
        if cmd not in ANSWERS:
            return None
        frame = struct.pack('>II', ANSWERS[cmd], 0)
        if cmd == VERSION_CMD:
            text = 'BROMCompatLevel: 1 AppSW: %s' % self.release if self.release else 'BOOTROM BROMCompatLevel: 1'
            return frame + text.encode() + b'\0'
        if cmd == PIC_REL_INFO:
            return frame + struct.pack('>IIIII', 0 if self.release else 1, *self.pic)
        return frame + struct.pack('>I', 0)

    def stored(self, path):
        """An 8.x terminal installs the .hif that done.txt names as soon as done.txt arrives."""
        if path != '/ram0/swupgrade/done.txt':
            return
        with open(self.local(path)) as f:
            hif = f.read().strip()
        target = '/tffs0/bin/' + posixpath.basename(hif)
        os.makedirs(os.path.dirname(self.local(target)), exist_ok=True)
        shutil.move(self.local(hif), self.local(target))
        os.remove(self.local(path))
        self.write('/tffs0/image.txt', target)
        self.boot()

    def reflash_pic(self):
        """The PIC takes the version named in the S0 header record of /tffs0/pic.s19."""
        with open(self.local('/tffs0/pic.s19')) as f:
            header = f.readline().strip()
        numbers = re.findall(r'\d+', bytes.fromhex(header[8:-2]).decode('ascii', 'replace'))
        if not header.startswith('S0') or len(numbers) < 4:
            return -1
        self.pic = [int(n) for n in numbers[:4]]
        self.reboot = True
        return 0


class ZingHandler(socketserver.BaseRequestHandler):
    def handle(self):
        request = self.request.recv(64)
        if len(request) < 4:
            return
        cmd = request[2] * 256 + request[3]
        answer = terminal.zing(cmd)
        if answer is not None:
            self.request.sendall(answer)
        if cmd == RESET_CMD:
            terminal.boot()
        while self.request.recv(64):  # the upgrader closes the connection once it has the answer
            pass


class LineHandler(socketserver.StreamRequestHandler):
    def send(self, text):
        self.wfile.write(text.encode())
        self.wfile.flush()

    def line(self):
        data = self.rfile.readline()
        if not data:
            raise EOFError
        return data.decode('ascii', 'replace').strip()


class FtpHandler(LineHandler):
    def handle(self):
        self.cwd, self.user, self.logged_in = '/', '', False
        self.send('220 stand-in terminal FTP ready\r\n')
        try:
            while True:
                verb, _, arg = self.line().partition(' ')
                method = getattr(self, 'ftp_' + verb.upper(), None)
                if verb.upper() not in ('USER', 'PASS', 'QUIT') and not self.logged_in:
                    self.send('530 Not logged in\r\n')
                elif method:
                    method(arg)
                else:
                    self.send('502 Command not implemented\r\n')
        except (EOFError, OSError):
            pass

    def path(self, arg):
        return '/' + posixpath.normpath(posixpath.join(self.cwd, arg.replace('%2F', '/'))).lstrip('/')

    def ftp_USER(self, arg):
        self.user = arg
        self.send('331 Password required\r\n')

    def ftp_PASS(self, arg):
        self.logged_in = self.user == 'bganuser' and arg == terminal.password
        self.send('230 Logged in\r\n' if self.logged_in else '530 Login incorrect\r\n')

    def ftp_PWD(self, arg):
        self.send('257 "%s"\r\n' % self.cwd)

    def ftp_CWD(self, arg):
        path = self.path(arg)
        if os.path.isdir(terminal.local(path)):
            self.cwd = path
            self.send('250 CWD command successful\r\n')
        else:
            self.send('550 No such directory\r\n')

    def ftp_TYPE(self, arg):
        self.send('200 Type set\r\n')

    def listen(self):
        self.passive = socket.socket()
        self.passive.bind(('127.0.0.1', 0))
        self.passive.listen(1)
        return self.passive.getsockname()[1]

    def ftp_PASV(self, arg):
        port = self.listen()
        self.send('227 Entering Passive Mode (127,0,0,1,%d,%d)\r\n' % (port // 256, port % 256))

    def ftp_EPSV(self, arg):
        self.send('229 Entering Extended Passive Mode (|||%d|)\r\n' % self.listen())

    def transfer(self, work):
        self.send('150 Opening data connection\r\n')
        data, _ = self.passive.accept()
        with data:
            work(data)
        self.passive.close()
        self.send('226 Transfer complete\r\n')

    def ftp_RETR(self, arg):
        path = self.path(arg)
        if not os.path.isfile(terminal.local(path)):
            return self.send('550 No such file\r\n')
        with open(terminal.local(path), 'rb') as f:
            self.transfer(lambda data: data.sendall(f.read()))

    def ftp_STOR(self, arg):
        path = self.path(arg)
        if not os.path.isdir(os.path.dirname(terminal.local(path))):
            return self.send('550 No such directory\r\n')
        with open(terminal.local(path), 'wb') as f:
            self.transfer(lambda data: shutil.copyfileobj(data.makefile('rb'), f))
        terminal.stored(path)

    def ftp_DELE(self, arg):
        path = terminal.local(self.path(arg))
        if not os.path.isfile(path):
            return self.send('550 No such file\r\n')
        os.remove(path)
        self.send('250 File deleted\r\n')

    def ftp_LIST(self, arg):
        """Bare names, one a line, separated by \\n, as the terminal answers."""
        path = self.path(' '.join(w for w in arg.split() if not w.startswith('-')))
        folder, pattern = (path, '*') if os.path.isdir(terminal.local(path)) else posixpath.split(path)
        names = sorted(n for n in os.listdir(terminal.local(folder)) if fnmatch.fnmatch(n, pattern)) \
            if os.path.isdir(terminal.local(folder)) else []
        self.transfer(lambda data: data.sendall(''.join(n + '\n' for n in names).encode()))

    ftp_NLST = ftp_LIST

    def ftp_QUIT(self, arg):
        self.send('221 Bye\r\n')
        raise EOFError


def value(n):
    return 'value = %d = 0x%x\r\n' % (n, n & 0xffffffff)


class TelnetHandler(LineHandler):
    def handle(self):
        self.cwd = '/'
        terminal.sessions.add(self.request)
        try:
            if not (terminal.release or '').startswith('8'):
                self.send('Username:')
                user = self.line()
                self.send('Password:')
                self.line()
                if user != 'bganuser':
                    return self.send('\r\nLogin incorrect\r\n')
            self.send('\r\n-> ')
            while True:
                command = self.line()
                self.send(''.join(self.run(c.strip()) for c in command.split(';') if c.strip()) + '-> ')
                if terminal.reboot:
                    terminal.reboot = False
                    terminal.boot()
        except (EOFError, OSError):
            pass
        terminal.sessions.discard(self.request)

    def path(self, arg):
        return posixpath.normpath(posixpath.join(self.cwd, arg))

    def run(self, command):
        name, _, rest = command.partition(' ')
        args = re.findall(r'"([^"]*)"', rest)
        local = [terminal.local(self.path(a)) for a in args]
        if name == 'cd':
            if not os.path.isdir(local[0]):
                return value(-1)
            self.cwd = self.path(args[0])
            return value(0)
        if name == 'copy':
            if not os.path.isfile(local[0]):
                return value(-1)
            with open(local[0]) as f:
                return f.read() + '\r\n' + value(0)
        if name == 'mv':
            if not os.path.isfile(local[0]):
                return value(-1)
            os.replace(local[0], local[1])
            return value(0)
        if name == 'rm':
            if not os.path.isfile(local[0]):
                return value(-1)
            os.remove(local[0])
            return value(0)
        if name == 'printf':
            target = terminal.local(self.path(rest.rpartition('>')[2].strip().strip('"')))
            with open(target, 'w') as f:
                f.write(args[0])
            return value(len(args[0]))
        if name == 'mkdir':
            os.makedirs(local[0], exist_ok=True)
            return value(0)
        if name == 'chkdsk':
            return value(0)
        if name == 'pic_data_show':
            return 'BATT_PRESENT=%d\r\n' % terminal.battery + value(0)
        if name == 'pic_driver_reflash':
            return value(terminal.reflash_pic())
        if name == 'print_release':
            return 'Release: %s\r\n' % (terminal.release or 'BOOTROM') + value(0)
        return 'undefined symbol: %s\r\n' % name + value(-1)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    parser = argparse.ArgumentParser(description='Stand-in BGAN terminal on 127.0.0.1. Its telnet asks '
                                     'for a login on a 2.x release or in BOOTROM; on an 8.x release '
                                     'it opens at the -> prompt, as the upgrader expects.')
    parser.add_argument('--flash', required=True, help='folder that stands for the flash')
    parser.add_argument('--release', help='release to lay out when the flash has no image.txt yet')
    parser.add_argument('--battery', type=int, default=0, help='1: a battery is present')
    parser.add_argument('--pic', default='1.2.3.4', help='PIC version at start')
    parser.add_argument('--password', default='YOUR_PASSWORD', help='FTP password it accepts')
    parser.add_argument('--host', default='127.0.0.1')
    terminal = Terminal(parser.parse_args())
    host = parser.parse_args().host
    for port, handler in ((1827, ZingHandler), (21, FtpHandler), (23, TelnetHandler)):
        threading.Thread(target=Server((host, port), handler).serve_forever, daemon=True).start()
    print('stand-in terminal on %s' % host, flush=True)
    threading.Event().wait()
