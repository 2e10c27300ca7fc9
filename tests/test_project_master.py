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
    b.post(target='EndDate', EndDate='soon')
    assert b.status == 200


def test_save_a_new_project():
    b = sign_in(1)
    last = query('SELECT max(CAST(substr(PCode, 2) AS int)) FROM Project_master WHERE user_id = 1')[0][0] or 0
    save_project(b, 'no team', team=())
    assert text(b, 'lblInsert') == 'Please Select Team members.'
    b.post(target='txt_time', txt_time='12/01/2026')
    b.post(target='EndDate', EndDate='12/10/2026')
    save_project(b, 'harbour wall', txt_completion_time=None, txt_time=None, EndDate=None)
    assert text(b, 'lblInsert') == 'Record inserted successfully'
    assert 'id="lnl_go_projet_plan"' in b.page
    assert field(b, 'txtPName') == field(b, 'txtSupplyCost') == field(b, 'txt_completion_time') == ''
    assert field(b, 'txtPCode') == 'P%02d' % (last + 2)
    assert query('SELECT PCode, Project_team, project_team_id, C_id, projectmanager_id, currency, pro_startdate, End_Date,'
                 ' project_Time, project_status FROM Project_master WHERE PName = ? ORDER BY PrID DESC LIMIT 1', 'Harbour Wall') == [
        ('P%02d' % (last + 1), 'Anita Shah,Ravi Kumar,', '2,1,', 2, 3, 'USD', '2026-12-01 00:00:00', '2026-12-10 00:00:00', 10, 1)]
    save_project(b, 'no client', ddlCName='-Select-')
    assert text(b, 'lblInsert') == 'Record not inserted.'
    assert query("SELECT count(*) FROM Project_master WHERE PName IN ('No Team', 'No Client')") == [(0,)]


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


def test_show_all_with_thousands_and_pages():
    b = sign_in(2)
    b.post(button='btnShowAll')
    assert text(b, 'lblInsert') == ' No records found.' and 'id="%s"' % GRID not in b.page
    b = sign_in(1)
    while query('SELECT count(*) FROM Project_master WHERE user_id = 1')[0][0] < 6:
        save_project(b, 'filler')
    ids = [str(i) for (i,) in query('SELECT PrID FROM Project_master WHERE user_id = 1 ORDER BY PrID DESC')]
    b.post(button='btnShowAll')
    assert [row[0] for row in grid(b)] == ids[:5]
    assert query('SELECT project_cost FROM Project_master WHERE PrID = ?', ids[0]) == [('1500000',)]
    assert grid(b)[0][6] == '1,500,000'
    b.post(target=GRID, __EVENTARGUMENT='Page$2')
    assert [row[0] for row in grid(b)] == ids[5:10]


def test_edit_a_row_and_cancel():
    b = show_new_project('Edit Me')
    b.post(target=GRID, __EVENTARGUMENT='Edit$0')
    ticked = re.findall(r'chkprojectteam\$\d" checked="checked" value="\d+" /><label[^>]*>([^<]*)', b.page)
    assert ticked == ['Anita Shah', 'Ravi Kumar']
    b.post(target=GRID, __EVENTARGUMENT='Cancel$0')
    assert 'chkprojectteam' not in b.page and grid(b)[0][2] == 'Edit Me'


def test_update_a_row():
    query("INSERT OR IGNORE INTO Employee_master VALUES (99, 'Zoe D''Souza', 1)")
    b = show_new_project('Update Me')
    project_id, code = grid(b)[0][:2]
    b.post(target=GRID, __EVENTARGUMENT='Edit$0')
    row = GRID + '$ctl02$'
    edits = {row + 'txt_pname': 'Updated', row + 'txt_enduser': 'Town', row + 'txt_project_desc': 'Wider',
             row + 'txt_project_cost': '2500000', row + 'txt_project_cost1': '300', row + 'txt_pro_start_date': '12/05/2026',
             row + 'txt_pro_end_date': '12/20/2026', row + 'chkprojectteam$2': None, row + 'chkprojectteam$1': '3',
             row + 'chkprojectteam$3': '99'}
    b.post(target=row + 'ctl02', **edits)
    assert grid(b)[0][1:11] == [code, 'Updated', "Anita Shah,John Mathew,Zoe D'Souza,", 'Town', 'Wider', '2,500,000', '300', '12/05/2026', '12/20/2026', '16']
    assert "alert('Project information updated Successfully..')" in b.page
    b.post(target=GRID, __EVENTARGUMENT='Edit$0')
    b.post(target=row + 'ctl02', **{row + 'txt_pro_end_date': '12/01/2026'})
    assert text(b, 'lblmsg') == 'End Date should not be less than start date'
    assert query('SELECT End_Date FROM Project_master WHERE PrID = ?', project_id) == [('12/20/2026',)]


def test_delete_a_row():
    b = show_new_project('Delete Me')
    project_id = grid(b)[1][0]
    b.post(target=GRID, __EVENTARGUMENT='Delete$1')
    assert grid(b)[1][0] != project_id and "alert('Delete Project Successfully..')" in b.page
    assert query('SELECT 1 FROM Project_master WHERE PrID = ?', project_id) == []
    assert (field(sign_in(1), 'txtPCode'),) not in query('SELECT PCode FROM Project_master WHERE user_id = 1')


def test_close_a_project():
    b = show_new_project('Close Me')
    assert grid(b)[0][11] == 'Open'
    ended = Browser()  # the same page, after the session has ended
    ended.page = b.page
    ended.post(target=GRID, __EVENTARGUMENT='Close$0')
    assert ended.url.endswith('/index.aspx')
    assert query('SELECT project_status FROM Project_master WHERE PrID = ?', grid(b)[0][0]) == [(1,)]
    b.post(target=GRID, __EVENTARGUMENT='Close$0')
    assert grid(b)[0][11] == 'Closed' and "alert('Successfully project closed.!!')" in b.page


def test_approve_a_project_plan():
    b = show_new_project('Approve Me')
    query("UPDATE Project_master SET P_plan_approval = 0 WHERE PName = 'Approve Me'")  # a plan sent back elsewhere
    b.post(button='btnShowAll')
    assert grid(b)[0][12] == 'Pending'
    b.post(target=GRID, __EVENTARGUMENT='Approve$0')
    assert grid(b)[0][12] == 'Approved' and "alert('Successfully project plan approved.!!')" in b.page
