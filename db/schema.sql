-- Tables of this part of the back office (PostgreSQL; the SQL Server stand-in serves them to the pages).

-- Users, their last company and segment (sign-in)
create table tbl_master_user (
    user_id integer primary key,
    user_name varchar(100),
    user_loginId varchar(50) unique,
    user_password varchar(100),
    user_group integer,
    user_branchHierarchy varchar(200)
);
create table tbl_trans_Lastsegment (
    ls_userId integer references tbl_master_user(user_id),
    ls_lastCompany varchar(20),
    ls_lastSegment integer,
    ls_lastFinYear varchar(20)
);

-- Company, exchanges and segments
create table tbl_master_company (
    cmp_internalId varchar(20) primary key,
    cmp_Name varchar(200)
);
create table tbl_master_exchange (
    exh_cntId varchar(20) primary key,
    exh_shortName varchar(20)
);
create table tbl_master_segment (
    seg_id integer primary key,
    seg_name varchar(50)
);
create table tbl_master_companyExchange (
    exch_internalId integer primary key,
    exch_compId varchar(20),
    exch_exchId varchar(20),
    exch_segmentId varchar(20),
    exch_membershipType varchar(50),
    exch_TMCode varchar(20),
    exch_ExpiryDate timestamp,
    exch_LockTradeDate timestamp
);
create table Master_Settlements (
    Settlements_ID serial primary key,
    Settlements_ExchangeSegmentID integer,
    Settlements_Number varchar(7),
    Settlements_TypeSuffix varchar(1),
    Settlements_StartDateTime timestamp,
    Settlements_EndDateTime timestamp,
    Settlements_FundsPayin timestamp
);

-- Pages and the rights of user groups (start page menu, page access check)
create table tbl_trans_menu (
    mnu_id integer primary key,
    mnu_menuName varchar(100),
    mnu_page varchar(200),
    mnu_menuLink varchar(300)
);
create table tbl_trans_access (
    acc_userGroup integer,
    acc_menuId integer references tbl_trans_menu(mnu_id)
);

-- NSE F&O orders (frm_NSEFOOrders)
create table Trans_NSEFOOrders (
    NSEFOOrders_ID serial primary key,
    NSEFOOrders_CompanyID varchar(20),
    NSEFOOrders_SegmentID integer,
    NSEFOOrders_OrderNumber varchar(30),
    NSEFOOrders_OrderDateTime timestamp,
    NSEFOOrders_ClientCode varchar(30),
    NSEFOOrders_Symbol varchar(50),
    NSEFOOrders_ExpiryDate date,
    NSEFOOrders_StrikePrice numeric(18,4),
    NSEFOOrders_OptionType varchar(2),
    NSEFOOrders_BuySell varchar(1),
    NSEFOOrders_Quantity numeric(18,4),
    NSEFOOrders_Price numeric(18,4),
    NSEFOOrders_CreateUser integer,
    NSEFOOrders_CreateDateTime timestamp
);

-- Exchange trades of the company and segment: Source 'CTT' (ImportCTT_ACE), 'PRIVATE' entered,
-- 'FILE' imported by Frm_ARBETRADES from the file FileName
create table Trans_ExchangeTrades (
    ExchangeTrades_ID serial primary key,
    ExchangeTrades_CompanyID varchar(20),
    ExchangeTrades_SegmentID integer,
    ExchangeTrades_TradeDate date,
    ExchangeTrades_TradeNumber varchar(30),
    ExchangeTrades_OrderNumber varchar(30),
    ExchangeTrades_ClientCode varchar(30),
    ExchangeTrades_Symbol varchar(50),
    ExchangeTrades_BuySell varchar(1),
    ExchangeTrades_Quantity numeric(18,4),
    ExchangeTrades_Price numeric(18,4),
    ExchangeTrades_Source varchar(10),
    ExchangeTrades_FileName varchar(200),
    ExchangeTrades_CreateUser integer,
    ExchangeTrades_CreateDateTime timestamp
);

