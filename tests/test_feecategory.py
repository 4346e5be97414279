import re

from conftest import rows

PAGE = 'src/UpdateFeecategoryandFinyear.aspx'


def options(page, name):
    select = re.search(r'<select name="%s".*?</select>' % name, page, re.S).group(0)
    return re.findall(r'<option (?:selected="selected" )?value="([^"]*)">([^<]*)</option>', select)


def test_colleges_of_the_session_and_their_years_newest_first(db, browser, pool):
    pool(1)
    rows(db, "insert into collinfo (college_code, coll_acronymn) values ('13', 'ENG'), ('14', 'ART'), ('15', 'LAW')")
    rows(db, "insert into fm_finyearmaster (finyearstart, finyearend, collegecode) values ('2025-04-01', '2026-03-31', '13'), "
             "('2026-04-01', '2027-03-31', '13'), ('2024-04-01', '2025-03-31', '14')")
    browser.sign_in('U1', "'13','14'")
    page = browser.open(PAGE)
    assert [text for value, text in options(page, 'ddlCollege')] == ['ENG', 'ART']
    assert [value for value, text in options(page, 'ddlFinyear')] == ['2', '1']
    page = browser.post({'__EVENTTARGET': 'ddlCollege', 'ddlCollege': '14', 'ddlFinyear': '2'})
    assert [value for value, text in options(page, 'ddlFinyear')] == ['3']
    page = browser.post({'__EVENTTARGET': 'ddlCollege', 'ddlCollege': '13', 'ddlFinyear': '3'})
    assert [value for value, text in options(page, 'ddlFinyear')] == ['2', '1']


def test_update_fee_code_moves_left_students_and_adds_missing_transactions(db, browser, pool):
    pool(1)
    rows(db, "insert into collinfo (college_code, coll_acronymn) values ('13', 'ENG')")
    rows(db, "insert into fm_finyearmaster (finyearstart, collegecode) values ('2026-04-01', '13')")
    rows(db, "insert into registration (app_no, collegecode, delflag, exam_flag) values (1, '13', 0, 'OK'), (2, '13', 1, 'OK')")
    insert = """insert into ft_feeallot (ledgerfk, feeamount, app_no, feecategory, feeallotdate, finyearfk, batchpk)
                values (%s, %s, %s, 1, '2026-08-01', 1, 2024) returning feeallotpk"""
    tuition = rows(db, insert, 10, 700, 1)[0][0]
    hostel = rows(db, insert, 11, 300, 1)[0][0]
    left = rows(db, insert, 10, 800, 2)[0][0]
    rows(db, """insert into ft_findailytransaction (app_no, creditamount, debitamount, ledgerfk, finyearfk, feeallotfk, actual_remark)
                values (2, 800, 0, 10, 1, %s, 'Receipt')""", left)
    browser.sign_in('U1', '13')
    browser.open(PAGE)
    page = browser.post({'btnFeeCode': 'UpdateFeeCode', 'ddlCollege': '13', 'ddlFinyear': '1'})
    assert 'Error Occured' not in page
    assert rows(db, 'select feeallotpk, feecategory from ft_feeallot order by 1') == [(tuition, 1), (hostel, 1), (left, 14)]
    added = rows(db, """select feeallotfk, creditamount, ledgerfk, transtype, vouchertype, transdate::date::text
                        from ft_findailytransaction where actual_remark = 'FeeDetails' order by 1""")
    assert [row[0] for row in added] == [tuition, hostel] and sum(row[1] for row in added) == 1000
    assert {row[2:] for row in added} == {(83, 3, 7, '2026-08-01')}
    assert 'Error Occured' not in browser.post({'btnFeeCode': 'UpdateFeeCode', 'ddlCollege': '13', 'ddlFinyear': '1'})
