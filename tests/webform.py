"""Drives the running site as a browser does: cookies, redirects, and Web Forms post-backs that send
the form's hidden fields and the current values of its fields."""
import html.parser
import http.cookiejar
import os
import re
import urllib.error
import urllib.parse
import urllib.request

SITE = os.environ.get('SITE', 'http://127.0.0.1:8080/')
ERROR_LOG = os.path.join(os.path.dirname(__file__), '..', 'src', 'App_Data', 'ErrorLog.txt')


class Form(html.parser.HTMLParser):
    """The action and the (name, value) pairs that a browser would post for the page's form."""

    def __init__(self, page):
        super().__init__()
        self.action, self.fields, self.select, self.textarea = '', [], None, None
        self.feed(page)

    def handle_starttag(self, tag, attrs):
        a = dict(attrs)
        kind = a.get('type', 'text')
        if tag == 'form':
            self.action = a.get('action', '')
        elif tag == 'input' and 'name' in a and kind not in ('submit', 'button', 'image'):
            if kind not in ('checkbox', 'radio') or 'checked' in a:
                self.fields.append((a['name'], a.get('value', 'on' if kind in ('checkbox', 'radio') else '')))
        elif tag == 'select':
            self.select, self.first = a.get('name'), None
        elif tag == 'option' and self.select:
            self.first = self.first or (self.select, a.get('value', ''))
            if 'selected' in a:
                self.fields.append((self.select, a.get('value', '')))
                self.select = None
        elif tag == 'textarea':
            self.textarea = [a['name'], '']

    def handle_data(self, data):
        if self.textarea:
            self.textarea[1] += data

    def handle_endtag(self, tag):
        if tag == 'select':
            if self.select and self.first:
                self.fields.append(self.first)
            self.select = None
        if tag == 'textarea' and self.textarea:
            name, text = self.textarea
            self.fields.append((name, text[2:] if text.startswith('\r\n') else text))
            self.textarea = None


class Browser:
    def __init__(self):
        self.opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()))
        self.url = SITE

    def open(self, path, data=None):
        try:
            response = self.opener.open(urllib.parse.urljoin(self.url, path), data)
        except urllib.error.HTTPError as error:
            response = error
        self.url, self.status, self.page = response.geturl(), response.status, response.read().decode()
        return self.page

    def checkbox(self, label):
        """The name and value that a browser posts for the checkbox of that label."""
        return re.search(r'name="([^"]+)" value="([^"]*)" /><label for="\w+">%s<' % re.escape(label), self.page).groups()

    def post(self, target='', button=None, **fields):
        """Posts the form back, as `button`'s click or `target`'s change: `fields` over the current values,
        None to send none."""
        form = Form(self.page)
        values = [(k, v) for k, v in form.fields if k not in fields and k != '__EVENTTARGET']
        values += [(name, value) for name, value in fields.items() if value is not None]
        values.append(('__EVENTTARGET', target))
        if button:
            values.append((button, 'x'))
        return self.open(form.action, urllib.parse.urlencode(values).encode())


def sign_in(user_id):
    browser = Browser()
    browser.open('index.aspx')
    browser.post(button='btn_sign_in', txt_user_id=str(user_id))
    return browser


def error_log():
    return open(ERROR_LOG).read() if os.path.exists(ERROR_LOG) else ''
