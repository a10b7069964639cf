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
    (1, 'Admin User', 'admin', 'admin123', 1, '1,2'),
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

-- Products: RELIANCE (F&O, exchange segment 1 as FOExch_Product_Details stores it), GOLD (commodity)
insert into Master_Products values (1, 'Reliance Industries Ltd', 'RELIANCE'), (2, 'Nifty 50 Index', 'NIFTY'), (3, 'Gold', 'GOLD');
insert into Master_Equity (Equity_ProductID, Equity_ExchSegmentID, Equity_TickerSymbol, Equity_FOIdentifier, Equity_Series, Equity_StrikePrice,
    Equity_TradingLot, Equity_TradingUOM, Equity_DeliveryLot, Equity_DeliveryUOM, Equity_QuoteCurrencyID, Equity_PriceUnits, Equity_PriceUOM, Equity_EffectUntil) values
    (1, 1, 'RELIANCE26DECFUT', 'FUTSTK', 'XX', null, 500, 'SHARES', 500, 'SHARES', 1, 1, 'INR', '2026-12-31'),
    (1, 1, 'RELIANCE26DEC1300CE', 'OPTSTK', 'CE', 1300, 500, 'SHARES', 500, 'SHARES', 1, 1, 'INR', '2026-12-31'),
    (1, 1, 'RELIANCE26DEC1300PE', 'OPTSTK', 'PE', 1300, 500, 'SHARES', 500, 'SHARES', 1, 1, 'INR', '2026-12-31'),
    (1, 1, 'RELIANCE27JANFUT', 'FUTSTK', 'XX', null, 500, 'SHARES', 500, 'SHARES', 1, 1, 'INR', '2027-01-28');
insert into Master_CorporateActions (CorporateAction_ProductID, CorporateAction_Type, CorporateAction_Ratio, CorporateAction_RecordDate,
    CorporateAction_ExDate, CorporateAction_Remarks) values
    (1, 'Bonus', '1:1', '2026-10-28', '2026-10-28', 'Bonus issue'),
    (1, 'Dividend', '10', '2026-08-14', '2026-08-14', 'Final dividend Rs 10');
insert into Trans_DailyStatistics (DailyStat_ProductSeriesID, DailyStat_DateTime, DailyStat_Open, DailyStat_High, DailyStat_Low, DailyStat_Close,
    DailyStat_SettlementPrice, DailyStat_OpenInterest, DailyStat_TradedQuantity) values
    (1, '2026-12-09', 1290, 1305, 1285, 1301.5, 1301.5, 1200000, 350000),
    (1, '2026-12-10', 1301, 1312, 1296, 1309.2, 1309.2, 1250000, 410000),
    (2, '2026-12-10', 18.5, 22, 17.1, 21.4, 21.4, 90000, 120000),
    (1, '2026-12-11', 1309, 1320.4, 1302, 1318.75, 1318.75, 1300000, 390000),
    (2, '2026-12-11', 21.4, 28.9, 20.2, 27.65, 27.65, 95000, 150000),
    (3, '2026-12-11', 9.8, 10.5, 6.2, 6.9, 6.9, 80000, 98000);
insert into master_Commodity (Commodity_ProductID, Commodity_ExpiryDate) values (3, '2026-12-31'), (3, '2027-02-26');
insert into Trans_ComDailystat (ComDailyStat_ProductSeriesID, ComDailyStat_DateTime, ComDailyStat_Open, ComDailyStat_High, ComDailyStat_Low,
    ComDailyStat_Close, ComDailyStat_SettlementPrice, ComDailyStat_TradedQuantity, ComDailyStat_TradedValue) values
    (1, '2026-12-09', 76500, 76980, 76210, 76850, 76850, 12450, 956782500),
    (1, '2026-12-10', 76850, 77320, 76600, 77105, 77105, 13870, 1069446350),
    (1, '2026-12-11', 77105, 77240, 76420, 76590, 76590, 15120, 1158040800),
    (2, '2026-12-10', 77420, 77800, 77100, 77650, 77650, 3210, 249256500),
    (2, '2026-12-11', 77650, 77710, 76900, 77020, 77020, 3680, 283433600);
