-- One small coherent data set: one company, its exchange segments, two users.

insert into tbl_master_company values ('COR0000001', 'Demo Securities Ltd');
insert into tbl_master_exchange values ('EXC0000001', 'NSE'), ('EXC0000002', 'MCX'), ('EXC0000003', 'DGCX');
insert into tbl_master_segment values
    (1, 'NSE-CM'), (2, 'NSE-FO'), (3, 'NSE-CDX'), (4, 'MCX-COMM'), (5, 'DGCX-COMM'), (6, 'NSDL'), (7, 'CDSL');
insert into tbl_master_companyExchange values
    (1, 'COR0000001', 'EXC0000001', 'CM', null, 'NSE0001', '2027-03-31', '2026-11-30'),
    (2, 'COR0000001', 'EXC0000001', 'FO', null, 'NSE0001', '2027-03-31', '2026-11-30'),
    (3, 'COR0000001', 'EXC0000001', 'CDX', null, 'NSE0001', '2027-03-31', '2026-11-30'),
    (4, 'COR0000001', 'EXC0000002', 'COMM', null, 'MCX0001', '2027-03-31', '2026-11-30'),
    (5, 'COR0000001', 'EXC0000003', 'COMM', null, 'DGC0001', '2027-03-31', '2026-11-30'),
    (6, 'COR0000001', null, null, 'NSDL', 'IN300001', '2027-03-31', null),
    (7, 'COR0000001', null, null, 'CDSL', '12010600', '2027-03-31', null);
insert into Master_Settlements (Settlements_ExchangeSegmentID, Settlements_Number, Settlements_TypeSuffix,
    Settlements_StartDateTime, Settlements_EndDateTime, Settlements_FundsPayin) values
    (2, '2026239', 'F', '2026-12-10', '2026-12-10', '2026-12-11'),
    (2, '2026240', 'F', '2026-12-11', '2026-12-11', '2026-12-14');

-- admin has every page; clerk (group 2) lacks some
insert into tbl_master_user values
    (1, 'Admin User', 'admin', 'admin123', 1, '1'),
    (2, 'Clerk User', 'clerk', 'clerk123', 2, '1');
insert into tbl_trans_Lastsegment values (1, 'COR0000001', 2, '2026-2027'), (2, 'COR0000001', 2, '2026-2027');

-- Pages on the start page's menu, and the groups' rights to them
insert into tbl_trans_menu values
    (1, 'Import NSE F&O Orders', 'management/frm_NSEFOOrders.aspx', 'management/frm_NSEFOOrders.aspx'),
    (2, 'Import CTT File', 'management/ImportCTT_ACE.aspx', 'management/ImportCTT_ACE.aspx');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu;
insert into tbl_trans_access values (2, 1);

-- A private trade of the day that a CTT file replaces
insert into Trans_ExchangeTrades (ExchangeTrades_CompanyID, ExchangeTrades_SegmentID, ExchangeTrades_TradeDate, ExchangeTrades_TradeNumber,
    ExchangeTrades_OrderNumber, ExchangeTrades_ClientCode, ExchangeTrades_Symbol, ExchangeTrades_BuySell, ExchangeTrades_Quantity,
    ExchangeTrades_Price, ExchangeTrades_Source, ExchangeTrades_CreateUser, ExchangeTrades_CreateDateTime) values
    ('COR0000001', 2, '2026-12-11', 'P0001', 'P0001', 'CL0001', 'NIFTY', 'B', 50, 24000, 'PRIVATE', 1, '2026-12-11 10:00');
