#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, which can't be had here: a small TDS 7.4 server on 127.0.0.1
(port SQLSTUB_PORT, 1433 by default) that takes any login and hands every statement to SQLite.
It speaks only what the page sends: SQL batches, and RPC calls of sp_executesql and of the
procedures that db/project_monitor.sql creates. Every result is SQLite's, typed from its values."""
import datetime, os, re, socketserver, sqlite3, struct, threading

COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS, code page 1252
EPOCH = datetime.datetime(1900, 1, 1)


def read_datetime(text):
    text = text.decode()
    try:
        return datetime.datetime.fromisoformat(text)
    except ValueError:
        return datetime.datetime.strptime(text, '%m/%d/%Y')


sqlite3.register_converter('datetime', read_datetime)


class Database:
    def __init__(self, path, scripts):
        self.db = sqlite3.connect(path, isolation_level=None, check_same_thread=False,
                                  detect_types=sqlite3.PARSE_DECLTYPES)
        self.lock, self.procedures = threading.Lock(), {}
        for script in scripts:
            with open(script) as f:
                batches = re.split(r'^\s*GO\s*$', f.read(), flags=re.M | re.I)
            for batch in batches:
                procedure = re.match(r'\s*CREATE\s+PROC(?:EDURE)?\s+(\w+).*?\bAS\s+BEGIN\b(.*)\bEND\s*$', batch, re.S | re.I)
                if procedure:
                    self.procedures[procedure.group(1).lower()] = procedure.group(2)
                else:
                    self.db.executescript(re.sub(r'\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)', 'INTEGER', batch, flags=re.I))

    def run(self, sql, params):
        """Runs each statement of sql; gives (columns or None, rows, row count) for each."""
        results, statement = [], ''
        with self.lock:
            for piece in sql.split(';'):
                statement += piece + ';'
                if sqlite3.complete_statement(statement):
                    if statement.strip(' ;\r\n\t'):
                        cursor = self.db.execute(statement, params)
                        rows = cursor.fetchall()
                        columns = [d[0] for d in cursor.description] if cursor.description else None
                        results.append((columns, rows, len(rows) if columns else max(cursor.rowcount, 0)))
                    statement = ''
        return results


def b_varchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def done(token, status, command, count):
    return struct.pack('<BHHQ', token, status, command, count)


def column_type(values):
    """TYPE_INFO and value encoder of a result column, from the values in it."""
    kinds = {type(v) for v in values if v is not None}
    if kinds == {int}:
        return b'\x26\x08', lambda v: b'\x00' if v is None else struct.pack('<Bq', 8, v)
    if kinds == {datetime.datetime}:
        def encode(v):
            if v is None:
                return b'\x00'
            d = v - EPOCH
            return struct.pack('<BiI', 8, d.days, round((d.seconds + d.microseconds / 1e6) * 300))
        return b'\x6F\x08', encode
    def encode(v):
        if v is None:
            return b'\xff\xff'
        text = str(v).encode('utf-16-le')
        return struct.pack('<H', len(text)) + text
    return b'\xE7' + struct.pack('<H', 8000) + COLLATION, encode


def result_set(columns, rows):
    types = [column_type([row[i] for row in rows]) for i in range(len(columns))]
    out = b'\x81' + struct.pack('<H', len(columns))
    for name, (type_info, _) in zip(columns, types):
        out += struct.pack('<IH', 0, 1) + type_info + b_varchar(name)
    for row in rows:
        out += b'\xD1' + b''.join(encode(v) for (_, encode), v in zip(types, row))
    return out


def read_rpc(data):
    """The procedure (its name, or 10 for sp_executesql) and its parameters as (name, value) in order."""
    length, = struct.unpack_from('<H', data)
    if length == 0xFFFF:
        procedure, i = struct.unpack_from('<H', data, 2)[0], 4
    else:
        procedure, i = data[2:2 + 2 * length].decode('utf-16-le'), 2 + 2 * length
    i += 2  # option flags
    params = []
    while i < len(data):
        name = data[i + 1:i + 1 + 2 * data[i]].decode('utf-16-le').lstrip('@')
        i += 2 + 2 * data[i]  # name and status flags
        kind = data[i]
        if kind in (0xE7, 0xA7):  # nvarchar, varchar
            size, = struct.unpack_from('<H', data, i + 8)
            i += 10
            value = None if size == 0xFFFF else data[i:i + size].decode('utf-16-le' if kind == 0xE7 else 'cp1252')
            i += 0 if size == 0xFFFF else size
        else:  # int, bit, datetime: a length byte, then the value's
            size, raw = data[i + 2], data[i + 3:i + 3 + data[i + 2]]
            i += 3 + size
            if size == 0:
                value = None
            elif kind == 0x6F:
                days, ticks = struct.unpack('<iI', raw)
                value = str(EPOCH + datetime.timedelta(days=days, seconds=ticks / 300))
            else:
                value = int.from_bytes(raw, 'little', signed=kind != 0x68)
        params.append((name, value))
    return procedure, params


