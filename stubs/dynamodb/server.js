// Stand-in for the DynamoDB service: dynalite in memory on 127.0.0.1, with the table that AWSManager uses.
// DYNAMODB_PORT (default 4567) picks the port; DYNAMODB_SEED names a JSON file of items to put after the table exists.
'use strict'

var http = require('http')
var fs = require('fs')
var dynalite = require('dynalite')

var HOST = '127.0.0.1'
var PORT = parseInt(process.env.DYNAMODB_PORT || '4567', 10)
var TABLE = 'DodgeScores'

var server = dynalite({ createTableMs: 50 })

// One DynamoDB JSON call, e.g. call('CreateTable', {...}, cb); dynalite ignores the signature.
function call (action, body, cb) {
  var data = JSON.stringify(body)
  var req = http.request({
    host: HOST,
    port: PORT,
    method: 'POST',
    path: '/',
    headers: {
      'Content-Type': 'application/x-amz-json-1.0',
      'X-Amz-Target': 'DynamoDB_20120810.' + action,
      'X-Amz-Date': new Date().toISOString().replace(/[-:]|\.\d{3}/g, ''),
      'Authorization': 'AWS4-HMAC-SHA256 Credential=local/20200101/us-east-1/dynamodb/aws4_request, SignedHeaders=host, Signature=0',
      'Content-Length': Buffer.byteLength(data)
    }
  }, function (res) {
    var chunks = []
    res.on('data', function (c) { chunks.push(c) })
    res.on('end', function () {
      var text = Buffer.concat(chunks).toString()
      var json = text ? JSON.parse(text) : {}
      if (res.statusCode !== 200) return cb(new Error(action + ': ' + (json.message || json.Message || text)))
      cb(null, json)
    })
  })
  req.on('error', cb)
  req.end(data)
}

// A plain JSON value as a DynamoDB attribute value.
function toAttribute (value) {
  if (typeof value === 'number') return { N: String(value) }
  if (typeof value === 'boolean') return { BOOL: value }
  return { S: String(value) }
}

function toItem (obj) {
  var item = {}
  Object.keys(obj).forEach(function (k) { item[k] = toAttribute(obj[k]) })
  return item
}

function waitActive (cb) {
  call('DescribeTable', { TableName: TABLE }, function (err, res) {
    if (err) return cb(err)
    if (res.Table.TableStatus === 'ACTIVE') return cb()
    setTimeout(function () { waitActive(cb) }, 20)
  })
}

function seed (cb) {
  var file = process.env.DYNAMODB_SEED
  if (!file) return cb()
  var items = JSON.parse(fs.readFileSync(file, 'utf8'))
  var i = 0
  ;(function next (err) {
    if (err) return cb(err)
    if (i >= items.length) {
      console.log('seeded ' + items.length + ' item(s) from ' + file)
      return cb()
    }
    call('PutItem', { TableName: TABLE, Item: toItem(items[i++]) }, next)
  })()
}

function fail (err) {
  console.error('dynamodb failed: ' + err.message)
  process.exit(1)
}

server.on('error', fail)

server.listen(PORT, HOST, function () {
  call('CreateTable', {
    TableName: TABLE,
    AttributeDefinitions: [{ AttributeName: 'id', AttributeType: 'S' }],
    KeySchema: [{ AttributeName: 'id', KeyType: 'HASH' }],
    ProvisionedThroughput: { ReadCapacityUnits: 5, WriteCapacityUnits: 5 }
  }, function (err) {
    if (err) return fail(err)
    waitActive(function (err) {
      if (err) return fail(err)
      seed(function (err) {
        if (err) return fail(err)
        console.log('dynamodb ready on ' + HOST + ':' + PORT + ' (table ' + TABLE + ')')
      })
    })
  })
})

function stop () {
  server.close(function () { process.exit(0) })
}

process.on('SIGTERM', stop)
process.on('SIGINT', stop)
