-- Stored procedures of this part of the back office, as PostgreSQL functions (the SQL Server
-- stand-in calls a procedure as the function of that name, parameters by name).

-- The non-blank lines of a file the pages copied to SaveCSVsql, split on commas.
create or replace function csv_rows(filepath text) returns table(f text[]) language sql as $$
    select string_to_array(trim(both E'\r' from line), ',')
    from string_to_table(pg_read_file(filepath), E'\n') as line
    where trim(both E'\r ' from line) <> ''
$$;

-- NSE F&O orders file: OrderNumber,OrderDateTime,ClientCode,Symbol,ExpiryDate,StrikePrice,OptionType,BuySell,Quantity,Price
create or replace function Import_NSEFO_Orders(company_id text, segmentid text, modifyuser text, filepath text)
returns void language sql as $$
    insert into Trans_NSEFOOrders (NSEFOOrders_CompanyID, NSEFOOrders_SegmentID, NSEFOOrders_OrderNumber, NSEFOOrders_OrderDateTime,
        NSEFOOrders_ClientCode, NSEFOOrders_Symbol, NSEFOOrders_ExpiryDate, NSEFOOrders_StrikePrice, NSEFOOrders_OptionType,
        NSEFOOrders_BuySell, NSEFOOrders_Quantity, NSEFOOrders_Price, NSEFOOrders_CreateUser, NSEFOOrders_CreateDateTime)
    select company_id, segmentid::integer, trim(f[1]), trim(f[2])::timestamp, trim(f[3]), trim(f[4]), nullif(trim(f[5]), '')::date,
        nullif(trim(f[6]), '')::numeric, nullif(trim(f[7]), ''), upper(trim(f[8])), trim(f[9])::numeric, trim(f[10])::numeric,
        modifyuser::integer, localtimestamp
    from csv_rows(filepath)
$$;

