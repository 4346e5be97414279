from conftest import rows


def test_staff_code_moves_to_new_code(db, browser, pool):
    pool(1)
    rows(db, """insert into teachpersondeatils ("gs _ no", "staff name", "ph-no", present, "dept no", staffcode, "join date")
                values ('G7', 'Asha', '98450', 'Y', 4, 'S1', '2020-06-01')""")
    rows(db, "insert into timetable_master values ('S1', 'S9'), ('S9', 'S1'), ('S5', 'S5')")
    browser.open('src/TimeTableStaffCodeUpdate.aspx')
    page = browser.post({'txtoldstaffcode': 'S1', 'txtnewstaffcode': 'S2', 'btn_update': 'Update StaffCode'})
    assert 'Updated Successfully' in page
    assert rows(db, """select "gs _ no", "staff name", "ph-no", present, "dept no", staffcode, "join date"::date::text
                       from teachpersondeatils""") == [('G7', 'Asha', '98450', 'Y', 4, 'S2', '2020-06-01')]
    assert sorted(rows(db, 'select derescode, staffapp from timetable_master')) == [('S2', 'S9'), ('S5', 'S5'), ('S9', 'S2')]
    page = browser.post({'txtoldstaffcode': 'S2', 'txtnewstaffcode': 'S2', 'btn_update': 'Update StaffCode'})
    assert 'Old and New StaffCode are the same' in page
    assert rows(db, 'select staffcode from teachpersondeatils') == [('S2',)]