insert into tbl_trans_menu values
    (3, 'Commodity Daily Rates (GOLD)', 'management/frmProductComDerivativeRates.aspx', 'management/frmProductComDerivativeRates.aspx?id=GOLD,3'),
    (4, 'F&O Product: Exchange Series (RELIANCE)', 'management/FOExch_Product_Details.aspx', 'management/FOExch_Product_Details.aspx?id=1&Flag=Exc&PD=RELIANCE&Type=FO'),
    (5, 'F&O Product: Corporate Actions (RELIANCE)', 'management/FOExch_Product_Details.aspx', 'management/FOExch_Product_Details.aspx?id=1&Flag=CA&PD=RELIANCE&Type=FO'),
    (6, 'F&O Product: Daily Statistics (RELIANCE)', 'management/FOExch_Product_Details.aspx', 'management/FOExch_Product_Details.aspx?id=1&Flag=SR&PD=RELIANCE&Type=FO');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 3 and 6;

-- Margin rates of two assets on the NSE-FO segment: an older closed rate and a newer open one each
insert into Master_Products values (4, 'Crude Oil', 'CRUDEOIL');
insert into Master_Exchange values (1, 'NSE'), (2, 'MCX');
insert into Master_Currency values (1, 'Indian Rupee', 'INR'), (2, 'US Dollar', 'USD');
insert into Trans_ComDailyMarginRates (ComDailyMarginRates_AssetID, ComDailyMarginRates_ExchangeID, ComDailyMarginRates_ExchangeSegmentID,
    ComDailyMarginRates_ExpiryFrom, ComDailyMarginRates_ExpiryTo, ComDailyMarginRates_Basis, ComDailyMarginRates_InitialMargin,
    ComDailyMarginRates_ExposureMargin, ComDailyMarginRates_AddLongMargin, ComDailyMarginRates_AddShortMargin, ComDailyMarginRates_ExpIntRate,
    ComDailyMarginRates_isLibor, ComDailyMarginRates_CurrencyID) values
    (3, 2, 2, '2026-10-01', '2026-11-30', 'M', 5, 2, 0, 0, 0, 'N', 1),
    (3, 2, 2, '2026-12-01', null, 'M', 6, 2.5, 1, 1, 0, 'N', 1),
    (4, 2, 2, '2026-10-01', '2026-11-30', 'L', 25000, 5000, 0, 0, 0, 'N', 1),
    (4, 2, 2, '2026-12-01', null, 'L', 27500, 5500, 0, 0, 0, 'N', 1);

-- Charge groups; IPFT charges of the NSE-FO segment: one closed, one open
insert into Master_ChargeGroup values ('CG01', 'Retail', '2'), ('CG02', 'Institutional', '2');
insert into Config_IPFTCharge (IPFTCharge_CompanyID, IPFTCharge_ExchangeSegmentID, IPFTCharge_ChargeGroupID, IPFTCharge_Rate, IPFTCharge_RateOPT,
    IPFTCharge_STApplicable, IPFTCharge_ApplicableFor, IPFTCharge_DateFrom, IPFTCharge_DateTo) values
    ('COR0000001', 2, 'CG01', 0.0001, 0.0005, 'Yes', 'Both', '2026-04-01', '2026-09-30'),
    ('COR0000001', 2, 'CG01', 0.00012, 0.0006, 'Yes', 'Both', '2026-10-01', null);
insert into tbl_trans_menu values
    (7, 'Margin Rates', 'management/MarginRateMaster_Int.aspx', 'management/MarginRateMaster_Int.aspx'),
    (8, 'IPFT Charges', 'management/CharityStockTransferCharges.aspx', 'management/CharityStockTransferCharges.aspx');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 7 and 8;

-- Contacts, groups, branches, DPs, main accounts
insert into tbl_master_contact values
    ('cl0000001', 'Ravi', 'Kumar', 'Sharma', 'RKS', 'C001'),
    ('cl0000002', 'Anita', null, 'Desai', 'AD', 'C002'),
    ('bo0000001', 'Prime', null, 'Brokers', 'PB', 'B001');
insert into tbl_master_groupMaster values ('G001', 'North Group'), ('G002', 'South Group');
insert into tbl_master_branch values (1, 'Head Office'), (2, 'Mumbai Branch');
insert into Master_DepositoryParticipants values ('IN300001', 'Demo DP Services'), ('IN300214', 'Capital DP Ltd');
insert into Master_MainAccount values
    (1, 'Clients Account', 'CL001', 'Custom'),
    (2, 'Other Charges Payable', 'OC001', 'None'),
    (3, 'Service Tax Payable', 'ST001', 'Custom'),
    (4, 'Stamp Duty Payable', 'SD001', 'None');

