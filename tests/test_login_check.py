import datetime

from conftest import rows

TODAY = datetime.datetime.now()
YESTERDAY = TODAY - datetime.timedelta(days=1)
NOTICE = 'User is already Logged On. Unable to continue'


def test_notice_shows_only_for_a_signed_in_user_active_today(db, browser):
    rows(db, "insert into useractivity (usercode, accessdate, userstatus) values ('U1', %s, 'LOGIN'), ('U2', %s, 'LOGIN')",
         TODAY, YESTERDAY)
    assert NOTICE not in browser.open('src/Login_Check.aspx')
    browser.sign_in('U1', '13')
    page = browser.open('src/Login_Check.aspx')
    assert NOTICE in page and 'Logout' in page
    browser.sign_in('U2', '13')
    assert NOTICE not in browser.open('src/Login_Check.aspx')


def test_logout_stamps_the_row_and_ends_the_session(db, browser, pool):
    pool(1)
    rows(db, "insert into useractivity (usercode, accessdate, userstatus) values ('U1', %s, 'LOGIN'), ('U1', %s, 'LOGIN')",
         TODAY, YESTERDAY)
    browser.sign_in('U1', '13')
    browser.open('src/Login_Check.aspx')
    browser.post({'__EVENTTARGET': 'LinkButton3'})
    [(status, address, login, logout)] = rows(db, "select userstatus, ipaddress, logindatetime, logoutdatetime from useractivity where accessdate::date = %s", TODAY.date())
    assert (status, address) == ('LOGOUT', '127.0.0.1')
    assert login == logout and abs(logout - datetime.datetime.now()) < datetime.timedelta(minutes=1)
    assert rows(db, "select userstatus, logoutdatetime from useractivity where accessdate::date = %s", YESTERDAY.date()) == [('LOGIN', None)]
    assert NOTICE not in browser.open('src/Login_Check.aspx')
    browser.sign_in('U1', '13')
    browser.open('src/Login_Check.aspx')