-- Products, F&O series, corporate actions and daily statistics (FOExch_Product_Details)
create table Master_Products (
    Products_ID integer primary key,
    Products_Name varchar(100),
    Products_ShortName varchar(50),
    Products_NSECLCode varchar(20)
);
create table Master_Equity (
    Equity_SeriesID serial primary key,
    Equity_ProductID integer,
    Equity_ExchSegmentID integer,
    Equity_TickerSymbol varchar(50),
    Equity_FOIdentifier varchar(20),
    Equity_Series varchar(20),
    Equity_StrikePrice numeric(18,2),
    Equity_TradingLot numeric(18,2),
    Equity_TradingUOM varchar(20),
    Equity_DeliveryLot numeric(18,2),
    Equity_DeliveryUOM varchar(20),
    Equity_QuoteCurrencyID integer,
    Equity_PriceUnits numeric(18,2),
    Equity_PriceUOM varchar(20),
    Equity_EffectUntil timestamp
);
create table Master_CorporateActions (
    CorporateAction_ID serial primary key,
    CorporateAction_ProductID integer,
    CorporateAction_Type varchar(50),
    CorporateAction_Ratio varchar(20),
    CorporateAction_RecordDate timestamp,
    CorporateAction_ExDate timestamp,
    CorporateAction_Remarks varchar(200)
);
create table Trans_DailyStatistics (
    DailyStat_ID serial primary key,
    DailyStat_ProductSeriesID integer,
    DailyStat_DateTime timestamp,
    DailyStat_Open numeric(18,2),
    DailyStat_High numeric(18,2),
    DailyStat_Low numeric(18,2),
    DailyStat_Close numeric(18,2),
    DailyStat_SettlementPrice numeric(18,2),
    DailyStat_OpenInterest numeric(18,0),
    DailyStat_TradedQuantity numeric(18,0)
);

-- Commodity expiries and their daily rates (frmProductComDerivativeRates)
create table master_Commodity (
    Commodity_ProductSeriesID serial primary key,
    Commodity_ProductID integer,
    Commodity_ExpiryDate timestamp
);
create table Trans_ComDailystat (
    ComDailyStat_ID serial primary key,
    ComDailyStat_ProductSeriesID integer,
    ComDailyStat_DateTime timestamp,
    ComDailyStat_Open numeric(18,2),
    ComDailyStat_High numeric(18,2),
    ComDailyStat_Low numeric(18,2),
    ComDailyStat_Close numeric(18,2),
    ComDailyStat_SettlementPrice numeric(18,2),
    ComDailyStat_TradedQuantity numeric(18,0),
    ComDailyStat_TradedValue numeric(20,2)
);

-- Margin rates (MarginRateMaster_Int). The id is text that sorts as a number, as SQL Server compares
-- it with '' (no row) when an asset has no rate left.
create collation numeric_text (provider = icu, locale = 'en-u-kn-true');
create sequence Trans_ComDailyMarginRates_seq;
create table Master_Exchange (
    Exchange_ID integer primary key,
    Exchange_ShortName varchar(20)
);
create table Master_Currency (
    Currency_ID integer primary key,
    Currency_Name varchar(50),
    Currency_AlphaCode varchar(5)
);
create table Trans_ComDailyMarginRates (
    ComDailyMarginRates_ID varchar(20) collate numeric_text primary key default nextval('Trans_ComDailyMarginRates_seq')::text,
    ComDailyMarginRates_AssetID integer,
    ComDailyMarginRates_ExchangeID integer,
    ComDailyMarginRates_ExchangeSegmentID integer,
    ComDailyMarginRates_ExpiryFrom timestamp,
    ComDailyMarginRates_ExpiryTo timestamp,
    ComDailyMarginRates_Basis varchar(1),
    ComDailyMarginRates_InitialMargin numeric(18,4),
    ComDailyMarginRates_ExposureMargin numeric(18,4),
    ComDailyMarginRates_AddLongMargin numeric(18,4),
    ComDailyMarginRates_AddShortMargin numeric(18,4),
    ComDailyMarginRates_ExpIntRate numeric(18,4),
    ComDailyMarginRates_isLibor varchar(1),
    ComDailyMarginRates_CurrencyID integer
);

-- Charge groups and IPFT charges (CharityStockTransferCharges)
create table Master_ChargeGroup (
    ChargeGroup_Code varchar(20) primary key,
    ChargeGroup_Name varchar(100),
    ChargeGroup_Type varchar(5)
);
create table Config_IPFTCharge (
    IPFTCharge_ID serial primary key,
    IPFTCharge_CompanyID varchar(20),
    IPFTCharge_ExchangeSegmentID integer,
    IPFTCharge_ChargeGroupID varchar(20),
    IPFTCharge_Rate numeric(18,6),
    IPFTCharge_RateOPT numeric(18,6),
    IPFTCharge_STApplicable varchar(5),
    IPFTCharge_ApplicableFor varchar(20),
    IPFTCharge_DateFrom timestamp,
    IPFTCharge_DateTo timestamp
);

