# Stand-in for a serial device: a pseudo-terminal whose slave side serves as PORT until Enter.
import os, pty
master, slave = pty.openpty()
print(os.ttyname(slave))
input()