-- Brokerage setups on NSE-FO and DGCX-COMM: the customer's (one open, one closed), the group's, the broker's
insert into Config_BrokerageMain (BrokerageMain_CustomerID, BrokerageMain_CompanyID, BrokerageMain_SegmentID, BrokerageMain_FromDate, BrokerageMain_UntilDate) values
    ('cl0000001', 'COR0000001', 2, '2026-04-01', '2026-09-30'),
    ('cl0000001', 'COR0000001', 2, '2026-10-01', null),
    ('cl0000001', 'COR0000001', 5, '2026-10-01', null),
    ('G001', 'COR0000001', 2, '2026-07-01', null),
    ('bo0000001', 'COR0000001', 2, '2026-08-01', null);

-- A contact's brokerage code and DP account
insert into tbl_master_contactBrokerageCode (BrokerageCode_ContactID, BrokerageCode_Code, BrokerageCode_ParentBranch) values ('cl0000001', 'BRK-001', 1);
insert into tbl_master_contactDPDetails (dpd_cntId, dpd_accountType, dpd_dpId, dpd_ClientId, dpd_POA) values ('cl0000001', 'Default', 'IN300001', '10012345', 'Yes');
insert into tbl_trans_menu values
    (9, 'DGCX Brokerage Setups', 'management/Brk_dgcx.aspx', 'management/Brk_dgcx.aspx'),
    (10, 'Brokerage Codes (Ravi Kumar Sharma)', 'management/Insurance_brokingCode.aspx', 'management/Insurance_brokingCode.aspx?id=cl0000001'),
    (11, 'DP Details (contact chosen in Brokerage Codes)', 'management/OutsourcingComp_DPDetails.aspx', 'management/OutsourcingComp_DPDetails.aspx'),
    (12, 'Account Summary', 'management/AccountSummary.aspx', 'management/AccountSummary.aspx');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 9 and 12;

-- Charge masters, slabs, sub-accounts, states; one saved other-charge rate and one saved stamp duty rate
insert into Master_OtherCharge values (1, 'Transaction Charges'), (2, 'SEBI Turnover Fees');
insert into Master_OtherChargeSlab (OtherChargeSlab_Code, OtherChargeSlab_From, OtherChargeSlab_To, OtherChargeSlab_Rate) values
    ('SLAB1', 0, 1000000, 0.0003), ('SLAB1', 1000000, 999999999, 0.0002), ('SLAB2', 0, 999999999, 0.00025);
insert into Master_SubAccount values
    ('CL001-01', 'Ravi Sharma', 'CL001'), ('CL001-02', 'Anita Desai', 'CL001'), ('ST001-01', 'Service Tax Mumbai', 'ST001');
insert into tbl_master_state values (1, 'Maharashtra'), (2, 'Gujarat');
insert into Config_OtherChargeRates (OtherCharge_MasterID, OtherCharge_CompanyID, OtherCharge_ExchangeSegmentID, OtherCharge_ChargeGroupID,
    OtherCharge_ApplicableFrom, OtherCharge_Rate, OtherCharge_SlabID, OtherCharge_STApplicable, OtherCharge_ApplicableFor, OtherCharge_GnAcCodeClient,
    OtherCharge_GnAcCodeCharge, OtherCharge_SbAcCodeCharge, OtherCharge_GnAcCodeST, OtherCharge_SbAcCodeST, OtherCharge_CreateUser, OtherCharge_CreateDateTime) values
    (1, 'COR0000001', 2, 'CG01', '2026-10-01', 0.0002, ' ', 'Yes', 'All', 'CL001', 'OC001', '0', 'ST001', 'ST001-01', 1, '2026-10-01 10:00');
