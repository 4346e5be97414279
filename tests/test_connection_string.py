import os
import subprocess

from conftest import ROOT, rows

SETTING = os.path.join(ROOT, 'src', 'Linqconnection.txt')


def site_crypto(method, text):
    """The site's own TripleDESCryptoServiceProvider, run from bin/College.dll."""
    return subprocess.run(['csharp', '-r:' + os.path.join(ROOT, 'bin', 'College.dll'), '-e',
                           'print(new TripleDESCryptoServiceProvider().%s("%s"));' % (method, text)],
                          capture_output=True, text=True, check=True).stdout.strip()


def test_encrypted_setting_stays_readable_after_the_timeout_is_added(db, browser):
    with open(SETTING) as f:
        plain = f.read()
    try:
        with open(SETTING, 'w') as f:
            f.write(site_crypto('Encrypt', plain.strip()) + '\nencrypted\n')
        rows(db, "insert into teachpersondeatils (staffcode) values ('S1')")
        for old, new in [('S1', 'S2'), ('S2', 'S3')]:
            browser.open('src/TimeTableStaffCodeUpdate.aspx')
            assert 'Updated Successfully' in browser.post({'txtoldstaffcode': old, 'txtnewstaffcode': new, 'btn_update': 'x'})
        assert rows(db, 'select staffcode from teachpersondeatils') == [('S3',)]
        with open(SETTING) as f:
            lines = f.read().splitlines()
        assert lines[1:] == ['encrypted'] and site_crypto('Decrypt', lines[0]).endswith(';Connection Timeout=2000')
    finally:
        with open(SETTING, 'w') as f:
            f.write(plain)
