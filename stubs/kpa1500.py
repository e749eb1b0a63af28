#!/usr/bin/env python3
"""Stand-in for the KPA1500 amplifier: not the device, only a plain replacement that lets the
program run. It speaks the amplifier's caret protocol on TCP 127.0.0.1 (one client at a time,
several commands per connection), answers GETs from its state and lets SETs change it; ^ON0;
turns it off and it exits. With --mac it starts asleep and opens its TCP port only once a
Wake-on-LAN magic packet for that MAC comes in on UDP port 9. It prints every command it gets,
one a line. Lines on standard input play the radio and the room:
  tx WATTS   keyed: that RF out, with drive and current worked out from it, SWR 1.5
  rx         unkeyed
  temp C     PA temperature
  fault NN   fault code, 00 for none
  band NN    band 00..10
"""
import argparse
import socket
import sys
import threading

VOLTS = 612  # PA volts in tenths
state = {'BN': 5, 'TM': 30, 'OS': 1, 'AN': 1, 'AI': 1, 'FC': 0, 'FL': 0, 'watts': 0}
lock = threading.Lock()


def say(text):
    print(text, flush=True)


def answer(command):
    """The answer to a GET, or None for a command that is not a GET this stand-in knows."""
    watts = state['watts']
    keyed = watts > 0
    answers = {
        'BN': '%02d' % state['BN'],
        'TM': '%03d' % state['TM'],
        # Current for 60 % efficiency while keyed, none while receiving.
        'VI': '%03d %03d' % (VOLTS, round(watts * 1000 / (VOLTS * 6)) if keyed else 0),
        'WS': '%04d %03d' % (watts, 15 if keyed else 0),
        'PWI': '%03d' % (watts // 20),
        'FC': '%d' % state['FC'],
        'FL': '%02d' % state['FL'],
        'OS': '%d' % state['OS'],
        'AN': '%d' % state['AN'],
        'AI': '%d' % state['AI'],
        'SN': '01500',
    }
    if command in answers:
        return '^' + command + answers[command] + ';'
    return None


def execute(command):
    """Runs one command (without ^ and ;) and returns what is sent back, '' for none."""
    with lock:
        if command == 'FT':
            state['AI'] = 1  # a Tune leaves the ATU in line
            return ''
        reply = answer(command)
        if reply is not None:
            return reply
        for name, values in (('OS', '01'), ('AN', '12'), ('AI', '01'), ('FC', '0123456')):
            if command.startswith(name) and command[len(name):] in values and len(command) == len(name) + 1:
                state[name] = int(command[len(name):])
        if command == 'ON0':
            say('amplifier turned off')
            raise SystemExit(0)
        return ''


def serve(port):
    server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(('127.0.0.1', port))
    server.listen(1)
    say('listening on 127.0.0.1:%d' % port)
    while True:
        client, _ = server.accept()
        with client:
            pending = ''
            while True:
                data = client.recv(1024)
                if not data:
                    break
                pending += data.decode('ascii', 'replace')
                while ';' in pending:
                    command, pending = pending.split(';', 1)
                    command = command[command.find('^') + 1:] if '^' in command else ''
                    if not command:
                        continue
                    say('^' + command + ';')
                    reply = execute(command)
                    if reply:
                        client.sendall(reply.encode('ascii'))


def sleep_until_woken(mac):
    wanted = b'\xff' * 6 + bytes.fromhex(mac.replace(':', '')) * 16
    listener = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    listener.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    listener.bind(('', 9))
    say('asleep, waiting for a magic packet for %s on UDP port 9' % mac)
    while listener.recv(1024) != wanted:
        pass
    listener.close()
    say('woken by a magic packet')


def keyboard():
    for line in sys.stdin:
        words = line.split()
        if not words:
            continue
        with lock:
            if words[0] == 'tx' and len(words) == 2 and words[1].isdigit():
                state['watts'] = int(words[1])
            elif words[0] == 'rx':
                state['watts'] = 0
            elif words[0] in ('temp', 'fault', 'band') and len(words) == 2 and words[1].isdigit():
                state[{'temp': 'TM', 'fault': 'FL', 'band': 'BN'}[words[0]]] = int(words[1])
            else:
                say('unknown line: ' + line.strip())


def main():
    parser = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    parser.add_argument('--port', type=int, default=1500)
    parser.add_argument('--mac')
    arguments = parser.parse_args()
    threading.Thread(target=keyboard, daemon=True).start()
    if arguments.mac:
        sleep_until_woken(arguments.mac)
    serve(arguments.port)


if __name__ == '__main__':
    main()