insert into Config_StampDuty (StampDuty_CompanyID, StampDuty_ExchangeSegmentID, StampDuty_ChargeGroupID, StampDuty_ApplicableState, StampDuty_DateFrom,
    StampDuty_CalBasis, StampDuty_RateCLDel, StampDuty_MinCLDel, StampDuty_MaxCLDel, StampDuty_RateCLSqr, StampDuty_MinCLSqr, StampDuty_MaxCLSqr,
    StampDuty_RatePRODel, StampDuty_MinPRODel, StampDuty_MaxPRODel, StampDuty_RatePROSqr, StampDuty_MinPROSqr, StampDuty_MaxPROSqr, StampDuty_CntrSlabMultiple,
    StampDuty_SlabAmount, StampDuty_MinCntr, StampDuty_MaxCntr, StampDuty_RateCLFut, StampDuty_MinCLFut, StampDuty_MaxCLFut, StampDuty_RatePROFut,
    StampDuty_MinPROFut, StampDuty_MaxPROFut, StampDuty_OptBasis, StampDuty_RateCLOpt, StampDuty_MinCLOpt, StampDuty_MaxCLOpt, StampDuty_RatePROOpt,
    StampDuty_MinPROOpt, StampDuty_MaxPROOpt, StampDuty_FSBasis, StampDuty_RateCLFS, StampDuty_MinCLFS, StampDuty_MaxCLFS, StampDuty_RatePROFS,
    StampDuty_MinPROFS, StampDuty_MaxPROFS, StampDuty_STApplicable, StampDuty_ApplicableFor, StampDuty_GnAcCode, StampDuty_SbAcCode, StampDuty_GnAcCodeST,
    StampDuty_SbAcCodeST, StampDuty_CreateUser, StampDuty_CreateDateTime) values
    ('COR0000001', 2, 'CG01', '1', '2026-10-01', 'Market Turnover', 0.00015, 0, 0, 0.00003, 0, 0, 0.00015, 0, 0, 0.00003, 0, 0, 0, 0, 0, 0,
    0.00002, 0, 0, 0.00002, 0, 0, 'Premium', 0.00003, 0, 0, 0.00003, 0, 0, 'Strike', 0.00002, 0, 0, 0.00002, 0, 0,
    'No', 'All', 'CL001', 'CL001-01', 'SD001', '0', 1, '2026-10-01 10:00');
insert into tbl_trans_menu values
    (13, 'Other Charge Rate: Add', 'management/ChargeRate.aspx', 'management/ChargeRate.aspx?id=ADD'),
    (14, 'Other Charge Rate: Edit (rate 1)', 'management/ChargeRate.aspx', 'management/ChargeRate.aspx?id=1'),
    (15, 'Stamp Duty Rate: Add', 'management/stamp.aspx', 'management/stamp.aspx?id=ADD'),
    (16, 'Stamp Duty Rate: Edit (rate 1)', 'management/stamp.aspx', 'management/stamp.aspx?id=1');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 13 and 16;

-- A depository user on the CDSL segment; global settings; ISINs, CDSL clients, a billed month and its charges
insert into tbl_master_user values (3, 'Depository User', 'dpuser', 'dpuser123', 1, '1,2');
insert into tbl_trans_Lastsegment values (3, 'COR0000001', 7, '2026-2027');
insert into tbl_master_globalSettings values (2, 'GS_DEBUGSTATE', 0), (7, 'GS_DEBUGSTATE', 0);
insert into Master_ISIN values ('INE002A01018', 'Reliance Industries Ltd'), ('INE062A01020', 'State Bank of India');
insert into Master_CdslClients values ('12010600', '00012345', 'Ravi Kumar Sharma'), ('12010600', '00067890', 'Anita Desai');
insert into Config_DPHoldingCharge values ('12010600', 0.01, 10);
insert into Trans_CdslBilling values ('12010600', '2026-11-01', 'CDSL-2627-NOV');
insert into Trans_CdslHoldingCharges values ('2026-11-01', '12010600', '00012345', 50000, 10, 'CDSL-2627-00012345');
insert into tbl_trans_menu values
    (17, 'Import Trades File', 'management/Frm_ARBETRADES.aspx', 'management/Frm_ARBETRADES.aspx'),
    (18, 'Import Scrip Code Mapping', 'management/Import_BSEScripsMap.aspx', 'management/Import_BSEScripsMap.aspx'),
    (19, 'Import CDSL Holding (sign in as dpuser)', 'management/cdslImportHolding.aspx', 'management/cdslImportHolding.aspx');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 17 and 19;

-- Trading codes on NSE - FO; NIFTY futures of the NSE-FO segment (2) for trade entry; one saved trade of the settlement
insert into tbl_master_contactExchange values
    ('cl0000001', 'NSE - FO', 'T001', null), ('cl0000002', 'NSE - FO', 'T002', null), ('bo0000001', 'NSE - FO', 'BT01', null);
