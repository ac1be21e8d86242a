-- Stand-in for the exchange's market-data feed: a few scrips and forty ticks of INFY on NSE_CM.
INSERT INTO Scrip VALUES (1594, 1, 'INFY', 'Infosys Ltd'), (1660, 1, 'ITC', 'ITC Ltd'), (11536, 1, 'TCS', 'Tata Consultancy Services'),
    (500209, 3, 'INFY', 'Infosys Ltd'), (35001, 2, 'NIFTY', 'Nifty Futures'), (1, 4, 'USDINR', 'US Dollar Futures');
INSERT INTO Tick WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 40)
SELECT time('09:15:00', '+' || (i * 15) || ' seconds'), CASE WHEN i % 7 THEN i * 10 ELSE 0 END, CASE WHEN i % 5 THEN 1500 + i * 0.5 ELSE 0 END,
    1501 + i * 0.5, i * 20, 1500.5 + i * 0.5, i * 12345, 1500 + i / 3.0, 1594, 1 FROM n;
