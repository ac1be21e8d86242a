import glob, html, os, re, sqlite3
import requests

BASE = "http://127.0.0.1:8089/frm/MarketMovement.aspx"
PAGE = BASE + "?Token=1594&SegId=NSE_CM&ScripDesc=Infosys%20Ltd"
APP_DATA = os.path.dirname(__file__) + "/../src/App_Data/"


def signed_in():
    session = requests.Session()
    session.get("http://127.0.0.1:8089/SignIn.ashx?UserId=trader1")
    return session


def postback(session, page, url=PAGE, **fields):
    data = dict(re.findall(r'name="(__\w+|hid\w+)" id="\w+" (?:type="hidden" )?value="([^"]*)"', page))
    return session.post(url, data={**data, **fields})


def times(page):
    return re.findall(r"<td>(\d\d:\d\d:\d\d)</td>", page)


def ticks(first, last):
    return ["09:%02d:%02d" % divmod(1500 - 15 * k, 60) for k in range(first, last)]


def log():
    return open(APP_DATA + "ErrorLog.txt").read() if os.path.exists(APP_DATA + "ErrorLog.txt") else ""


def test_view_shows_latest_ticks():
    page = signed_in().get(PAGE).text
    assert ">Infosys Ltd</span>" in page and ">Buy Qty</th>" in page and times(page) == ticks(0, 10)
    first = re.search(r"<td>09:25:00</td>(.*?)</tr>", page, re.S).group(1)
    assert re.findall(r"<td[^>]*>([^<]*)<", first) == ["400", "", "1521", "800", "1520.5", "493,800", "1513.33", "1594", "1"]
    assert first.count("display:none") == 2


def test_page_without_sign_in_shows_no_rows_and_logs_why():
    before = log()
    assert times(requests.get(PAGE).text) == [] and "Object reference" in log()[len(before):]


def test_paging_shows_second_page():
    session = signed_in()
    page = postback(session, session.get(PAGE).text, __EVENTTARGET="FTReportGridUC1$gvReport", __EVENTARGUMENT="Page$2")
    assert times(page.text) == ticks(10, 20)


def test_refresh_shows_new_tick():
    session = signed_in()
    page = session.get(PAGE).text
    db = sqlite3.connect(APP_DATA + "FT.db", isolation_level=None)
    db.execute("INSERT INTO Tick VALUES ('15:30:00', 1, 1, 1, 1, 1, 1, 1, 1594, 1)")
    try:
        assert times(postback(session, page, btnRefresh="Refresh").text)[0] == "15:30:00"
    finally:
        db.execute("DELETE FROM Tick WHERE Time = '15:30:00'")


def test_export_to_excel():
    session = signed_in()
    before = log()
    response = postback(session, session.get(PAGE).text, **{"FTReportGridUC1$ibtnExcel.x": "1", "FTReportGridUC1$ibtnExcel.y": "1"})
    assert response.headers["Content-Type"].startswith("application/vnd.ms-excel") and "filename=MarketMovement.xls" in response.headers["Content-Disposition"]
    assert response.text.startswith("<div>") and "<form" not in response.text and "Token" not in response.text
    assert times(response.text) == ticks(0, 30) and log() == before


def test_email_report():
    session = signed_in()
    page = session.get(PAGE).text
    sent = set(glob.glob("/tmp/ftmail/*.eml"))
    assert "Enter an email address." in postback(session, page, **{"FTReportGridUC1$btnEmail": "Email"}).text
    assert set(glob.glob("/tmp/ftmail/*.eml")) == sent
    postback(session, page, **{"FTReportGridUC1$btnEmail": "Email", "FTReportGridUC1$txtEmail": "trader1@localhost"})
    [mail] = set(glob.glob("/tmp/ftmail/*.eml")) - sent
    text = open(mail).read()
    assert "Subject: Market Movement" in text and "To: trader1@localhost" in text and times(text) == ticks(0, 30)


def test_lookup_lists_scrips_and_opens_one():
    session = signed_in()
    page = session.get(BASE).text
    assert "Enter a symbol." in postback(session, page, BASE, **{"LookupUC$btnGo": "Go"}).text
    page = postback(session, page, BASE, **{"LookupUC$ddlExchange": "NSE_CM", "LookupUC$txtSymbol": "I", "LookupUC$btnGo": "Go"}).text
    links = re.findall(r'<a href="(MarketMovement[^"]+)">([^<]+)<', page)
    assert [text for _, text in links] == ["INFY Infosys Ltd", "ITC ITC Ltd"]
    assert times(session.get(BASE.replace("MarketMovement.aspx", html.unescape(links[0][0]))).text) == ticks(0, 10)


def test_tablet_request():
    session = signed_in()
    session.headers["User-Agent"] = "Mozilla/5.0 (iPad) Mobile"
    url = BASE + "?ReqPageId=MarketMovement&Desc=Pick%20a%20scrip&ReqMktSeg=NSE_CM"
    page = session.get(url).text
    assert ">Symbol Lookup<" in page and "Pick a scrip" in page and re.findall(r'<option[^>]*value="(\w+)"', page) == ["NSE_CM"]
    assert ">Not allowed<" in session.get(url + "&LOGINALLOWEDERROR=Not%20allowed").text
    page = postback(session, page, url, hidSelToken="1660", hidSelSegId="NSE_CM", **{"LookupUC$txtSymbol": "I", "LookupUC$btnGo": "Go"})
    assert re.findall(r'checked="checked"[^>]*><label[^>]*><a[^>]*>(\w+)', page.text) == ["ITC"]


def test_allowed_segment_rules():
    session = signed_in()
    allowed = lambda url: re.search(r'hidExAllowed" value="([^"]*)"', session.get(url).text).group(1)
    assert allowed(BASE) == "NSE_CM,NSE_FO,BSE_CM,MCXSX_CD" and allowed(BASE + "?Module=OE") == "NSE_CM"