-- Contacts (clients "cl...", brokers "bo..."), groups, branches, depository participants
create table tbl_master_contact (
    cnt_internalId varchar(20) primary key,
    cnt_firstName varchar(100),
    cnt_middleName varchar(100),
    cnt_lastName varchar(100),
    cnt_shortName varchar(20),
    cnt_UCC varchar(20)
);
create table tbl_master_groupMaster (
    gpm_Code varchar(20) primary key,
    gpm_Description varchar(100)
);
create table tbl_master_branch (
    branch_id integer primary key,
    branch_description varchar(100)
);
create table Master_DepositoryParticipants (
    DP_ID varchar(20) primary key,
    DP_Name varchar(100)
);
create table Master_MainAccount (
    MainAccount_ReferenceID bigint primary key,
    MainAccount_Name varchar(100),
    MainAccount_AccountCode varchar(20),
    MainAccount_SubLedgerType varchar(20)
);

-- Brokerage setups of a customer, group or broker (Brk_dgcx)
create table Config_BrokerageMain (
    BrokerageMain_ID serial primary key,
    BrokerageMain_CustomerID varchar(20),
    BrokerageMain_CompanyID varchar(20),
    BrokerageMain_SegmentID integer,
    BrokerageMain_FromDate timestamp,
    BrokerageMain_UntilDate timestamp
);

-- A contact's brokerage codes (Insurance_brokingCode) and DP accounts (OutsourcingComp_DPDetails)
create table tbl_master_contactBrokerageCode (
    BrokerageCode_ID serial primary key,
    BrokerageCode_ContactID varchar(20),
    BrokerageCode_Code varchar(50),
    BrokerageCode_ParentBranch integer
);
create table tbl_master_contactDPDetails (
    dpd_id serial primary key,
    dpd_cntId varchar(20),
    dpd_accountType varchar(20),
    dpd_dpId varchar(20),
    dpd_ClientId varchar(20),
    dpd_POA varchar(5)
);

-- Other-charge rates (ChargeRate): columns in this order, as the log copies them with "*,'U'"
create table Master_OtherCharge (
    OtherChargeMaster_ID bigint primary key,
    OtherChargeMaster_Name varchar(100)
);
create table Master_OtherChargeSlab (
    OtherChargeSlab_ID serial primary key,
    OtherChargeSlab_Code varchar(20),
    OtherChargeSlab_From numeric(18,2),
    OtherChargeSlab_To numeric(18,2),
    OtherChargeSlab_Rate numeric(18,6)
);
create table Master_SubAccount (
    SubAccount_Code varchar(20) primary key,
    SubAccount_Name varchar(100),
    SubAccount_MainAccountCode varchar(20)
);
create table tbl_master_state (
    state_id integer primary key,
    state_name varchar(50)
);
create table Config_OtherChargeRates (
    OtherCharge_ID serial primary key,
    OtherCharge_MasterID bigint,
    OtherCharge_CompanyID varchar(20),
    OtherCharge_ExchangeSegmentID bigint,
    OtherCharge_ChargeGroupID varchar(20),
    OtherCharge_ApplicableFrom timestamp,
    OtherCharge_ApplicableUntil timestamp,
    OtherCharge_Rate numeric(18,6),
    OtherCharge_SlabID varchar(20),
    OtherCharge_STApplicable varchar(5),
    OtherCharge_ApplicableFor varchar(20),
    OtherCharge_GnAcCodeClient varchar(20),
    OtherCharge_GnAcCodeCharge varchar(20),
    OtherCharge_SbAcCodeCharge varchar(20),
    OtherCharge_GnAcCodeST varchar(20),
    OtherCharge_SbAcCodeST varchar(20),
    OtherCharge_CreateUser integer,
    OtherCharge_CreateDateTime timestamp,
    OtherCharge_ModifyUser integer,
    OtherCharge_ModifyDateTime timestamp
);
create table Config_OtherChargeRates_Log (like Config_OtherChargeRates);
alter table Config_OtherChargeRates_Log alter column OtherCharge_ID drop default, add column OtherCharge_Status varchar(1);

