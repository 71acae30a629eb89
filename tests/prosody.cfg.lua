-- Prosody for the XMPP test: plain XMPP on 127.0.0.1:5299 for the host localhost; tests/run
-- registers the account desk@localhost and starts it.
run_as_root = true
data_path = "/tmp/ruleaction-prosody"
pidfile = "/tmp/ruleaction-prosody/prosody.pid"
log = { info = "/tmp/ruleaction-prosody/prosody.log" }
certificates = "/tmp/ruleaction-prosody"
interfaces = { "127.0.0.1" }
c2s_ports = { 5299 }
s2s_ports = { }
modules_enabled = { "saslauth" }
authentication = "internal_plain"
c2s_require_encryption = false
allow_unencrypted_plain_auth = true

VirtualHost "localhost"
