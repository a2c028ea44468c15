# Stand-in for SQL Server: a TDS server on 127.0.0.1:1433 that runs the SQL it receives on an
# in-memory SQLite database made from the schema file given as its argument.
import socketserver, sqlite3, struct, sys, threading

db = sqlite3.connect(':memory:', check_same_thread=False)
db.executescript(open(sys.argv[1]).read())
lock = threading.Lock()
COLLATION = b'\x09\x04\xd0\x00\x34'


def text(s):
    return s.encode('utf-16le')


def name(s):
    return bytes([len(s)]) + text(s)


def done(count):
    return struct.pack('<BHHQ', 0xFD, 0x10, 0, count)


def answer(kind, data):
    if kind == 0x12:  # PRELOGIN: VERSION, then ENCRYPTION not supported
        return b'\0\0\x0b\0\x06\x01\0\x11\0\x01\xff\x10\0\0\0\0\0\x02'
    if kind == 0x10:  # LOGIN7: collation, LOGINACK for TDS 7.4
        ack = b'\x01\x74\0\0\x04' + name('stub') + b'\x10\0\0\0'
        return b'\xe3\x08\0\x07\x05' + COLLATION + b'\0\xad' + struct.pack('<H', len(ack)) + ack + done(0)
    data = data[struct.unpack('<I', data[:4])[0]:]  # past ALL_HEADERS
    if kind == 0x01:
        sql, args = data.decode('utf-16le'), {}
    else:  # RPC sp_executesql: statement, declarations, then named NVARCHAR parameters
        at, params = 6, []
        while at < len(data):
            end = at + 1 + data[at] * 2
            key = data[at + 1:end].decode('utf-16le')[1:]
            size, = struct.unpack('<H', data[end + 9:end + 11])
            at = end + 11 + (0 if size == 0xFFFF else size)
            params.append((key, None if size == 0xFFFF else data[end + 11:at].decode('utf-16le')))
        sql, args = params[0][1], dict(params[2:])
    with lock:
        cursor = db.execute(sql, args)
        rows = cursor.fetchall()
    if not cursor.description:
        return done(cursor.rowcount)
    out = b'\x81' + struct.pack('<H', len(cursor.description))
    for column in cursor.description:
        out += b'\0\0\0\0\x01\0\xe7\x40\x1f' + COLLATION + name(column[0])
    for row in rows:
        out += b'\xd1' + b''.join(b'\xff\xff' if v is None else struct.pack('<H', len(text(str(v)))) + text(str(v)) for v in row)
    return out + done(len(rows))


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        data = b''
        while header := self.rfile.read(8):
            kind, status, size = struct.unpack('>BBH4x', header)
            data += self.rfile.read(size - 8)
            if status & 1:  # last packet of the message
                out, data = answer(kind, data), b''
                for at in range(0, len(out), 4000):
                    part = out[at:at + 4000]
                    self.wfile.write(struct.pack('>BBHHBx', 4, at + 4000 >= len(out), len(part) + 8, 0, 1) + part)


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Handler).serve_forever()
