#!/usr/bin/env python3
"""Stand-in for the PDC instrument, a device we don't have; not part of PDC.exe.

    python3 stubs/pdc_device.py LINK [COMMAND=VALUE ...]

Opens a pseudo terminal in raw mode and makes LINK a symlink to its terminal side: the port name
to hand PDC.exe. Prints each command line it receives, and answers a command given a VALUE here
with VALUE and "\\r\\n"; other commands get no answer. Runs until stopped, then removes LINK;
stopping it unplugs the PDC. Mono needs stubs/ptyline.so preloaded to open the terminal.
"""
import os
import pty
import signal
import sys
import tty


def main():
    link = sys.argv[1]
    answers = dict(arg.split('=', 1) for arg in sys.argv[2:])
    device, terminal = pty.openpty()
    tty.setraw(terminal)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(terminal), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    pending = b''
    try:
        while True:
            pending += os.read(device, 1024)
            while b'\n' in pending:
                line, pending = pending.split(b'\n', 1)
                command = line.rstrip(b'\r').decode('ascii', 'replace')
                print(command, flush=True)
                if command in answers:
                    os.write(device, (answers[command] + '\r\n').encode('ascii'))
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(link)


if __name__ == '__main__':
    main()
