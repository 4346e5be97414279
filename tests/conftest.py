"""Starts PostgreSQL, the SQL Server stand-in and the site (site.sh serve) for the tests, and stops them."""
import os
import re
import signal
import subprocess

import psycopg2
import pytest
import requests

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
SITE = 'http://127.0.0.1:8080/'


@pytest.fixture(scope='session')
def site():
    server = subprocess.Popen(['bash', os.path.join(ROOT, 'site.sh'), 'serve'], stdout=subprocess.PIPE,
                              text=True, start_new_session=True)
    for line in server.stdout:
        if line.startswith('Site ready'):
            break
    else:
        pytest.fail('the site did not start')
    yield SITE
    os.killpg(server.pid, signal.SIGTERM)
    server.wait(30)


@pytest.fixture
def db(site):
    """The PostgreSQL database behind the stand-in, emptied for each test."""
    conn = psycopg2.connect(dbname='college')
    conn.autocommit = True
    with conn.cursor() as cur:
        cur.execute("select tablename from pg_tables where schemaname = 'public'")
        cur.execute('truncate %s restart identity' % ', '.join(r[0] for r in cur.fetchall()))
    yield conn
    conn.close()


def rows(db, sql, *args):
    with db.cursor() as cur:
        cur.execute(sql, args)
        return cur.fetchall() if cur.description else None


class Browser:
    """Opens pages and posts them back with their hidden fields and the session cookie, as a browser does."""

    def __init__(self):
        self.http = requests.Session()
        self.fields = {}

    def open(self, path):
        return self.keep(self.http.get(SITE + path), path)

    def post(self, fields, files=None):
        data = dict(self.fields, **fields)
        return self.keep(self.http.post(SITE + self.path, data=data, files=files), self.path)

    def keep(self, response, path):
        assert response.status_code == 200, response.text[-2000:]
        self.path = response.url[len(SITE):].split('?')[0] if response.url.startswith(SITE) else path
        self.fields = dict(re.findall(r'<input type="hidden" name="([^"]+)" id="[^"]*" value="([^"]*)"', response.text))
        return response.text

    def sign_in(self, user, colleges):
        self.open('stubs/SignIn.aspx')
        return self.post({'txtUserCode': user, 'txtCollegeCodes': colleges, 'btnSignIn': 'Sign in'})


@pytest.fixture
def browser(site):
    return Browser()


@pytest.fixture
def pool(site):
    """Lets the site hold only so many connections, so that one a page leaves open makes a later request fail."""
    setting = os.path.join(ROOT, 'src', 'Linqconnection.txt')
    with open(setting) as f:
        plain = f.read()

    def size(connections):
        with open(setting, 'w') as f:
            f.write('%s;Max Pool Size=%d;Connect Timeout=3\n' % (plain.strip(), connections))
    yield size
    with open(setting, 'w') as f:
        f.write(plain)