insert into Master_Equity (Equity_ProductID, Equity_ExchSegmentID, Equity_TickerSymbol, Equity_FOIdentifier, Equity_Series, Equity_StrikePrice,
    Equity_TradingLot, Equity_TradingUOM, Equity_DeliveryLot, Equity_DeliveryUOM, Equity_QuoteCurrencyID, Equity_PriceUnits, Equity_PriceUOM, Equity_EffectUntil) values
    (2, 2, 'NIFTY26DECFUT', 'FUTIDX', 'XX', null, 50, 'UNITS', 50, 'UNITS', 1, 1, 'INR', '2026-12-31'),
    (2, 2, 'NIFTY27JANFUT', 'FUTIDX', 'XX', null, 50, 'UNITS', 50, 'UNITS', 1, 1, 'INR', '2027-01-28');
insert into Trans_CustomerTrades (CustomerTrades_CompanyID, CustomerTrades_SegmentID, CustomerTrades_ExchangeSegment, CustomerTrades_FinYear,
    CustomerTrades_SettNo, CustomerTrades_SettType, CustomerTrades_TradeDate, CustomerTrades_OrderNo, CustomerTrades_TradeNo, CustomerTrades_SeriesID,
    CustomerTrades_Instrument, CustomerTrades_Quantity, CustomerTrades_MarketRate, CustomerTrades_BoughtFrom, CustomerTrades_BoughtFromID,
    CustomerTrades_BoughtFromName, CustomerTrades_BoughtFromTCode, CustomerTrades_BoughtFromHidden, CustomerTrades_SoldTo, CustomerTrades_SoldToID,
    CustomerTrades_SoldToName, CustomerTrades_SoldToTCode, CustomerTrades_SoldToHidden, CustomerTrades_Brokerage, CustomerTrades_TradeCategory,
    CustomerTrades_EffectiveDate, CustomerTrades_EntryType, CustomerTrades_CreateUser) values
    ('COR0000001', 2, '2', '2026-2027', '2026240', 'F', '2026-12-11', '5001', '6001',
     (select Equity_SeriesID::text from Master_Equity where Equity_TickerSymbol = 'NIFTY26DECFUT'), 'NIFTY26DECFUT', 50, 24100, 'Client', 'cl0000001',
     'Ravi Kumar Sharma [T001]', 'T001', 'Bought~T001~cl0000001', 'Client', 'cl0000002', 'Anita Desai [T002]', 'T002', 'Sold~T002~cl0000002',
     'Inclusive', 'N', '2026-12-11', 'CC', 1);
insert into tbl_trans_menu values
    (20, 'Trade Entry', 'management/TradeEntry.aspx', 'management/TradeEntry.aspx'),
    (21, 'Trade Processing', 'management/Trade_Processing.aspx', 'management/Trade_Processing.aspx');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 20 and 21;

-- Depository clients (NSDL 10012345, CDSL 00012345/00067890), holdings, prices, ledger, signatures, bills, slips
update Master_CdslClients set CdslClients_SecondHolderName = 'Meena Sharma', CdslClients_FirstHolderPAN = 'ABCPS1234K', CdslClients_BOAddress1 = '12 MG Road',
    CdslClients_BOCity = 'Mumbai', CdslClients_BOState = 'Maharashtra', CdslClients_BOCountry = 'India', CdslClients_BOPinCode = '400001',
    CdslClients_BOPhone = '022-2200110', CdslClients_BOPermanentPhone = '9820000001', CdslClients_EmailID = 'ravi@example.com', CdslClients_AccountStatus = 'Active',
    CdslClients_BOSubStatus = 'Individual Resident', CdslClients_AccountCategory = 'Individual', CdslClients_AccountOpeningDate = '2019-03-15',
    CdslClients_BranchID = 1, CdslClients_GroupCode = 'G001'
where CdslClients_BOID = '00012345';
update Master_CdslClients set CdslClients_FirstHolderPAN = 'AAKPD4321M', CdslClients_BOAddress1 = '4 Ring Road', CdslClients_BOCity = 'Ahmedabad',
    CdslClients_BOState = 'Gujarat', CdslClients_BOCountry = 'India', CdslClients_BOPinCode = '380001', CdslClients_BOPermanentPhone = '9820000002',
    CdslClients_EmailID = 'anita@example.com', CdslClients_AccountStatus = 'Active', CdslClients_BOSubStatus = 'Individual Resident',
    CdslClients_AccountCategory = 'Individual', CdslClients_AccountOpeningDate = '2020-03-15', CdslClients_BranchID = 2, CdslClients_GroupCode = 'G002'
