import glob
import io
import os
import re
import subprocess
import zipfile

from conftest import ROOT, rows


def test_barcode_draws_each_item_code(db, browser):
    browser.open('src/BarCode.aspx')
    assert '<table>' not in browser.post({'btnButton': 'Submit'})
    rows(db, "insert into itemmaster (itemcode) values ('IC000001'), ('IC000002')")
    page = browser.post({'btnButton': 'Submit'})
    shown = re.findall(r"<td>(\w+)</td><td><img src='\.\./BarCode/(barcodeimg\d{14}(\w+)\.Jpeg)\?' style='height: 80px; width: 80px;' />", page)
    assert [(code, tail) for code, name, tail in shown] == [('IC000001', 'IC000001'), ('IC000002', 'IC000002')]
    try:
        for code, name, tail in shown:
            decoded = subprocess.run(['zbarimg', '-q', os.path.join(ROOT, 'BarCode', name)], capture_output=True, text=True)
            assert decoded.stdout.strip() == 'CODE-39:' + code
    finally:
        for code, name, tail in shown:
            os.remove(os.path.join(ROOT, 'BarCode', name))


def test_supplier_table_change_updates_and_inserts(db, browser):
    rows(db, "insert into supplier values ('SP1', 'Anand Traders', '4 Main Rd', 'Salem', '0427', 'a@x.in'), "
             "('SP2', 'Bala Stores', '9 Car St', 'Erode', '0424', 'b@x.in')")
    rows(db, "insert into suppliermaster values ('SP1', 'Anand', 'old', 'Old', '0', '')")
    browser.open('src/SupplierTableChange.aspx')
    assert "alert('Updated Successfully')" in browser.post({'btn_update': 'Update'})
    assert rows(db, 'select * from suppliermaster order by suppliercode') == rows(db, 'select * from supplier order by suppliercode')


def xlsx(table):
    """A workbook of one sheet with inline strings, as Excel writes it."""
    cells = ''.join('<row>%s</row>' % ''.join('<c t="inlineStr"><is><t>%s</t></is></c>' % v for v in r) for r in table)
    ns = 'xmlns="http://schemas.openxmlformats.org/%s"'
    rel = 'http://schemas.openxmlformats.org/officeDocument/2006/relationships'
    files = {
        '[Content_Types].xml': '<Types %s><Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/>'
        '<Default Extension="xml" ContentType="application/xml"/><Override PartName="/xl/workbook.xml" ContentType='
        '"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"/><Override PartName="/xl/worksheets/sheet1.xml" '
        'ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"/></Types>' % (ns % 'package/2006/content-types'),
        '_rels/.rels': '<Relationships %s><Relationship Id="r1" Type="%s/officeDocument" Target="xl/workbook.xml"/></Relationships>'
        % (ns % 'package/2006/relationships', rel),
        'xl/workbook.xml': '<workbook %s xmlns:r="%s"><sheets><sheet name="Sheet1" sheetId="1" r:id="r1"/></sheets></workbook>'
        % (ns % 'spreadsheetml/2006/main', rel),
        'xl/_rels/workbook.xml.rels': '<Relationships %s><Relationship Id="r1" Type="%s/worksheet" Target="worksheets/sheet1.xml"/>'
        '</Relationships>' % (ns % 'package/2006/relationships', rel),
        'xl/worksheets/sheet1.xml': '<worksheet %s><sheetData>%s</sheetData></worksheet>' % (ns % 'spreadsheetml/2006/main', cells),
    }
    data = io.BytesIO()
    with zipfile.ZipFile(data, 'w') as z:
        for name, text in files.items():
            z.writestr(name, text)
    return data.getvalue()


def test_new_roll_numbers_from_an_excel_sheet(db, browser):
    rows(db, "insert into registration (app_no, roll_no) values (1, 'R101'), (2, 'R102'), (3, 'R103')")
    browser.open('src/UpdateNewRollNo.aspx')
    sheet = xlsx([('Roll_No', 'New_Roll_No'), ('R101', 'N201'), ('R102', 'N202')])
    page = browser.post({'btn_update': 'Update'}, files={'FileUpload1': ('rolls.xlsx', sheet)})
    assert 'Updated Successfully' in page
    assert rows(db, 'select app_no, roll_no from registration order by 1') == [(1, 'N201'), (2, 'N202'), (3, 'R103')]


def test_new_roll_numbers_refuse_what_is_not_a_fitting_sheet(db, browser):
    rows(db, "insert into registration (app_no, roll_no) values (1, 'R101')")
    browser.open('src/UpdateNewRollNo.aspx')
    for upload, message in [(None, 'Please choose a file'),
                            (('rolls.txt', b'Roll_No,New_Roll_No\nR101,N201\n'), 'Please choose an Excel file'),
                            (('rolls.xlsx', xlsx([('Roll', 'New'), ('R101', 'N201')])), 'needs the columns Roll_No and New_Roll_No')]:
        page = browser.post({'btn_update': 'Update'}, files={'FileUpload1': upload or ('', b'')})
        assert message in page
    assert rows(db, 'select roll_no from registration') == [('R101',)]
