from conftest import rows

PAGE = 'src/UpdateFeeallotanddailytrans.aspx'


def allot(db, ledger, amount, app, date, refno=None, category=1):
    return rows(db, """insert into ft_feeallot (ledgerfk, feeamount, paidamount, balamount, app_no, feecategory, feeallotdate,
                       finyearfk, batchpk, refno) values (%s, %s, 0, %s, %s, %s, %s, 5, 2024, %s) returning feeallotpk""",
                ledger, amount, amount, app, category, date, refno)[0][0]


def transaction(db, ledger, app, date, allot_pk, remark, paymode='1', voucher='1'):
    rows(db, """insert into ft_findailytransaction (app_no, creditamount, debitamount, ledgerfk, transdate, finyearfk,
                batchyearfk, feeallotfk, actual_remark, paymode, voucherno) values (%s, 100, 0, %s, %s, 5, 2024, %s, %s, %s, %s)""",
         app, ledger, date, allot_pk, remark, paymode, voucher)


def test_update_adds_zero_allotments_and_credit_for_allotments_without_transaction(db, browser):
    rows(db, "insert into registration (app_no, collegecode) values (1, '13')")
    rows(db, "insert into fm_headermaster (headerpk, headermode, collegecode) values (1, 1, '13'), (2, 2, '13')")
    rows(db, "insert into fm_finbudget (ledgerfk, headerfk, finyearfk, batchyear) values (10, 1, 5, 2024), (11, 1, 5, 2024), "
             "(84, 1, 5, 2024), (12, 2, 5, 2024), (13, 1, 6, 2024)")
    allot(db, 10, 1000, 1, '2026-08-01')
    paid = allot(db, 11, 500, 1, '2026-09-01')
    transaction(db, 11, 1, '2026-09-01', paid, 'Receipt')
    browser.open(PAGE)
    browser.post({'btn_update': 'Update'})
    assert rows(db, """select ledgerfk, feeamount::text, feecategory, feeallotdate::date::text, finyearfk, batchpk from ft_feeallot
                       where feeallotpk > %s order by ledgerfk""", paid) == [
        (10, '0.00', 14, '2026-08-01', 5, 2024), (11, '0.00', 14, '2026-08-01', 5, 2024)]
    assert rows(db, """select creditamount::text, ledgerfk, transtype, transdate::date::text, finyearfk, batchyearfk
                       from ft_findailytransaction where actual_remark = 'FeeDetails'""") == [('1000.00', 83, 1, '2026-08-01', 5, 2024)]


def test_update_negative_adds_voucher_for_allotments_without_their_feedetails(db, browser):
    open_pk = allot(db, 10, 1000, 1, '2026-08-01')
    transaction(db, 10, 1, '2026-08-01', open_pk, 'Receipt', paymode='2', voucher='40')
    allot(db, 82, 300, 1, '2026-08-01')
    done_pk = allot(db, 10, 700, 2, '2026-08-02')
    transaction(db, 10, 2, '2026-08-02', done_pk, 'FeeDetails', voucher='41')
    browser.open(PAGE)
    browser.post({'update': 'Update negative'})
    assert rows(db, "select ledgerfk, feeamount::text, app_no, feecategory, refno from ft_feeallot where feecategory = 14") == [
        (10, '0.00', 1, 14, '42')]
    assert rows(db, """select creditamount::text, debitamount::text, ledgerfk, transtype, vouchertype, voucherno, paymode, feeallotfk,
                       transdate::date::text from ft_findailytransaction where voucherno = '42'""") == [
        ('1000.00', '1000.00', 83, 3, 7, '42', '2', open_pk, '2026-08-01')]


def test_transaction_update_marks_refno_and_closes_its_box(db, browser):
    allot(db, 10, 1000, 1, '2026-08-01', refno='0')
    allot(db, 82, 300, 1, '2026-08-01', refno='0')
    allot(db, 11, 500, 1, '2026-08-01', refno='5')
    browser.open(PAGE)
    page = browser.post({'TextBox1': '13/12/2026', 'TextBox2': '31/12/2026', 'dalroniaUpdate': 'dalroniaUpdate transaction'})
    assert 'Updated successfully' in page
    assert rows(db, 'select ledgerfk, refno from ft_feeallot order by ledgerfk') == [(10, '9'), (11, '5'), (82, '0')]
    assert 'Updated successfully' not in browser.post({'btnerr': 'Ok'})
    browser.post({'btnexit': 'Exit'})
    assert browser.path == 'src/Index.aspx'


def test_transaction_update_refuses_dates_not_in_dd_mm_yyyy(db, browser):
    allot(db, 10, 1000, 1, '2026-08-01', refno='0')
    browser.open(PAGE)
    for start, end, message in [('2026-12-13', '12/31/2026', 'From and To Date should be'),
                                ('2026-12-13', '31/12/2026', 'From Date should be'),
                                ('13/12/2026', '31/13/2026', 'To Date should be'),
                                ('aa/bb/cccc', '31/12/2026', 'From Date should be'),
                                ('13/12/2026', '30/02/2026', 'To Date should be')]:
        page = browser.post({'TextBox1': start, 'TextBox2': end, 'dalroniaUpdate': 'dalroniaUpdate transaction'})
        assert message + ' in DD/MM/YYYY Format' in page
    assert rows(db, 'select refno from ft_feeallot') == [('0',)]


def test_repairs_give_their_connections_back(db, browser, pool):
    pool(2)
    allot(db, 10, 1000, 1, '2026-08-01', refno='0')
    allot(db, 11, 500, 1, '2026-08-02', refno='0')
    browser.open(PAGE)
    browser.post({'TextBox1': '13/12/2026', 'TextBox2': '31/12/2026', 'dalroniaUpdate': 'dalroniaUpdate transaction'})
    browser.post({'btn_update': 'Update'})
    browser.post({'update': 'Update negative'})
    assert rows(db, "select transtype, count(*) from ft_findailytransaction group by 1 order by 1") == [(1, 2), (3, 2)]
    assert rows(db, "select refno from ft_feeallot") == [('9',), ('9',)]