where CdslClients_BOID = '00067890';
insert into Master_NsdlClients values ('10012345', 'IN300001', 'Ravi Kumar Sharma', 'Meena Sharma', 'ABCPS1234K', 'ABCPS5678L', 'Individual',
    'Resident', 'Active', '12 MG Road', 'Fort', 'Mumbai', 'Maharashtra', '400001', '022-2200110', '9820000001', 'ravi@example.com', '2018-06-20', null, 1, 'G001');
insert into Trans_ISINPrices values ('INE002A01018', '2026-12-11', 1318.75), ('INE062A01020', '2026-12-11', 812.40);
insert into Trans_NsdlHolding values ('2026-12-11', '10012345', 'INE002A01018', 100), ('2026-12-11', '10012345', 'INE062A01020', 40);
insert into Trans_CdslHolding (CdslHolding_DateTime, CdslHolding_DPID, CdslHolding_BOID, CdslHolding_ISIN, CdslHolding_Quantity, CdslHolding_Price) values
    ('2026-12-11 18:30', '12010600', '00067890', 'INE062A01020', 25, 812.40);
insert into Trans_AccountsLedger (AccountsLedger_MainAccountID, AccountsLedger_SubAccountID, AccountsLedger_TransactionDate, AccountsLedger_AmountDr,
    AccountsLedger_AmountCr, AccountsLedger_ExchangeSegmentID, AccountsLedger_CompanyID, AccountsLedger_Narration) values
    ('SYSTM00043', '10012345', '2026-11-01', 0, 5000, 6, 'COR0000001', 'Payment received'),
    ('SYSTM00043', '10012345', '2026-12-01', 1200, 0, 6, 'COR0000001', 'DP charges'),
    ('SYSTM00042', '00067890', '2026-12-01', 750, 0, 7, 'COR0000001', 'DP charges');
insert into Master_ClientSignatures values ('NSDL', '10012345', 'First', 'Ravi Kumar Sharma', 'sign_10012345_1.png'),
    ('NSDL', '10012345', 'Second', 'Meena Sharma', 'sign_10012345_2.png'), ('CDSL', '00067890', 'First', 'Anita Desai', 'sign_00067890_1.png');
insert into Trans_DPBills values ('NSDL', '10012345', '2026-11-30', 'NSDL-2627-0011', 1200);
insert into Trans_DPSlips values
    ('NSDL', 1, 'S1001', '10012345', 'Delivery', 'Normal', '2026240', 'IN300214', '20011111', '', '', '', '', 'INE002A01018', 10, '2026-12-10', '2026-12-11', 'Maker', '2026-12-10'),
    ('NSDL', 2, 'S1001', '10012345', 'Delivery', 'Normal', '2026240', 'IN300214', '20011111', '', '', '', '', 'INE002A01018', 10, '2026-12-10', '2026-12-11', 'Checker', '2026-12-11'),
    ('NSDL', 1, 'S1002', '10012345', 'Delivery', 'Normal', '2026240', 'IN300214', '20011111', '', '', '', '', 'INE062A01020', 5, '2026-12-10', '2026-12-11', 'Maker', '2026-12-10'),
    ('NSDL', 2, 'S1002', '10012345', 'Delivery', 'Normal', '2026240', 'IN300214', '20011111', '', '', '', '', 'INE062A01020', 50, '2026-12-10', '2026-12-11', 'Checker', '2026-12-11');
insert into tbl_trans_menu values
    (22, 'Depository Client Query', 'management/frmNsdlQBR_ClientRelated.aspx', 'management/frmNsdlQBR_ClientRelated.aspx'),
    (23, 'Matched DP Slips of 11 Dec 2026 (Excel)', 'management/frm_DoubleCapture_MatchedRecord_ExportIframe.aspx', 'management/frm_DoubleCapture_MatchedRecord_ExportIframe.aspx?VerificationDate=12/11/2026&dp=NSDL&ExportTo=E'),
    (24, 'Matched DP Slips of 11 Dec 2026 (PDF)', 'management/frm_DoubleCapture_MatchedRecord_ExportIframe.aspx', 'management/frm_DoubleCapture_MatchedRecord_ExportIframe.aspx?VerificationDate=12/11/2026&dp=NSDL&ExportTo=P');
insert into tbl_trans_access select 1, mnu_id from tbl_trans_menu where mnu_id between 22 and 24;