-- Stamp duty rates (stamp). ApplicableState "All" is kept as '': the page compares it with ''
-- (SQL Server reads that as 0) and writes it as '0'.
create table Config_StampDuty (
    StampDuty_ID serial primary key,
    StampDuty_CompanyID varchar(20),
    StampDuty_ExchangeSegmentID integer,
    StampDuty_ChargeGroupID varchar(20),
    StampDuty_ApplicableState varchar(20),
    StampDuty_DateFrom timestamp,
    StampDuty_DateTo timestamp,
    StampDuty_CalBasis varchar(30),
    StampDuty_RateCLDel numeric(18,6),
    StampDuty_MinCLDel numeric(18,6),
    StampDuty_MaxCLDel numeric(18,6),
    StampDuty_RateCLSqr numeric(18,6),
    StampDuty_MinCLSqr numeric(18,6),
    StampDuty_MaxCLSqr numeric(18,6),
    StampDuty_RatePRODel numeric(18,6),
    StampDuty_MinPRODel numeric(18,6),
    StampDuty_MaxPRODel numeric(18,6),
    StampDuty_RatePROSqr numeric(18,6),
    StampDuty_MinPROSqr numeric(18,6),
    StampDuty_MaxPROSqr numeric(18,6),
    StampDuty_CntrSlabMultiple numeric(18,6),
    StampDuty_SlabAmount numeric(18,6),
    StampDuty_MinCntr numeric(18,6),
    StampDuty_MaxCntr numeric(18,6),
    StampDuty_RateCLFut numeric(18,6),
    StampDuty_MinCLFut numeric(18,6),
    StampDuty_MaxCLFut numeric(18,6),
    StampDuty_RatePROFut numeric(18,6),
    StampDuty_MinPROFut numeric(18,6),
    StampDuty_MaxPROFut numeric(18,6),
    StampDuty_OptBasis varchar(20),
    StampDuty_RateCLOpt numeric(18,6),
    StampDuty_MinCLOpt numeric(18,6),
    StampDuty_MaxCLOpt numeric(18,6),
    StampDuty_RatePROOpt numeric(18,6),
    StampDuty_MinPROOpt numeric(18,6),
    StampDuty_MaxPROOpt numeric(18,6),
    StampDuty_FSBasis varchar(20),
    StampDuty_RateCLFS numeric(18,6),
    StampDuty_MinCLFS numeric(18,6),
    StampDuty_MaxCLFS numeric(18,6),
    StampDuty_RatePROFS numeric(18,6),
    StampDuty_MinPROFS numeric(18,6),
    StampDuty_MaxPROFS numeric(18,6),
    StampDuty_STApplicable varchar(5),
    StampDuty_ApplicableFor varchar(20),
    StampDuty_GnAcCode varchar(20),
    StampDuty_SbAcCode varchar(20),
    StampDuty_GnAcCodeST varchar(20),
    StampDuty_SbAcCodeST varchar(20),
    StampDuty_CreateUser integer,
    StampDuty_CreateDateTime timestamp,
    StampDuty_ModifyUser integer,
    StampDuty_ModifyDateTime timestamp,
    StampDuty_SQCntrSlabMultiple numeric(18,6),
    StampDuty_SQSlabAmount numeric(18,6),
    StampDuty_SQMinCntr numeric(18,6),
    StampDuty_SQMaxCntr numeric(18,6)
);
create table Config_StampDuty_Log (like Config_StampDuty);
alter table Config_StampDuty_Log add column StampDuty_Status varchar(1);
create function stampduty_allstates() returns trigger language plpgsql as $$
begin
    if new.StampDuty_ApplicableState = '0' then
        new.StampDuty_ApplicableState := '';
    end if;
    return new;
end
$$;
create trigger stampduty_allstates before insert or update on Config_StampDuty for each row execute function stampduty_allstates();