LOGIN_ACK = b'\x01\x74\x00\x00\x04' + b_varchar('sqlite stand-in') + b'\x01\x00\x00\x00'
LOGIN_REPLY = (b'\xE3' + struct.pack('<HBB', 8, 7, 5) + COLLATION + b'\x00'
               + b'\xAD' + struct.pack('<H', len(LOGIN_ACK)) + LOGIN_ACK + done(0xFD, 0, 0, 0))
PRELOGIN_REPLY = bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 14, 0, 0, 0, 0, 0, 2])  # encryption not supported


class Connection(socketserver.BaseRequestHandler):
    def handle(self):
        while True:
            kind, data = self.read_message()
            if kind is None:
                return
            if kind == 0x12:
                self.send(PRELOGIN_REPLY)
            elif kind == 0x10:
                self.send(LOGIN_REPLY)
            elif kind == 0x06:  # attention
                self.send(done(0xFD, 0x20, 0, 0))
            else:
                self.send(self.execute(kind == 3, data[struct.unpack_from('<I', data)[0]:]))

    def execute(self, rpc, data):
        in_proc = 0xFF if rpc else 0xFD
        try:
            if rpc:
                procedure, params = read_rpc(data)
                if procedure == 10:  # sp_executesql: the statement, the parameters' declarations, their values
                    sql, params = params[0][1], dict(params[2:])
                else:
                    sql, params = self.server.database.procedures[procedure.lower()], dict(params)
            else:
                sql, params = data.decode('utf-16-le'), {}
            out = b''
            for columns, rows, count in self.server.database.run(sql, params):
                out += (result_set(columns, rows) if columns else b'') + done(in_proc, 0x11, 0xC1 if columns else 0, count)
            status = 0
        except (sqlite3.Error, KeyError) as error:
            message = ('Could not find stored procedure %s' % error) if isinstance(error, KeyError) else str(error)
            body = struct.pack('<iBB', 50000, 1, 16) + struct.pack('<H', len(message)) + message.encode('utf-16-le') \
                + b_varchar('sqlite') + b_varchar('') + struct.pack('<i', 1)
            out, status = b'\xAA' + struct.pack('<H', len(body)) + body, 0x02
        if rpc:
            return out + b'\x79' + struct.pack('<i', 0) + done(0xFE, status, 0, 0)
        return out + done(0xFD, status, 0, 0)

    def read_message(self):
        data = b''
        while True:
            head = self.read(8)
            if len(head) < 8:
                return None, None
            kind, status, length = struct.unpack('>BBH', head[:4])
            data += self.read(length - 8)
            if status & 1:
                return kind, data

    def read(self, size):
        data = b''
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                break
            data += chunk
        return data

    def send(self, payload):
        for i in range(0, len(payload), 4088):
            chunk = payload[i:i + 4088]
            last = 1 if i + 4088 >= len(payload) else 0
            self.request.sendall(struct.pack('>BBHHBB', 4, last, len(chunk) + 8, 0, 1, 0) + chunk)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = daemon_threads = True


if __name__ == '__main__':
    here = os.path.dirname(os.path.abspath(__file__))
    path = os.environ.get('SQLSTUB_DB', os.path.join(here, '..', 'run', 'project_monitor.sqlite'))
    if os.path.exists(path):
        os.remove(path)
    server = Server(('127.0.0.1', int(os.environ.get('SQLSTUB_PORT', '1433'))), Connection)
    server.database = Database(path, [os.path.join(here, '..', 'db', 'project_monitor.sql'), os.path.join(here, 'seed.sql')])
    server.serve_forever()
