import os
import re
import sqlite3

from webform import Browser, Form, error_log, sign_in

DATABASE = os.environ.get('SQLSTUB_DB', os.path.join(os.path.dirname(__file__), '..', 'run', 'project_monitor.sqlite'))
GRID = 'gv_Project_details'


def query(sql, *params):
    with sqlite3.connect(DATABASE) as db:
        return db.execute(sql, params).fetchall()


def field(b, name):
    return dict(Form(b.page).fields).get(name)


def text(b, control_id):
    return re.search(r'id="%s"[^>]*>([^<]*)<' % control_id, b.page).group(1)


def options(b, name):
    return re.findall(r'<option[^>]*>([^<]*)<', b.page.split('name="%s"' % name)[1].split('</select>')[0])


def option_value(b, name, label):
    return re.search(r'<option (?:selected="selected" )?value="([^"]*)">%s<' % label, b.page.split('name="%s"' % name)[1]).group(1)


def grid(b):
    """The grid's rows as text, cell by cell."""
    table = b.page.split('id="%s"' % GRID)[1].split('</table>\n</div>')[0]
    return [[re.sub(r'<[^>]+>|&nbsp;', ' ', cell).strip() for cell in re.findall(r'<td>(.*?)</td>', row, re.S)]
            for row in table.split('<tr>') if 'lbl_prid' in row]


def save_project(b, name, team=('Ravi Kumar', 'Anita Shah'), **fields):
    values = dict(txtPName=name, ddlCName=option_value(b, 'ddlCName', 'Acme Builders'), rb_currency='USD',
                  ddl_selectProjectManager=option_value(b, 'ddl_selectProjectManager', 'John Mathew'),
                  txtenduser='City', txt_projectdesc='A bridge', txt_projectcost='1500000', txtSupplyCost='2500',
                  txt_time='12/01/2026', EndDate='12/10/2026', txt_completion_time='10')
    values.update(dict(b.checkbox(member) for member in team), **fields)
    return b.post(button='btnSave', **values)


def show_new_project(name):
    """Signs user 1 in, saves a project and shows all: the new project is the first row."""
    b = sign_in(1)
    save_project(b, name)
    b.post(button='btnShowAll')
    assert grid(b)[0][2] == name
    return b


def test_sign_in_and_open_the_page():
    b = Browser()
    b.open('html_ProjectMaster.aspx')
    assert b.url.endswith('/index.aspx')
    b = sign_in(2)
    assert field(b, 'txtPCode') == 'P01'
    assert options(b, 'ddlCName') == ['-Select-', 'Globex']
    assert options(b, 'ddl_selectProjectManager') == ['- Select Project Head -', 'Priya Nair']
    assert b.checkbox('Priya Nair') and 'Ravi Kumar' not in b.page


def test_completion_days_count_both_ends():
    b = sign_in(1)
    b.post(target='txt_time', txt_time='12/01/2026')
    b.post(target='EndDate', EndDate='12/10/2026')
    assert field(b, 'txt_completion_time') == '10'
    b.post(target='txt_time', txt_time='11/01/2026')
    assert field(b, 'txt_completion_time') == '40'
    b.post(target='EndDate', EndDate='10/31/2026')
    assert text(b, 'lblmsg') == 'End Date should not be less than start date'


def test_save_a_new_project():
    b = sign_in(1)
    count = query('SELECT count(*) FROM Project_master WHERE user_id = 1')[0][0]
    save_project(b, 'no team', team=())
    assert text(b, 'lblInsert') == 'Please Select Team members.'
    b.post(target='txt_time', txt_time='12/01/2026')
    b.post(target='EndDate', EndDate='12/10/2026')
    save_project(b, 'harbour wall', txt_completion_time=None, txt_time=None, EndDate=None)
    assert text(b, 'lblInsert') == 'Record inserted successfully'
    assert 'id="lnl_go_projet_plan"' in b.page
    assert field(b, 'txtPName') == field(b, 'txt_time') == field(b, 'txt_completion_time') == ''
    assert field(b, 'txtPCode') == 'P%02d' % (count + 2)
    assert query('SELECT PCode, Project_team, project_team_id, C_id, projectmanager_id, currency, pro_startdate, End_Date,'
                 ' project_Time, project_status FROM Project_master WHERE PName = ? ORDER BY PrID DESC LIMIT 1', 'Harbour Wall') == [
        ('P%02d' % (count + 1), 'Anita Shah,Ravi Kumar,', '2,1,', 2, 3, 'USD', '2026-12-01 00:00:00', '2026-12-10 00:00:00', 10, 1)]
    assert query('SELECT count(*) FROM Project_master WHERE PName = ?', 'No Team') == [(0,)]


def test_project_code_by_its_name():
    b = sign_in(1)
    save_project(b, 'canal lock')
    code = query("SELECT PCode FROM Project_master WHERE PName = 'Canal Lock'")[0][0]
    b = sign_in(1)
    assert 'Canal Lock' in options(b, 'ddlPDetails') and field(b, 'txtPCode') != code
    b.post(target='ddlPDetails', ddlPDetails='Canal Lock')
    assert field(b, 'txtPCode') == code


def test_partial_or_full():
    b = sign_in(1)
    log = error_log()
    b.post(target='rbPartial', partial_full='rbPartial')
    b.post(target='rbFull', partial_full='rbFull')
    assert b.status == 200 and field(b, 'partial_full') == 'rbFull' and error_log() == log


def test_leave_the_page():
    for button, page in (('btnAddAssign', 'AddAssignment.aspx'), ('btnCloseAssign', 'IndividualWIP.aspx'),
                         ('btnExit', 'ClientMaster.aspx')):
        b = sign_in(1)
        b.post(button=button)
        assert b.url.endswith('/' + page)