-- Global settings by segment (GS_DEBUGSTATE: 1 writes the trade imports' debug file)
create table tbl_master_globalSettings (
    gs_SegmentID integer,
    gs_Name varchar(50),
    gs_Value integer
);

-- CDSL clients, ISINs, holdings, bills and holding charges (cdslImportHolding)
create table Master_ISIN (
    ISIN_Code varchar(12) primary key,
    ISIN_Name varchar(100)
);
create table Master_CdslClients (
    CdslClients_DPID varchar(8),
    CdslClients_BOID varchar(8),
    CdslClients_FirstHolderName varchar(100),
    CdslClients_SecondHolderName varchar(100),
    CdslClients_FirstHolderPAN varchar(10),
    CdslClients_SecondHolderPan varchar(10),
    CdslClients_BOAddress1 varchar(100),
    CdslClients_BOAddress2 varchar(100),
    CdslClients_BOAddress3 varchar(100),
    CdslClients_BOCity varchar(50),
    CdslClients_BOState varchar(50),
    CdslClients_BOCountry varchar(50),
    CdslClients_BOPinCode varchar(10),
    CdslClients_BOPhone varchar(20),
    CdslClients_BOPermanentPhone varchar(20),
    CdslClients_EmailID varchar(100),
    CdslClients_AccountStatus varchar(20),
    CdslClients_BOSubStatus varchar(30),
    CdslClients_AccountCategory varchar(30),
    CdslClients_AccountOpeningDate timestamp,
    CdslClients_AccountClosSuspDate timestamp,
    CdslClients_BranchID integer,
    CdslClients_GroupCode varchar(20),
    primary key (CdslClients_DPID, CdslClients_BOID)
);
create table Trans_CdslHolding (
    CdslHolding_DateTime timestamp,
    CdslHolding_DPID varchar(8),
    CdslHolding_BOID varchar(8),
    CdslHolding_ISIN varchar(12),
    CdslHolding_Quantity numeric(18,3),
    CdslHolding_Free numeric(18,3),
    CdslHolding_Pledged numeric(18,3),
    CdslHolding_LockIn numeric(18,3),
    CdslHolding_Earmarked numeric(18,3),
    CdslHolding_Price numeric(18,4),
    CdslHolding_CreateUser integer
);
create table Trans_CdslBilling (
    Billing_DPID varchar(8),
    Billing_Month date,
    Billing_BillNo varchar(30)
);
create table Config_DPHoldingCharge (
    DPHoldingCharge_DPID varchar(8) primary key,
    DPHoldingCharge_RatePercent numeric(10,4),
    DPHoldingCharge_Minimum numeric(18,2)
);
create table Trans_CdslHoldingCharges (
    HoldingCharge_Month date,
    HoldingCharge_DPID varchar(8),
    HoldingCharge_BOID varchar(8),
    HoldingCharge_HoldingValue numeric(20,2),
    HoldingCharge_Charge numeric(18,2),
    HoldingCharge_BillNo varchar(30)
);

-- Clients' and brokers' trading codes on an exchange segment ("NSE - FO") (TradeEntry lookups)
create table tbl_master_contactExchange (
    crg_cntID varchar(20),
    crg_exchange varchar(30),
    crg_tcode varchar(20),
    crg_suspensionDate timestamp
);

-- Customer trades entered through TradeEntry, and the charges Trade_Processing computes on them
create table Trans_CustomerTrades (
    CustomerTrades_ID serial primary key,
    CustomerTrades_CompanyID varchar(20),
    CustomerTrades_SegmentID integer,
    CustomerTrades_ExchangeSegment varchar(20),
    CustomerTrades_FinYear varchar(20),
    CustomerTrades_SettNo varchar(7),
    CustomerTrades_SettType varchar(1),
    CustomerTrades_TradeDate date,
    CustomerTrades_OrderNo varchar(30),
    CustomerTrades_TradeNo varchar(30),
    CustomerTrades_SeriesID varchar(20),
    CustomerTrades_Instrument varchar(50),
    CustomerTrades_Quantity numeric(18,4),
    CustomerTrades_MarketRate numeric(18,4),
    CustomerTrades_BoughtFrom varchar(10),
    CustomerTrades_BoughtFromID varchar(50),
    CustomerTrades_BoughtFromName varchar(150),
    CustomerTrades_BoughtFromTCode varchar(20),
    CustomerTrades_BoughtFromHidden varchar(100),
    CustomerTrades_SoldTo varchar(10),
    CustomerTrades_SoldToID varchar(50),
    CustomerTrades_SoldToName varchar(150),
    CustomerTrades_SoldToTCode varchar(20),
    CustomerTrades_SoldToHidden varchar(100),
    CustomerTrades_Brokerage varchar(20),
    CustomerTrades_TradeCategory varchar(20),
    CustomerTrades_EffectiveDate timestamp,
    CustomerTrades_EntryType varchar(2),
    CustomerTrades_Processed boolean default false,
    CustomerTrades_CreateUser integer
);
create table Trans_TradeCharges (
    TradeCharges_TradeID integer references Trans_CustomerTrades(CustomerTrades_ID) on delete cascade,
    TradeCharges_Turnover numeric(20,4),
    TradeCharges_OtherCharges numeric(18,4),
    TradeCharges_StampDuty numeric(18,4),
    TradeCharges_IPFT numeric(18,4),
    TradeCharges_CreateUser integer,
    TradeCharges_CreateDateTime timestamp
);

-- NSDL clients, holdings and ISIN prices, client ledger, signatures, bills (frmNsdlQBR_ClientRelated)
create table Master_NsdlClients (
    NsdlClients_BenAccountID varchar(8) primary key,
    NsdlClients_DPID varchar(8),
    NsdlClients_BenFirstHolderName varchar(100),
    NsdlClients_BenSecondHolderName varchar(100),
    NsdlClients_FirstHolderPAN varchar(10),
    NsdlClients_SecondHolderPAN varchar(10),
    NsdlClients_BenType varchar(30),
    NsdlClients_BenSubType varchar(30),
    NsdlClients_BeneficiaryStatus varchar(20),
    NsdlClients_FirstHolderAdd1 varchar(100),
    NsdlClients_FirstHolderAdd2 varchar(100),
    NsdlClients_FirstHolderAdd3 varchar(100),
    NsdlClients_FirstHolderAdd4 varchar(100),
    NsdlClients_FirstHolderPinCode varchar(10),
    NsdlClients_FirstHolderPhone varchar(20),
    NsdlClients_FirstHolderMobile varchar(20),
    NsdlClients_FirstHolderEmail varchar(100),
    NsdlClients_AccountOpeningDate timestamp,
    NsdlClients_AccountClosureDate timestamp,
    NsdlClients_BranchID integer,
    NsdlClients_GroupCode varchar(20)
);
create table Trans_NsdlHolding (
    NsdlHolding_Date date,
    NsdlHolding_BenAccountID varchar(8),
    NsdlHolding_ISIN varchar(12),
    NsdlHolding_Quantity numeric(18,3)
);
create table Trans_ISINPrices (
    ISINPrice_ISIN varchar(12),
    ISINPrice_Date date,
    ISINPrice_Price numeric(18,4)
);
create table Trans_AccountsLedger (
    AccountsLedger_MainAccountID varchar(20),
    AccountsLedger_SubAccountID varchar(20),
    AccountsLedger_TransactionDate timestamp,
    AccountsLedger_AmountDr numeric(18,2) default 0,
    AccountsLedger_AmountCr numeric(18,2) default 0,
    AccountsLedger_ExchangeSegmentID integer,
    AccountsLedger_CompanyID varchar(20),
    AccountsLedger_Narration varchar(200)
);
create table Master_ClientSignatures (
    Signature_Depository varchar(4),
    Signature_AccountID varchar(8),
    Signature_Holder varchar(10),
    Signature_Name varchar(100),
    Signature_File varchar(100)
);
create table Trans_DPBills (
    DPBill_Depository varchar(4),
    DPBill_AccountID varchar(8),
    DPBill_Date date,
    DPBill_Number varchar(30),
    DPBill_Amount numeric(18,2)
);

-- DP instruction slips, each entered twice (capture 1, and capture 2 on verification) (frm_DoubleCapture)
create table Trans_DPSlips (
    Slip_Depository varchar(4),
    Slip_CaptureNo integer,
    Slip_Number varchar(20),
    Slip_BenAccountID varchar(16),
    Slip_TransactionType varchar(20),
    Slip_MarketType varchar(20),
    Slip_SettlementNumber varchar(20),
    Slip_OtherDPID varchar(16),
    Slip_OtherBenAccountID varchar(16),
    Slip_OtherCMBPID varchar(16),
    Slip_CCCMID varchar(16),
    Slip_OtherMarketType varchar(20),
    Slip_OtherSettlementNumber varchar(20),
    Slip_ISIN varchar(12),
    Slip_Quantity numeric(18,3),
    Slip_TransactionDate date,
    Slip_ExecutionDate date,
    Slip_EntryUserRole varchar(20),
    Slip_EntryDate date
);
