// Stand-in MongoDB server for the tests; no MongoDB server can be had on these machines.
// It answers on 127.0.0.1 only the commands that the .NET driver sends for MongoDBManager's
// called methods: the handshake (hello/isMaster, buildInfo, ping), find (filter, projection,
// sort, skip, limit), count, insert, update (replacement or operators such as $set), delete,
// endSessions and killCursors. Documents live in memory and are gone when it stops.
// BSON comes from the "bson" package, queries, sorts and updates from "mingo".
// Usage: node server.js [port]   (port 0 or none: any free port); prints "listening PORT".
"use strict";
const net = require("net");
const { BSON, Long, ObjectId } = require("bson");
const { Query, update: applyUpdate } = require("mingo");

const OP_REPLY = 1;
const OP_QUERY = 2004;
const OP_MSG = 2013;
const MAX_WIRE_VERSION = 17;

const databases = new Map(); // db name -> Map(collection name -> documents)
let nextRequestId = 1;

function collection(db, name) {
  if (!databases.has(db)) databases.set(db, new Map());
  const colls = databases.get(db);
  if (!colls.has(name)) colls.set(name, []);
  return colls.get(name);
}

function hello() {
  return {
    helloOk: true, ismaster: true, isWritablePrimary: true,
    maxBsonObjectSize: 16 * 1024 * 1024, maxMessageSizeBytes: 48000000, maxWriteBatchSize: 100000,
    localTime: new Date(), logicalSessionTimeoutMinutes: 30, connectionId: 1,
    minWireVersion: 0, maxWireVersion: MAX_WIRE_VERSION, readOnly: false, ok: 1,
  };
}

function matching(docs, filter) {
  const query = new Query(filter || {});
  return docs.filter((doc) => query.test(doc));
}

function find(cmd, db) {
  const docs = collection(db, cmd.find);
  let cursor = new Query(cmd.filter || {}).find(docs, cmd.projection && Object.keys(cmd.projection).length ? cmd.projection : undefined);
  if (cmd.sort && Object.keys(cmd.sort).length) cursor = cursor.sort(cmd.sort);
  if (cmd.skip) cursor = cursor.skip(Number(cmd.skip));
  const limit = Math.abs(Number(cmd.limit || 0));
  if (limit) cursor = cursor.limit(limit);
  return { cursor: { firstBatch: cursor.all(), id: Long.fromNumber(0), ns: `${db}.${cmd.find}` }, ok: 1 };
}

function count(cmd, db) {
  let n = matching(collection(db, cmd.count), cmd.query).length;
  if (cmd.skip) n = Math.max(0, n - Number(cmd.skip));
  if (cmd.limit) n = Math.min(n, Math.abs(Number(cmd.limit)));
  return { n, ok: 1 };
}

function insert(cmd, db) {
  const docs = collection(db, cmd.insert);
  const writeErrors = [];
  (cmd.documents || []).forEach((doc, index) => {
    if (doc._id === undefined) doc._id = new ObjectId();
    if (docs.some((d) => String(d._id) === String(doc._id))) {
      writeErrors.push({ index, code: 11000, errmsg: "E11000 duplicate key error" });
    } else {
      docs.push(doc);
    }
  });
  const reply = { n: (cmd.documents || []).length - writeErrors.length, ok: 1 };
  if (writeErrors.length) reply.writeErrors = writeErrors;
  return reply;
}

function isOperatorUpdate(u) {
  return Object.keys(u).some((k) => k.startsWith("$"));
}

function updateCmd(cmd, db) {
  const docs = collection(db, cmd.update);
  let n = 0;
  let nModified = 0;
  const upserted = [];
  (cmd.updates || []).forEach((spec, index) => {
    const hits = matching(docs, spec.q);
    const targets = spec.multi ? hits : hits.slice(0, 1);
    for (const doc of targets) {
      n++;
      if (isOperatorUpdate(spec.u)) {
        if (applyUpdate(doc, spec.u).length) nModified++;
      } else {
        const id = doc._id;
        Object.keys(doc).forEach((k) => delete doc[k]);
        Object.assign(doc, spec.u, { _id: id });
        nModified++;
      }
    }
    if (!targets.length && spec.upsert) {
      const doc = isOperatorUpdate(spec.u) ? {} : Object.assign({}, spec.u);
      if (isOperatorUpdate(spec.u)) applyUpdate(doc, spec.u);
      if (doc._id === undefined) doc._id = new ObjectId();
      docs.push(doc);
      n++;
      upserted.push({ index, _id: doc._id });
    }
  });
  const reply = { n, nModified, ok: 1 };
  if (upserted.length) reply.upserted = upserted;
  return reply;
}

function deleteCmd(cmd, db) {
  const docs = collection(db, cmd.delete);
  let n = 0;
  for (const spec of cmd.deletes || []) {
    const hits = matching(docs, spec.q);
    const targets = Number(spec.limit) === 1 ? hits.slice(0, 1) : hits;
    for (const doc of targets) {
      docs.splice(docs.indexOf(doc), 1);
      n++;
    }
  }
  return { n, ok: 1 };
}