-- CTT file: TradeDate,TradeNumber,OrderNumber,ClientCode,Symbol,BuySell,Quantity,Price.
-- ($5 is the company: its parameter name is also a column's.)
-- Module InsertCTT: the private trades of the company and segment on the file's dates give way to the file's trades.
create or replace function Import_CTT_ACE(module text, filepath text, modifyuser text, excsegmt text, exchangetrades_companyid text)
returns void language plpgsql as $$
#variable_conflict use_column
begin
    if module <> 'InsertCTT' then
        return;
    end if;
    delete from Trans_ExchangeTrades
    where ExchangeTrades_CompanyID = $5 and ExchangeTrades_SegmentID = excsegmt::integer
        and ExchangeTrades_Source = 'PRIVATE' and ExchangeTrades_TradeDate in (select trim(f[1])::date from csv_rows(filepath));
    insert into Trans_ExchangeTrades (ExchangeTrades_CompanyID, ExchangeTrades_SegmentID, ExchangeTrades_TradeDate,
        ExchangeTrades_TradeNumber, ExchangeTrades_OrderNumber, ExchangeTrades_ClientCode, ExchangeTrades_Symbol,
        ExchangeTrades_BuySell, ExchangeTrades_Quantity, ExchangeTrades_Price, ExchangeTrades_Source,
        ExchangeTrades_CreateUser, ExchangeTrades_CreateDateTime)
    select $5, excsegmt::integer, trim(f[1])::date, trim(f[2]), trim(f[3]), trim(f[4]), trim(f[5]),
        upper(trim(f[6])), trim(f[7])::numeric, trim(f[8])::numeric, 'CTT', modifyuser::integer, localtimestamp
    from csv_rows(filepath);
end
$$;

-- A date in a procedure's text parameter: '' or null is none.
create or replace function to_datetime(value text) returns timestamp language sql immutable as $$
    select nullif(trim(value), '')::timestamp
$$;

-- F&O product details by Module: SelExchange (series), SelCropAction (corporate actions),
-- SelDailyStatForFo (daily statistics between FromDt and ToDt, of expiry ExpDt and strike ESP),
-- SelExpDateFrmEquity (the product's expiries), SelStrickPrFrmEquity (strike prices of an expiry).
-- ExchSegmentID '0' means every exchange segment.
create or replace function SP_EQTY_NEW(module text, productid text default null, exchsegmentid text default null,
    fromdt text default null, todt text default null, expdt text default null, esp text default null)
returns setof refcursor language plpgsql as $$
declare
    result refcursor := 'sp_eqty_new';
begin
    if module = 'SelExchange' then
        open result for
            select Equity_SeriesID, Equity_TickerSymbol, Equity_FOIdentifier, Equity_Series, Equity_StrikePrice, Equity_TradingLot,
                Equity_TradingUOM, Equity_DeliveryLot, Equity_DeliveryUOM, Equity_PriceUnits, Equity_PriceUOM, Equity_EffectUntil
            from Master_Equity
            where Equity_ProductID = productid::integer and (coalesce(exchsegmentid, '0') = '0' or Equity_ExchSegmentID = exchsegmentid::integer)
            order by Equity_EffectUntil, Equity_SeriesID;
    elsif module = 'SelCropAction' then
        open result for
            select CorporateAction_Type, CorporateAction_Ratio, CorporateAction_RecordDate, CorporateAction_ExDate, CorporateAction_Remarks
            from Master_CorporateActions where CorporateAction_ProductID = productid::integer
            order by CorporateAction_ExDate desc;
    elsif module = 'SelDailyStatForFo' then
        open result for
            select DailyStat_DateTime, Equity_TickerSymbol, Equity_StrikePrice, DailyStat_Open, DailyStat_High, DailyStat_Low, DailyStat_Close,
                DailyStat_SettlementPrice, DailyStat_OpenInterest, DailyStat_TradedQuantity
            from Trans_DailyStatistics join Master_Equity on Equity_SeriesID = DailyStat_ProductSeriesID
            where Equity_ProductID = productid::integer
                and (to_datetime(fromdt) is null or DailyStat_DateTime >= to_datetime(fromdt))
                and (to_datetime(todt) is null or DailyStat_DateTime < to_datetime(todt) + interval '1 day')
                and (to_datetime(expdt) is null or Equity_EffectUntil::date = to_datetime(expdt)::date)
                and (nullif(trim(esp), '') is null or Equity_StrikePrice = esp::numeric)
            order by DailyStat_DateTime, Equity_TickerSymbol;
    elsif module = 'SelExpDateFrmEquity' then
        open result for
            select to_char(Equity_EffectUntil, 'DD Mon YYYY') as Equity_EffectUntil
            from Master_Equity where Equity_ProductID = productid::integer and Equity_EffectUntil is not null
            group by Equity_EffectUntil order by Master_Equity.Equity_EffectUntil;
    elsif module = 'SelStrickPrFrmEquity' then
        open result for
            select distinct Equity_StrikePrice from Master_Equity
            where Equity_ProductID = productid::integer and Equity_StrikePrice is not null
                and Equity_EffectUntil::date = to_datetime(expdt)::date
            order by Equity_StrikePrice;
    else
        raise exception 'SP_EQTY_NEW: unknown module %', module;
    end if;
    return next result;
end
$$;

-- Removes a brokerage setup of the company, client (customer, group or broker) and segment.
create or replace function BrokerageMain_Delete(brokeragemain_id text, company text, client text, segment text)
returns void language sql as $$
    delete from Config_BrokerageMain
    where Config_BrokerageMain.BrokerageMain_ID = $1::integer and BrokerageMain_CompanyID = $2
        and BrokerageMain_CustomerID = $3 and BrokerageMain_SegmentID = $4::integer
$$;

-- T-SQL's conversions of a text value: '' (or blank) is 0 as a number and 1900-01-01 as a date.
create or replace function sql_number(value text) returns numeric language sql immutable as $$
    select coalesce(nullif(trim(value), ''), '0')::numeric
$$;
create or replace function sql_datetime(value text) returns timestamp language sql immutable as $$
    select coalesce(nullif(trim(value), ''), '1900-01-01')::timestamp
$$;

-- A new other-charge rate; ResultId gives its id.
create or replace function OtherChargeInsert(othercharge_exchangesegmentid text, othercharge_companyid text, othercharge_slabid text,
    othercharge_masterid text, othercharge_applicablefrom text, othercharge_rate text, othercharge_stapplicable text,
    othercharge_applicablefor text, othercharge_gnaccodeclient text, othercharge_gnaccodecharge text, othercharge_sbaccodecharge text,
    othercharge_gnaccodest text, othercharge_sbaccodest text, othercharge_createuser text, othercharge_createdatetime text,
    othercharge_modifyuser text, othercharge_chargegroupid text, inout resultid bigint default null)
language sql as $$
    insert into Config_OtherChargeRates (OtherCharge_MasterID, OtherCharge_CompanyID, OtherCharge_ExchangeSegmentID, OtherCharge_ChargeGroupID,
        OtherCharge_ApplicableFrom, OtherCharge_Rate, OtherCharge_SlabID, OtherCharge_STApplicable, OtherCharge_ApplicableFor,
        OtherCharge_GnAcCodeClient, OtherCharge_GnAcCodeCharge, OtherCharge_SbAcCodeCharge, OtherCharge_GnAcCodeST, OtherCharge_SbAcCodeST,
        OtherCharge_CreateUser, OtherCharge_CreateDateTime, OtherCharge_ModifyUser)
    values (sql_number(othercharge_masterid), othercharge_companyid, sql_number(othercharge_exchangesegmentid), othercharge_chargegroupid,
        sql_datetime(othercharge_applicablefrom), sql_number(othercharge_rate), othercharge_slabid, othercharge_stapplicable,
        othercharge_applicablefor,
        othercharge_gnaccodeclient, othercharge_gnaccodecharge, othercharge_sbaccodecharge, othercharge_gnaccodest, othercharge_sbaccodest,
        sql_number(othercharge_createuser), sql_datetime(othercharge_createdatetime), sql_number(othercharge_modifyuser))
    returning OtherCharge_ID
$$;

-- A new stamp duty rate.
create or replace function StampInsert(stampduty_companyid text, stampduty_applicablestate text, stampduty_exchangesegmentid text,
        stampduty_datefrom text, stampduty_calbasis text, stampduty_ratecldel text, stampduty_mincldel text, stampduty_maxcldel text,
        stampduty_rateclsqr text, stampduty_minclsqr text, stampduty_maxclsqr text, stampduty_rateprodel text, stampduty_minprodel text,
        stampduty_maxprodel text, stampduty_rateprosqr text, stampduty_minprosqr text, stampduty_maxprosqr text, stampduty_cntrslabmultiple
        text, stampduty_slabamount text, stampduty_mincntr text, stampduty_maxcntr text, stampduty_rateclfut text, stampduty_minclfut text,
        stampduty_maxclfut text, stampduty_rateprofut text, stampduty_minprofut text, stampduty_maxprofut text, stampduty_rateclopt text,
        stampduty_minclopt text, stampduty_maxclopt text, stampduty_rateproopt text, stampduty_minproopt text, stampduty_maxproopt text,
        stampduty_rateclfs text, stampduty_minclfs text, stampduty_maxclfs text, stampduty_rateprofs text, stampduty_minprofs text,
        stampduty_maxprofs text, stampduty_sqcntrslabmultiple text, stampduty_sqslabamount text, stampduty_sqmincntr text,
        stampduty_sqmaxcntr text, stampduty_fsbasis text, stampduty_optbasis text, stampduty_stapplicable text, stampduty_applicablefor
        text, stampduty_gnaccode text, stampduty_sbaccode text, stampduty_gnaccodest text, stampduty_sbaccodest text, stampduty_createuser
        text, stampduty_createdatetime text, stampduty_modifyuser text, stampduty_chargegroupid text)
returns void language sql as $$
    insert into Config_StampDuty (StampDuty_CompanyID, StampDuty_ApplicableState, StampDuty_ExchangeSegmentID, StampDuty_DateFrom,
        StampDuty_CalBasis, StampDuty_RateCLDel, StampDuty_MinCLDel, StampDuty_MaxCLDel, StampDuty_RateCLSqr, StampDuty_MinCLSqr,
        StampDuty_MaxCLSqr, StampDuty_RatePRODel, StampDuty_MinPRODel, StampDuty_MaxPRODel, StampDuty_RatePROSqr, StampDuty_MinPROSqr,
        StampDuty_MaxPROSqr, StampDuty_CntrSlabMultiple, StampDuty_SlabAmount, StampDuty_MinCntr, StampDuty_MaxCntr, StampDuty_RateCLFut,
        StampDuty_MinCLFut, StampDuty_MaxCLFut, StampDuty_RatePROFut, StampDuty_MinPROFut, StampDuty_MaxPROFut, StampDuty_RateCLOpt,
        StampDuty_MinCLOpt, StampDuty_MaxCLOpt, StampDuty_RatePROOpt, StampDuty_MinPROOpt, StampDuty_MaxPROOpt, StampDuty_RateCLFS,
        StampDuty_MinCLFS, StampDuty_MaxCLFS, StampDuty_RatePROFS, StampDuty_MinPROFS, StampDuty_MaxPROFS, StampDuty_SQCntrSlabMultiple,
        StampDuty_SQSlabAmount, StampDuty_SQMinCntr, StampDuty_SQMaxCntr, StampDuty_FSBasis, StampDuty_OptBasis, StampDuty_STApplicable,
        StampDuty_ApplicableFor, StampDuty_GnAcCode, StampDuty_SbAcCode, StampDuty_GnAcCodeST, StampDuty_SbAcCodeST, StampDuty_CreateUser,
        StampDuty_CreateDateTime, StampDuty_ModifyUser, StampDuty_ChargeGroupID)
    values (stampduty_companyid, stampduty_applicablestate, sql_number(stampduty_exchangesegmentid), sql_datetime(stampduty_datefrom),
        stampduty_calbasis, sql_number(stampduty_ratecldel), sql_number(stampduty_mincldel), sql_number(stampduty_maxcldel),
        sql_number(stampduty_rateclsqr), sql_number(stampduty_minclsqr), sql_number(stampduty_maxclsqr), sql_number(stampduty_rateprodel),
        sql_number(stampduty_minprodel), sql_number(stampduty_maxprodel), sql_number(stampduty_rateprosqr), sql_number(stampduty_minprosqr),
        sql_number(stampduty_maxprosqr), sql_number(stampduty_cntrslabmultiple), sql_number(stampduty_slabamount),
        sql_number(stampduty_mincntr), sql_number(stampduty_maxcntr), sql_number(stampduty_rateclfut), sql_number(stampduty_minclfut),
        sql_number(stampduty_maxclfut), sql_number(stampduty_rateprofut), sql_number(stampduty_minprofut), sql_number(stampduty_maxprofut),
        sql_number(stampduty_rateclopt), sql_number(stampduty_minclopt), sql_number(stampduty_maxclopt), sql_number(stampduty_rateproopt),
        sql_number(stampduty_minproopt), sql_number(stampduty_maxproopt), sql_number(stampduty_rateclfs), sql_number(stampduty_minclfs),
        sql_number(stampduty_maxclfs), sql_number(stampduty_rateprofs), sql_number(stampduty_minprofs), sql_number(stampduty_maxprofs),
        sql_number(stampduty_sqcntrslabmultiple), sql_number(stampduty_sqslabamount), sql_number(stampduty_sqmincntr),
        sql_number(stampduty_sqmaxcntr), stampduty_fsbasis, stampduty_optbasis, stampduty_stapplicable, stampduty_applicablefor,
        stampduty_gnaccode, stampduty_sbaccode, stampduty_gnaccodest, stampduty_sbaccodest, sql_number(stampduty_createuser),
        sql_datetime(stampduty_createdatetime), sql_number(stampduty_modifyuser), stampduty_chargegroupid)
$$;

create or replace function GetGlobalSettingsValue(segment text, setting text) returns integer language sql as $$
    select coalesce((select gs_Value from tbl_master_globalSettings where gs_SegmentID = segment::integer and gs_Name = setting), 0)
$$;

-- A trades file (TradeDate,TradeNumber,OrderNumber,ClientCode,Symbol,BuySell,Quantity,Price) for the company and
-- segment, as the 11 file kinds of Frm_ARBETRADES import it. Three result sets: the summary (or one message row
-- with LOCKED, EXPIRED or ERROR), the file's clients missing from the masters, its products missing from them.
-- ReImport 'Y' replaces the file's trades; Delete 'Y' removes them and gives one message row.
create or replace function import_trades(filepath text, modifyuser text, excsegmt text, companyid text, lcktradedate text,
    expiredate text, reimport text, "delete" text)
returns setof refcursor language plpgsql as $$
#variable_conflict use_column
declare
    fname text := regexp_replace(filepath, '^.*[/\\]', '');
    summary refcursor := 'summary';
    clients refcursor := 'clients';
    products refcursor := 'products';
    deleted integer;
    message text;
begin
    if "delete" = 'Y' then
        delete from Trans_ExchangeTrades where ExchangeTrades_FileName = fname and ExchangeTrades_CompanyID = $4
            and ExchangeTrades_SegmentID = excsegmt::integer and ExchangeTrades_Source = 'FILE';
        get diagnostics deleted = row_count;
        message := deleted || ' trades of ' || fname || ' deleted';
    elsif exists (select 1 from csv_rows(filepath) where trim(f[1])::date <= lcktradedate::date) then
        message := 'LOCKED: trades on or before ' || to_char(lcktradedate::date, 'DD Mon YYYY') || ' are locked';
    elsif exists (select 1 from csv_rows(filepath) where trim(f[1])::date > expiredate::date) then
        message := 'EXPIRED: the contract expired on ' || to_char(expiredate::date, 'DD Mon YYYY');
    elsif reimport <> 'Y' and exists (select 1 from Trans_ExchangeTrades where ExchangeTrades_FileName = fname
            and ExchangeTrades_CompanyID = $4 and ExchangeTrades_SegmentID = excsegmt::integer and ExchangeTrades_Source = 'FILE') then
        message := 'ERROR: ' || fname || ' is already imported; choose Re-Import';
    end if;
    if message is not null then
        open summary for select message as Message;
        open clients for select null::text as ClientCode where false;
        open products for select null::text as Symbol where false;
    else
        delete from Trans_ExchangeTrades where ExchangeTrades_FileName = fname and ExchangeTrades_CompanyID = $4
            and ExchangeTrades_SegmentID = excsegmt::integer and ExchangeTrades_Source = 'FILE';
        insert into Trans_ExchangeTrades (ExchangeTrades_CompanyID, ExchangeTrades_SegmentID, ExchangeTrades_TradeDate,
            ExchangeTrades_TradeNumber, ExchangeTrades_OrderNumber, ExchangeTrades_ClientCode, ExchangeTrades_Symbol,
            ExchangeTrades_BuySell, ExchangeTrades_Quantity, ExchangeTrades_Price, ExchangeTrades_Source, ExchangeTrades_FileName,
            ExchangeTrades_CreateUser, ExchangeTrades_CreateDateTime)
        select $4, excsegmt::integer, trim(f[1])::date, trim(f[2]), trim(f[3]), trim(f[4]), trim(f[5]), upper(trim(f[6])),
            trim(f[7])::numeric, trim(f[8])::numeric, 'FILE', fname, modifyuser::integer, localtimestamp
        from csv_rows(filepath);
        open summary for
            select ExchangeTrades_TradeDate as "TradeDate", ExchangeTrades_Symbol as "Symbol", count(*) as "Trades",
                sum(ExchangeTrades_Quantity) as "Quantity", sum(ExchangeTrades_Quantity * ExchangeTrades_Price) as "TradeValue"
            from Trans_ExchangeTrades where ExchangeTrades_FileName = fname and ExchangeTrades_CompanyID = $4
                and ExchangeTrades_SegmentID = excsegmt::integer and ExchangeTrades_Source = 'FILE'
            group by ExchangeTrades_TradeDate, ExchangeTrades_Symbol order by 1, 2;
        open clients for
            select distinct trim(f[4]) as "ClientCode" from csv_rows(filepath)
            where not exists (select 1 from tbl_master_contact where cnt_UCC = trim(f[4])) order by 1;
        open products for
            select distinct trim(f[5]) as "Symbol" from csv_rows(filepath)
            where not exists (select 1 from Master_Products where Products_ShortName = trim(f[5])) order by 1;
    end if;
    return next summary;
    return next clients;
    return next products;
end
$$;

-- The 11 file kinds of Frm_ARBETRADES, one procedure each, all with the body above.
do $$
declare
    procedure text;
begin
    foreach procedure in array array['Import_CYNONEX_ATIN', 'Import_CYNONEX_Aarna', 'Import_CYNONEX_INBX', 'Import_CYNONEX_DGCX', 'Import_Orient_Trades_CYNONEX', 'Import_CYNONEX_EDF40', 'Import_MCX_Trades_CYNONEX', 'Import_CYNONEX_CQG', 'Import_CYNONEX_Stonex', 'Import_CYNONEX_Iress', 'Import_CYNONEX_OpenTrades'] loop
        execute format('create or replace function %s(filepath text, modifyuser text, excsegmt text, companyid text, lcktradedate text, '
            'expiredate text, reimport text, "delete" text) returns setof refcursor language sql as $body$ '
            'select import_trades($1, $2, $3, $4, $5, $6, $7, $8) $body$', procedure);
    end loop;
end
$$;

-- Scrip code file (ScripCode,Symbol), Module NSECL_CODES: each code set on the product of that symbol.
-- A message row, then the codes whose symbol is no product's.
create or replace function Update_NSECL_ScripCodes(module text, filepath text, modifyuser text)
returns setof refcursor language plpgsql as $$
declare
    message refcursor := 'message';
    missing refcursor := 'missing';
    mapped integer;
begin
    update Master_Products set Products_NSECLCode = trim(f[1])
    from csv_rows(filepath) where upper(Products_ShortName) = upper(trim(f[2]));
    get diagnostics mapped = row_count;
    open message for select mapped || ' scrip codes mapped' as Message;
    open missing for
        select trim(f[1]) as "ScripCode", trim(f[2]) as "Symbol" from csv_rows(filepath)
        where not exists (select 1 from Master_Products where upper(Products_ShortName) = upper(trim(f[2])));
    return next message;
    return next missing;
end
$$;

-- CDSL holding: the holding times already imported.
create or replace function cdslHoldingCheck(id text) returns table(holdingtime timestamp) language sql as $$
    select distinct CdslHolding_DateTime from Trans_CdslHolding
$$;

-- CDSL holding CSV made by the page (DPID,BOID,ISIN,Quantity,Free,Pledged,LockIn,Earmarked,Price[,...]) at the
-- holding time: rows of known clients and ISINs stored (Status 1 replaces that time's holding).
-- One row: records inserted, client mismatches, ISIN mismatches.
create or replace function SP_Import_CdslHolding(filepath text, module text, modifyuser text, status text, "time" text)
returns table(Inserted integer, ClientMismatch integer, ISINMismatch integer) language plpgsql as $$
#variable_conflict use_column
begin
    if status = '1' then
        delete from Trans_CdslHolding where CdslHolding_DateTime = "time"::timestamp;
    end if;
    insert into Trans_CdslHolding (CdslHolding_DateTime, CdslHolding_DPID, CdslHolding_BOID, CdslHolding_ISIN, CdslHolding_Quantity,
        CdslHolding_Free, CdslHolding_Pledged, CdslHolding_LockIn, CdslHolding_Earmarked, CdslHolding_Price, CdslHolding_CreateUser)
    select "time"::timestamp, trim(f[1]), trim(f[2]), trim(f[3]), sql_number(f[4]), sql_number(f[5]), sql_number(f[6]),
        sql_number(f[7]), sql_number(f[8]), sql_number(f[9]), modifyuser::integer
    from csv_rows(filepath)
    where exists (select 1 from Master_CdslClients where CdslClients_DPID = trim(f[1]) and CdslClients_BOID = trim(f[2]))
        and exists (select 1 from Master_ISIN where ISIN_Code = trim(f[3]));
    get diagnostics Inserted = row_count;
    select count(*) into ClientMismatch from csv_rows(filepath)
    where not exists (select 1 from Master_CdslClients where CdslClients_DPID = trim(f[1]) and CdslClients_BOID = trim(f[2]));
    select count(*) into ISINMismatch from csv_rows(filepath) where not exists (select 1 from Master_ISIN where ISIN_Code = trim(f[3]));
    return next;
end
$$;

-- 1 when the month of the date is billed for the DP, else 0.
create or replace function cdsl_ISBilledMonth(currentdate text, dpid text) returns table(Billed integer) language sql as $$
    select case when exists (select 1 from Trans_CdslBilling where Billing_DPID = dpid
        and date_trunc('month', Billing_Month) = date_trunc('month', currentdate::timestamp)) then 1 else 0 end
$$;

-- The DP's holding charges of the month of the holding time, computed anew from that holding: the DP's
-- rate (percent of the holding value), at least its minimum, one bill number a client.
create or replace function Cdsl_HoldingChargeCalculation(month text, companyid text, dpid text, segmentid text, depository text,
    holdingtime text, billnofinyear text)
returns void language sql as $$
    delete from Trans_CdslHoldingCharges where HoldingCharge_DPID = dpid and HoldingCharge_Month = date_trunc('month', holdingtime::timestamp);
    insert into Trans_CdslHoldingCharges (HoldingCharge_Month, HoldingCharge_DPID, HoldingCharge_BOID, HoldingCharge_HoldingValue,
        HoldingCharge_Charge, HoldingCharge_BillNo)
    select date_trunc('month', holdingtime::timestamp), dpid, CdslHolding_BOID, sum(CdslHolding_Quantity * CdslHolding_Price),
        greatest(round(sum(CdslHolding_Quantity * CdslHolding_Price) * DPHoldingCharge_RatePercent / 100, 2), DPHoldingCharge_Minimum),
        depository || billnofinyear || CdslHolding_BOID
    from Trans_CdslHolding join Config_DPHoldingCharge on DPHoldingCharge_DPID = CdslHolding_DPID
    where CdslHolding_DPID = dpid and CdslHolding_DateTime = holdingtime::timestamp
    group by CdslHolding_BOID, DPHoldingCharge_RatePercent, DPHoldingCharge_Minimum
$$;

-- The text of a child element of a staged TradeEntry record.
create or replace function person_value(person xml, name text) returns text language sql immutable as $$
    select (xpath('/person/' || name || '/text()', person))[1]::text
$$;

-- The saved trades of the settlement and trade date, in the 26 columns TradeEntry reads by position.
create or replace function Fetch_TradeEntry(company text, segmentid text, exchangesegmentid text, exchangesegmentname text, finyear text,
    settno text, setttype text, settdate text, "user" text)
returns setof refcursor language plpgsql as $$
declare
    trades refcursor := 'trades';
begin
    open trades for
        select CustomerTrades_ID, CustomerTrades_CreateUser::text, CustomerTrades_OrderNo, CustomerTrades_TradeNo, CustomerTrades_Instrument,
            CustomerTrades_Quantity, CustomerTrades_MarketRate, CustomerTrades_BoughtFrom, CustomerTrades_BoughtFromName, CustomerTrades_BoughtFromTCode,
            CustomerTrades_SoldTo, CustomerTrades_SoldToName, CustomerTrades_SoldToTCode, CustomerTrades_Brokerage, CustomerTrades_TradeCategory,
            CustomerTrades_EffectiveDate, CustomerTrades_BoughtFromHidden, CustomerTrades_SoldToHidden, CustomerTrades_SeriesID,
            CustomerTrades_BoughtFromID, CustomerTrades_SoldToID, CustomerTrades_EntryType, CustomerTrades_ID::text, '',
            case when CustomerTrades_Processed then 'NoEdit' else 'NULL' end, case when CustomerTrades_Processed then 'NoDelete' else 'NULL' end
        from Trans_CustomerTrades
        where CustomerTrades_CompanyID = company and CustomerTrades_SegmentID = segmentid::integer and CustomerTrades_SettNo = settno
            and CustomerTrades_SettType = setttype and CustomerTrades_TradeDate = settdate::date
        order by 1;
    return next trades;
end
$$;

-- Saves the staged TradeEntry records (PersonXML): EntryMode A inserted, E updated, D deleted (by TransExchangeTradesID1).
create or replace function Insert_TradeEntry(company text, segmentid text, exchangesegment text, finyear text, settno text, setttype text,
    settdate text, "user" text, personxml text)
returns void language plpgsql as $$
declare
    person xml;
    mode text;
begin
    for person in select unnest(xpath('/NewDataSet/person', regexp_replace(personxml, '^\s*<\?xml[^>]*\?>', '')::xml)) loop
        mode := person_value(person, 'EntryMode');
        if mode = 'D' then
            delete from Trans_CustomerTrades where CustomerTrades_ID = person_value(person, 'TransExchangeTradesID1')::integer;
        elsif mode = 'E' then
            update Trans_CustomerTrades set CustomerTrades_OrderNo = person_value(person, 'OrderNoD'), CustomerTrades_TradeNo = person_value(person, 'TradeNoD'),
                CustomerTrades_SeriesID = person_value(person, 'InstrumentHiddenValue'), CustomerTrades_Instrument = person_value(person, 'InstrumentD'),
                CustomerTrades_Quantity = sql_number(person_value(person, 'QuantityD')), CustomerTrades_MarketRate = sql_number(person_value(person, 'MarketRateD')),
                CustomerTrades_BoughtFrom = person_value(person, 'BoughtFromD'), CustomerTrades_BoughtFromID = person_value(person, 'BoughtFromClientHiddenValueD'),
                CustomerTrades_BoughtFromName = person_value(person, 'BoughtFromClientD'), CustomerTrades_BoughtFromTCode = person_value(person, 'BoughtFromClientTCodeD'),
                CustomerTrades_BoughtFromHidden = person_value(person, 'BoughtFromClientHiddenValue'), CustomerTrades_SoldTo = person_value(person, 'SoldToD'),
                CustomerTrades_SoldToID = person_value(person, 'SoldToClientHiddenValueD'), CustomerTrades_SoldToName = person_value(person, 'SoldToClientD'),
                CustomerTrades_SoldToTCode = person_value(person, 'SoldToClientTCodeD'), CustomerTrades_SoldToHidden = person_value(person, 'SoldToClientHiddenValue'),
                CustomerTrades_Brokerage = person_value(person, 'BrokerageD'), CustomerTrades_TradeCategory = person_value(person, 'TradeCategoryD'),
                CustomerTrades_EffectiveDate = to_datetime(person_value(person, 'EffectiveDateD')), CustomerTrades_EntryType = person_value(person, 'EntryType')
            where CustomerTrades_ID = person_value(person, 'TransExchangeTradesID1')::integer;
        elsif mode = 'A' then
            insert into Trans_CustomerTrades (CustomerTrades_CompanyID, CustomerTrades_SegmentID, CustomerTrades_ExchangeSegment, CustomerTrades_FinYear,
                CustomerTrades_SettNo, CustomerTrades_SettType, CustomerTrades_TradeDate, CustomerTrades_OrderNo, CustomerTrades_TradeNo, CustomerTrades_SeriesID,
                CustomerTrades_Instrument, CustomerTrades_Quantity, CustomerTrades_MarketRate, CustomerTrades_BoughtFrom, CustomerTrades_BoughtFromID,
                CustomerTrades_BoughtFromName, CustomerTrades_BoughtFromTCode, CustomerTrades_BoughtFromHidden, CustomerTrades_SoldTo, CustomerTrades_SoldToID,
                CustomerTrades_SoldToName, CustomerTrades_SoldToTCode, CustomerTrades_SoldToHidden, CustomerTrades_Brokerage, CustomerTrades_TradeCategory,
                CustomerTrades_EffectiveDate, CustomerTrades_EntryType, CustomerTrades_CreateUser)
            values (company, segmentid::integer, exchangesegment, finyear, settno, setttype, settdate::date, person_value(person, 'OrderNoD'),
                person_value(person, 'TradeNoD'), person_value(person, 'InstrumentHiddenValue'), person_value(person, 'InstrumentD'),
                sql_number(person_value(person, 'QuantityD')), sql_number(person_value(person, 'MarketRateD')), person_value(person, 'BoughtFromD'),
                person_value(person, 'BoughtFromClientHiddenValueD'), person_value(person, 'BoughtFromClientD'), person_value(person, 'BoughtFromClientTCodeD'),
                person_value(person, 'BoughtFromClientHiddenValue'), person_value(person, 'SoldToD'), person_value(person, 'SoldToClientHiddenValueD'),
                person_value(person, 'SoldToClientD'), person_value(person, 'SoldToClientTCodeD'), person_value(person, 'SoldToClientHiddenValue'),
                person_value(person, 'BrokerageD'), person_value(person, 'TradeCategoryD'), to_datetime(person_value(person, 'EffectiveDateD')),
                person_value(person, 'EntryType'), "user"::integer);
        end if;
    end loop;
end
$$;

-- Processes the settlement's trades of the date: charges on each trade's turnover at the rates in force that day
-- (other charges: the latest rate of each charge; stamp duty: the latest client futures rate; IPFT: the open rate),
-- stored anew, and the trades marked processed.
create or replace function trade_processing_test(trades_segment text, trades_settlementno text, tradedate text, createuser text,
    companyid text, inout returnvalue text default null)
language plpgsql as $$
declare
    day date := tradedate::date;
    other numeric;
    stamp numeric;
    ipft numeric;
    processed integer;
begin
    select coalesce(sum(OtherCharge_Rate), 0) into other from (
        select distinct on (OtherCharge_MasterID) OtherCharge_Rate from Config_OtherChargeRates
        where OtherCharge_CompanyID = companyid and OtherCharge_ExchangeSegmentID = trades_segment::integer and OtherCharge_ApplicableFrom <= day
        order by OtherCharge_MasterID, OtherCharge_ApplicableFrom desc) as latest;
    select coalesce((select StampDuty_RateCLFut from Config_StampDuty where StampDuty_CompanyID = companyid
        and StampDuty_ExchangeSegmentID = trades_segment::integer and StampDuty_DateFrom <= day order by StampDuty_DateFrom desc limit 1), 0) into stamp;
    select coalesce((select IPFTCharge_Rate from Config_IPFTCharge where IPFTCharge_ExchangeSegmentID = trades_segment::integer
        and IPFTCharge_DateFrom <= day and (IPFTCharge_DateTo is null or IPFTCharge_DateTo >= day) order by IPFTCharge_DateFrom desc limit 1), 0) into ipft;
    delete from Trans_TradeCharges where TradeCharges_TradeID in (select CustomerTrades_ID from Trans_CustomerTrades
        where CustomerTrades_CompanyID = companyid and CustomerTrades_SegmentID = trades_segment::integer
            and CustomerTrades_SettNo || CustomerTrades_SettType = trades_settlementno and CustomerTrades_TradeDate = day);
    insert into Trans_TradeCharges
    select CustomerTrades_ID, CustomerTrades_Quantity * CustomerTrades_MarketRate, round(CustomerTrades_Quantity * CustomerTrades_MarketRate * other, 4),
        round(CustomerTrades_Quantity * CustomerTrades_MarketRate * stamp, 4), round(CustomerTrades_Quantity * CustomerTrades_MarketRate * ipft, 4),
        createuser::integer, localtimestamp
    from Trans_CustomerTrades
    where CustomerTrades_CompanyID = companyid and CustomerTrades_SegmentID = trades_segment::integer
        and CustomerTrades_SettNo || CustomerTrades_SettType = trades_settlementno and CustomerTrades_TradeDate = day;
    get diagnostics processed = row_count;
    update Trans_CustomerTrades set CustomerTrades_Processed = true
    where CustomerTrades_CompanyID = companyid and CustomerTrades_SegmentID = trades_segment::integer
        and CustomerTrades_SettNo || CustomerTrades_SettType = trades_settlementno and CustomerTrades_TradeDate = day;
    returnvalue := processed || ' trades of settlement ' || trades_settlementno || ' processed';
end
$$;

-- The last bill and the last slip of a depository account, as the client sheets show them.
create or replace function dp_last_bill(depository text, account text) returns text language sql as $$
    select DPBill_Number || ' (' || to_char(DPBill_Date, 'DD Mon YYYY') || ')' from Trans_DPBills
    where DPBill_Depository = depository and DPBill_AccountID = account order by DPBill_Date desc limit 1
$$;
create or replace function dp_last_transaction(depository text, account text) returns text language sql as $$
    select to_char(max(Slip_ExecutionDate), 'DD Mon YYYY') from Trans_DPSlips where Slip_Depository = depository and Slip_BenAccountID = account
$$;

-- An NSDL client's account sheet (one row) and its signatures, for the user's branches.
create or replace function Sp_Fetch_slipsinwardregister_Data(benaccountid text, exchangesegmentid text, branchid text)
returns setof refcursor language plpgsql as $$
declare
    client refcursor := 'client';
    signatures refcursor := 'signatures';
begin
    open client for
        select coalesce(to_char(NsdlClients_AccountClosureDate, 'DD Mon YYYY'), '01 Jan 1900') as NsdlClients_AccountClosureDate, NsdlClients_BenSubType,
            NsdlClients_BeneficiaryStatus, NsdlClients_BenType, NsdlClients_FirstHolderAdd1, NsdlClients_FirstHolderAdd2, NsdlClients_FirstHolderAdd3,
            NsdlClients_FirstHolderAdd4 as NsdlClients_FristHolderAdd4, NsdlClients_FirstHolderPinCode, NsdlClients_FirstHolderPhone, NsdlClients_FirstHolderMobile,
            NsdlClients_FirstHolderEmail, NsdlClients_BenAccountID, NsdlClients_BenFirstHolderName, NsdlClients_BenSecondHolderName, NsdlClients_FirstHolderPAN,
            NsdlClients_SecondHolderPAN, NsdlClients_AccountOpeningDate, NsdlClients_BranchID, branch_description as NsdlClients_BranchName,
            gpm_Description as NsdlClients_GroupDescription,
            coalesce((select max(AccountsLedger_TransactionDate) from Trans_AccountsLedger where AccountsLedger_SubAccountID = NsdlClients_BenAccountID
                and AccountsLedger_ExchangeSegmentID = exchangesegmentid::integer), '1900-01-01') as BalanceSince,
            coalesce((select AccountsLedger_AmountCr from Trans_AccountsLedger where AccountsLedger_SubAccountID = NsdlClients_BenAccountID
                and AccountsLedger_ExchangeSegmentID = exchangesegmentid::integer and AccountsLedger_AmountCr > 0
                order by AccountsLedger_TransactionDate desc limit 1), 0) as ACCOUNTSLEDGER_AMOUNTCR,
            dp_last_transaction('NSDL', NsdlClients_BenAccountID) as LastTransaction, '' as NextAmcDue, dp_last_bill('NSDL', NsdlClients_BenAccountID) as LastBill
        from Master_NsdlClients left join tbl_master_branch on branch_id = NsdlClients_BranchID
            left join tbl_master_groupMaster on gpm_Code = NsdlClients_GroupCode
        where NsdlClients_BenAccountID = benaccountid and NsdlClients_BranchID::text = any (string_to_array(branchid, ','));
    open signatures for
        select Signature_Holder as "Holder", Signature_Name as "Name", Signature_File as "Signature" from Master_ClientSignatures
        where Signature_Depository = 'NSDL' and Signature_AccountID = benaccountid order by Signature_Holder;
    return next client;
    return next signatures;
end
$$;

-- A CDSL client's account sheet (one row) and its signatures, for the company and the user's branches.
create or replace function Fetch_slipsinwardregister_Data_CDSL(compid text, cdslclients_boid text, exchangesegmentid text, cdslclients_branchid text)
returns setof refcursor language plpgsql as $$
#variable_conflict use_column
declare
    client refcursor := 'client';
    signatures refcursor := 'signatures';
begin
    open client for
        select coalesce(to_char(CdslClients_AccountClosSuspDate, 'DD Mon YYYY'), '01 Jan 1900') as AccountClosSuspDate, CdslClients_BOSubStatus,
            CdslClients_AccountStatus, CdslClients_AccountCategory, CdslClients_BOAddress1, CdslClients_BOAddress2, CdslClients_BOAddress3, CdslClients_BOCity,
            CdslClients_BOState, CdslClients_BOCountry, CdslClients_BOPinCode, CdslClients_BOPhone, CdslClients_BOPermanentPhone, CdslClients_EmailID,
            CdslClients_BOID, CdslClients_FirstHolderName, CdslClients_SecondHolderName, CdslClients_FirstHolderPAN, CdslClients_SecondHolderPan,
            CdslClients_AccountOpeningDate as AccountOpeningDate, CdslClients_BranchID, branch_description as CdslClients_BranchName,
            gpm_Description as CdslClients_GroupDescription,
            coalesce((select max(AccountsLedger_TransactionDate) from Trans_AccountsLedger where AccountsLedger_SubAccountID = CdslClients_BOID
                and AccountsLedger_ExchangeSegmentID = $3::integer), '1900-01-01') as BalanceSince,
            coalesce((select AccountsLedger_AmountCr from Trans_AccountsLedger where AccountsLedger_SubAccountID = CdslClients_BOID
                and AccountsLedger_ExchangeSegmentID = $3::integer and AccountsLedger_AmountCr > 0
                order by AccountsLedger_TransactionDate desc limit 1), 0) as ACCOUNTSLEDGER_AMOUNTCR,
            dp_last_transaction('CDSL', CdslClients_BOID) as LastTransaction, '' as NextAmcDue, dp_last_bill('CDSL', CdslClients_BOID) as LastBill
        from Master_CdslClients left join tbl_master_branch on branch_id = CdslClients_BranchID
            left join tbl_master_groupMaster on gpm_Code = CdslClients_GroupCode
        where CdslClients_BOID = $2 and CdslClients_DPID in (select exch_TMCode from tbl_master_companyExchange where exch_compId = $1)
            and CdslClients_BranchID::text = any (string_to_array($4, ','));
    open signatures for
        select Signature_Holder as "Holder", Signature_Name as "Name", Signature_File as "Signature" from Master_ClientSignatures
        where Signature_Depository = 'CDSL' and Signature_AccountID = $2 order by Signature_Holder;
    return next client;
    return next signatures;
end
$$;

-- The DP instruction slips verified on the date for the depository: MatchedRecord, those whose second capture
-- agrees with the first (else those that disagree); in the 17 columns the export shows.
create or replace function Sp_Fetch_Matched_UnMatchedRecord_Verification("date" text, whichrecord text, whichdp text)
returns setof refcursor language plpgsql as $$
declare
    slips refcursor := 'slips';
begin
    open slips for
        select case when matched then 'Accepted' else 'Rejected' end as "AcceptReject", f.Slip_Number as "SlipNumber",
            f.Slip_BenAccountID || ' ' || coalesce((select NsdlClients_BenFirstHolderName from Master_NsdlClients where NsdlClients_BenAccountID = f.Slip_BenAccountID),
                (select CdslClients_FirstHolderName from Master_CdslClients where CdslClients_BOID = f.Slip_BenAccountID), '') as "BenIDName",
            f.Slip_TransactionType as "TransactionType", f.Slip_MarketType as "MarketType", f.Slip_SettlementNumber as "SettlementNumber",
            f.Slip_OtherDPID as "OtherDPID", f.Slip_OtherBenAccountID as "OtherBenIDName", f.Slip_OtherCMBPID as "OtherCMBPID", f.Slip_CCCMID as "CCCMID",
            f.Slip_OtherMarketType as "OtherMarketType", f.Slip_OtherSettlementNumber as "OtherSettlementNumber", f.Slip_ISIN as "ISIN",
            f.Slip_Quantity as "Quantity", to_char(f.Slip_TransactionDate, 'DD Mon YYYY') as "TransactionDate",
            to_char(f.Slip_ExecutionDate, 'DD Mon YYYY') as "ExecutionDate", f.Slip_EntryUserRole as "EntryUserRole"
        from (select first.*, (first.Slip_BenAccountID, first.Slip_TransactionType, first.Slip_ISIN, first.Slip_Quantity, first.Slip_ExecutionDate,
                first.Slip_OtherDPID, first.Slip_OtherBenAccountID) is not distinct from (second.Slip_BenAccountID, second.Slip_TransactionType, second.Slip_ISIN,
                second.Slip_Quantity, second.Slip_ExecutionDate, second.Slip_OtherDPID, second.Slip_OtherBenAccountID) as matched
            from Trans_DPSlips first join Trans_DPSlips second on second.Slip_Depository = first.Slip_Depository and second.Slip_Number = first.Slip_Number
                and second.Slip_CaptureNo = 2
            where first.Slip_CaptureNo = 1 and first.Slip_Depository = whichdp and second.Slip_EntryDate = "date"::date) as f
        where matched = (whichrecord = 'MatchedRecord')
        order by f.Slip_Number;
    return next slips;
end
$$;