function run(cmd) {
  const name = Object.keys(cmd)[0];
  const db = cmd.$db || "admin";
  try {
    switch (name.toLowerCase()) {
      case "hello":
      case "ismaster":
        return hello();
      case "buildinfo":
        return { version: "6.0.0", versionArray: [6, 0, 0, 0], maxBsonObjectSize: 16 * 1024 * 1024, ok: 1 };
      case "ping":
      case "endsessions":
        return { ok: 1 };
      case "killcursors":
        return { cursorsKilled: [], cursorsNotFound: [], cursorsAlive: [], cursorsUnknown: [], ok: 1 };
      case "find":
        return find(cmd, db);
      case "count":
        return count(cmd, db);
      case "insert":
        return insert(cmd, db);
      case "update":
        return updateCmd(cmd, db);
      case "delete":
        return deleteCmd(cmd, db);
      default:
        return { ok: 0, errmsg: `no such command: '${name}'`, code: 59, codeName: "CommandNotFound" };
    }
  } catch (err) {
    return { ok: 0, errmsg: String(err && err.message), code: 2, codeName: "BadValue" };
  }
}

function header(length, responseTo, opCode) {
  const buf = Buffer.alloc(16);
  buf.writeInt32LE(length, 0);
  buf.writeInt32LE(nextRequestId++, 4);
  buf.writeInt32LE(responseTo, 8);
  buf.writeInt32LE(opCode, 12);
  return buf;
}

function replyMsg(requestId, doc) {
  const body = Buffer.from(BSON.serialize(doc));
  const flags = Buffer.alloc(5); // flagBits 0, section kind 0
  return Buffer.concat([header(16 + flags.length + body.length, requestId, OP_MSG), flags, body]);
}

function replyLegacy(requestId, doc) {
  const body = Buffer.from(BSON.serialize(doc));
  const fields = Buffer.alloc(20);
  fields.writeInt32LE(0, 0); // responseFlags
  fields.writeBigInt64LE(0n, 4); // cursorID
  fields.writeInt32LE(0, 12); // startingFrom
  fields.writeInt32LE(1, 16); // numberReturned
  return Buffer.concat([header(16 + fields.length + body.length, requestId, OP_REPLY), fields, body]);
}

function readDoc(buf, offset) {
  const size = buf.readInt32LE(offset);
  return { doc: BSON.deserialize(buf.subarray(offset, offset + size), { promoteLongs: true }), size };
}

// OP_MSG: the kind-0 body plus each kind-1 sequence (documents, updates, deletes) as an array.
function parseMsg(buf) {
  const flags = buf.readUInt32LE(16);
  const end = buf.length - (flags & 1 ? 4 : 0);
  let offset = 20;
  let cmd = null;
  const sequences = {};
  while (offset < end) {
    const kind = buf[offset++];
    if (kind === 0) {
      const { doc, size } = readDoc(buf, offset);
      cmd = doc;
      offset += size;
    } else {
      const size = buf.readInt32LE(offset);
      const stop = offset + size;
      let pos = offset + 4;
      const nameEnd = buf.indexOf(0, pos);
      const identifier = buf.toString("utf8", pos, nameEnd);
      pos = nameEnd + 1;
      const docs = [];
      while (pos < stop) {
        const { doc, size: docSize } = readDoc(buf, pos);
        docs.push(doc);
        pos += docSize;
      }
      sequences[identifier] = docs;
      offset = stop;
    }
  }
  return Object.assign(cmd, sequences);
}

function parseQuery(buf) {
  let pos = 20;
  const nameEnd = buf.indexOf(0, pos);
  const ns = buf.toString("utf8", pos, nameEnd);
  pos = nameEnd + 1 + 8; // numberToSkip, numberToReturn
  const { doc } = readDoc(buf, pos);
  const cmd = doc.$query || doc;
  cmd.$db = ns.split(".")[0];
  return cmd;
}

function handle(socket, message) {
  const requestId = message.readInt32LE(4);
  const opCode = message.readInt32LE(12);
  if (opCode === OP_MSG) {
    const flags = message.readUInt32LE(16);
    const reply = replyMsg(requestId, run(parseMsg(message)));
    if (!(flags & 2)) socket.write(reply); // moreToCome: no reply wanted
  } else if (opCode === OP_QUERY) {
    socket.write(replyLegacy(requestId, run(parseQuery(message))));
  }
}

const server = net.createServer((socket) => {
  let pending = Buffer.alloc(0);
  socket.on("data", (chunk) => {
    pending = Buffer.concat([pending, chunk]);
    while (pending.length >= 4 && pending.length >= pending.readInt32LE(0)) {
      const length = pending.readInt32LE(0);
      const message = pending.subarray(0, length);
      pending = pending.subarray(length);
      try {
        handle(socket, message);
      } catch (err) {
        console.error("bad message:", err && err.message);
        socket.destroy();
        return;
      }
    }
  });
  socket.on("error", () => {});
});

server.listen(Number(process.argv[2] || 0), "127.0.0.1", () => {
  console.log(`listening ${server.address().port}`);
});
process.stdin.on("end", () => process.exit(0)); // the test that started it has gone
process.stdin.resume();
